/*
 * Builds and draws a rope from a pool of ChainScript segments hinged end to end, with this
 * object's rigidbody as the root. SetLength sizes the pool and picks how many segments are in use.
 * LocateRope or LocateTwistedRope then resets the rope, places those segments and links each hinge
 * to the previous segment, and the first to the root. Each enabled Update redraws two lines from
 * the segment positions: the attached part up to the spider, and the part that TestForCut set
 * loose. DestroyThroughTime fades both lines and then retires the rope.
 */
using UnityEngine;
using System;

[Serializable]
public class RopeScript : PhysicalObject2DScript
{
	[HideInInspector]
	public float chainWidth;

	[HideInInspector]
	public float chainHeight;

	[HideInInspector]
	public float jointDistance;

	[HideInInspector]
	public float maxRopeLength;

	[HideInInspector]
	public float currentRopeLength;

	[HideInInspector]
	public float chainMass;
	
	/// <summary>
	/// Only the first chainCount entries form the current rope, and the rest stay inactive; entry i
	/// has id i+1.
	/// </summary>
	ChainScript[] chains;

	/// <summary>
	/// Length of one segment in origin-screen units; worldSegmentLength is the same length in world
	/// units.
	/// </summary>
	[HideInInspector]
	public float segmentLength;

	[HideInInspector]
	public float worldSegmentLength;

	public bool isCut;

	[HideInInspector]
	public bool inUse;

	/// <summary>
	/// Set to -1 while the rope is whole and 0 when the cut fell between the root and the first
	/// segment. A value k &gt; 0 means the cut fell between segments k-1 and k, so segments from
	/// index k on hang loose.
	/// </summary>
	public int cutChainId;

	public int chainCount;

	int totalChainCount;

	public HingeJoint thisHingeJoint;

	[HideInInspector]
	public SpiderScript spider;

	bool shouldDestroy;
	
	float destroyTime;

	float currentDestroyTime;

	/// <summary>
	/// Number of smoothed points drawn in each gap between adjacent segments on the first line.
	/// </summary>
	int lineDotCount;

	Material ropeMaterial;

	LineRenderer lineRenderer1, lineRenderer2;

	float chainDrag;

  	public RopeScript()
  	{
  		lineDotCount = 2;
  	}

	public override void Awake()
	{
		base.Awake();

		chainWidth = 25;
		chainHeight = 3;
		chainMass = 0.0005f;
		jointDistance = 0;
		
		chainDrag = 0;

		destroyOnReloadLevel = true;

		// The segment length must be set before the pool is sized, because SetMaxRopeLength
		// divides by it.
		UpdateSegmentLength();
		
		cutChainId = -1;

		SetAnchorPoint(0.5f, 0.5f);

		SetMaxRopeLength(Screen2D.originScreenSize.y);
	
		thisRigidbody.mass = chainMass;

		thisHingeJoint = gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
		thisHingeJoint.axis = Vector3.forward;
		
		ropeMaterial = new Material(Shader.Find("SimpleAlpha"));
		lineRenderer1 = AddLineRenderer();
		lineRenderer2 = AddLineRenderer();
		lineRenderer2.SetVertexCount(0);

		SetLayer(8);
	}

	public virtual void SetRopeTexture(Texture2D value)
	{
		if(ropeMaterial)
		{
			ropeMaterial.mainTexture = value;
		}
	}

	public override void SetObjectVisible(bool value)
	{
		base.SetObjectVisible(value);

		lineRenderer1.enabled = value;
		lineRenderer2.enabled = value;
	}

	public virtual LineRenderer AddLineRenderer()
	{
		LineRenderer lineRenderer = AddObjectWithComponent(typeof(LineRenderer)) as LineRenderer;
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetWidth(0.05f, 0.05f);
		
		lineRenderer.castShadows = false;
		lineRenderer.receiveShadows = false;
		lineRenderer.material = ropeMaterial;

		return lineRenderer;
	}

	void UpdateSegmentLength()
	{
		// Example: a chain width of 25 and a joint distance of 0 give 25; a joint distance of 5
		// gives 35.
		segmentLength = chainWidth + jointDistance * 2;
		worldSegmentLength = Screen2D.OriginScreenToWorld(segmentLength);
	}

	public virtual void SetChainLength(float value)
	{
		chainWidth = value;
		
		UpdateSegmentLength();
	}

	public virtual void SetJointDistance(float value)
	{
		jointDistance = value;
		
		UpdateSegmentLength();
	}

	public virtual void OnChangeLength(int newChainCount)
	{
		chainCount = newChainCount;
		if(newChainCount > 0)
		{
			// When uncut, the points are the root, each segment, lineDotCount points per gap and
			// the spider: 3 segments with 2 dots give 1+3+4+1 = 9. A cut rope has no spider point.
			if(isCut)
				lineRenderer1.SetVertexCount(chainCount + 1 + (chainCount-1) * lineDotCount);
			else
				lineRenderer1.SetVertexCount(chainCount + 2 + (chainCount-1) * lineDotCount);
		}
		else
		{
			lineRenderer1.SetVertexCount(0);
		}
	}

	public virtual void SetMaxRopeLength(float value)
	{
		maxRopeLength = value;
		
		// The old pool's chains go, since the whole pool is rebuilt.
		for(int i = 0; i < totalChainCount; ++i)
			chains[i].Destroy();
		// At least one segment is always pooled. The whole pool is rebuilt, so this runs again
		// only when a rope needs more segments than the pool holds.
		totalChainCount = Mathf.Max(1, (int)((maxRopeLength)/segmentLength));
		// Example: a maximum of 100 with 25-unit segments pools 4 segments, and a maximum of 10
		// still pools 1.
		chains = new ChainScript[totalChainCount];
		
		for(int i = 0; i < totalChainCount; ++i)
		{
			chains[i] = AddObjectWithScript(typeof(ChainScript), false) as ChainScript;
			chains[i].SetContentSize2D(chainWidth, chainHeight);
			chains[i].SetObjectPhysicalActive(false);
			chains[i].thisRigidbody.mass = chainMass;
			chains[i].thisRigidbody.drag = chainDrag;
			chains[i].thisRigidbody.angularDrag = 0;
			chains[i].SetZOrder(255);
			chains[i].id = i+1;
		}
	}

	public virtual void SetLength(float value)
	{
		currentRopeLength = value;
		
		// A shorter segment set after the pool was built also needs more segments.
		if(currentRopeLength > maxRopeLength || (int)(currentRopeLength/segmentLength) > totalChainCount)
		{
			SetMaxRopeLength(currentRopeLength);
		}
		
		// Only whole segments are used, and at least one: 60 with 25-unit segments gives 2, and 10
		// gives 1.
		OnChangeLength(
			(int)(Mathf.Max(1,
			(currentRopeLength)/segmentLength)));
	}

	public virtual void StringUpRope()
	{
		float bias = 0.01f;
		// Pushes every in-use segment except the last with a force of size 0.01 in a random
		// direction.
		for(int i = 0; i < chainCount-1; ++i)
		{
			Vector2 f = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized * bias;
			chains[i].thisRigidbody.AddForce(f);
		}
	}

	public virtual bool TestForCut(Vector2 worldLinePoint1, Vector2 worldLinePoint2)
	{
		bool isInterSection = false;

		// Only one cut is allowed, so a rope that is already cut keeps reporting a hit.
		if(isCut)
			return true;
		
		ChainScript intersectionChain = null;
		
		// The stretch from the root to the first segment is tested first, then each gap in order;
		// the first crossing found wins.
		if(GFunc.IntersectLine(
			worldLinePoint1, 
			worldLinePoint2,
			thisTransform.position, 
			chains[0].thisTransform.position))
		{
			intersectionChain = chains[0];
			cutChainId = 0;
		} else 
		{
			for(int i = 0; i < chainCount-1; ++i)
			{
				bool cond1 = GFunc.IntersectLine(
					worldLinePoint1, 
					worldLinePoint2,
					chains[i].thisTransform.position, 
					chains[i+1].thisTransform.position);
				
				if(cond1)
				{
					cutChainId = i+1;
					intersectionChain = chains[cutChainId];
					break;
				}
			}
		}
		
		// Removing the hinge of the segment past the crossing frees that segment and every segment
		// after it. Example with 2 dots and a cut at 2: the first line keeps the root, segment 0,
		// two dots and segment 1, which is 5 points.
		if(intersectionChain)
		{
			isCut = true;
			isInterSection = true;

			if(cutChainId == 0)
			{
				lineRenderer1.SetVertexCount(0);
				lineRenderer2.SetVertexCount(chainCount);
			} 
			else 
			{
				lineRenderer1.SetVertexCount(cutChainId + 1 + (cutChainId-1) * lineDotCount);
				lineRenderer2.SetVertexCount(chainCount - cutChainId);
			}

			intersectionChain.RemoveJoint();
		}

		return isInterSection;
	}

	public override void SetPhysicalActive(bool value)
	{
		SetObjectPhysicalActive(value);
		// Pooled segments past chainCount are kept inactive.
		for(int i = 0; i < totalChainCount; ++i)
		{
			if(i < chainCount)
				chains[i].SetObjectPhysicalActive(value);
			else
				chains[i].SetObjectPhysicalActive(false);
		}
	}

	public virtual void ResetRope()
	{
		shouldDestroy = false;
		cutChainId = -1;
		isCut = false;

		SetPhysicalActive(false);
		// After a cut, RemoveJoint left thisHingeJoint null, so CreateJoint adds a new hinge; any
		// extra hinges are removed first.
		for(int i = 0; i < totalChainCount; ++i)
		{
			chains[i].RemoveAdvanceHingeJoint();
			chains[i].CreateJoint();
			chains[i].thisRigidbody.mass = chainMass;
			chains[i].thisRigidbody.drag = chainDrag;
			chains[i].thisRigidbody.angularDrag = 0;
			chains[i].thisHingeJoint.connectedBody = null;
			chains[i].SetZOrder(255);
		}

		// The fade gave each renderer its own copy of the material, which goes with it.
		if(lineRenderer1.sharedMaterial != ropeMaterial)
			Destroy(lineRenderer1.sharedMaterial);
		if(lineRenderer2.sharedMaterial != ropeMaterial)
			Destroy(lineRenderer2.sharedMaterial);
		lineRenderer1.material = ropeMaterial;
		lineRenderer2.material = ropeMaterial;

		SetVisible(true);
	}

	public virtual void RemoveAdvanceHingeJoint()
	{
		for(int i = 0; i < totalChainCount; ++i)
		{
			chains[i].RemoveAdvanceHingeJoint();
		}
	}

	public virtual void LocateTwistedRope(Vector2 worldStart, float ropeLength, Vector2 ropeDir)
	{
		ResetRope();

		// Half a segment in world units, pointing along the rope.
		Vector2 worldUnitDir = ropeDir.normalized * (worldSegmentLength * 0.5f);

		Vector2 worldPoint = worldStart + worldUnitDir;

		float rotateDegree = Mathf.Atan2(worldUnitDir.y, worldUnitDir.x) * Mathf.Rad2Deg;

		SetLength(ropeLength);
		SetWorldPosition2D(worldStart);

        lineRenderer2.SetVertexCount(0);
		thisTransform.rotation = Quaternion.identity;
		thisHingeJoint.anchor = Vector3.zero;
		// All segments share one centre and alternate their facing, each anchored at its back or
		// front end, so the rope folds onto itself half a segment from the start.
		for(int i = 0; i < chainCount; ++i)
		{
			chains[i].SetWorldPosition2D(worldPoint);
			if(i % 2 == 0)
			{
				chains[i].SetRotation2D(rotateDegree);
				chains[i].SetWorldAnchorPoint(worldPoint - worldUnitDir);
			} else {
				chains[i].SetRotation2D(rotateDegree + 180);
				chains[i].SetWorldAnchorPoint(worldPoint + worldUnitDir);
			}

			if(i > 0)
			{
				chains[i].thisHingeJoint.connectedBody = chains[i-1].thisRigidbody;
			}
		}
		// SetLength keeps at least one segment, so chains[0] exists here.
		chains[0].thisHingeJoint.connectedBody = thisRigidbody;

		UpdateLineRenderer();
	}

	public virtual void LocateRope(Vector2 worldStart, Vector2 worldFinish)
	{
		ResetRope();

		Vector2 worldPos = worldStart;
		Vector2 worldUnitDir = (worldFinish - worldStart).normalized * (worldSegmentLength * 0.5f);

		// The distance is converted to origin-screen units to match the segment length, and only
		// whole segments are laid, so the rope can stop short of worldFinish.
		float newRopeLength = Screen2D.OriginWorldToScreen(Vector2.Distance(worldStart, worldFinish));
		SetLength(newRopeLength);
		
		SetWorldPosition2D(worldPos.x, worldPos.y);
        lineRenderer2.SetVertexCount(0);
		thisTransform.rotation = Quaternion.identity;
		thisHingeJoint.anchor = Vector3.zero;

		float rotateDegree = Mathf.Atan2(worldUnitDir.y, worldUnitDir.x) * Mathf.Rad2Deg;

		// Starting half a step back puts the centre of segment i at worldStart plus (2i+1)
		// half-segments, with its anchor at its start-side end. With a half-segment of 0.25 along
		// x, segment 0 sits at 0.25 anchored at 0, and segment 1 sits at 0.75 anchored at 0.5.
		worldPos -= worldUnitDir;
		
		for(int i = 0; i < chainCount; ++i)
		{
			chains[i].SetWorldPosition2D(
				worldPos.x + worldUnitDir.x * 2,
				worldPos.y + worldUnitDir.y * 2);
			chains[i].SetRotation2D(rotateDegree);
			chains[i].SetWorldAnchorPoint(worldPos + worldUnitDir);
			if(i > 0)
			{
				chains[i].thisHingeJoint.connectedBody = chains[i-1].thisRigidbody;
			}

			worldPos += worldUnitDir * 2;
		}

		chains[0].thisHingeJoint.connectedBody = thisRigidbody;
	}

	public virtual void UpdateLineRenderer()
	{
		if(chainCount > 0)
		{
			// How many segments the first line runs through: all of them while uncut, -1 to skip
			// the line when cut at the root, and cutChainId when cut further along.
			int middleChainCount = chainCount;
			if(cutChainId == 0)
				middleChainCount = -1;

			if(cutChainId > 0)
				middleChainCount = cutChainId;

			if(middleChainCount > -1)
			{
				lineRenderer1.SetPosition(0, Vector3.zero);
				lineRenderer1.SetPosition(1, chains[0].thisTransform.localPosition);
				
				for(int i = 0; i < middleChainCount-1; ++i)
				{
					Vector3 p1 = chains[i].thisTransform.localPosition;
					Vector3 p2 = chains[i+1].thisTransform.localPosition;
					
					Vector3 dir1 = Vector3.zero;
					Vector3 dir2 = Vector3.zero;
					
					if(i == 0)
					{
						dir1 = 
							(chains[i].thisTransform.localPosition - Vector3.zero).normalized;
					}
					else
					{
						dir1 = 
							(chains[i].thisTransform.localPosition - chains[i-1].thisTransform.localPosition).normalized;
					}
					
					// dir1 points into segment i from the previous segment or from the root. dir2
					// comes from the next pair of segments, or from this pair reversed for the
					// last gap; both bend the in-between points, weighted by GFunc.GetValueF1 and
					// 0.1.
					if(i == middleChainCount-2)
					{
						dir2 = 
							(chains[i].thisTransform.localPosition - chains[i+1].thisTransform.localPosition).normalized;
					} 
					else
					{
						dir2 = 
							(chains[i+1].thisTransform.localPosition - chains[i+2].thisTransform.localPosition).normalized;
					}
					
					// Each gap takes lineDotCount+1 slots after the root point: with 2 dots, gap 0
					// fills slots 1-3 and gap 1 fills slots 4-6.
					int index = i * (lineDotCount+1) + 1;
					int indexEnd = index + lineDotCount;
					
					float div = 1.0f / (lineDotCount + 1);
					float d = div;
					
					lineRenderer1.SetPosition(index, p1);
					for(int j = index+1; j < indexEnd+1; ++j)
					{
						float scalar = 0.1f;
						Vector3 tmp1 = dir1 * GFunc.GetValueF1(d, 0.5f, 0.7f) * scalar;
						Vector3 tmp2 = dir2 * GFunc.GetValueF1(1-d, 0.5f, 0.7f) * scalar;
						lineRenderer1.SetPosition(j , 
							Vector3.Lerp(p1, p2, d) + (tmp1+tmp2));
						d += div;
					}
				}
				
				if(middleChainCount > 1)
				{
					lineRenderer1.SetPosition(middleChainCount + (middleChainCount-1) * lineDotCount,
					                          chains[middleChainCount-1].thisTransform.localPosition);
				}

				// The spider's world position is converted into the rope's local space, like the
				// segment points.
				if(!isCut && spider)
					lineRenderer1.SetPosition(middleChainCount + (middleChainCount-1) * lineDotCount + 1,
					                          thisTransform.InverseTransformPoint(spider.thisTransform.position));
			}

			if(cutChainId > -1)
			{
				// The loose part is drawn straight, with one point per segment and no smoothing.
				for(int i = cutChainId; i < chainCount; ++i)
				{
					lineRenderer2.SetPosition(i-cutChainId, 
					                          chains[i].thisTransform.localPosition);
				}
			}
		} // object count != 0
	}

	public virtual void Update()
	{
		if(isPause)
			return;

		if(enable)
		{
			if(shouldDestroy)
			{
				// A hide time of zero retires the rope on the first Update.
				currentDestroyTime += Time.deltaTime;
				if(currentDestroyTime >= destroyTime)
				{
					RemoveAdvanceHingeJoint();
					
					SetPhysicalActive(false);
					SetVisible(false);
					inUse = false;
					return;
				}
				
				// Alpha falls linearly: 0.5 seconds into a 2-second fade it is 0.75.
				float scalar = 1 - currentDestroyTime/destroyTime;
				
				if(lineRenderer1)
				{
					lineRenderer1.material.SetColor("_Color", new Color(1,1,1,scalar));
				}
				
				if(lineRenderer2)
				{
					lineRenderer2.material.SetColor("_Color", new Color(1,1,1,scalar));
				}
			}
			
			UpdateLineRenderer();
		}
	}

	public virtual void SetChainMass(float value)
	{
		// Negative masses are ignored; the root gets the same mass as every pooled segment.
		if(value < 0)
			return;

		chainMass = value;
		thisRigidbody.mass = chainMass;
		for(int i = 0; i < totalChainCount; ++i)
		{
			chains[i].thisRigidbody.mass = chainMass;
		}
	}

	public virtual void SetChainDrag(float value)
	{
		chainDrag = value;
		for(int i = 0; i < totalChainCount; ++i)
		{
			chains[i].thisRigidbody.drag = chainDrag;
		}
	}

	public virtual ChainScript GetLastChain()
	{
		return chainCount > 0 ? chains[chainCount-1] : null;
	}
	
	public virtual ChainScript GetPenultimateChain()
	{
		return chainCount > 1 ? chains[chainCount-2] : null;
	}

	public virtual ChainScript GetChainById(int chainId)
	{
		// Ids start at 1: id 1 returns chains[0], and 0 or any id past chainCount returns null.
		return (chainId > 0 && chainId <= chainCount) ? chains[chainId-1] : null;
	}

	public virtual void RemoveLastChain()
	{
		if(chainCount > 0)
		{
			chains[chainCount-1].SetPhysicalActive(false);

			chains[chainCount-1].thisHingeJoint.connectedBody = null;

			// The removed segment stays in the pool; only the count and the first line's point
			// count shrink.
			OnChangeLength(chainCount - 1);
		}
	}

	public virtual void DestroyThroughTime(float hideTime)
	{
		// Update then fades both lines over hideTime seconds, hides the rope and clears inUse.
		shouldDestroy = true;
		destroyTime = hideTime;
		currentDestroyTime = 0;
	}


	public override void Main()
	{
		
	}
}

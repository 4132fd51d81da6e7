/// <summary>
/// Scene object that keeps a rotated and scaled local rectangle for point hit tests, reacts to game
/// lifecycle events, and unlinks from its game manager when destroyed. SetLocalRect and
/// SetRotation2D both call UpdateRect, which rebuilds the vertex and edge arrays that
/// RectContainWorldPoint reads. Awake allocates those arrays, so it must run before any of these
/// calls. ApplyObjectEvent dispatches each event to one virtual handler. The handlers move
/// sceneObjectState from Init to Update to End, and pause or resume child animations.
/// </summary>
[System.Serializable]
public class SceneObjectScript : Object2DScript
{
	[UnityEngine.HideInInspector]
	public SceneObjectState sceneObjectState;
	[UnityEngine.HideInInspector]
	public string texturePath;
	[UnityEngine.HideInInspector]
	public GameManagerScript gameManager;
	[UnityEngine.HideInInspector]
	public float objectRadius;
	[UnityEngine.HideInInspector]
	public float worldObjectRadius;
	
	public bool destroyOnReloadLevel;
	public UnityEngine.Vector2 initPosition;
	
	[UnityEngine.HideInInspector]
	public bool isPause;
	
	public bool isActive;
	public UnityEngine.Vector2[] localRectVertex;
	public UnityEngine.Vector2[] localScaleRectVertex;
	private UnityEngine.Vector2[] localScaleRectVertexDir;
	/// <summary>
	/// Set only by DestroyAsSceneObject, so that OnDestruction skips calling back into
	/// gameManager.RemoveLink.
	/// </summary>
	private bool destroyingFromManager;
	
	public override void Awake()
	{
		base.Awake();
		// Each array holds exactly four vertices. UpdateRect and RectContainWorldPoint index 0..3
		// and would hit null arrays if called before Awake.
		this.localRectVertex = new UnityEngine.Vector2[4];
		this.localScaleRectVertex = new UnityEngine.Vector2[4];
		this.localScaleRectVertexDir = new UnityEngine.Vector2[4];
		// Awake runs after serialized values load, so any inspector value for this flag is
		// overwritten with true.
		this.destroyOnReloadLevel = true;
		this.texturePath = System.String.Empty;
		this.sceneObjectState = SceneObjectState.Init;
	}
	
	/// <summary>
	/// Consecutive vertices form the rectangle's edges, wrapping from 3 back to 0.
	/// RectContainWorldPoint's same-side test depends on this winding order.
	/// </summary>
	virtual public void SetLocalRect(UnityEngine.Vector2 leftBottom, UnityEngine.Vector2 rightBottom, UnityEngine.Vector2 rightTop, UnityEngine.Vector2 leftTop)
	{
		this.localRectVertex[0] = leftBottom;
		this.localRectVertex[1] = rightBottom;
		this.localRectVertex[2] = rightTop;
		this.localRectVertex[3] = leftTop;
		this.UpdateRect();
	}
	
	override public void SetRotation2D(float newRotation2D)
	{
		base.SetRotation2D(newRotation2D);
		this.UpdateRect();
	}
	
	virtual public void UpdateRect()
	{
		// Scale is read at call time, so later changes to localScale are not reflected until
		// UpdateRect runs again. For example, vertex (1,1) with scale (2,3) becomes (2,3) and is
		// then rotated by rotation2D.
		UnityEngine.Vector2 scale = (UnityEngine.Vector2)this.thisTransform.localScale;
		for (int i = 0; i < 4; i++)
		{
			this.localScaleRectVertex[i] = GFunc.RotateByAngle(new UnityEngine.Vector2(this.localRectVertex[i].x * scale.x, this.localRectVertex[i].y * scale.y), this.rotation2D);
		}
		// Edge vectors run from each vertex to the next, with the last edge closing from 3 back to
		// 0.
		this.localScaleRectVertexDir[0] = this.localScaleRectVertex[1] - this.localScaleRectVertex[0];
		this.localScaleRectVertexDir[1] = this.localScaleRectVertex[2] - this.localScaleRectVertex[1];
		this.localScaleRectVertexDir[2] = this.localScaleRectVertex[3] - this.localScaleRectVertex[2];
		this.localScaleRectVertexDir[3] = this.localScaleRectVertex[0] - this.localScaleRectVertex[3];
	}
	
	virtual public bool RectContainWorldPoint(UnityEngine.Vector2 p)
	{
		// Only the position is subtracted, because rotation and scale are already baked into
		// localScaleRectVertex.
		p -= (UnityEngine.Vector2)this.thisTransform.position;
		// The point is inside when it lies on the non-negative side of every edge, so boundary
		// points (cross of zero) count as inside. Checking stops at the first failing edge.
		bool result = !(GFunc.CrossVector2(this.localScaleRectVertexDir[0], p - this.localScaleRectVertex[0]) < 0);
		if (result)
		{
			result = !(GFunc.CrossVector2(this.localScaleRectVertexDir[1], p - this.localScaleRectVertex[1]) < 0);
		}
		if (result)
		{
			result = !(GFunc.CrossVector2(this.localScaleRectVertexDir[2], p - this.localScaleRectVertex[2]) < 0);
		}
		if (result)
		{
			result = !(GFunc.CrossVector2(this.localScaleRectVertexDir[3], p - this.localScaleRectVertex[3]) < 0);
		}
		return result;
	}
	
	virtual public Sprite2DScript AddSprite(System.Type spriteType, string texName, float apx, float apy, int z)
	{
		// spriteType must be Sprite2DScript or a subclass. Otherwise the as-cast yields null and
		// the following calls fail.
		Sprite2DScript result = this.AddObjectWithScript(spriteType, false) as Sprite2DScript;
		// The texture is resolved with this object's texturePath, which Awake initialises to an
		// empty string.
		result.SetTexture(texName, this.texturePath);
		result.SetTransparent(true);
		result.SetAnchorPoint(apx, apy);
		// The checked cast throws OverflowException when z is outside 0..255.
		result.SetZOrder(checked((byte)z));
		return result;
	}
	
	override public void SetContentSize(float contentWidth, float contentHeight, UnityEngine.Vector2 screenSize, float orthoSize, float screenRatio)
	{
		base.SetContentSize(contentWidth, contentHeight, screenSize, orthoSize, screenRatio);
		// Radius is half the content height in origin-screen units. For example, height 100 gives
		// radius 50, and with origin screen height 640 and originOrthographicSize 5,
		// worldObjectRadius is 50*10/640 = 0.78125.
		this.SetObjectRadius(contentHeight * 0.5f);
	}
	
	virtual public void SetObjectRadius(float value)
	{
		this.objectRadius = value;
		this.worldObjectRadius = Screen2D.OriginScreenToWorld(value);
	}
	
	virtual public void DestroyAsSceneObject()
	{
		// The flag is set before base.Destroy so that OnDestruction sees it and does not unlink.
		this.destroyingFromManager = true;
		base.Destroy();
	}
	
	override public void OnDestruction()
	{
		base.OnDestruction();
		// The Unity bool conversion also treats a destroyed manager as absent. When destruction
		// did not come from the manager, this removes the link and drops the reference.
		if ((bool)this.gameManager && !this.destroyingFromManager)
		{
			this.gameManager.RemoveLink(this);
			this.gameManager = null;
		}
	}
	
	public virtual void ApplyObjectEvent(SceneObjectEvent sceneObjectEvent)
	{
		// Events not listed here are ignored.
		switch (sceneObjectEvent)
		{
			case SceneObjectEvent.LevelLoaded:
			{
				this.OnLevelLoaded();
				break;
			}
			case SceneObjectEvent.GameStart:
			{
				this.OnGameStart();
				break;
			}
			case SceneObjectEvent.GameReset:
			{
				this.OnGameReset();
				break;
			}
			case SceneObjectEvent.GamePause:
			{
				this.OnGamePause();
				break;
			}
			case SceneObjectEvent.GameResume:
			{
				this.OnGameResume();
				break;
			}
			case SceneObjectEvent.CatchFly:
			{
				this.OnCatchFly();
				break;
			}
			case SceneObjectEvent.GameEnd:
			{
				this.OnGameEnd();
				break;
			}
		}
	}
	
	virtual public void ResetObject()
	{
		this.SetWorldPosition2D(this.initPosition);
	}
	
	virtual public void OnGameReset()
	{
		// The state goes back to Init before the object returns to initPosition.
		this.sceneObjectState = SceneObjectState.Init;
		this.ResetObject();
	}
	
	virtual public void OnLevelLoaded()
	{
	}
	
	virtual public void OnGamePause()
	{
		this.isPause = true;
		// includeInactive is true, so inactive child animations are paused as well. Each component
		// found is an AnimSpriteScript, so the as-cast succeeds.
		UnityEngine.Component[] components = this.gameObject.GetComponentsInChildren(typeof(AnimSpriteScript), true);
		UnityEngine.Component component;
		for (int i = 0; i < components.Length; i++)
		{
			component = components[i];
			(component as AnimSpriteScript).PauseAnim();
		}
	}
	
	virtual public void OnGameResume()
	{
		this.isPause = false;
		UnityEngine.Component[] components = this.gameObject.GetComponentsInChildren(typeof(AnimSpriteScript), true);
		UnityEngine.Component component;
		for (int i = 0; i < components.Length; i++)
		{
			component = components[i];
			(component as AnimSpriteScript).ResumeAnim();
		}
	}
	
	virtual public void OnGameStart()
	{
		// Only OnGameStart moves the state to Update. OnGameEnd sets End, and Awake or OnGameReset
		// sets Init.
		this.sceneObjectState = SceneObjectState.Update;
	}
	
	virtual public void OnCatchFly()
	{
	}
	
	virtual public void OnGameEnd()
	{
		this.sceneObjectState = SceneObjectState.End;
	}
	
	virtual public void OnTouchBegan(UnityEngine.Vector2 worldPosition)
	{
	}
	
	virtual public void OnTouchEnd(UnityEngine.Vector2 worldPosition)
	{
	}
	
	public override void Main()
	{
	}
}

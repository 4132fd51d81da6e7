using System;
using UnityEngine;
using SMEditorAttributes;

/// <summary>
/// Draws a fading finger trail as a mesh rebuilt each frame from up to maxDotCount recent
/// touch points, newest first.
/// </summary>
[Serializable]
public class TapLineScript : MonoBehaviour
{
	private int maxDotCount;

	private float dotLifeTime;

	private int currentDotCount;

	private bool pressed;

	private BuiltinAarray dots;

	private bool showTipLine;

	private Vector2 lastWorldPosition;

	private Mesh lineMesh;

	private Material lineMat;

	private Matrix4x4 lineMatrix;

	public TapLineScript()
	{
		maxDotCount = 9;
		dotLifeTime = (float)0.1;
	}

	public virtual void Awake()
	{
		dots = new BuiltinAarray();
		dots.SetCapacity(maxDotCount);
		// Infinity guarantees the first touch position differs from the last one.
		lastWorldPosition = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
		lineMat = new Material(Shader.Find("SimpleAlpha"));
		lineMat.SetColor("_Color", new Color((float)1, (float)1, (float)1, (float)0.5));
		lineMat.mainTexture = TextureFactory.GetInstance().FindOrCreateTexture("white", "Texture/");
		lineMesh = new Mesh();
	}

	public virtual void SetDraw(bool value)
	{
		showTipLine = value;
		// Turning the trail off discards existing points so an old trail is not shown when
		// re-enabled.
		if (!showTipLine)
		{
			dots.Clear();
		}
	}

	public virtual void Update()
	{
		if (!showTipLine)
		{
			return;
		}
		if (CrossPlatform.GetInput())
		{
			Vector2 worldPosition = Screen2D.ScreenToWorldFromCam(CrossPlatform.GetFirstTouchPosition());
			if (!pressed)
			{
				pressed = true;
				dots.Clear();
				// A new press discards the previous trail and starts at the touch point.
				dots.InsertObject(0, (object)new TapLineDot(worldPosition, dotLifeTime));
			}
			else if (worldPosition != lastWorldPosition)
			{
				dots.InsertObject(0, (object)new TapLineDot(worldPosition, dotLifeTime));
			}
			lastWorldPosition = worldPosition;
		}
		else if (pressed)
		{
			pressed = false;
			lastWorldPosition = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
		}
		// Iterates backwards so removing a dot does not skip the next one.
		for (int dotIndex = dots.count - 1; dotIndex >= 0; dotIndex = dotIndex - 1)
		{
			TapLineDot tapLineDot = dots.GetObject(dotIndex) as TapLineDot;
			tapLineDot.l -= Time.deltaTime;
			if (!(tapLineDot.l > (float)0))
			{
				dots.RemoveObject(dotIndex);
			}
		}
		Vector3 drawPosition = new Vector3(11f, 10f, 0.8f);
		Color color = new Color((float)1, (float)1, (float)1, (float)1);
		Color color2 = new Color((float)1, (float)1, (float)1, (float)0.5);
		// At least two points are needed to form a segment.
		if (dots.count < 2)
		{
			return;
		}
		int segmentIndex = 1;
		float halfWidth = 0.05f;
		TapLineDot tapLineDot2 = dots.GetObject(0) as TapLineDot;
		TapLineDot tapLineDot3 = dots.GetObject(segmentIndex) as TapLineDot;
		// Mesh vertices are relative to the newest point, which is also the draw position.
		drawPosition = new Vector3(tapLineDot2.p.x, tapLineDot2.p.y, 0.8f);
		// Vertex count: 6 for the head segment, 8 per middle segment, 5 for the tail. With 4 dots
		// that is 6 + 8 + 5 = 19 vertices and 15 + 12 + 6 = 33 indices.
		int vertexCount = 6 + 8 * Mathf.Max(0, dots.count - 3) + 5;
		Vector3[] array = new Vector3[vertexCount];
		int[] array2 = new int[15 + 12 * Mathf.Max(0, dots.count - 3) + 6];
		Vector2[] array3 = new Vector2[vertexCount];
		Color[] array4 = new Color[vertexCount];
		for (int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex = vertexIndex + 1)
		{
			array3[vertexIndex] = new Vector2(0f, 0f);
			array4[vertexIndex] = color2;
		}
		Vector2 vector2 = default(Vector2);
		Vector2 vector3 = default(Vector2);
		Vector2 vector4;
		while (true)
		{
			Vector2 vector5 = (Vector2)tapLineDot2.p - (Vector2)drawPosition;
			Vector2 vector6 = (Vector2)tapLineDot3.p - (Vector2)drawPosition;
			// Head segment: a pointed diamond from the newest point with a bright center line and
			// translucent edges.
			if (segmentIndex == 1)
			{
				vector2 = vector5 - vector6;
				vector3 = vector2;
				Vector2 normalized = GFunc.Vector2Perp(vector3).normalized;
				Vector2 vector7 = Vector2.Lerp(vector5, vector6, (float)0.4);
				array[0] = vector6;
				array[1] = vector6 + normalized * halfWidth;
				array[2] = vector7 + normalized * halfWidth * 1.5f;
				array[3] = vector5;
				array[4] = vector7 - normalized * halfWidth * 1.5f;
				array[5] = vector6 - normalized * halfWidth;
				array2[0] = 0;
				array2[1] = 1;
				array2[2] = 3;
				array2[3] = 1;
				array2[4] = 2;
				array2[5] = 3;
				array2[6] = 5;
				array2[7] = 0;
				array2[8] = 3;
				array2[9] = 5;
				array2[10] = 3;
				array2[11] = 4;
				array2[12] = 1;
				array2[13] = 3;
				array2[14] = 5;
				array4[1] = color;
				array4[3] = color;
				array4[5] = color;
			}
			else if (segmentIndex == dots.count - 1)
			{
				vector4 = (Vector2)(dots.GetObject(segmentIndex - 2) as TapLineDot).p - (Vector2)drawPosition;
				vector2 = vector4 - vector5;
				Vector2 normalized2 = GFunc.Vector2Perp(vector2).normalized;
				int num6 = 6 + (segmentIndex - 2) * 8;
				int num7 = 15 + (segmentIndex - 2) * 12;
				float num8 = segmentIndex;
				float num9 = 1 - (num8 - 1) / dots.count;
				array[num6 + 0] = vector6;
				array[num6 + 1] = vector5 + normalized2 * halfWidth * num9;
				array[num6 + 2] = vector5 - normalized2 * halfWidth * num9;
				array[num6 + 3] = vector5 + normalized2 * halfWidth * num9 * 0.5f;
				array[num6 + 4] = vector5 - normalized2 * halfWidth * num9 * 0.5f;
				array2[num7 + 0] = num6 + 0;
				array2[num7 + 1] = num6 + 1;
				array2[num7 + 2] = num6 + 2;
				array2[num7 + 3] = num6 + 0;
				array2[num7 + 4] = num6 + 3;
				array2[num7 + 5] = num6 + 4;
				array4[num6 + 0] = color;
				array4[num6 + 3] = color;
				array4[num6 + 4] = color;
			}
			else
			{
				vector4 = (Vector2)(dots.GetObject(segmentIndex - 2) as TapLineDot).p - (Vector2)drawPosition;
				vector2 = vector4 - vector5;
				vector3 = vector5 - vector6;
				Vector2 normalized3 = GFunc.Vector2Perp(vector2).normalized;
				Vector2 normalized4 = GFunc.Vector2Perp(vector3).normalized;
				int num6 = 6 + (segmentIndex - 2) * 8;
				int num7 = 15 + (segmentIndex - 2) * 12;
				float num8 = segmentIndex;
				float num9 = 1 - (num8 - 1) / dots.count;
				float num10 = 1 - num8 / dots.count;
				array[num6 + 0] = vector6 - normalized4 * halfWidth * num10;
				array[num6 + 1] = vector6 + normalized4 * halfWidth * num10;
				array[num6 + 2] = vector5 + normalized3 * halfWidth * num9;
				array[num6 + 3] = vector5 - normalized3 * halfWidth * num9;
				array[num6 + 4] = vector6 - normalized4 * halfWidth * num10 * 0.5f;
				array[num6 + 5] = vector6 + normalized4 * halfWidth * num10 * 0.5f;
				array[num6 + 6] = vector5 + normalized3 * halfWidth * num9 * 0.5f;
				array[num6 + 7] = vector5 - normalized3 * halfWidth * num9 * 0.5f;
				array2[num7 + 0] = num6 + 0;
				array2[num7 + 1] = num6 + 1;
				array2[num7 + 2] = num6 + 2;
				array2[num7 + 3] = num6 + 0;
				array2[num7 + 4] = num6 + 2;
				array2[num7 + 5] = num6 + 3;
				array2[num7 + 6] = num6 + 4;
				array2[num7 + 7] = num6 + 5;
				array2[num7 + 8] = num6 + 6;
				array2[num7 + 9] = num6 + 4;
				array2[num7 + 10] = num6 + 6;
				array2[num7 + 11] = num6 + 7;
				array4[num6 + 4] = color;
				array4[num6 + 5] = color;
				array4[num6 + 6] = color;
				array4[num6 + 7] = color;
			}
			segmentIndex = segmentIndex + 1;
			// The loop exits after handling the segment ending at the oldest point.
			if (segmentIndex == dots.count)
			{
				break;
			}
			tapLineDot2 = (dots.GetObject(segmentIndex - 1) as TapLineDot);
			tapLineDot3 = (dots.GetObject(segmentIndex) as TapLineDot);
		}
		lineMesh.Clear();
		lineMesh.vertices = array;
		lineMesh.triangles = array2;
		lineMesh.uv = array3;
		lineMesh.colors = array4;
		Graphics.DrawMesh(lineMesh, drawPosition, Quaternion.identity, lineMat, 0);
	}

	public virtual void Main()
	{
	}
}

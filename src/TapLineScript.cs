/*
 * While drawing is on, Update reads the first touch each frame and converts it to world space. It
 * inserts a TapLineDot at index 0 when a press starts or the point moves. Every dot loses lifetime
 * each frame and is removed at zero, so the trail shrinks when the finger stops and fades away
 * after release. With two or more dots left, the mesh is rebuilt relative to the newest dot and
 * passed to Graphics.DrawMesh, which has to be called every frame for the trail to stay visible.
 */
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

	/// <summary>
	/// Seconds each point lasts: at 60 frames per second, roughly six points make up the trail.
	/// </summary>
	private float dotLifeTime;

	private int currentDotCount;

	private bool pressed;

	/// <summary>
	/// Trail points with the newest at index 0. The mesh builder depends on this order.
	/// </summary>
	private BuiltinAarray dots;

	private bool showTipLine;

	/// <summary>
	/// Infinity marks that there is no previous sample, and it is set again on release.
	/// </summary>
	private Vector2 lastWorldPosition;

	private Mesh lineMesh;

	private Material lineMat;

	private Matrix4x4 lineMatrix;

	public TapLineScript()
	{
		maxDotCount = 9;
		dotLifeTime = 0.1f;
	}

	public virtual void Awake()
	{
		dots = new BuiltinAarray();
		dots.SetCapacity(maxDotCount);
		lastWorldPosition = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
		// A half-transparent white material on the white texture. Every vertex samples UV (0, 0)
		// of that texture.
		lineMat = new Material(Shader.Find("SimpleAlpha"));
		lineMat.SetColor("_Color", new Color(1f, 1f, 1f, 0.5f));
		lineMat.mainTexture = TextureFactory.GetInstance().FindOrCreateTexture("white", "Texture/");
		lineMesh = new Mesh();
	}

	public virtual void SetDraw(bool value)
	{
		showTipLine = value;
		if (!showTipLine)
		{
			// Turning drawing off throws the trail away, so old points do not come back when
			// drawing is turned on again.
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
			// A new press drops whatever is left of the last trail and starts from this point.
			if (!pressed)
			{
				pressed = true;
				dots.Clear();
				dots.InsertObject(0, new TapLineDot(worldPosition, dotLifeTime));
			}
			else if (worldPosition != lastWorldPosition)
			{
				// A held finger adds a point only when it has moved, so holding still lets the
				// trail drain away.
				dots.InsertObject(0, new TapLineDot(worldPosition, dotLifeTime));
			}
			lastWorldPosition = worldPosition;
		}
		else if (pressed)
		{
			pressed = false;
			lastWorldPosition = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
		}
		// Walks backwards so that RemoveObject does not shift dots not yet visited.
		for (int dotIndex = dots.count - 1; dotIndex >= 0; dotIndex = dotIndex - 1)
		{
			TapLineDot tapLineDot = dots.GetObject(dotIndex) as TapLineDot;
			tapLineDot.l -= Time.deltaTime;
			if (!(tapLineDot.l > 0f))
			{
				dots.RemoveObject(dotIndex);
			}
		}
		Vector3 drawPosition = new Vector3(11f, 10f, 0.8f);
		Color centerColor = new Color(1f, 1f, 1f, 1f);
		Color edgeColor = new Color(1f, 1f, 1f, 0.5f);
		// Fewer than two points make no segment, so nothing is drawn this frame.
		if (dots.count < 2)
		{
			return;
		}
		int segmentIndex = 1;
		float halfWidth = 0.05f;
		TapLineDot newerDot = dots.GetObject(0) as TapLineDot;
		TapLineDot olderDot = dots.GetObject(segmentIndex) as TapLineDot;
		drawPosition = new Vector3(newerDot.p.x, newerDot.p.y, 0.8f);
		// The newest segment uses 6 vertices and 15 indices, each middle segment 8 and 12, and the
		// oldest 5 and 6. With 4 dots that is 6 + 8 + 5 = 19 vertices and 15 + 12 + 6 = 33
		// indices.
		int vertexCount = 6 + 8 * Mathf.Max(0, dots.count - 3) + 5;
		Vector3[] vertices = new Vector3[vertexCount];
		int[] triangles = new int[15 + 12 * Mathf.Max(0, dots.count - 3) + 6];
		Vector2[] uvs = new Vector2[vertexCount];
		Color[] colors = new Color[vertexCount];
		// Every vertex starts with the half-alpha edge colour, and each branch below makes its
		// core vertices opaque.
		for (int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex = vertexIndex + 1)
		{
			uvs[vertexIndex] = new Vector2(0f, 0f);
			colors[vertexIndex] = edgeColor;
		}
		Vector2 newerEndDirection = default(Vector2);
		Vector2 olderEndDirection = default(Vector2);
		Vector2 previousPoint;
		while (true)
		{
			// Points are taken relative to the newest dot, which is also where the mesh is drawn.
			Vector2 newerPoint = newerDot.p - (Vector2)drawPosition;
			Vector2 olderPoint = olderDot.p - (Vector2)drawPosition;
			// The newest segment forms the head: two side vertices at the older end, a point 40
			// percent back from the tip widened 1.5 times, and the tip at the newest point, joined
			// into five triangles.
			if (segmentIndex == 1)
			{
				newerEndDirection = newerPoint - olderPoint;
				olderEndDirection = newerEndDirection;
				Vector2 side = GFunc.Vector2Perp(olderEndDirection).normalized;
				Vector2 widePoint = Vector2.Lerp(newerPoint, olderPoint, 0.4f);
				vertices[0] = olderPoint;
				vertices[1] = olderPoint + side * halfWidth;
				vertices[2] = widePoint + side * halfWidth * 1.5f;
				vertices[3] = newerPoint;
				vertices[4] = widePoint - side * halfWidth * 1.5f;
				vertices[5] = olderPoint - side * halfWidth;
				triangles[0] = 0;
				triangles[1] = 1;
				triangles[2] = 3;
				triangles[3] = 1;
				triangles[4] = 2;
				triangles[5] = 3;
				triangles[6] = 5;
				triangles[7] = 0;
				triangles[8] = 3;
				triangles[9] = 5;
				triangles[10] = 3;
				triangles[11] = 4;
				triangles[12] = 1;
				triangles[13] = 3;
				triangles[14] = 5;
				colors[1] = centerColor;
				colors[3] = centerColor;
				colors[5] = centerColor;
			}
			else if (segmentIndex == dots.count - 1)
			{
				// The oldest segment narrows to a point at the oldest dot, and its wide end
				// follows the segment before it.
				previousPoint = (dots.GetObject(segmentIndex - 2) as TapLineDot).p - (Vector2)drawPosition;
				newerEndDirection = previousPoint - newerPoint;
				Vector2 newerSide = GFunc.Vector2Perp(newerEndDirection).normalized;
				int firstVertex = 6 + (segmentIndex - 2) * 8;
				int firstIndex = 15 + (segmentIndex - 2) * 12;
				float segment = segmentIndex;
				// Width falls linearly with age. With 4 dots, segment 3 gets a newer-end width of
				// 1 - 2/4 = 0.5.
				float newerWidth = 1 - (segment - 1) / dots.count;
				vertices[firstVertex + 0] = olderPoint;
				vertices[firstVertex + 1] = newerPoint + newerSide * halfWidth * newerWidth;
				vertices[firstVertex + 2] = newerPoint - newerSide * halfWidth * newerWidth;
				vertices[firstVertex + 3] = newerPoint + newerSide * halfWidth * newerWidth * 0.5f;
				vertices[firstVertex + 4] = newerPoint - newerSide * halfWidth * newerWidth * 0.5f;
				triangles[firstIndex + 0] = firstVertex + 0;
				triangles[firstIndex + 1] = firstVertex + 1;
				triangles[firstIndex + 2] = firstVertex + 2;
				triangles[firstIndex + 3] = firstVertex + 0;
				triangles[firstIndex + 4] = firstVertex + 3;
				triangles[firstIndex + 5] = firstVertex + 4;
				colors[firstVertex + 0] = centerColor;
				colors[firstVertex + 3] = centerColor;
				colors[firstVertex + 4] = centerColor;
			}
			else
			{
				previousPoint = (dots.GetObject(segmentIndex - 2) as TapLineDot).p - (Vector2)drawPosition;
				// The newer end lines up with the segment before it and the older end with this
				// segment. Since the next segment's newer end uses this direction too, neighbours
				// meet at the same angle.
				newerEndDirection = previousPoint - newerPoint;
				olderEndDirection = newerPoint - olderPoint;
				Vector2 newerSide = GFunc.Vector2Perp(newerEndDirection).normalized;
				Vector2 olderSide = GFunc.Vector2Perp(olderEndDirection).normalized;
				int firstVertex = 6 + (segmentIndex - 2) * 8;
				int firstIndex = 15 + (segmentIndex - 2) * 12;
				float segment = segmentIndex;
				// With 4 dots, segment 2 narrows from 0.75 at its newer end to 0.5 at its older
				// end.
				float newerWidth = 1 - (segment - 1) / dots.count;
				float olderWidth = 1 - segment / dots.count;
				// Vertices 0 to 3 form the full-width quad, and vertices 4 to 7 form an opaque
				// half-width quad inside it.
				vertices[firstVertex + 0] = olderPoint - olderSide * halfWidth * olderWidth;
				vertices[firstVertex + 1] = olderPoint + olderSide * halfWidth * olderWidth;
				vertices[firstVertex + 2] = newerPoint + newerSide * halfWidth * newerWidth;
				vertices[firstVertex + 3] = newerPoint - newerSide * halfWidth * newerWidth;
				vertices[firstVertex + 4] = olderPoint - olderSide * halfWidth * olderWidth * 0.5f;
				vertices[firstVertex + 5] = olderPoint + olderSide * halfWidth * olderWidth * 0.5f;
				vertices[firstVertex + 6] = newerPoint + newerSide * halfWidth * newerWidth * 0.5f;
				vertices[firstVertex + 7] = newerPoint - newerSide * halfWidth * newerWidth * 0.5f;
				triangles[firstIndex + 0] = firstVertex + 0;
				triangles[firstIndex + 1] = firstVertex + 1;
				triangles[firstIndex + 2] = firstVertex + 2;
				triangles[firstIndex + 3] = firstVertex + 0;
				triangles[firstIndex + 4] = firstVertex + 2;
				triangles[firstIndex + 5] = firstVertex + 3;
				triangles[firstIndex + 6] = firstVertex + 4;
				triangles[firstIndex + 7] = firstVertex + 5;
				triangles[firstIndex + 8] = firstVertex + 6;
				triangles[firstIndex + 9] = firstVertex + 4;
				triangles[firstIndex + 10] = firstVertex + 6;
				triangles[firstIndex + 11] = firstVertex + 7;
				colors[firstVertex + 4] = centerColor;
				colors[firstVertex + 5] = centerColor;
				colors[firstVertex + 6] = centerColor;
				colors[firstVertex + 7] = centerColor;
			}
			segmentIndex = segmentIndex + 1;
			// The loop ends after segment dots.count - 1, the one that reaches the oldest dot.
			if (segmentIndex == dots.count)
			{
				break;
			}
			newerDot = (dots.GetObject(segmentIndex - 1) as TapLineDot);
			olderDot = (dots.GetObject(segmentIndex) as TapLineDot);
		}
		lineMesh.Clear();
		lineMesh.vertices = vertices;
		lineMesh.triangles = triangles;
		lineMesh.uv = uvs;
		lineMesh.colors = colors;
		// Drawn at the newest point, at z 0.8, with no rotation, on layer 0.
		Graphics.DrawMesh(lineMesh, drawPosition, Quaternion.identity, lineMat, 0);
	}

	public virtual void Main()
	{
	}
}

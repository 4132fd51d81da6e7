using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The label every Label2DScript uses: builds the bitmap-font glyph mesh that LabelScript leaves to
/// an override.
/// </summary>
[Serializable]
public class GameLabelScript : LabelScript
{
	public GameLabelScript()
	{
	}

	/// <summary>
	/// One quad a glyph in Sprite2DScript's corner order (left-bottom, left-top, right-top,
	/// right-bottom), lines running down from y 0, so that UpdateAlignment finds each new line by
	/// its first quad's right edge falling back. Glyphs the font lacks are left out.
	/// </summary>
	public override void UpdateText()
	{
		if (useUnityFont || font == null)
		{
			return;
		}
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		LocalizationLang lang = localization ? localization.currentLanguage : LocalizationLang.None;
		float height = fontSizeFactor * 0.01f;
		float x = 0;
		float y = 0;
		foreach (char c in text ?? string.Empty)
		{
			if (c == '\n')
			{
				x = 0;
				y -= height * lineSpacing;
				continue;
			}
			FontCharacter fontCharacter = font.GetFontCharacter(c, lang);
			if (fontCharacter == null)
			{
				continue;
			}
			float width = height * fontCharacter.ratio;
			int v = vertices.Count;
			Vector4 lbrt = fontCharacter.lbrt;
			vertices.AddRange(new Vector3[] { new Vector3(x, y, 0), new Vector3(x, y + height, 0), new Vector3(x + width, y + height, 0), new Vector3(x + width, y, 0) });
			uv.AddRange(new Vector2[] { new Vector2(lbrt.x, lbrt.y), new Vector2(lbrt.x, lbrt.w), new Vector2(lbrt.z, lbrt.w), new Vector2(lbrt.z, lbrt.y) });
			triangles.AddRange(new int[] { v, v + 1, v + 2, v, v + 2, v + 3 });
			x += width * tabSpacing;
		}
		Mesh mesh = thisMeshFilter.mesh;
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		UpdateAlignment();
	}

	public virtual void Main()
	{
	}
}

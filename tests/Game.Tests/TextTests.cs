/*
 * Checks labels through the mesh that each LabelScript builds: how two-line text is laid out,
 * glyph replacement, language choice from the LANG environment variable, and switching between
 * bitmap and system fonts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TextTests
{
	static LabelScript Label(string text)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(LabelScript)).Cast<LabelScript>().First(l => l.text == text);
	}

	[Fact]
	public void TwoLineTextIsCentredOnItsAnchorAndCaptionsTakeTheSizeSetLast()
	{
		TestHost.New().Start();
		LabelScript comingSoon = Label("coming\nsoon");
		Vector3[] v = comingSoon.thisMeshFilter.mesh.vertices;
		Vector4 lbwh = comingSoon.GetLeftBottomAndWidthHeight();
		// Ten letters at four vertices each give 40, and the newline adds none.
		Assert.Equal(40, v.Length);
		Assert.Equal(0.7f, lbwh.w, 3);
		// GetLeftBottomAndWidthHeight returns left, bottom, width and height, so a left of minus
		// half the width means the text is centred on its anchor.
		Assert.Equal(-lbwh.z / 2, lbwh.x, 3);
		Assert.Equal(-lbwh.w / 2, lbwh.y, 3);
		Assert.Equal(lbwh.x, v[0].x, 3);
		// Vertices 24 to 39 belong to "soon", whose midpoint lies at 0, so the second line is
		// centred too.
		Assert.Equal(0, (v[24].x + v[39].x) / 2, 3);
		Assert.Equal(lbwh.y, v[24].y, 3);
		Assert.Equal(0.35f, Label("play game").GetLeftBottomAndWidthHeight().w, 3);
	}

	[Fact]
	public void AMissingGlyphIsTakenFromAReplacementSet()
	{
		TestHost.New().Start();
		LabelScript label = Label("play game");
		label.SetText("b");
		Vector2[] lower = label.thisMeshFilter.mesh.uv;
		label.SetText("B");
		// One glyph gives four UVs. "B" must reuse exactly the UVs of "b".
		Assert.Equal(4, lower.Length);
		Assert.Equal(lower, label.thisMeshFilter.mesh.uv);
	}

	[Fact]
	public void TheDeviceLanguageChoosesTheTexts()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try
		{
			GameHost host = TestHost.New();
			host.Start();
			host.Wait(5);
			Assert.Equal(LocalizationLang.RU, Localization.GetInstance().currentLanguage);
			Assert.Contains("label: играть", host.Screen());
		}
		finally
		{
			// Restores LANG even on failure, because every test runs in the same process
			// environment.
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void ALabelShowsTheFontSetLastAndItsSystemTextSitsOnIt()
	{
		TestHost.New().Start();
		LabelScript label = Label("play game");
		object bitmap = label.font;
		Font system = (Font)Resources.Load("Font/JapaneseNormal", typeof(Font));
		label.SetFont(system);
		// Only the renderer for the font set last is expected to be enabled.
		label.SetFont(bitmap);
		Assert.True(label.thisMeshRenderer.enabled);
		label.SetFont(system);
		Assert.True(label.meshRendererForTextMesh.enabled);

		GameObject holder = new GameObject();
		holder.transform.position = new Vector3(2, 1, 0);
		LabelScript placed = (LabelScript)holder.AddComponent(typeof(LabelScript));
		Assert.Equal(holder.transform.position, placed.thisTextMesh.transform.position);
	}
}

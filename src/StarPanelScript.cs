/*
 * Creates, textures and lays out up to five pairs of child sprites for a panel, with a back and a
 * star in each slot. SetStarCount destroys the old pairs and builds new ones. Every setter then
 * re-applies state through two shared passes: UpdateStarsTex sets textures and visibility, and
 * UpdateObjects sets sizes and positions, so textures, layout and panel size can be set in any
 * order. SetActiveStarsCount clamps against the count that exists when it is called, so it must
 * follow SetStarCount or it yields zero.
 */
using UnityEngine;

// A row of star slots laid out from fractions of the panel's content size: backs show the
// inactive texture, earned stars show the active texture on top of them.
[System.Serializable]
public class StarPanelScript : Sprite2DScript
{
	[HideInInspector]
	public Sprite2DScript[] starsBack;
	// Star size as a fraction of contentSize.
	[HideInInspector]
	public Vector2 starSize;
	/// <summary>
	/// Multiplies only the size of the backs, so they can be drawn larger or smaller than the stars
	/// around the same centre.
	/// </summary>
	[HideInInspector]
	public Vector2 starsBackScale;
	Sprite2DScript[] stars;
	float starOffsetFromBorderX;
	float starCenterY;

	int maxStarsCount;
	int currentStarsCount;
	int activeStarsCount;

	Texture2D activeStarTex;
	Texture2D inactiveStarTex;

	public override void Awake()
	{
		base.Awake();
		maxStarsCount = 5;
		starsBack = new Sprite2DScript[maxStarsCount];
		stars = new Sprite2DScript[maxStarsCount];
		starsBackScale = Vector2.one;
	}

	public virtual void SetStarsInfo(float starWidth, float starHeight, float borderOffsetX, float centerY)
	{
		starSize = new Vector2(starWidth, starHeight);
		starOffsetFromBorderX = borderOffsetX;
		starCenterY = centerY;
		UpdateObjects();
	}

	public virtual void SetStarItemTex(string activeName, string inactiveName, string resourcePath)
	{
		activeStarTex = textureFactory.FindOrCreateTexture(activeName, resourcePath);
		inactiveStarTex = textureFactory.FindOrCreateTexture(inactiveName, resourcePath);
		UpdateStarsTex();
	}

	public virtual void SetStarCount(int value)
	{
		// A value of zero, a negative value or one above five leaves the existing sprites
		// untouched.
		if (value > 0 && value <= maxStarsCount)
		{
			for (int i = 0; i < currentStarsCount; i++)
			{
				starsBack[i].Destroy();
				stars[i].Destroy();
			}
			currentStarsCount = value;
			for (int i = 0; i < value; i++)
			{
				starsBack[i] = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
				starsBack[i].SetTransparent(true);
				stars[i] = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
				stars[i].SetZOrder(253);
				stars[i].SetTransparent(true);
			}
			UpdateStarsTex();
			UpdateObjects();
		}
	}

	public virtual void SetActiveStarsCount(int value)
	{
		// For example, 7 with three slots gives 3; a later SetStarCount does not clamp it again.
		activeStarsCount = Mathf.Clamp(value, 0, currentStarsCount);
		UpdateStarsTex();
	}

	public virtual void UpdateStarsTex()
	{
		for (int i = 0; i < currentStarsCount; i++)
		{
			starsBack[i].SetTexture(inactiveStarTex);
			stars[i].SetTexture(activeStarTex);
			stars[i].SetVisible(visible && i < activeStarsCount);
		}
	}

	public virtual void UpdateObjects()
	{
		// Runs from Sprite2DScript.Awake before the arrays exist.
		if (stars == null)
			return;
		float starsAreaWidth = contentSize.x * (1 - starOffsetFromBorderX * 2) / currentStarsCount;
		Vector2 startPivotPoint = new Vector2(contentSize.x * -anchorPoint.x, contentSize.y * -anchorPoint.y);
		for (int i = 0; i < currentStarsCount; i++)
		{
			// Slot centres: with width 200, anchor x 0.5, border 0.1 and three slots, each slot is
			// 53.3 wide, so x is -53.3, 0 and 53.3.
			float x = startPivotPoint.x + contentSize.x * starOffsetFromBorderX + starsAreaWidth * (i + 0.5f);
			float y = startPivotPoint.y + contentSize.y * starCenterY;
			starsBack[i].SetContentSize2D(contentSize.x * starSize.x * starsBackScale.x, contentSize.y * starSize.y * starsBackScale.y);
			starsBack[i].SetLocalPosition2D(x, y);
			stars[i].SetContentSize2D(contentSize.x * starSize.x, contentSize.y * starSize.y);
			stars[i].SetLocalPosition2D(x, y);
		}
	}

	public override void SetVisible(bool value)
	{
		base.SetVisible(value);
		// Showing the whole panel shows every child: hide the stars not earned again.
		if (value)
			UpdateStarsTex();
	}

	public override void SetContentSize2D(float contentWidth, float contentHeight)
	{
		base.SetContentSize2D(contentWidth, contentHeight);
		UpdateObjects();
	}
}

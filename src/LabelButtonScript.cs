/*
 * A button with a text caption held in a child Label2DScript that is created on wake. The caption
 * sits at a set normalized local position. After ReplaceCaptionInCenter it is instead re-centred
 * on the button's content on every screen-size change. Press and release also tint the caption.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelButtonScript : GameButtonScript
{
	
	[HideInInspector]
	public Label2DScript caption;
	
	private bool locateCaptionInCenter;

	public LabelButtonScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		caption = AddObjectWithScript(typeof(Label2DScript), true) as Label2DScript;
		return;
	}

	public override void SetAnchorPoint(float pointX, float pointY)
	{
		base.SetAnchorPoint(pointX, pointY);
		// caption is null until Awake has created it.
		if (caption)
		{
			caption.SetAnchorPoint(pointX, pointY);
		}
		return;
	}

	public virtual void SetCaption(float lpx, float lpy, float fontSize, String text)
	{
		locateCaptionInCenter = false;
		caption.SetNormalizeLocalPosition2D(lpx, lpy);
		caption.SetLocalizationText(text);
		caption.SetFontSizeFactor(fontSize);
		// Refreshes positions and sizes so the new caption settings take effect.
		OnChangeScreenSize();
		return;
	}

	public override void SetTexture(Texture2D tex)
	{
		base.SetTexture(tex);
		if (tex)
		{
			SetRelativeWidthFromTexture();
		}
		return;
	}

	public virtual void ReplaceCaptionInCenter()
	{
		locateCaptionInCenter = true;
		OnChangeScreenSize();
		return;
	}

	public override void OnChangeScreenSize()
	{
		base.OnChangeScreenSize();
		caption.OnChangeScreenSize();
		if (locateCaptionInCenter)
		{
			caption.SetAnchorPoint(0.5f, 0.5f);
			// Example: worldContentSize 4 by 2 with anchor (0, 0) puts the caption at (2, 1); with
			// anchor (0.5, 0.5) it goes to (0, 0).
			caption.SetWorldLocalPosition2D((worldContentSize.x * -anchorPoint.x + (worldContentSize.x * 0.5f)), (worldContentSize.y * -anchorPoint.y + (worldContentSize.y * 0.5f)));
		}
		return;
	}

	public override void OnTouchBegan()
	{
		base.OnTouchBegan();
		// With a Unity font, the text mesh keeps its textColor instead of dimming.
		if (caption.labelScript.useUnityFont)
		{
			caption.labelScript.meshRendererForTextMesh.material.SetColor("_Color", caption.labelScript.textColor);
		}
		else
		{
			caption.labelScript.thisMeshRenderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));
		}
		return;
	}

	public override void OnTouchEnded()
	{
		base.OnTouchEnded();
		// On release the text mesh is used only when unityFont is also set; otherwise the label's
		// own renderer is reset to white.
		if ((caption.labelScript.useUnityFont && caption.labelScript.unityFont))
		{
			caption.labelScript.meshRendererForTextMesh.material.SetColor("_Color", caption.labelScript.textColor);
		}
		else
		{
			caption.labelScript.thisMeshRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
		}
		return;
	}

	public override void Main()
	{
	}

}

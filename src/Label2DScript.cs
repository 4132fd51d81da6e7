/*
 * Wraps a GameLabelScript that is added to the same object on wake, and forwards text, anchor,
 * font size and visibility to it. For GUI labels, UpdateLabel rescales the text by the ratio of
 * the live orthographic size to the origin one. A screen-size change reruns it.
 */
using System;
using UnityEngine;

[Serializable]
public class Label2DScript : Object2DScript
{
	
	[HideInInspector]
	public GameLabelScript labelScript;
	
	private float zoomFontSize;

	public Label2DScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		labelScript = gameObject.AddComponent(typeof(GameLabelScript)) as GameLabelScript;
		labelScript.SetFont(FontName.SymbolNormal);
		labelScript.tabSpacing = 0.9f;
		labelScript.SetAnchor(new Vector2(0.5f, 0.5f));
		return;
	}

	public virtual void UpdateLabel()
	{
		if (isGUIObject)
		{
			// Example: an orthographic size of 10 against an origin of 5 gives a scale of 2 on x
			// and y.
			float sizeFactor = Screen2D.orthographicSize / Screen2D.originOrthographicSize;
			Vector3 labelScale = labelScript.thisTransform.localScale;
			labelScale.x = sizeFactor;
			labelScript.thisTransform.localScale = labelScale;
			labelScale = labelScript.thisTransform.localScale;
			labelScale.y = sizeFactor;
			labelScript.thisTransform.localScale = labelScale;
		}
		return;
	}

	public override void OnChangeScreenSize()
	{
		base.OnChangeScreenSize();
		UpdateLabel();
		return;
	}

	public virtual void SetFontSizeFactor(float value)
	{
		labelScript.SetFontSizeFactor(value);
		zoomFontSize = value;
		UpdateLabel();
		return;
	}

	public override void SetObjectVisible(bool value)
	{
		base.SetObjectVisible(value);
		// Both renderers the label owns are switched, whichever one draws the text.
		labelScript.thisMeshRenderer.enabled = value;
		labelScript.meshRendererForTextMesh.enabled = value;
		return;
	}

	public override void SetAnchorPoint(float pointX, float pointY)
	{
		base.SetAnchorPoint(pointX, pointY);
		// Passes the stored anchorPoint, which the base call has just set.
		labelScript.SetAnchor(anchorPoint);
		return;
	}

	public virtual void SetText(String unicodeString)
	{
		labelScript.SetText(unicodeString);
		return;
	}

	public virtual void SetLocalizationText(String value)
	{
		labelScript.SetLocalizationText(value);
		return;
	}

	public override void Main()
	{
	}

}

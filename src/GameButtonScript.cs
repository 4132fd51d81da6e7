/*
 * A button that sets itself transparent on wake, dims itself and all child sprites to half grey
 * while pressed, and restores white on release.
 */
using System;
using UnityEngine;

[Serializable]
public class GameButtonScript : Button2DScript
{

	public GameButtonScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		SetTransparent(true);
		return;
	}

	public override void OnTouchBegan()
	{
		base.OnTouchBegan();
		// GetComponentsInChildren includes this object, so the button's own sprite darkens too.
		foreach (Sprite2DScript o in gameObject.GetComponentsInChildren(typeof(Sprite2DScript)))
		{
			o.thisMeshRenderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));
		}
		return;
	}

	public override void OnTouchEnded()
	{
		base.OnTouchEnded();
		foreach (Sprite2DScript o in gameObject.GetComponentsInChildren(typeof(Sprite2DScript)))
		{
			o.thisMeshRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
		}
		return;
	}

	public override void Main()
	{
	}

}

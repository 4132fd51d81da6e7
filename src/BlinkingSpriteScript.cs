/*
 * Makes a sprite blink: while enabled and visible, a countdown alternates the mesh renderer
 * between shown for showTime and hidden for hideTime, which Awake sets to 3 s and 0.2 s.
 */
using UnityEngine;

[System.Serializable]
public class BlinkingSpriteScript : Sprite2DScript
{

	[HideInInspector]
	public float showTime;
	[HideInInspector]
	public float hideTime;

	float currentTime;
	bool showing;

	public override void Awake()
	{
		base.Awake();

		showTime = 3f;
		hideTime = 0.2f;
		SetTransparent(true);
	}

	public override void Update()
	{
		if(enable && visible)
		{
			base.Update();

			currentTime -= Time.deltaTime;

			if(currentTime <= 0)
			{
				showing = !showing;
				
				if(showing)
					currentTime = showTime;
				else
					currentTime = hideTime;

				if(currentTime > 0)
					thisMeshRenderer.enabled = showing;
			}
		}
	}
}

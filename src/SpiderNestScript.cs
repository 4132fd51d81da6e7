/*
 * A nest sprite that, once Hide starts its timer, fades from opaque to transparent over the given
 * time and then disables its object. OnGameReset enables it again, stops the timer and restores
 * full opacity.
 */
using UnityEngine;

[System.Serializable]
public class SpiderNestScript : SceneObjectScript
{
	Sprite2DScript nestSprite;

	float lifeTime;
	float currentLifeTime;
	bool  timerEnable;

	public override void Awake()
	{
		base.Awake();
		
		texturePath = "Texture/Game/Spider/";

		nestSprite = AddSprite(typeof(Sprite2DScript), "spider_nest", 0.5f, 0.5f, 255) as Sprite2DScript;
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );
		
		if(nestSprite)
			nestSprite.SetContentSize2D( contentWidth, contentHeight );
	}

	public virtual void Hide(float hideTime)
	{
		timerEnable = true;
		lifeTime = hideTime;
		currentLifeTime = 0;
	}

	public override void OnGameReset()
	{
		base.OnGameReset();

		SetEnable(true);

		timerEnable = false;

		nestSprite.SetColor( new Color(1,1,1,1) );
	}

	public virtual void Update()
	{
		if(enable && timerEnable && sceneObjectState == SceneObjectState.Update)
		{
			// Disabling comes on the frame after the fade reaches its end.
			if(currentLifeTime < lifeTime)
			{
				currentLifeTime += Time.deltaTime;

				// The clamp keeps alpha from going below zero, e.g. with hideTime 2 and 2.1 s
				// elapsed the alpha is 0.
				if(currentLifeTime > lifeTime)
					currentLifeTime = lifeTime;

				nestSprite.SetColor( new Color(1,1,1,1 - currentLifeTime/lifeTime ) );
			}
			else
			{
				timerEnable = false;
				SetEnable(false);
			}
		}
	}
}

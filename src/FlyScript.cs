using UnityEngine;

[System.Serializable]
public class FlyScript : SceneObjectScript
{
	Sprite2DScript flySprite;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		flySprite = AddSprite(typeof(Sprite2DScript), "fly_web", 0.5f, 0.5f, 255);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(flySprite)
			flySprite.SetContentSize2D( contentWidth, contentHeight );
	}

	public virtual void HideFly()
	{
		// Disabled, the fly is hidden and no longer checks for the spider.
		SetEnable(false);
	}

	public override void OnGameReset()
	{
		base.OnGameReset();

		SetEnable(true);
	}

	public virtual void Update()
	{
		if(enable && !isPause && gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			// Caught as a star is: the centres closer than the sum of both radii.
			if(Vector2.Distance(gameManager.spider.thisTransform.position,thisTransform.position) < (gameManager.spider.worldObjectRadius + worldObjectRadius))
				gameManager.CatchFly(this);
		}
	}
}

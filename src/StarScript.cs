/*
 * A collectible star made of a glow sprite and an animated star sprite, reported to the game
 * manager when the spider touches it. While the star is enabled and in the update state, each
 * Update compares the spider-to-star distance with the sum of their radii. OnGameStart loops the
 * animation, and OnGameReset stops it and enables the star again.
 */
using UnityEngine;

[System.Serializable]
public class StarScript : SceneObjectScript
{
	[HideInInspector]
	public AnimSpriteScript starSprite;
	Sprite2DScript glowSprite;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Star/";

		glowSprite = AddSprite(typeof(Sprite2DScript), "bonus_star_glow", 0.5f, 0.5f, 254);
		starSprite = AddSprite(typeof(AnimSpriteScript), "bonus_star", 0.5f, 0.5f, 253) as AnimSpriteScript;

		starSprite.playbackMethod = PlaybackMethod.FirstToLastAndBack;
		starSprite.SetAnimInfo(51,52,1,5,0.1f,0);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );
		
		if(starSprite)
		{
			// The star is drawn at 80% size and raised by a twentieth of the height, over a glow
			// at 130%; the glow is created together with it in Awake.
			starSprite.SetContentSize2D( contentWidth*0.8f, contentHeight*0.8f );
			starSprite.SetLocalPosition2D(0,2*contentHeight/40);

			glowSprite.SetContentSize2D( contentWidth*1.3f, contentHeight*1.3f);
		}
	}

	public virtual void Update()
	{
		if(enable && gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			// Circle overlap test, e.g. radii 0.3 and 0.2 catch the star once the centres are less
			// than 0.5 apart.
			if(Vector2.Distance(gameManager.spider.thisTransform.position,thisTransform.position) < (gameManager.spider.worldObjectRadius + worldObjectRadius))
				gameManager.CatchStar(this);
		}
	}

	public override void OnGameReset()
	{
		base.OnGameReset();
		
		starSprite.StopAnim();
		SetEnable(true);
	}

	public override void OnGameStart()
	{
		base.OnGameStart();
		
		starSprite.playOnce = false;
		starSprite.PlayAnim();
	}


}

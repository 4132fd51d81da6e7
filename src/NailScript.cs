/*
 * A nail the player taps: it draws one 35x35 cell of the nail sheet, and a touch that lands within
 * its radius of its centre has the game manager create the spider's rope from this nail.
 */
using UnityEngine;

[System.Serializable]
public class NailScript : SceneObjectScript
{
	AnimSpriteScript nailSprite;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		nailSprite = AddSprite(typeof(AnimSpriteScript), "nail", 0.5f, 0.5f, 255) as AnimSpriteScript;
		// Starts on the sheet's first cell; SetHookImage can pick another look later.
		SetHookImage(0);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(nailSprite)
			nailSprite.SetContentSize2D( contentWidth, contentHeight );
	}

	public virtual void SetHookImage(int index)
	{
		// One 35x35 cell of the nail sheet per look; the index counts from 0, as teleport indexes do.
		nailSprite.SetAnimInfo(35,35,index+1,1,0.1f,0);
	}

	public override void OnTouchBegan(Vector2 worldPosition)
	{
		if(Vector2.Distance(worldPosition,thisTransform.position) < worldObjectRadius)
			gameManager.CreateRopeForSpider(this);
	}
}

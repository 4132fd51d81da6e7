using UnityEngine;

[System.Serializable]
public class BubbleScript : SceneObjectScript
{
	[HideInInspector]
	public float force;

	AnimSpriteScript bubbleSprite;
	SpiderScript spider;
	bool isFree;
	bool bursting;
	float riseSpeed;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		// Frame 1 is the bubble, frames 2..4 its pop.
		bubbleSprite = AddSprite(typeof(AnimSpriteScript), "bubble", 0.5f, 0.5f, 255) as AnimSpriteScript;
		bubbleSprite.SetAnimInfo(64,64,1,4,0.05f,0);
		bubbleSprite.playOnce = true;

		// A spawned bubble gets no b_ff from the map, so it lifts with this.
		force = 0.1f;
		riseSpeed = Screen2D.OriginScreenToWorld(60.0f);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(bubbleSprite)
			bubbleSprite.SetContentSize2D( contentWidth, contentHeight );
	}

	public virtual void MakeFree()
	{
		isFree = true;
	}

	/// <summary>
	/// Lets the spider go and pops; animated pops play the sheet first. A spawned bubble removes
	/// itself, a level bubble hides until GameReset.
	/// </summary>
	public virtual void Burst(bool animated)
	{
		spider = null;
		isFree = false;
		bursting = true;

		if(animated)
			bubbleSprite.PlayAnim();
		else
			Hide();
	}

	public virtual void Hide()
	{
		bursting = false;

		if(destroyOnReloadLevel)
			Destroy();
		else
			SetEnable(false);
	}

	// Bursting by itself (tapped or out of the level) lets the spider know first.
	public virtual void BurstBySelf()
	{
		if(spider)
			spider.SetInsideBubble(null);
		Burst(true);
	}

	public override void OnTouchBegan(Vector2 worldPosition)
	{
		if(!bursting && Vector2.Distance(worldPosition,thisTransform.position) < worldObjectRadius)
			BurstBySelf();
	}

	public override void OnGameReset()
	{
		// The spider drops its link first, so its own reset does not burst this bubble again.
		if(spider)
			spider.SetInsideBubble(null);

		base.OnGameReset();

		spider = null;
		isFree = false;
		bursting = false;
		bubbleSprite.StopAnim();
		SetEnable(true);
	}

	public virtual void FixedUpdate()
	{
		// The bubble lifts the spider through its body; the spider's physics moves it.
		if(spider && !isPause)
			spider.thisRigidbody.AddForce(Vector3.up * force);
	}

	public virtual void Update()
	{
		if(!enable || isPause)
			return;

		if(bursting)
		{
			if(!bubbleSprite.playing)
				Hide();
			return;
		}

		if(gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			SpiderScript gameSpider = gameManager.spider;

			if(spider)
				SetWorldPosition2D(spider.thisTransform.position);
			else
			{
				if(isFree)
					SetWorldPosition2D(thisTransform.position + Vector3.up * (riseSpeed * Time.deltaTime));

				// Takes a spider that is in no other bubble when the centres are closer than the
				// sum of both radii.
				if(!gameSpider.inBubble && (gameSpider.state != SpiderState.ElectricShock) &&
				   (Vector2.Distance(gameSpider.thisTransform.position,thisTransform.position) < (gameSpider.worldObjectRadius + worldObjectRadius)))
				{
					spider = gameSpider;
					spider.SetInsideBubble(this);
					MakeFree();
				}
			}

			if(thisTransform.position.y > gameManager.worldLevelEdge.z)
				BurstBySelf();
		}
	}
}

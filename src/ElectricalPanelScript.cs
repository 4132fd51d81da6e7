using UnityEngine;

[System.Serializable]
public class ElectricalPanelScript : SceneObjectScript
{
	[HideInInspector]
	public float onTime;
	[HideInInspector]
	public float offTime;
	[HideInInspector]
	public bool deactivateAfterCollision;

	Sprite2DScript panelSprite;
	Sprite2DScript sparkSprite;
	bool isOn;
	float currentTime;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		panelSprite = AddSprite(typeof(Sprite2DScript), "elcity_panel", 0.5f, 0.5f, 255);
		sparkSprite = AddSprite(typeof(Sprite2DScript), "elcity_spark", 0.5f, 0.5f, 254);

		OnGameReset();
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(panelSprite)
		{
			panelSprite.SetContentSize2D( contentWidth, contentHeight );
			sparkSprite.SetContentSize2D( contentWidth, contentHeight*2 );
		}
	}

	public virtual void SetPanelWidth(float width)
	{
		SetContentSize2D(width, contentSize.y);
	}

	public virtual void SetOn(bool value)
	{
		isOn = value;
		currentTime = 0;
		sparkSprite.SetVisible(value);
	}

	public override void OnGameReset()
	{
		base.OnGameReset();

		// isActive false keeps the panel off after a shock until the level restarts.
		isActive = true;
		SetOn(true);
	}

	public override void OnGameStart()
	{
		base.OnGameStart();

		SetOn(true);
	}

	public virtual void Update()
	{
		if(enable && !isPause && gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			// On for onTime, then off for offTime, and round again.
			currentTime += Time.deltaTime;
			if(isOn ? (currentTime >= onTime) : (isActive && (currentTime >= offTime)))
				SetOn(!isOn);

			SpiderScript spider = gameManager.spider;

			if(isOn && (spider.state != SpiderState.ElectricShock))
			{
				// The spider touches the panel when its centre comes within its radius of the
				// panel's rect, taken in the panel's own (rotated) frame.
				Vector2 p = GFunc.RotateByAngle(spider.thisTransform.position - thisTransform.position, -rotation2D);
				if((Mathf.Abs(p.x) < worldContentSize.x*0.5f + spider.worldObjectRadius) &&
				   (Mathf.Abs(p.y) < worldContentSize.y*0.5f + spider.worldObjectRadius))
				{
					gameManager.ElectricShockSpider();

					if(deactivateAfterCollision)
					{
						isActive = false;
						SetOn(false);
					}
				}
			}
		}
	}
}

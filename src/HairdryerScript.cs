using UnityEngine;

[System.Serializable]
public class HairdryerScript : SceneObjectScript
{
	[HideInInspector]
	public float airflowWidth;
	[HideInInspector]
	public float airflowLength;
	[HideInInspector]
	public float airflowPower;
	[HideInInspector]
	public bool isOn;

	Sprite2DScript hairdryerSprite;
	Sprite2DScript airflowSprite;
	// 1 blows along the hairdryer's x axis, -1 against it when flipped.
	float direction = 1;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		hairdryerSprite = AddSprite(typeof(Sprite2DScript), "winder", 0.5f, 0.5f, 255);
		airflowSprite = AddSprite(typeof(Sprite2DScript), "winder_air", 0, 0.5f, 254);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(hairdryerSprite)
			hairdryerSprite.SetContentSize2D( contentWidth, contentHeight );
	}

	public virtual void SetFlipX(bool flip)
	{
		direction = flip ? -1 : 1;
		hairdryerSprite.SetFlipX(flip);
		airflowSprite.SetFlipX(flip);
	}

	public override void OnLevelLoaded()
	{
		// The map sets the airflow after the hairdryer is made: it starts at the nozzle, the front
		// edge.
		airflowSprite.SetAnchorPoint(direction > 0 ? 0 : 1, 0.5f);
		airflowSprite.SetContentSize2D(airflowLength, airflowWidth);
		airflowSprite.SetLocalPosition2D(contentSize.x*0.5f*direction, 0);
		airflowSprite.SetVisible(isOn);
	}

	public virtual void FixedUpdate()
	{
		if(enable && isOn && !isPause && gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			SpiderScript spider = gameManager.spider;

			// The spider's place in the hairdryer's frame: x along the airflow from the nozzle,
			// y across it.
			Vector2 p = GFunc.RotateByAngle(spider.thisTransform.position - thisTransform.position, -rotation2D);
			float distance = p.x*direction - worldContentSize.x*0.5f;

			if((distance >= 0) && (distance < Screen2D.OriginScreenToWorld(airflowLength)) &&
			   (Mathf.Abs(p.y) < Screen2D.OriginScreenToWorld(airflowWidth)*0.5f))
			{
				// Full power at the nozzle, falling to none at the end of the airflow.
				float power = GFunc.FloatK(distance, 0, Screen2D.OriginScreenToWorld(airflowLength), airflowPower);
				spider.thisRigidbody.AddForce(GFunc.AngleToVector2(rotation2D) * (direction * power));
			}
		}
	}
}

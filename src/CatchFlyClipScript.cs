using UnityEngine;

/// <summary>
/// Played at the caught fly once the camera rests on it: the fly struggles in its web under a puff
/// of smoke. The game manager opens the result panel when playing turns false.
/// </summary>
[System.Serializable]
public class CatchFlyClipScript : SceneObjectScript
{
	[HideInInspector]
	public bool playing;

	float loopTime = 0.75f;
	float clipTime;
	float currentTime;

	Sprite2DScript webSprite;
	Sprite2DScript flySprite;
	Sprite2DScript smokeSprite;

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Intro/";

		webSprite = AddSprite(typeof(Sprite2DScript), "intro_fly_web", 0.5f, 0.5f, 255);
		flySprite = AddSprite(typeof(Sprite2DScript), "intro_fly_body", 0.5f, 0.5f, 254);
		smokeSprite = AddSprite(typeof(Sprite2DScript), "intro_fly_smoke", 0.5f, 0.5f, 253);
		SetVisible(false);
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(smokeSprite)
		{
			webSprite.SetContentSize2D( contentWidth*1.5f, contentHeight*1.5f );
			flySprite.SetContentSize2D( contentWidth*0.7f, contentHeight*0.7f );
			smokeSprite.SetContentSize2D( contentWidth, contentHeight );
		}
	}

	/// <summary>
	/// Shows the clip and plays its loop the given number of times.
	/// </summary>
	public virtual void PlayClip(int loops)
	{
		clipTime = loops * loopTime;
		currentTime = 0;
		playing = true;
		SetVisible(true);
	}

	public override void OnGameReset()
	{
		base.OnGameReset();

		playing = false;
		SetVisible(false);
	}

	public virtual void Update()
	{
		// isPause comes with the GamePause event, so the clip holds still while the game is paused.
		if (enable && playing && !isPause)
		{
			currentTime += Time.deltaTime;

			float loop = currentTime % loopTime / loopTime;
			flySprite.SetRotation2D(15 * Mathf.Sin(loop * 2 * Mathf.PI));
			smokeSprite.SetLocalPosition2D(0, contentSize.y * 0.4f * loop);
			smokeSprite.SetScale(0.5f + loop);

			if (currentTime >= clipTime) playing = false;
		}
	}
}

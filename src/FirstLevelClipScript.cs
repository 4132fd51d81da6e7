using UnityEngine;

/// <summary>
/// Intro of room 1 level 1: the bell rings under drifting clouds, the fly drops onto its web and
/// the camera closes in on it. It ends by itself after clipTime; a touch skips it through the game
/// manager.
/// </summary>
[System.Serializable]
public class FirstLevelClipScript : Object2DScript
{
	[HideInInspector]
	public Vector2 startPosition;
	[HideInInspector]
	public float startOrthoSize;
	[HideInInspector]
	public bool isPlaying;

	float clipTime = 4.5f;
	float currentTime;
	Camera sceneCamera;

	Sprite2DScript[] clouds;
	Sprite2DScript bellSprite;
	Sprite2DScript dingSprite;
	Sprite2DScript flySprite;
	Sprite2DScript smokeSprite;
	Sprite2DScript facesSprite;

	public override void Awake()
	{
		base.Awake();

		// Laid out in origin screen units over one 320x480 screen from the world origin.
		AddClipSprite("intro_bell_back", 160, 240, 320, 480, 255);
		clouds = new Sprite2DScript[3];
		for (int i = 0; i < 3; i++)
			clouds[i] = AddClipSprite("intro_cloud" + (i + 1), 40 + i * 100, 440 - i * 30, 110, 55, 253);
		AddClipSprite("intro_fly_web", 160, 170, 220, 220, 253);
		bellSprite = AddClipSprite("intro_bell_bell", 160, 400, 90, 100, 251);
		bellSprite.SetAnchorPoint(0.5f, 1);
		AddClipSprite("intro_bell_pimpochka", 160, 410, 24, 24, 250);
		dingSprite = AddClipSprite("intro_bell_ding", 240, 330, 80, 50, 250);
		flySprite = AddClipSprite("intro_fly_body", 160, 600, 70, 70, 250);
		// The cook's hat rides on the fly.
		AddClipSprite("intro_fly_cook", 160, 640, 50, 40, 249).thisTransform.parent = flySprite.thisTransform;
		smokeSprite = AddClipSprite("intro_fly_smoke", 160, 220, 80, 80, 248);
		facesSprite = AddClipSprite("intro_faces", 160, 60, 240, 100, 248);
		dingSprite.SetVisible(false);
		smokeSprite.SetVisible(false);
		facesSprite.SetVisible(false);

		startPosition = Screen2D.OriginScreenToWorld(Screen2D.originScreenSize * 0.5f);
		startOrthoSize = Screen2D.originOrthographicSize;
		isPlaying = true;
	}

	public virtual Sprite2DScript AddClipSprite(string texName, float x, float y, float w, float h, byte z)
	{
		Sprite2DScript sprite = AddObjectWithScript(typeof(Sprite2DScript), false) as Sprite2DScript;
		sprite.SetTexture(texName, "Texture/Game/Intro/");
		sprite.SetTransparent(true);
		sprite.SetContentSize2D(w, h);
		sprite.SetPosition2D(x, y);
		sprite.SetZOrder(z);
		return sprite;
	}

	public virtual void SetSceneCamera(Camera camera)
	{
		sceneCamera = camera;
	}

	public virtual void Update()
	{
		// enable drops on Destroy, so a skipped clip no longer moves the camera.
		if (enable && isPlaying)
		{
			currentTime += Time.deltaTime;

			for (int i = 0; i < 3; i++)
				clouds[i].SetPosition2D(40 + i * 100 + currentTime * (10 + i * 6), 440 - i * 30);
			bellSprite.SetRotation2D(20 * Mathf.Sin(currentTime * 8) * Mathf.Clamp01(2 - currentTime));
			dingSprite.SetVisible(currentTime > 0.4f && currentTime < 2);
			flySprite.SetPosition2D(160, GFunc.LerpFloat(600, 190, Mathf.Clamp01(currentTime - 1.5f)));

			// From 2.5 s the smoke puffs up, the faces look on and the camera closes in on the fly.
			float closeUp = Mathf.Clamp01((currentTime - 2.5f) / 2);
			smokeSprite.SetVisible(closeUp > 0);
			facesSprite.SetVisible(closeUp > 0);
			smokeSprite.SetPosition2D(160, 220 + 60 * closeUp);
			smokeSprite.SetScale(1 + closeUp);
			if (sceneCamera)
			{
				Vector3 cameraPosition = Vector2.Lerp(startPosition, flySprite.thisTransform.position, closeUp * 0.5f);
				cameraPosition.z = sceneCamera.transform.position.z;
				sceneCamera.transform.position = cameraPosition;
				sceneCamera.orthographicSize = startOrthoSize * (1 - 0.3f * closeUp);
			}

			if (currentTime >= clipTime) isPlaying = false;
		}
	}
}

/*
 * Runs one decorative rain of 28 falling, spinning star sprites attached to a camera. The static
 * methods create, destroy, show or hide the single shared instance. Awake builds the stars, and
 * Update moves each active star down and spins it. A star's lifeTime also serves as its state: it
 * is positive while the star falls, counts down and fades once the star is below a screen
 * threshold, and is negative while the star waits to respawn with new random speed, spin,
 * position, size and opacity.
 */
using UnityEngine;

[System.Serializable]
public class StarRainScript : Object2DScript
{
	int starCount;
	FallingStarScript[] stars;

	public StarRainScript()
	{
		// Set in the constructor so Awake can size the array from it.
		starCount = 28;
	}

	static StarRainScript starRainInstance;

	public static void CreateStarRain(Transform cameraTransform)
	{
		if (starRainInstance == null)
		{
			starRainInstance = new GameObject().AddComponent(typeof(StarRainScript)) as StarRainScript;

			starRainInstance.thisTransform.parent = cameraTransform;

			Vector2 pos = new Vector2(6 * Screen2D.GetScreenRatio(), 12);
			
			starRainInstance.SetWorldLocalPosition2D( 0, pos.y);
			
			for(int i=0; i < starRainInstance.starCount; i++)
			{
				starRainInstance.stars[i].PlayAnim();
			}
			
			starRainInstance.SetZOrder(210);

		}
	}

	public static void DestroyStarRain()
	{
		if (starRainInstance != null)
		{
			GameObject.Destroy(starRainInstance.gameObject);
			starRainInstance = null;
		}
	}

	public static void SetRainVisible(bool value)
	{
		if (starRainInstance != null)
		{
			starRainInstance.SetVisible(value);

			// Animations are paused or resumed together with visibility.
			for(int i=0; i < starRainInstance.starCount; i++)
				if (value)
					starRainInstance.stars[i].ResumeAnim();
				else
					starRainInstance.stars[i].PauseAnim();
		}
	}

	public override void Awake()
	{
		base.Awake();

		stars = new FallingStarScript[starCount];

		for(int i=0; i < starCount; i++)
		{
			stars[i] = AddObjectWithScript(typeof(FallingStarScript), false) as FallingStarScript;
			stars[i].SetTexture("bonus_star","Texture/Game/Star/" );
			// Only the sign and a negative value count here: a positive value is replaced inside
			// RandomizeStar, and a negative one is the wait before the first spawn.
			stars[i].lifeTime = 3f - Random.Range(0,1f)*4f;
			stars[i].SetTransparent(true);
			stars[i].playbackMethod = PlaybackMethod.FirstToLastAndBack;
			
			if(stars[i].lifeTime > 0)
			{
				RandomizeStar(stars[i]);
				stars[i].SetVisible(true);
			}
			else
				stars[i].SetVisible(false);
		}
	}

	public virtual void RandomizeStar(FallingStarScript star)
	{
		star.SetAnimInfo(51,52,1,5,0.1f,0);
		star.SetNormalizeContentSizeFromTexture(0.05f);
		// lifeTime is 0.3 to 0.93 s of time left below the threshold, and hideTime, 0.2 to 0.65 s,
		// is where fading starts within it.
		star.lifeTime = 0.3f + Random.Range(0,1f)*0.63f;
		star.vel = 0.2f + Random.Range(0,1f)*2.3f;
		star.angVel = (1f - Random.Range(0,1f)*2f)*2;
		star.SetLocalPosition2D( Random.Range(0,1f)*Screen.width,0);
		star.transparency = 0.5f + Random.Range(0,1f)*0.5f;
		star.SetAlpha(1);
		star.hideTime = 0.2f + Random.Range(0,1f)*0.45f;

		float tscale = 0.5f + Random.Range(0,1f)*0.5f;
		Vector3 starScale = star.thisTransform.localScale;
		starScale.x = tscale;
		starScale.y = tscale;
		star.thisTransform.localScale = starScale;
	}

	public virtual void Update()
	{
		if(visible)
		for(int i=0; i < starCount; i++)
		{
			if(stars[i].lifeTime > 0)
			{
				Vector2 prevPos = stars[i].thisTransform.localPosition;

				Vector3 starPos = stars[i].thisTransform.localPosition;
				// Falls at vel*3 units per second, from 0.6 to 7.5.
				starPos.y = starPos.y - stars[i].vel*3*Time.deltaTime;
				stars[i].thisTransform.localPosition = starPos;
				stars[i].SetRotation2D(stars[i].rotation2D + stars[i].angVel*10*Time.deltaTime);

				// Time is only spent once the star was already below the threshold line, so above
				// it the star just falls.
				if(prevPos.y < -Screen2D.OriginScreenToWorld(160f))
				{
					stars[i].lifeTime -= Time.deltaTime;

					if(stars[i].lifeTime <= stars[i].hideTime)
						stars[i].SetAlpha(stars[i].transparency * stars[i].lifeTime / stars[i].hideTime);

					if(stars[i].lifeTime <= 0)
					{
						// A respawn wait of 0.1 to 1 s, counted back up towards zero in the else
						// branch.
						stars[i].lifeTime = -0.1f - Random.Range(0,1f)*0.9f;
						stars[i].SetVisible(false);
					}
				}
			}
			else
			{
				stars[i].lifeTime += Time.deltaTime;

				if(stars[i].lifeTime >= 0)
				{
					stars[i].lifeTime = 3f - Random.Range(0,1f)*4f;
					RandomizeStar(stars[i]);

					stars[i].SetVisible(true);
				}
			}
		}
	}

}

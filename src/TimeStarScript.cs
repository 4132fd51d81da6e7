/*
 * A star that must be caught within a time limit. A clock drawn over it counts down, and when time
 * runs out the star hides, plays a sound and a splash, and disables itself once the splash ends.
 * The base catch check runs only while the star is active. The timer runs only from OnGameStart
 * until OnCatchFly stops it. SetLifeTime sets the limit and restarts the count, and OnGameReset
 * reuses the current limit while restoring sprite order and rotation.
 */
using UnityEngine;

[System.Serializable]
public class TimeStarScript : StarScript
{
	Sprite2DScript clockBack1;
	Sprite2DScript clockBack2;
	Sprite2DScript clockTop1;
	Sprite2DScript clockTop2;
	Sprite2DScript dial;
	Sprite2DScript clockArrow;

	AnimSpriteScript splash;

	float lifeTime;
	float currentLifeTime;
	bool  timerEnable;

	float lastLifeTime;

	public override void Awake()
	{
		base.Awake();
		
		splash = AddSprite(typeof(AnimSpriteScript), "star_out", 0.5f, 0.5f, 254) as AnimSpriteScript;
		splash.SetAnimInfo(84,76,1,4,0.1f,0);
		splash.playOnce = true;
		
		// Two red back halves and two white top halves are anchored at opposite edges, with the
		// second of each mirrored, and form the clock whose layering is swapped as time passes.
		clockBack1 = AddSprite(typeof(Sprite2DScript), "star_t_red", 0f, 0.5f, 252);
		clockBack2 = AddSprite(typeof(Sprite2DScript), "star_t_red", 1f, 0.5f, 252);
		clockTop1 = AddSprite(typeof(Sprite2DScript), "star_t_white", 0f, 0.5f, 251);
		clockTop2 = AddSprite(typeof(Sprite2DScript), "star_t_white", 1f, 0.5f, 251);
		dial = AddSprite(typeof(Sprite2DScript), "star_t_tiks", 0.5f, 0.5f, 250);
		clockArrow = AddSprite(typeof(Sprite2DScript), "star_t_arr", 0.5f, 0f, 249);

		clockBack2.SetFlipX(true);
		clockTop2.SetFlipX(true);
		
		ResetObject();
	}
	
	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );
		
		if(clockBack1)
		{
			clockBack1.SetContentSize2D( contentWidth*0.158f, contentHeight*0.315f);
			clockBack2.SetContentSize2D( contentWidth*0.158f, contentHeight*0.315f);
			dial.SetContentSize2D(contentWidth*0.28f, contentHeight*0.28f);
			clockTop1.SetContentSize2D( contentWidth*0.158f, contentHeight*0.315f);
			clockTop2.SetContentSize2D( contentWidth*0.158f, contentHeight*0.315f);
			clockArrow.SetContentSize2D( contentWidth*0.05f, contentHeight*0.25f);
			splash.SetContentSize2D( contentWidth*1.4f, contentHeight*1.4f);
		}
	}

	public virtual void SetLifeTime( float value )
	{
		lifeTime = value;
		currentLifeTime = 0;
		// Starting at 1 makes the first timed frame apply the first-half layering, since a
		// fraction near 0 differs from 1 by more than 0.5.
		lastLifeTime = 1;
	}

	public override void ResetObject()
	{
		base.ResetObject();
		
		isActive = true;
		SetVisible(true);
		
		splash.SetVisible(false);
	}

	public override void OnGameStart()
	{
		base.OnGameStart();
		timerEnable = true;
	}

	public override void OnGameReset()
	{
		base.OnGameReset();
		
		ResetObject();
		
		// Passing back the current limit restarts the count and the layering with the same
		// duration.
		SetLifeTime(lifeTime);
		
		clockBack1.SetZOrder(252);
		clockBack2.SetZOrder(251);
		clockTop1.SetZOrder(250);
		clockTop2.SetZOrder(248);
		
		clockBack2.SetRotation2D(0);
		clockArrow.SetRotation2D(0);
	}
	
	public override void OnCatchFly()
	{
		timerEnable = false;
	}

	public override void Update()
	{
		// The base catch check is skipped once the star has timed out.
		if(isActive)
			base.Update();

		if(isPause) return;

		if(enable && timerEnable && (sceneObjectState == SceneObjectState.Update))
		{
			if(isActive)
			{
				if(currentLifeTime < lifeTime)
				{
					currentLifeTime += Time.deltaTime;
					
					if(currentLifeTime > lifeTime)
						currentLifeTime = lifeTime;

					// The arrow and the second red half turn from 0 to -360 degrees over the
					// lifetime, e.g. -90 at one quarter.
					float angle = -360*currentLifeTime/lifeTime;
					
					clockBack2.SetRotation2D(angle);
					clockArrow.SetRotation2D(angle);
					
					// Layering changes only when the fraction has moved more than 0.5 since the
					// last change, so it happens once at the start and once past halfway, e.g.
					// after a first fraction of 0.02 the second change comes above 0.52.
					if(Mathf.Abs( lastLifeTime-currentLifeTime/lifeTime) > 0.5f)
					{
						lastLifeTime = currentLifeTime/lifeTime;
						
						if(lastLifeTime < 0.5f)
						{
							clockBack1.SetZOrder(252);
							clockBack2.SetZOrder(250);
							clockTop1.SetZOrder(251);
							clockTop2.SetZOrder(249);
						}
						else
						{
							clockBack1.SetZOrder(249);
							clockBack2.SetZOrder(250);
							clockTop1.SetZOrder(251);
							clockTop2.SetZOrder(252);
						}
					}
				}
				else
				{
					gameManager.PlaySound("star_fall", true, 1f, false);

					isActive = false;
					SetVisible(false);
					splash.PlayAnim();
					splash.SetVisible(true);
				}
			}
			else
			{
				// After timing out, the star waits for the one-shot splash to finish before
				// disabling itself.
				if(!splash.playing)
					SetEnable(false);
			}
		}
	}

}

/*
 * Paired portals: when the spider's last movement segment crosses a portal's line while moving
 * into its front side, the spider is shrunk, detached and made non-physical. After a short delay
 * it is placed at the paired portal, keeping its speed and angular velocity. OnLevelLoaded pairs
 * each unpaired portal with another one of the same index among the manager's common objects.
 * FixedUpdate also spins the portal by rotor degrees per second and runs the transfer countdown,
 * which blocks new entries. All portals share one looping background sound through a static
 * source.
 */
using UnityEngine;

[System.Serializable]
public class TeleportScript : SceneObjectScript
{
	[HideInInspector]
	public int index;
	[HideInInspector]
	public float rotor;

	Vector2 frz_v;
	bool vfreezed;

	float frz_w;
	float delay;

	/// <summary>
	/// Angle of the spider's arrival relative to this portal's rotation, reapplied to the mirror's
	/// rotation on exit.
	/// </summary>
	float comeAngle;
	/// <summary>
	/// Seconds between entry and exit, also used as the duration of the shrink and the regrowth.
	/// </summary>
	float teleportDelay = 0.1f;
	float currentTeleportDelay;
	float comeVelocity;
	Vector3 angularVel;

	float initRotation;

	public TeleportScript mirror;

	SpiderScript spider;

	AnimSpriteScript teleportSprite;
	AnimSpriteScript teleportGlowSprite;
	AnimSpriteScript teleportBackSprite;

	/// <summary>
	/// Shared by every teleport, so the low loop plays once however many portals start.
	/// </summary>
	static SMAudioSource commonSource;

	public static void PlayCommonSound()
	{
		if (commonSource == null)	
			commonSource = SoundManagerScript.GetInstance().PlaySound("teleport_low", AudioSourceType.Sound, true);
	}

	public static void StopCommonSound()
	{
		if (commonSource != null)
		{
			SoundManagerScript.GetInstance().FreeSource(commonSource);
			commonSource = null;
		}
	}

	public override void OnCatchFly()
	{
		StopCommonSound();
	}

	public override void OnGameEnd()
	{
		base.OnGameEnd();
		StopCommonSound();
	}

	public override void OnDestruction()
	{
		base.OnDestruction ();
		StopCommonSound();
	}

	public override void Awake()
	{
		base.Awake();

		texturePath = "Texture/Game/Items/";

		teleportSprite = AddSprite(typeof(AnimSpriteScript), "teleport_port", 0.5f, 0.5f, 255) as AnimSpriteScript;
		teleportSprite.SetAnimInfo(140,26,1,7,0.05f,0);
		teleportSprite.frameStep = 6;

		teleportGlowSprite = AddSprite(typeof(AnimSpriteScript), "teleport_tp", 0.5f, 0.5f, 255) as AnimSpriteScript;
		teleportGlowSprite.SetAnimInfo(149,63,1,3,0.05f,0);

		teleportBackSprite = AddSprite(typeof(AnimSpriteScript), "teleport_bt", 0.5f, 0.5f, 255) as AnimSpriteScript;
		teleportBackSprite.SetAnimInfo(136,46,1,3,0.05f,0);

		// Reset runs here so the sprites and flags are in their reset state before the level
		// loads.
		OnGameReset();
	}

	public virtual void SetIndex( int value )
	{
		index = value;
		teleportSprite.SetAnimInfo(140,26,index+1,7,0.05f,0);
	}
	
	public override void OnLevelLoaded()
	{
		// Saves the rotation the level placed, so OnGameReset can undo rotor spinning.
		initRotation = rotation2D;
		
		if(gameManager && (mirror == null))
		{	
			for(int i=0; i < gameManager.commonObjects.count; i++)
			{
				SceneObjectScript sceneObject = gameManager.commonObjects.GetObject(i) as SceneObjectScript;
				
				// The exact type match means subclasses of TeleportScript are never paired.
				if(( sceneObject != this) && ( sceneObject.GetType() == typeof(TeleportScript)))
				{
					TeleportScript teleport = sceneObject as TeleportScript;
					
					// The first unpaired portal with the same index wins, and both sides are
					// linked so the partner skips its own search; a third portal with that index
					// stays unpaired.
					if((teleport.mirror == null) && (teleport.index == index))
					{
						mirror = teleport;
						teleport.mirror = this;
						break;
					}
				}
			}
		}
	}
	
	public override void OnGameStart()
	{
		base.OnGameStart();
		
		teleportSprite.PlayAnim();
		teleportGlowSprite.PlayAnim();
		teleportBackSprite.PlayAnim();

		PlayCommonSound();
	}

	public override void OnGameReset()
	{
		base.OnGameReset();
		
		isActive = true;
		// A spider still inside is let go, so the reset does not send it on afterwards.
		currentTeleportDelay = 0;
		spider = null;
		
		SetRotation2D(initRotation);
		
		teleportSprite.StopAnim();
		teleportGlowSprite.StopAnim();
		teleportBackSprite.StopAnim();
		StopCommonSound();
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(teleportSprite)
		{
			teleportSprite.SetContentSize2D( contentWidth, contentHeight );

			teleportGlowSprite.SetContentSize2D(contentWidth*1.1f,contentHeight*2.42f);
			teleportBackSprite.SetContentSize2D(contentWidth*0.97f,contentHeight*1.77f);

			teleportGlowSprite.SetLocalPosition2D(0, contentHeight);
			teleportBackSprite.SetLocalPosition2D(0, -contentHeight);
		}

		// The entry line is a segment across the full width through the centre, used by the
		// crossing test.
		SetLocalRect(
			new Vector2( -worldContentSize.x*0.5f, 0), new Vector2(worldContentSize.x*0.5f, 0), Vector2.zero, Vector2.zero
			);
	}

	public virtual void FixedUpdate()
	{
		if(enable && gameManager && (sceneObjectState == SceneObjectState.Update))
		{
			if(rotor != 0 )
			{
				SetRotation2D( rotation2D + rotor * Time.deltaTime);
				
				// Wraps into -180..180, e.g. 190 becomes -170.
				if(!(rotation2D >= -180))
					rotation2D = rotation2D + 360;
				
				if(!(rotation2D <= 180))
					rotation2D = rotation2D - 360;
			}

			// While a transfer is pending the method returns here, so no new entry can be
			// detected.
			if (currentTeleportDelay > 0)
			{
				currentTeleportDelay -= Time.deltaTime;

				if (currentTeleportDelay <= 0)
				{
					currentTeleportDelay = 0;

					// The spider appears at the mirror's centre and leaves along the mirror
					// rotation plus comeAngle at 1.2 times its entry speed, e.g. an entry speed of
					// 5 gives 6.
					spider.SetWorldPosition2D(mirror.thisTransform.position);
					spider.SetObjectPhysicalActive(true);
					spider.ScaleUp(teleportDelay);
					spider.OnTeleportLeave();
					spider.thisRigidbody.velocity = GFunc.AngleToVector2(mirror.rotation2D + comeAngle) * (1.2f * comeVelocity);
					spider.thisRigidbody.angularVelocity = angularVel;

					spider = null;
					isActive = true;
				}

				return;
			}

			// Entries are ignored while this portal is busy or the spider has an electric shock.
			if (isActive && (gameManager.spider.state != SpiderState.ElectricShock))
			{
				Vector2 prevSpiderPos = gameManager.spider.prevPosition;
				Vector2 nextSpiderPos = gameManager.spider.thisTransform.position;

				// Rotates the line's two local end points by the portal's rotation and adds its
				// position, giving the line in world space.
				localScaleRectVertex [0] = thisTransform.position + (Vector3)GFunc.RotateByAngle( localRectVertex[0], rotation2D );
				localScaleRectVertex [1] = thisTransform.position + (Vector3)GFunc.RotateByAngle( localRectVertex[1], rotation2D );

				// Testing the whole segment from the previous to the current position also catches
				// a spider that passes the line within one step.
				if( GFunc.IntersectLine (localScaleRectVertex [0], localScaleRectVertex [1], prevSpiderPos, nextSpiderPos))
				{
					// dv1 is the portal normal; a dot product below -0.5 means the spider moves
					// within 60 degrees of straight against it.
					Vector2 dv1 = GFunc.AngleToVector2( rotation2D+90 );
					Vector2 dv2 = (nextSpiderPos-prevSpiderPos).normalized;

					//Нам нужен только вход в телепорт, а не выход ...
					if(Vector2.Dot(dv1 , dv2)  < -0.5f)//0.7 - восьмерку радиусов, 0.5 все четыре
					{
						isActive = false;
						spider = gameManager.spider;

						//радиус-вектор относительно паука, с ним будет выходить во втором телепорте
						comeAngle = (360 - rotation2D)%360 + GFunc.Vector2ToAngle(-new Vector2( spider.thisRigidbody.velocity.x, spider.thisRigidbody.velocity.y));
						comeVelocity = spider.thisRigidbody.velocity.magnitude;
						// Starting the countdown sends the following FixedUpdate calls into the
						// pending branch instead of detection.
						currentTeleportDelay = teleportDelay;
						angularVel = spider.thisRigidbody.angularVelocity;

						spider.OnTeleportEnter();
						spider.ChangeState(SpiderState.Fall);
						spider.DestroyRope(1);
						spider.DetachFromChain();
						// Physics stays off while the spider shrinks, until the exit turns it back
						// on.
						spider.SetPhysicalActive(false);
						spider.ScaleDown(teleportDelay);

						soundManager.PlaySound("teleport", AudioSourceType.Sound, false);
					}
				}
			}
		}
	}


}

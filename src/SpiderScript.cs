/*
 * Drives a physics-based spider: a body rigidbody, an animated body sprite with a face sprite
 * parented to it, and eight hinged leg objects in two groups of four (indices 0–3 and 4–7).
 * ChangeState sets up each state, and Update advances it every frame: idling, falling, hanging and
 * sleeping on a rope, climbing the rope chain by chain, moving to a point, and an electric-shock
 * sequence. The spider hangs from the rope's last chain through a ConfigurableJoint whose linear
 * limit shrinks while it climbs, and the legs step in a fixed gait. The active side, chosen in
 * SetRope, decides which group of legs works the rope. Face turning, scale tweens, idle faces and
 * looping sounds are all timed with per-frame counters.
 */
using UnityEngine;
using System;

/// <summary>
/// A serializable spider component built on PhysicalObject2DScript; Awake must run before any other
/// member, because it creates the sprites and the legs array that almost every method indexes.
/// </summary>
[System.Serializable]
public class SpiderScript : PhysicalObject2DScript {

	// state
	public SpiderState state;
	//
	public SpiderFaceOrientation faceOrientation;
	//
	public Vector2 prevPosition;
	//
	private Vector2 lastPosition;
	//
	private AnimSpriteScript bodySprite;
	/// <summary>
	/// Face sprite, parented to the body sprite in Awake so it follows the body's wobble and
	/// rotation.
	/// </summary>
	private AnimSpriteScript faceSprite;
	/// <summary>
	/// Last value passed to SetBodyAnimation.
	/// </summary>
	private SpiderBodyAnimation bodyAnimation;
	public SpiderFaceAnimation faceAnimation;
	//
	public SpiderLegScript[] legs;
	/// <summary>
	/// Set to 8 in Awake; every loop over legs depends on it matching the array length.
	/// </summary>
	private int legCount = 0;
	/// <summary>
	/// Pixel size of each leg, first set in Awake and then recomputed from the content height in
	/// SetContentSize.
	/// </summary>
	private int legWidth = 0;
	private int legHeight = 0;
	//
	private bool   legsIsKinematic = false;
	//
	public SpiderNestScript nest;
	private BubbleScript bubble;
	public NailScript nail;
	public RopeScript rope;
	//
	private ChainScript chain;
	//
	public  float  climbSpeed;
	//
	private int legsSide = 0;
	/// <summary>
	/// Top pairs with legsSide 0 (legs 0–3 work the rope) and Bottom with legsSide 4; SetRope
	/// always changes the two together.
	/// </summary>
	private SpiderActiveSide activeSide;
	public  bool  topIsCurrentSide = false;
	//
	private int scalePhase = 0;
	//
	public int chainToStop;

	// properties
	public bool inBubble = false;
	public bool inTeleport = false;

	//
	private float delayBeforeClimb = 0;
	/// <summary>
	/// Counts up to delayBeforeClimb (1.2 s) after entering Climb; stepping starts only once it
	/// gets there.
	/// </summary>
	private float currentClimbDelay = 0;
	//
	private float delayBeforeDamp = 0;
	/// <summary>
	/// Counts up to delayBeforeDamp (0.3 s) after the spider reaches Hang from climbing; velocity
	/// damping starts only after that.
	/// </summary>
	private float currenDampDelay = 0;
	//
	private float faceDirectTime = 0;
	/// <summary>
	/// Counts up to faceDirectTime while Update interpolates the face angle; if it is already at or
	/// above faceDirectTime, no face rotation runs.
	/// </summary>
	private float currentFaceDirectTime = 0;
	//
	public  float animChangeTime = 0;
	//
	private bool electricDischarge = false;
	/// <summary>
	/// Length of one discharge phase; only the first discharge of a shock uses the full value, and
	/// later ones use 40% of it.
	/// </summary>
	private float dischargeTime = 0;
	private float dischargeDelay = 0;
	private float currentDischargeTime = 0;
	/// <summary>
	/// Starts equal to dischargeDelay when a shock begins, so the first discharge fires on the very
	/// next Update.
	/// </summary>
	private float currentDischargeDelay = 0;
	//
	private float scaleTime = 0;
	/// <summary>
	/// Elapsed time of the scale tween; scaleTime is its total length and scalePhase picks the
	/// direction (1 shrinks, 2 grows, 0 means no tween).
	/// </summary>
	private float currentScaleTime = 0;
	//
	private bool catchFly = false;
	//
	private int shockCount = 0;
	//
	private float timeToSleep = 0;
	/// <summary>
	/// Seconds left in Hang before the spider falls asleep; ChangeState(Hang) refills it from
	/// timeToSleep (90 s).
	/// </summary>
	private float currentTimeToSleep = 0;
	//
	private float passed = 0;
	//
	private float currentFaceAngle = 0;
	/// <summary>
	/// Start and end angles for the face interpolation in Update; OrientateFace fills them in.
	/// </summary>
	private float targetFaceAngle = 0;
	//
	private Vector2 fromPoint;
	/// <summary>
	/// Linear path for MoveToPoint: Update lerps from fromPoint to toPoint over updateTime seconds.
	/// </summary>
	private Vector2 toPoint;
	private float updateTime = 0;
	private float currentUpdateTime = 0;
	//
	private float timeToClimbAnimation = 0;
	/// <summary>
	/// True only for the first stepping frame of a climb; it starts legs 0 and 3 of the active
	/// group even when the gait conditions are not met.
	/// </summary>
	private bool startClimb = false;

	/// <summary>
	/// Set once a big sideways swing has triggered the Flying face during a climb; it stays set
	/// until the spider enters Climb again.
	/// </summary>
	private bool playFlyingAnimation = false;

	//
	private ConfigurableJoint thisConfigurableJoint;

	// audio sources
	SMAudioSource soundSource;
	/// <summary>
	/// Second looping source, used only for the sound that starts after a climb has covered three
	/// body heights.
	/// </summary>
	SMAudioSource soundSource2;

	/// <summary>
	/// Sets the tuning constants, builds both sprites and all eight legs, and leaves the spider
	/// idle. Each leg's hinge connects to this body; legs are very light (0.0001 mass against 0.005
	/// for the body), so the body's motion dominates.
	/// </summary>
	public override void Awake () {
		base.Awake();
		//
		legCount = 8;
		legWidth = 30;
		legHeight = 8;
		//
		timeToSleep  = 90.0f;
		//
		delayBeforeClimb = 1.2f;
		//
		delayBeforeDamp = 0.3f;
		//
		faceDirectTime = 0.5f;
		//
		dischargeTime = 1.0f;
		dischargeDelay = 0.6f;
		//
		chainToStop = 2;
		//
		legsSide = 0;
		activeSide = SpiderActiveSide.Top;
		//
		faceOrientation = SpiderFaceOrientation.ToRope;
		//
		climbSpeed = Screen2D.OriginScreenToWorld(38.0f);
		//
		// faceSprite
		faceSprite = AddSprite(typeof(AnimSpriteScript), null, 0.5f, 0.5f, 253) as AnimSpriteScript;
		// bodySprite
		bodySprite = AddSprite(typeof(AnimSpriteScript), null, 0.5f, 0.5f, 254) as AnimSpriteScript;
		//
		faceSprite.thisTransform.parent = bodySprite.thisTransform;
		faceSprite.thisTransform.localPosition = Vector3.zero;
		//
		faceSprite.SetZOrder(254);
		//
		legs = new SpiderLegScript[legCount];
		// Each leg is added as a child object without physics settings from the caller; its hinge
		// connects to the body, and the second segment gets heavy drag (4.5) so the tips trail
		// smoothly.
		for (int i=0; i<legCount; i++) {
			legs[i] = AddObjectWithScript(typeof(SpiderLegScript), false) as SpiderLegScript;
			//
			legs[i].thisHingeJoint.connectedBody = thisRigidbody;
			//
			legs[i].thisRigidbody.drag = 0f;
			legs[i].thisRigidbody.angularDrag = 0;
			//
			legs[i].secondPart.thisRigidbody.drag = 4.5f;
			legs[i].secondPart.thisRigidbody.angularDrag = 0;
			//
			legs[i].spider = this;
			legs[i].SetMass(0.0001f);
			//
			legs[i].SetZOrder(255);
		}
		//
		thisRigidbody.mass = 0.005f;
		thisRigidbody.drag = 0.13f;
		thisRigidbody.angularDrag = 10.0f;
		//
		SetLayer(8);
		//
		SetLegsKinematic(true);
		SetBodyAnimation(SpiderBodyAnimation.Idle);
		SetFaceAnimation(SpiderFaceAnimation.Idle, false);
	}
	// FreeAudioSource()
	public virtual void FreeAudioSource () {
		// Returns the looping source to the sound manager and clears the field, so calling it
		// twice is harmless.
		if (soundSource != null) {
			soundManager.FreeSource(soundSource);
			soundSource = null;
		}
	}
	// FreeAudioSource2()
	public virtual void FreeAudioSource2 () {
		if (soundSource2 != null) {
			soundManager.FreeSource(soundSource2);
			soundSource2 = null;
		}
	}
	// OnDestruction()
	public override void OnDestruction () {
		// Both looping sources are released when the object is destroyed, so none stays marked
		// busy.
		base.OnDestruction();
		//
		FreeAudioSource();
		FreeAudioSource2();
	}
	// OnGameReset()
	public override void OnGameReset () {
		// Returns the spider to a hidden, non-physical idle state with full scale, no rope, no
		// bubble and full alpha. Each leg resets itself and gets its second-segment drag back,
		// which a shock may have changed to 2.
		base.OnGameReset();
		//
		thisTransform.localScale = Vector3.one;
		//
		RemoveAdvanceObjects();
		//
		ChangeState(SpiderState.Idle);
		// set kinematic
		SetPhysicalActive(false);
		//
		SetVisible(false);
		//
		SetRotation2D(0);
		// Undoes any fade applied to the body, face and all three sprites of every leg.
		SetAlpha(1);
		//
		inBubble = false;
		bubble = null;
		//
		FreeAudioSource();
		FreeAudioSource2();
		//
		for (int i=0; i<legCount; i++) {
			legs[i].OnGameReset();
			//
			legs[i].secondPart.thisRigidbody.drag = 4.5f;
		}
	}
	// OnGamePause()
	public override void OnGamePause () {
		base.OnGamePause();
		//
		if (soundSource != null) { soundManager.StopSource(soundSource); }
		if (soundSource2 != null) { soundManager.StopSource(soundSource2); }
	}
	// OnGameResume()
	public override void OnGameResume () {
		base.OnGameResume();
		//
		if (state == SpiderState.ElectricShock) {
			// Reapplies the physics setup the current state needs. During a shock, the discharge
			// flag decides whether the body is physical and whether legs are kinematic; otherwise
			// the last value given to SetLegsKinematic is reapplied while the body is physically
			// active.
			SetPhysicalActive(!electricDischarge);
			//
			for (int i=0; i<legCount; i++) {
				SetLegKinematic(legs[i], electricDischarge);
			}
		} else {
			if (physicalActive) {
				SetLegsKinematic(legsIsKinematic);
			}
		}
		//
		if (soundSource != null) { soundManager.PlaySource(soundSource); }
		if (soundSource2 != null) { soundManager.PlaySource(soundSource2); }
	}
	// SetAlpha()
	public virtual void SetAlpha (float alpha) {
		// Tints the body, face and every leg sprite white with the given alpha, so one call fades
		// the whole spider.
		Color color = new Color(1.0f, 1.0f, 1.0f, alpha);
		//
		bodySprite.SetColor(color);
		faceSprite.SetColor(color);
		//
		for (int i=0; i<legCount; i++) {
			legs[i].sprite1.SetColor(color);
			legs[i].sprite2.SetColor(color);
			legs[i].sprite3.SetColor(color);
		}
	}
	
	// SetContentSize() - Layout2D
	public override void SetContentSize (float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio) {
		// Leg size and placement scale with content height. Example: contentHeight 100 gives
		// legWidth 60, legHeight 13 (0.13 × 100 truncated), face 60×60 and a leg offset of 30 from
		// the centre.
		base.SetContentSize(contentWidth, contentHeight, screenSize, orthoSize, screenRatio);
		//
		legWidth  = (int)(contentHeight * 0.6f);
		legHeight = (int)(contentHeight * 0.13f);
		//
		bodySprite.SetContentSize2D(contentWidth, contentHeight);
		faceSprite.SetContentSize2D(contentWidth * 0.6f, contentHeight * 0.6f);
		//
		for (int i=0; i<legCount; i++) {
			legs[i].SetContentSize2D(legWidth, legHeight);
		}
		//
		float  shift = contentHeight * 0.3f;
		//
		SetStartLegPosition(legs[0], 120, shift, SpiderLegSideType.Left);
		SetStartLegPosition(legs[1], 60,  shift, SpiderLegSideType.Right);
		SetStartLegPosition(legs[2], 170, shift, SpiderLegSideType.Left);
		SetStartLegPosition(legs[3], 10,  shift, SpiderLegSideType.Right);
		//
		SetStartLegPosition(legs[4], 240, shift, SpiderLegSideType.Right);
		SetStartLegPosition(legs[5], 300, shift, SpiderLegSideType.Left);
		SetStartLegPosition(legs[6], 190, shift, SpiderLegSideType.Right);
		SetStartLegPosition(legs[7], 350, shift, SpiderLegSideType.Left);
		//
		for (int i=0; i<legCount; i++) {
			// Anchors are reset after positioning so each hinge pivots at its leg's own origin.
			legs[i].thisHingeJoint.anchor = Vector3.zero;
		}
	}

	//
	public virtual void SetBodyAnimation (SpiderBodyAnimation value) {
		// Picks the body texture and animation for the value; the shock body is drawn 1.4× the
		// content size, and the other cases use the plain content size.
		bodyAnimation = value;
		//
		Vector2 temp = contentSize;
		string  bodyTexture = null;
		switch (bodyAnimation) {
			// Body sprite
		case SpiderBodyAnimation.Idle: {
			bodyTexture = "spider_b";
			bodySprite.SetAnimInfo(57, 58, 1, 5, 0.2f, 0);
			break;
		}
		case SpiderBodyAnimation.Burn: {
			bodyTexture = "spider_burn";
			bodySprite.SetAnimInfo(53, 56, 1, 1, 10f, 0);
			break;
		}
		case SpiderBodyAnimation.ElectricShock: {
			bodyTexture = "spider_elcity";
			//
			temp *= 1.4f;
			//
			bodySprite.SetAnimInfo(84, 83, 1, 4, 0.2f, 0);
			break;
		}
		}
		//
		bodySprite.SetTexture(bodyTexture, "Texture/Game/Spider/");
		// The size is applied again on every call, so switching from the enlarged shock body back
		// to Burn or Idle shrinks it back.
		bodySprite.SetContentSize2D(temp.x, temp.y);
		bodySprite.PlayAnim();
	}

	public override void SetWorldPosition2D (float positionX, float positionY) {
		// Both position samples are reset to the new point, so a jump does not show up as a
		// movement between prevPosition and lastPosition.
		base.SetWorldPosition2D(positionX, positionY);
		//
		lastPosition = prevPosition = new Vector2(positionX, positionY);
	}

	//
	public virtual void SetFaceAnimation (SpiderFaceAnimation value, bool playOnce) {
		// Chooses size, anchor, texture and playback for the face. Some faces (Slob, Yawn, Attack,
		// StartSleep, Sleep) need a larger or shifted frame; ElectricShock and Burn hide the face
		// entirely. playOnce tells the sprite whether to stop after one pass, and Update checks
		// playing to chain the next face.
		faceAnimation = value;
		//
		string faceTexture = null;
		Vector2 faceSize = contentSize * 0.6f;
		Vector2 faceAnchor = new Vector2(0.5f, 0.5f);
		bool hideFace = false;
		//
		if (faceAnimation == SpiderFaceAnimation.Slob) {
			faceSize = new Vector2(contentSize.x * 0.65f, contentSize.y * 1.1f);
			faceAnchor = new Vector2(0.5f, 0.65f);
		}
		//
		if (faceAnimation == SpiderFaceAnimation.Yawn || 
		    faceAnimation == SpiderFaceAnimation.Attack) {
			faceSize = new Vector2(contentSize.x * 0.65f, contentSize.y * 0.9f);
			faceAnchor = new Vector2(0.5f, 0.6f);
		}
		//
		if (faceAnimation == SpiderFaceAnimation.StartSleep || 
		    faceAnimation == SpiderFaceAnimation.Sleep) {
			faceSize = new Vector2(contentSize.x * 0.95f, contentSize.y * 0.9f);
			faceAnchor = new Vector2(0.3f, 0.4f);
		}
		//
		faceSprite.playbackMethod = PlaybackMethod.FirstToLast;
		switch (faceAnimation) {
			// forward
		case SpiderFaceAnimation.Idle: {
			faceSprite.SetAnimInfo(34, 33, 1, 1, 1.0f, 0);
			faceTexture = "spider_calm";
			break;
		}
		case SpiderFaceAnimation.Climb: {
			faceSprite.SetAnimInfo(40, 35, 1, 6, 0.1f, 0);
			faceTexture = "spider_climb";
			break;
		}
		case SpiderFaceAnimation.ElectricShock: {
			hideFace = true;
			break;
		}
		// back
		case SpiderFaceAnimation.Burn: {
			hideFace = true;
			break;
		}
		// animation
		case SpiderFaceAnimation.Happy: {
			faceSprite.playbackMethod = PlaybackMethod.FirstToLastAndBack;
			faceSprite.SetAnimInfo(36, 39, 1, 3, 0.1f, 0);
			faceTexture = "spider_lol";
			break;
		}
		case SpiderFaceAnimation.LookAround: {
			faceSprite.SetAnimInfo(34, 35, 1, 2, 0.3f, 0);
			faceTexture = "spiderf_sidelook";
			break;
		}
		case SpiderFaceAnimation.Slob: {
			//
			soundManager.PlaySound("spider_nyam", AudioSourceType.Sound, 0.3f, false);
			//
			faceSprite.SetAnimInfo(36, 66, 1, 11, 0.1f, 0);
			faceTexture = "spiderf_slob";
			break;
		}
			// one animation
		case SpiderFaceAnimation.Blink: {
			faceSprite.SetAnimInfo(34, 32, 1, 1, 0.2f, 0);
			faceTexture = "spiderf_blink";
			break;
		}
		case SpiderFaceAnimation.CalmMove: {
			faceSprite.SetAnimInfo(36, 34, 1, 2, 0.2f, 0);
			faceTexture = "spiderf_calmmove";
			break;
		}
		case SpiderFaceAnimation.CalmClimb: {
			faceSprite.SetAnimInfo(40, 35, 1, 7, 0.1f, 0);
			faceTexture = "=";
			break;
		}
		case SpiderFaceAnimation.Fool: {
			faceSprite.SetAnimInfo(34, 37, 1, 3, 0.1f, 0);
			faceTexture = "spiderf_fool";
			break;
		}
		case SpiderFaceAnimation.Bubble: {
			faceSprite.SetAnimInfo(35, 35, 1, 11, 0.1f, 0);
			faceTexture = "spiderf_bubble";
			break;
		}
		case SpiderFaceAnimation.Attack: {
			faceSprite.SetAnimInfo(39, 47, 1, 10, 0.1f, 0);
			faceTexture = "spiderf_attack";
			break;
		}
		case SpiderFaceAnimation.Fall: {
			faceSprite.SetAnimInfo(32, 38, 1, 3, 0.1f, 0);
			faceTexture = "spiderf_fall";
			break;
		}
		case SpiderFaceAnimation.Flying: {
			faceSprite.SetAnimInfo(34, 37, 1, 3, 0.5f, 0);
			faceTexture = "spiderf_flying";
			break;
		}
		case SpiderFaceAnimation.StartSleep: {
			faceSprite.SetAnimInfo(49, 47, 1, 11, 0.1f, 0);
			faceTexture = "spiderf_sleep";
			break;
		}
		// Sleep reuses the StartSleep texture with different frame arguments, so it can loop after
		// StartSleep has played once.
		case SpiderFaceAnimation.Sleep: {
			faceSprite.SetAnimInfo(49, 47, 6, 6, 0.1f, 0);
			faceTexture = "spiderf_sleep";
			break;
		}
		case SpiderFaceAnimation.Yawn: {
			//
			soundManager.PlaySound("spider_zevaet", AudioSourceType.Sound, 0.3f, false);
			//
			faceSprite.SetAnimInfo(34, 44, 1, 13, 0.07f, 0);
			faceTexture = "spiderf_zevaet";
			break;
		}
		case SpiderFaceAnimation.End: {
			faceSprite.SetAnimInfo(40, 35, 1, 7, 0.1f, 0);
			faceTexture = "=";
			break;
		}
		}
		//
		if (hideFace == true) {
			faceSprite.SetVisible(false);
			faceSprite.StopAnim();
		}
		else {
			faceSprite.SetFlipX(false);
			//
			if (faceSprite.visible == false && visible == true) {
				faceSprite.SetVisible(true);
			}
			//  explicitly set sizes if belong to non size sprite
			faceSprite.SetContentSize2D(faceSize.x, faceSize.y);
			faceSprite.SetAnchorPoint(faceAnchor.x, faceAnchor.y);
			//
			faceSprite.SetTexture(faceTexture, "Texture/Game/Spider/");
			faceSprite.playOnce = playOnce;
			faceSprite.PlayAnim();
		}
	}
	
	//
	public virtual void SetStartLegPosition (SpiderLegScript leg, float ang, float shift, SpiderLegSideType sideType) {
		// Gets the leg's rest position from the angle (degrees) and radius, moves the leg there,
		// rotates it to the same angle and sets its side.
		leg.originLocalPosition = GFunc.AngleToVector2(ang) * shift;
		leg.MoveToOriginPosition();
		//
		leg.SetRotation2D(ang);
		//
		leg.SetSide(sideType);
	}
	
	public virtual void SetElectricShockLegs (SpiderLegScript leg, float ang) {
		// Snaps the leg back to rest and adds ±5° of random jitter to both segments; Update calls
		// it every frame during a discharge, which makes the legs twitch.
		leg.MoveToOriginPosition();
		leg.SetRotation2D(ang + UnityEngine.Random.Range(-5.0f, 5.0f));
		leg.secondPart.SetRotation2D(UnityEngine.Random.Range(-5.0f, 5.0f));
	}
	
	public virtual void SetElectricShockForce () {
		// Gives each leg's second segment a push of fixed size 0.01 in a random direction, used
		// when a discharge ends.
		float forceBase = 0.01f;
		//
		for (int i=0; i<legCount; i++) {
			Vector2 force = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f)).normalized * forceBase;
			legs[i].secondPart.thisRigidbody.AddForce(force);
		}
	}
	
	//
	public override void SetPhysicalActive (bool value) {
		base.SetPhysicalActive(value);
	}
	
	//
	public override void SetPosition2D (float worldPosX, float worldPosY) {
		// The joint anchor is set back to the body origin after every move.
		base.SetPosition2D(worldPosX, worldPosY);
		//
		if (thisConfigurableJoint) {
			thisConfigurableJoint.anchor = Vector3.zero;
		}
	}
	
	//
	public virtual void SetLegKinematic (SpiderLegScript leg, bool value) {
		// true turns the leg's physics off and disconnects its hinge so it can be posed freely;
		// false turns physics on and reconnects the hinge to the body.
		leg.SetPhysicalActive(!value);
		//
		if (value) {
			leg.thisHingeJoint.connectedBody = null;
		}
		else {
			leg.thisHingeJoint.connectedBody = thisRigidbody;
		}
	}
	
	//
	public virtual void SetLegsKinematic (bool value) {
		// First makes the group opposite the active side physical (legs 4–7 when Top), then
		// applies value to the group at legsSide. This remembered value is what OnGameResume
		// reapplies.
		legsIsKinematic = value;
		//
		int shift = 0;
		if (activeSide == SpiderActiveSide.Top) { shift = 4; }
		//
		for (int i=shift; i<shift+4; i++) { SetLegKinematic(legs[i], false); }
		//
		for (int i=legsSide; i<legsSide+4; i++) { SetLegKinematic(legs[i], value); }
	}
	
	//
	public virtual void SetInsideBubble (BubbleScript newBubble) {
		// A null bubble means leaving the bubble. Without a rope the spider is detached from any
		// chain and shows the bubble or fall face; with a rope, leaving the bubble only turns the
		// face away from the rope.
		inBubble = (newBubble != null);
		bubble = newBubble;
		//
		if (rope == null) {
			DetachFromChain();
			//
			if (inBubble == true) {
				SetFaceAnimation(SpiderFaceAnimation.Bubble, false);
			}
			else {
				SetFaceAnimation(SpiderFaceAnimation.Fall, true);
			}
		}
		//
		else { if (inBubble == false) OrientateFace(SpiderFaceOrientation.FromRope, 0.5f); }
	}

	//
	public virtual void DestroyRope (float destroyTime) {
		// Makes the chain almost weightless and drag-free before the timed destroy, then unlinks
		// the rope from the spider and drops the nail reference. destroyTime 0 is used when
		// everything is being cleared.
		if (rope) {
			DetachFromChain();

			rope.SetChainMass(0.00001f);
			rope.SetChainDrag(0);
			//
			rope.DestroyThroughTime(destroyTime);
			rope.spider = null;
			rope = null;
			//
			nail = null;
		}
		//
		if (scalePhase == 2) {
			Vector3 scale = thisTransform.localScale;
			scale.x = 1.0f;
			scale.y = 1.0f;
			thisTransform.localScale = scale;
			//
			int shift = 0;
			//
			if (activeSide == SpiderActiveSide.Top) { shift = 4; }
			//
			for (int i=shift; i<shift+4; i++) { 
				legs[i].MoveToOriginPosition();
				SetLegKinematic(legs[i], false);
			}
		}
	}
	
	//
	public virtual void SetBottomLegKinematic () {
		// Makes the group opposite the active side kinematic: legs 4–7 when Top, legs 0–3
		// otherwise.
		int shift = 0;
		//
		if (activeSide == SpiderActiveSide.Top) { shift = 4; }
		//
		for (int i=shift; i<shift+4; i++) { SetLegKinematic(legs[i], true); }
	}
	
	//
	public virtual void ScaleUp (float sTime) {
		// Starts a grow tween from 0 to 1 over sTime seconds; Update does the interpolation.
		scalePhase = 2;
		//
		scaleTime = sTime;
		//
		currentScaleTime = 0;
		//
		SetBottomLegKinematic();
	}
	
	//
	public virtual void ScaleDown (float sTime) {
		// Starts a shrink tween from 1 to 0 over sTime seconds; the group opposite the active side
		// stays kinematic while it runs.
		scalePhase = 1;
		//
		scaleTime = sTime;
		//
		currentScaleTime = 0;
		//
		SetBottomLegKinematic();
	}
	
	//
	public virtual void SetRope (RopeScript newRope, NailScript newNail) {
		// A null rope is ignored. An existing rope is cut at its full length and destroyed after 1
		// s before the new one is attached at its last chain.
		if (newRope) {
			if (rope) {
				rope.isCut = true;
				rope.OnChangeLength(rope.chainCount);
				rope.DestroyThroughTime(1.0f);
				rope.spider = null;
			}
			//
			rope = newRope;
			nail = newNail;
			//
			chain = rope.GetLastChain();
			//
			AttachToChain(chain);
			//
			rope.spider = this;
			//
			Vector2 normal = GFunc.AngleToVector2(chain.thisTransform.eulerAngles.z - 270).normalized;
			Vector2 spiderUp = GFunc.AngleToVector2(thisTransform.eulerAngles.z).normalized;
			//
			if (activeSide == SpiderActiveSide.Top) {
				if (Vector2.Dot(normal, spiderUp) < 0.5f) {
					activeSide = SpiderActiveSide.Bottom;
					legsSide = 4;
				}
			}
			else if (activeSide == SpiderActiveSide.Bottom) {
				if (Vector2.Dot(normal, spiderUp) > -0.5f) {
					activeSide = SpiderActiveSide.Top;
					legsSide = 0;
				}
			}
			//
			MoveLegsToBasePosition(activeSide == SpiderActiveSide.Bottom);
			//
			rope.StringUpRope();
			//
			if (newNail != null) soundManager.PlaySound("rope_get", AudioSourceType.Sound, false);
		}
	}
	//
	public virtual void DetachFromChain () {
		// Removes the joint component and clears the field; AttachToChain adds a fresh joint on
		// the next attach.
		Destroy(thisConfigurableJoint);
		thisConfigurableJoint = null;
	}
	
	//
	public virtual void AttachToChain (ChainScript chain) {
		// The joint is created once with limited motion on all three axes; later calls only
		// reconnect it to another chain.
		if (!thisConfigurableJoint) {
			thisConfigurableJoint = gameObject.AddComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
			//
			thisConfigurableJoint.xMotion = ConfigurableJointMotion.Limited;
			thisConfigurableJoint.yMotion = ConfigurableJointMotion.Limited;
			thisConfigurableJoint.zMotion = ConfigurableJointMotion.Limited;
			//
			thisConfigurableJoint.axis = Vector3.forward;
		}
		//
		Vector3 thisWorldPosition = thisTransform.position;
		//
		thisTransform.position = chain.thisTransform.position;
		//
		thisConfigurableJoint.connectedBody = chain.thisRigidbody;
		//
		thisConfigurableJoint.anchor = Vector3.zero;
		//
		float distance = Vector3.Distance(thisWorldPosition, chain.thisTransform.position);
		//
		SoftJointLimit linearLimit = thisConfigurableJoint.linearLimit;
		linearLimit.limit = distance;
		linearLimit.damper = 100.0f;
		thisConfigurableJoint.linearLimit = linearLimit;
		//
		thisTransform.position = thisWorldPosition;
	}
	
	//
	public virtual void ChangeState (SpiderState newState) {
		// Frees both looping sounds and recentres the body sprite on every change, so no state's
		// sound or wobble carries over. Each case then sets up the faces, legs and timers its
		// Update branch expects.
		state = newState;
		//
		FreeAudioSource();
		FreeAudioSource2();
		//
		bodySprite.SetWorldLocalPosition2D(0, 0);
		//
		switch (state) {
		case SpiderState.Idle: {
			SetFaceAnimation(SpiderFaceAnimation.Idle, true);
			SetBodyAnimation(SpiderBodyAnimation.Idle);
			//
			for (int i=0; i<legCount; i++) {
				legs[i].thisRigidbody.drag = 0.0f;
				legs[i].thisRigidbody.angularDrag = 0;
				//
				legs[i].secondPart.thisRigidbody.drag = 4.5f;
				legs[i].secondPart.thisRigidbody.angularDrag = 0;
			}
			break;
		}
		case SpiderState.Fall: {
			if (nest != null && nest.enable == true) nest.Hide(1.0f);
			//
			if (inBubble == true) {
				SetFaceAnimation(SpiderFaceAnimation.Bubble, false);
			}
			else {
				SetFaceAnimation(SpiderFaceAnimation.Fall, true);
			}
			//
			OrientateFace(SpiderFaceOrientation.Down, 0.5f);
			//
			soundManager.PlaySound("char_flydown", AudioSourceType.Sound, false);
			break;
		}
		case SpiderState.Climb: {
			//
			if (rope) {
				// Climb does nothing without a rope. It resets the distance counter and delays,
				// gives the four active legs their starting holds, and marks the first step.
				passed = 0;
				//
				if (nest != null && nest.enable == true) nest.Hide(1.0f);
				//
				SetFaceAnimation(SpiderFaceAnimation.Idle, true);
				//
				SetLegsKinematic(true);
				//
				currentClimbDelay = 0;
				//
				timeToClimbAnimation = 2.0f;
				//
				legs[legsSide+0].HangRope(1, 0.90f);
				legs[legsSide+1].HangRope(1, 0.75f);
				legs[legsSide+2].HangRope(10, 0.60f);
				legs[legsSide+3].HangRope(10, 0.45f);
				//
				startClimb = true;
				//
				playFlyingAnimation = false;
				//
				OrientateFace(SpiderFaceOrientation.ToRope, 0.5f);
			}
			break;
		}
		case SpiderState.Hang: {
			// Hang starts the sleep countdown and waits 1 s before the first random idle face.
			currentTimeToSleep = timeToSleep;
			//
			animChangeTime =1;
			//
			legs[legsSide+0].HangRope(0.2f, 0);
			legs[legsSide+1].HangRope(0.2f, 0);
			legs[legsSide+2].HangRope(0.2f, 0);
			legs[legsSide+3].HangRope(0.2f, 0);
			//
			if (!inBubble) OrientateFace(SpiderFaceOrientation.FromRope, 0.5f);
			SetFaceAnimation(SpiderFaceAnimation.Idle, true);
			break;
		}
		case SpiderState.Sleep: {
			SetFaceAnimation(SpiderFaceAnimation.StartSleep, true);
			//
			break;
		}
		case SpiderState.ElectricShock: {
			// A shock drops the rope, bubble and joint, frees every leg state and hinge limit, and
			// raises leg drag to 2. It then starts the shock sound on a source that Update plays
			// and stops with each discharge.
			RemoveAdvanceObjects();
			//
			shockCount = 0;
			//
			electricDischarge = false;			
			currentDischargeTime = 0;
			currentDischargeDelay = dischargeDelay;
			//
			for (int i=0; i<legCount; i++) {
				legs[i].legState = SpiderLegState.Default;
				//
				legs[i].sprite3.SetRotation2D(0);
				//
				legs[i].thisRigidbody.drag = 2;
				legs[i].secondPart.thisRigidbody.drag = 2;
				//
				legs[i].thisHingeJoint.useLimits = false;
			}
			//
			soundSource = soundManager.GetFreeSource(true);
			soundManager.PlaySound("Sound/elcity_get", soundSource, AudioSourceType.Sound, false);
			soundSource.busy = true;
			break;
		}
		}
	}
	
	//
	public virtual void HangRope (float stretchFactor) {
		// The per-leg stretch factors set by ChangeState(Hang) are replaced here and drop by 0.15
		// per leg. Example: stretchFactor 1.0 gives 1.0, 0.85, 0.70, 0.55.
		ChangeState(SpiderState.Hang);
		//
		legs[legsSide+0].HangRope(0.1f, stretchFactor - 0);
		legs[legsSide+1].HangRope(0.1f, stretchFactor - 0.15f);
		legs[legsSide+2].HangRope(0.1f, stretchFactor - 0.30f);
		legs[legsSide+3].HangRope(0.1f, stretchFactor - 0.45f);
	}
	
	//
	public virtual void MoveLegsToBasePosition (bool topLegs) {
		// topLegs true works on legs 0–3 and holds them above their rest positions; false works on
		// legs 4–7 and holds them below (enableScale −1). The first two legs of a group reach 0.6
		// of their leg length, the other two 0.4.
		float enableScale = 1.0f;
		int start = 0;
		SpiderLegSideType   mainSide = SpiderLegSideType.Left;
		SpiderLegSideType subSide  = SpiderLegSideType.Right;
		//
		if (topLegs == false) {
			mainSide = SpiderLegSideType.Right;
			subSide  = SpiderLegSideType.Left;
			enableScale = -1.0f;
			start = 4;
		}
		//
		for (int i=start; i<start+4; i++) {
			legs[i].MoveToOriginPosition();
			legs[i].sprite3.SetRotation2D(0);
			//
			if (i < start + 2) {
				legs[i].KeepInPoint
					(
						(Vector2)legs[i].thisTransform.localPosition + 
							Vector2.up * legs[i].worldLegLength * 0.6f * enableScale
					);
			}
			else {
				legs[i].KeepInPoint
					(
						(Vector2)legs[i].thisTransform.localPosition + 
						Vector2.up * legs[i].worldLegLength * 0.4f * enableScale
					);
			}
		}
	}
	
	//
	public virtual void OrientateFace (SpiderFaceOrientation newOrientation, float rotationTime) {
		// Down and ToFly use the face's world angle, and the other orientations use its angle
		// relative to the body. Target is 180 for ToRope on the top side or FromRope on the bottom
		// side, otherwise 0.
		if (newOrientation == SpiderFaceOrientation.Down || newOrientation == SpiderFaceOrientation.ToFly) {
			currentFaceAngle = faceSprite.thisTransform.eulerAngles.z;
			targetFaceAngle = 0;
		}
		else {
			currentFaceAngle = faceSprite.thisTransform.localEulerAngles.z;
			targetFaceAngle = 0;
			//
			if ((activeSide == SpiderActiveSide.Top && newOrientation == SpiderFaceOrientation.ToRope) || 
			    (activeSide != SpiderActiveSide.Top && newOrientation == SpiderFaceOrientation.FromRope)) {
				targetFaceAngle = 180;
			}
		}
		//
		if (Vector2.Dot(GFunc.AngleToVector2(currentFaceAngle), GFunc.AngleToVector2(targetFaceAngle)) > 0) {
			currentFaceDirectTime = rotationTime;
			//
			if (newOrientation == SpiderFaceOrientation.Down) {
				faceSprite.thisTransform.eulerAngles = new Vector3(faceSprite.thisTransform.eulerAngles.x, faceSprite.thisTransform.eulerAngles.y, targetFaceAngle);
				currentFaceAngle = targetFaceAngle;
			}
			else                                              faceSprite.thisTransform.localEulerAngles = new Vector3(faceSprite.thisTransform.localEulerAngles.x, faceSprite.thisTransform.localEulerAngles.y, targetFaceAngle);
		}
		else {
			// This overwrites faceDirectTime, so the next turn in Update lasts rotationTime
			// seconds.
			faceDirectTime = rotationTime;
			currentFaceDirectTime = 0;
		}
		//
		faceOrientation = newOrientation;
	}
	
	//
	public virtual void DirectingAlongChain () {
		// Each frame the spider's up vector moves a fraction (5 × deltaTime) toward the chain's
		// normal, flipped 180° on the bottom side. This gives a smooth catch-up rotation instead
		// of a snap.
		if (chain) {
			float activeSideShift = 0;
			if (activeSide == SpiderActiveSide.Bottom) activeSideShift = 180.0f;
			//
			Vector2 chainNormal = GFunc.AngleToVector2(chain.thisTransform.eulerAngles.z - 270 + activeSideShift);
			Vector2 spiderUp = GFunc.AngleToVector2(thisTransform.eulerAngles.z);
			//
			Vector2 temp = Vector2.Lerp(spiderUp, chainNormal, 5 * Time.deltaTime);
			float  angle = GFunc.Vector2ToAngle(temp);
			//
			thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, thisTransform.eulerAngles.y, angle);
		}
	}

	//
	public virtual void MoveToPoint (Vector2 worldPosition, float moveTime) {
		// Stores the path and switches to MoveToPoint; the Update branch then lerps the position
		// until moveTime has passed.
		updateTime = moveTime;
		//
		currentUpdateTime = 0;
		//
		toPoint = worldPosition;
		fromPoint = thisTransform.position;
		//
		ChangeState(SpiderState.MoveToPoint);
	}

	//
	public virtual void RemoveAdvanceObjects () {
		// Bursts any bubble, destroys the rope at once and removes the joint, leaving the spider
		// free.
		if (bubble) {
			bubble.Burst(false);
			bubble = null;
		}
		//
		DestroyRope(0);
		//
		DetachFromChain();
	}
	
	//
	public override void OnCatchFly () {
		// Setting catchFly stops Update from turning the face toward the fly. The bubble, if any,
		// bursts, and the rope is destroyed after 1 s either way.
		catchFly = true;
		//
		if (bubble) {
			bubble.Burst(true);
			bubble = null;
			//
			DestroyRope(1.0f);
		}
		else {
			DestroyRope(1.0f);
		}
	}
	//
	public virtual void OnLeaveLevelArea () {}
	
	//
	public virtual void OnTeleportEnter () {
		// Drops extra hinge joints on all ropes and cuts this spider's rope at full length.
		// Range(0, 99) returns 0–98, so the first sound plays for 70 of 99 values.
		inTeleport = true;
		//
		Ropes.GetInstance().RemoveAdvanceHingeJoints();
		//
		if (rope) {
			rope.isCut = true;
			rope.OnChangeLength(rope.chainCount);
			
			rope.RemoveAdvanceHingeJoint();
		}
		//	
		if (UnityEngine.Random.Range(0, 99) < 70) soundManager.PlaySound("spider_op", AudioSourceType.Sound, 1.0f, false);
		else                                      soundManager.PlaySound("spider_oi", AudioSourceType.Sound, 1.0f, false);
		// PlaySound Whoom
		soundManager.PlaySound("teleport", AudioSourceType.Sound, 1.0f, false);
	}
	
	//
	public virtual void OnTeleportLeave () {
		inTeleport = false;
	}
	
	//
	public virtual void FixedUpdate () {
		// FixedUpdate records the previous position, so prevPosition always lags lastPosition by
		// one physics step.
		prevPosition = lastPosition;
		lastPosition = thisTransform.position;
	}

	public virtual void Update () {
		// Update runs in order: scale tween, fly detection, face turning, then the state branch.
		// Nothing advances while paused.
		if (isPause) return;
		//
		float prog = 0;
		//
		if (scalePhase != 0) {
			currentScaleTime += Time.deltaTime;
			// finished
			if (currentScaleTime >= scaleTime) {
				if (scalePhase == 1) {
					Vector3 scale = thisTransform.localScale;
					scale.x = 0.0f;
					scale.y = 0.0f;
					thisTransform.localScale = scale;
				}
				if (scalePhase == 2) {
					Vector3 scale = thisTransform.localScale;
					scale.x = 1.0f;
					scale.y = 1.0f;
					thisTransform.localScale = scale;
					//
					int shift = 0;
					//
					if (activeSide == SpiderActiveSide.Top) { shift = 4; }
					//
					for (int i=shift; i<shift+4; i++) { 
						legs[i].MoveToOriginPosition();
						SetLegKinematic(legs[i], false);
					}
				}
				//
				scalePhase = 0;
			}
			else {
				// Example: scaleTime 0.5 s with 0.2 s elapsed gives prog 0.4, so a shrink sets the
				// scale to 0.6 and a grow sets it to 0.4.
				prog = currentScaleTime / scaleTime;
				//
				if (scalePhase == 1) {
					Vector3 scale = thisTransform.localScale;
					scale.x = 1.0f - prog;
					scale.y = 1.0f - prog;
					thisTransform.localScale = scale;
				}
				if (scalePhase == 2) {
					Vector3 scale = thisTransform.localScale;
					scale.x = prog;
					scale.y = prog;
					thisTransform.localScale = scale;
				}
			}
		}
		//
		if (state != SpiderState.ElectricShock && catchFly == false) {
			if (faceOrientation != SpiderFaceOrientation.ToFly) {
				if (gameManager) {
					if (Vector2.Distance(thisTransform.position, gameManager.fly.thisTransform.position) < Screen2D.OriginScreenToWorld(80.0f)) {
						OrientateFace(SpiderFaceOrientation.ToFly, 0.5f);
						//
						SetFaceAnimation(SpiderFaceAnimation.Attack, false);
						if (!soundManager.Playing("spider_eee")) { soundManager.PlaySound("spider_eee", AudioSourceType.Sound, 1.0f, false); }
					}
				}
			}
			else {
				if (gameManager) {
					if (Vector2.Distance(thisTransform.position, gameManager.fly.thisTransform.position) > Screen2D.OriginScreenToWorld(80.0f)) {
						switch (state) {
						case SpiderState.Idle: {
							SetFaceAnimation(SpiderFaceAnimation.Idle, true);
							break;
						}
						case SpiderState.Fall: {
							if (inBubble == true) {
								SetFaceAnimation(SpiderFaceAnimation.Bubble, false);
							}
							else {
								SetFaceAnimation(SpiderFaceAnimation.Fall, true);
							}
							//
							OrientateFace(SpiderFaceOrientation.Down, 0.5f);
							break;
						}
						case SpiderState.Climb: {
							if (rope) {
								SetFaceAnimation(SpiderFaceAnimation.Idle, true);
								OrientateFace(SpiderFaceOrientation.ToRope, 0.5f);
							}
							break;
						}
						case SpiderState.Hang: {
							if (!inBubble) OrientateFace(SpiderFaceOrientation.FromRope, 0.5f);
							SetFaceAnimation(SpiderFaceAnimation.Idle, true);
							break;
						}
						}
					}
				}
			}
		}
		//
		if (faceOrientation == SpiderFaceOrientation.ToFly) {
			// While facing the fly, the target angle is recomputed every frame from the direction
			// to the fly plus 90°. The face blends there from the stored start angle over
			// faceDirectTime and then follows the fly exactly (prog 1).
			float targetAngle = GFunc.Vector2ToAngle(gameManager.fly.thisTransform.position - thisTransform.position) + 90.0f;
			prog = 1.0f;
			//
			if (currentFaceDirectTime < faceDirectTime) {
				currentFaceDirectTime += Time.deltaTime;
				//
				if (currentFaceDirectTime < faceDirectTime) {
					prog = currentFaceDirectTime / faceDirectTime;
				}
			}
			//
			float faceAngle = GFunc.LerpFloat(currentFaceAngle, targetAngle, prog);
			faceSprite.thisTransform.eulerAngles = new Vector3(faceSprite.thisTransform.eulerAngles.x, faceSprite.thisTransform.eulerAngles.y, faceAngle);
		}
		else {
			// Other orientations interpolate only until the counter reaches faceDirectTime; Down
			// writes the world angle and the rest write the angle relative to the body, matching
			// how OrientateFace measured the start.
			if (currentFaceDirectTime < faceDirectTime) {
				currentFaceDirectTime += Time.deltaTime;
				//
				prog = 1.0f;
				//
				if (currentFaceDirectTime < faceDirectTime) {
					prog = currentFaceDirectTime / faceDirectTime;
				}
				//
				float targetAngle = GFunc.LerpFloat(currentFaceAngle, targetFaceAngle, prog);
				//
				if (faceOrientation == SpiderFaceOrientation.Down) {
					faceSprite.thisTransform.eulerAngles = new Vector3(faceSprite.thisTransform.eulerAngles.x, faceSprite.thisTransform.eulerAngles.y, targetAngle);
				}
				else {
					faceSprite.thisTransform.localEulerAngles = new Vector3(faceSprite.thisTransform.localEulerAngles.x, faceSprite.thisTransform.localEulerAngles.y, targetAngle);
				}
			}
		}
		//
		switch (state) {
		case SpiderState.Idle: {
			break;
		}
		case SpiderState.Fall: {
			break;
		}
		case SpiderState.Sleep: {
			DirectingAlongChain();
			//
			if (faceSprite.playing == false) {
				SetFaceAnimation(SpiderFaceAnimation.Sleep, false);
				//
				FreeAudioSource();
				soundSource = soundManager.PlaySound("spider_hrapit", AudioSourceType.Sound, 0.5f, true);
				soundSource.busy = true;
			}
			break;
		}
		case SpiderState.Hang: {
			if (physicalActive == true) {
				// Counts down only while the body is physical; when the countdown runs out, the
				// spider sleeps and the rest of the frame is skipped.
				if (currentTimeToSleep > 0) {
					currentTimeToSleep -= Time.deltaTime;
					//
					if (currentTimeToSleep <= 0) {
						ChangeState(SpiderState.Sleep);
						return;
					}
				}
				//
				DirectingAlongChain();
				//
				if (currenDampDelay < delayBeforeDamp) {
					currenDampDelay += Time.deltaTime;
				}
				else {
					// After the delay, each positive velocity component shrinks by 6.66 ×
					// deltaTime of itself each frame. Example: vel.x 1.0 at deltaTime 0.02 becomes
					// 0.8668.
					Vector2 vel = thisRigidbody.velocity;
					//
					if (vel.x > 0) vel.x -= vel.x * 6.66f * Time.deltaTime;
					if (vel.y > 0) vel.y -= vel.y * 6.66f * Time.deltaTime;
					//
					thisRigidbody.velocity = vel;
				}
				//
				if (faceSprite.playing == false) SetFaceAnimation(SpiderFaceAnimation.Idle, false);
				//
				if (animChangeTime > 0) {
					animChangeTime -= Time.deltaTime;
					//
				} 
				else {
					// Every 2 s one of faces 0–6 is chosen, with 0 meaning Idle. Once fewer than
					// 50 s of the 90 s countdown remain, there is an extra 1-in-5 chance of a
					// Yawn.
					animChangeTime = 2.0f;
					//
					// choose first
					int face = UnityEngine.Random.Range(0, 7);
					//
					if (currentTimeToSleep < 50) {
						if (UnityEngine.Random.Range(0, 5) == 0) face = 7;
					}
					//
					switch (face) {
					case 1: SetFaceAnimation(SpiderFaceAnimation.Blink, true); break;
					case 2: SetFaceAnimation(SpiderFaceAnimation.CalmMove, true); break;
					case 3: SetFaceAnimation(SpiderFaceAnimation.Fool, true); break;
					case 4: SetFaceAnimation(SpiderFaceAnimation.Happy, true); break;
					case 5: SetFaceAnimation(SpiderFaceAnimation.LookAround, true); break;
					case 6: SetFaceAnimation(SpiderFaceAnimation.Slob, true); break;
					case 7: SetFaceAnimation(SpiderFaceAnimation.Yawn, true); break;
					default: SetFaceAnimation(SpiderFaceAnimation.Idle, true); break;
					}
				}
			}
			break;
		}
		case SpiderState.Climb: {
			// Climbing needs both a rope and a joint; without either the spider falls back to
			// Hang.
			if (rope && thisConfigurableJoint) {
				DirectingAlongChain();
				//
				if (playFlyingAnimation == false && faceOrientation != SpiderFaceOrientation.ToFly) {
					//
					Vector2 s  = thisRigidbody.velocity * 10;
					Vector2 m = (Vector2)rope.thisTransform.position - (Vector2)thisTransform.position;
					Vector2 mn = new Vector2(-m.y, m.x);
					//
					float angle = Mathf.Atan2(mn.y, mn.x) - Mathf.Atan2(s.y, s.x);
					float saabs = Mathf.Sqrt(s.x * s.x + s.y * s.y);
					//
					float vel = -Mathf.Cos(angle) * saabs; 
					//
					if (vel < -17.0f || vel > 17.0f) {
						playFlyingAnimation = true;
						//
						SetFaceAnimation(SpiderFaceAnimation.Flying, true);
						//
						faceSprite.SetFlipX((vel > 0));
					}
				}
				else {
					if (faceAnimation == SpiderFaceAnimation.Flying && faceSprite.playing == false) {
						SetFaceAnimation(SpiderFaceAnimation.Idle, true);
					}
				}
				//
				if (timeToClimbAnimation != 0) {
					timeToClimbAnimation -= Time.deltaTime;
					//
					if (timeToClimbAnimation <= 0) {
						// stop
						timeToClimbAnimation = 0;
						//
						SetFaceAnimation(SpiderFaceAnimation.Climb, true);
						//
						FreeAudioSource();
						//
						soundSource = soundManager.PlaySound("char_step", AudioSourceType.Sound, true);
						soundSource.busy = true;
					}
				}
				//
				if (currentClimbDelay < delayBeforeClimb) {
					currentClimbDelay += Time.deltaTime;
				}
				else {
					// stepping
					float offsetX = Mathf.Cos(Time.time * 15) * 0.03f;
					float offsetY = Mathf.Sin(Time.time * 30) * 0.015f;
					//
					bodySprite.SetWorldLocalPosition2D(offsetX, offsetY);
					//
					// stoping
					if (chain.id <= chainToStop) {
						// Near the top of the rope (a chain with id at most chainToStop, 2 by
						// default) the climb ends once less than 0.3 of slack remains, and the
						// damping delay restarts.
						if (thisConfigurableJoint.linearLimit.limit < 0.3f) {
							//
							ChangeState(SpiderState.Hang);
							currenDampDelay = 0;
							return;
						}
					}
					//
					// climbing
					if (thisConfigurableJoint.linearLimit.limit > 0.001f) {
						//
						float climbValue = climbSpeed * Time.deltaTime;
						//
						SoftJointLimit linearLimit = thisConfigurableJoint.linearLimit;
						linearLimit.limit -= climbValue;
						thisConfigurableJoint.linearLimit = linearLimit;
						//
						float stretchPoint = legs[0].stepLength / climbSpeed;
						float stretchShiftPoint = Screen2D.OriginScreenToWorld(legWidth * 1.8f);
						//
						if ((!legs[legsSide].haveStretchPoint && 
						     !legs[legsSide].holdRope && 
						     !legs[legsSide+1].haveStretchPoint && 
						     legs[legsSide+1].holdRope)
						    || startClimb) {
							legs[legsSide].StretchByRope(stretchShiftPoint, stretchPoint);
						}
						if (!legs[legsSide+1].haveStretchPoint && 
						    !legs[legsSide+1].holdRope && 
						    !legs[legsSide].haveStretchPoint && 
						    legs[legsSide].holdRope) {
							legs[legsSide+1].StretchByRope(stretchShiftPoint, stretchPoint);
						}
						if (!legs[legsSide+2].haveStretchPoint && 
						    !legs[legsSide+2].holdRope && 
						    !legs[legsSide].haveStretchPoint && 
						    legs[legsSide].holdRope) {
							legs[legsSide+2].StretchByRope(stretchShiftPoint * 0.8f, stretchPoint);
						}
						if ((!legs[legsSide+3].haveStretchPoint && 
						     !legs[legsSide+3].holdRope && 
						     !legs[legsSide+1].haveStretchPoint && 
						     legs[legsSide+1].holdRope)
						    || startClimb) {
							startClimb = false;
							legs[legsSide+3].StretchByRope(stretchShiftPoint * 0.8f, stretchPoint);
						}
						//
						legs[legsSide+0].BendByDistance(climbValue);
						legs[legsSide+1].BendByDistance(climbValue);
						legs[legsSide+2].BendByDistance(climbValue);
						legs[legsSide+3].BendByDistance(climbValue);
						//
						if (passed < worldContentSize.y * 3.0f) {
							passed += climbValue;
							//
							if (passed >= worldContentSize.y * 3.0f) {
								FreeAudioSource2();
								soundSource2 = soundManager.PlaySound("spider_puff", AudioSourceType.Sound, 0.25f, true);
								soundSource2.busy = true;
							}
						}
					}
					else {
						rope.RemoveLastChain();
						chain = rope.GetLastChain();
						//
						AttachToChain(chain);
					}
				}
			}
			else ChangeState(SpiderState.Hang);
			break;
		}
		case SpiderState.MoveToPoint: {
			// Example: updateTime 1 s, 0.25 s elapsed, gives the point a quarter of the way along;
			// at or past the end, prog is fixed at 1 so the spider lands exactly on toPoint.
			if (currentUpdateTime < updateTime) {
				currentUpdateTime += Time.deltaTime;
				//
				prog = 1.0f;
				//
				if (currentUpdateTime < updateTime) {
					prog = currentUpdateTime / updateTime;
				}
				else {
					prog = 1;
				}
				//
				SetWorldPosition2D(Vector2.Lerp(fromPoint, toPoint, prog));
			}
			break;
		}
		case SpiderState.ElectricShock: {
			// The shock alternates between a discharge (legs twitch, body non-physical) and a rest
			// (physics on, Burn look, random push). The first discharge lasts dischargeTime and
			// later ones 40% of it, with 0.6 s rests between them. shockCount rises after each
			// discharge, so four discharges run before the loop stops in the Burn state.
			bool changeDischarge = false;
			//
			if (shockCount <= 3) {
				if (electricDischarge == true) {
					currentDischargeTime += Time.deltaTime;
					//
					SetElectricShockLegs(legs[0], 120);
					SetElectricShockLegs(legs[1], 60);
					SetElectricShockLegs(legs[2], 170);
					SetElectricShockLegs(legs[3], 10);
					//
					SetElectricShockLegs(legs[4], 240);
					SetElectricShockLegs(legs[5], 300);
					SetElectricShockLegs(legs[6], 190);
					SetElectricShockLegs(legs[7], 350);
					//
					float param = dischargeTime;
					//
					if (shockCount > 0) { param *= 0.4f; }
					//
					if (currentDischargeTime >= param) {
						changeDischarge = true;
						currentDischargeTime = 0;
					}
				}
				else {
					currentDischargeDelay += Time.deltaTime;
					//
					if (currentDischargeDelay >= dischargeDelay) {
						//
						changeDischarge = true;
						currentDischargeDelay = 0;
					}
				}
				//
				if (changeDischarge == true) {
					// Entering a discharge turns off the body's physics and makes every leg
					// kinematic; leaving it does the reverse and applies the random push.
					electricDischarge = !electricDischarge;
					//
					SetPhysicalActive(!electricDischarge);
					//
					for (int i=0; i<legCount; i++) {
						SetLegKinematic(legs[i], electricDischarge);
					}
					//
					if (electricDischarge == true) {
						SetBodyAnimation(SpiderBodyAnimation.ElectricShock);
						SetFaceAnimation(SpiderFaceAnimation.ElectricShock, true);
					}
					else {
						SetBodyAnimation(SpiderBodyAnimation.Burn);
						SetFaceAnimation(SpiderFaceAnimation.Burn, true);
						SetElectricShockForce();
					}
					//
					if (soundSource != null) {
						// The shock sound plays only during discharges and is stopped during
						// rests.
						if (electricDischarge == true) soundManager.PlaySource(soundSource);
						else                           soundManager.StopSource(soundSource);
					}
					//
					if (!electricDischarge) shockCount++;
				}
			}
			break;
		}
		}
	}
	//
	public override void Main () {}
}

using UnityEngine;

[System.Serializable]
public class SpiderLegScript : PhysicalObject2DScript {

	public HingeJoint thisHingeJoint;
	// lower leg
	public PhysicalObject2DScript secondPart;
	//
	public Sprite2DScript sprite1;
	public Sprite2DScript sprite2;
	public Sprite2DScript sprite3;
	//
	public SpiderScript spider;
	public SpiderLegState legState;
	// hip on the body, in origin screen units
	public Vector2 originLocalPosition;
	//
	public float worldLegLength = 0;
	public float stepLength = 0;
	//
	public bool haveStretchPoint = false;
	public bool holdRope = false;
	// 1: the knee bends to the left of the line from hip to foot, -1: to the right
	private float kneeSide = 1;
	// foot path, in the spider's local space
	private Vector2 fromPoint;
	private Vector2 toPoint;
	private float moveTime = 0;
	private float currentMoveTime = 0;

	public override void Awake () {
		base.Awake();
		//
		texturePath = "Texture/Game/Spider/";
		//
		thisHingeJoint = gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
		thisHingeJoint.axis = Vector3.forward;
		//
		sprite1 = AddSprite(typeof(Sprite2DScript), "spider_leg_up", 0, 0.5f, 255);
		//
		secondPart = AddObjectWithScript(typeof(PhysicalObject2DScript), false) as PhysicalObject2DScript;
		secondPart.texturePath = texturePath;
		sprite2 = secondPart.AddSprite(typeof(Sprite2DScript), "spider_leg_down", 0, 0.5f, 255);
		sprite3 = secondPart.AddSprite(typeof(Sprite2DScript), "spider_leg_claw", 0, 0.5f, 254);
	}

	// The leg is two segments of the content width; the claw sits at the end of the lower one.
	public override void SetContentSize (float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio) {
		base.SetContentSize(contentWidth, contentHeight, screenSize, orthoSize, screenRatio);
		//
		worldLegLength = worldContentSize.x * 2;
		stepLength = worldContentSize.x * 0.5f;
		//
		sprite1.SetContentSize2D(contentWidth, contentHeight);
		secondPart.SetContentSize2D(contentWidth, contentHeight);
		secondPart.SetWorldLocalPosition2D(worldContentSize.x, 0);
		sprite2.SetContentSize2D(contentWidth, contentHeight);
		sprite3.SetContentSize2D(contentHeight * 2, contentHeight);
		sprite3.SetWorldLocalPosition2D(worldContentSize.x, 0);
	}

	public virtual void SetMass (float mass) {
		thisRigidbody.mass = mass;
		secondPart.thisRigidbody.mass = mass;
	}

	public virtual void MoveToOriginPosition () {
		SetLocalPosition2D(originLocalPosition);
	}

	public virtual void SetSide (SpiderLegSideType sideType) {
		kneeSide = (sideType == SpiderLegSideType.Left) ? 1 : -1;
	}

	// Back on the body, straight out from the hip and free, not (0,0) as the base would do.
	public override void OnGameReset () {
		base.OnGameReset();
		//
		MoveToOriginPosition();
		SetRotation2D(GFunc.Vector2ToAngle(originLocalPosition));
		secondPart.SetRotation2D(0);
		sprite3.SetRotation2D(0);
		//
		thisHingeJoint.useLimits = false;
		haveStretchPoint = false;
		holdRope = false;
	}

	// Along the rope, away from the body: the top legs face the rope at local up, the bottom ones at local down.
	private Vector2 GetRopeDirection () {
		return (originLocalPosition.y > 0) ? Vector2.up : -Vector2.up;
	}

	private Vector2 GetFootPoint () {
		float segment = worldLegLength * 0.5f;
		return (Vector2)thisTransform.localPosition + GFunc.AngleToVector2(rotation2D) * segment + GFunc.AngleToVector2(rotation2D + secondPart.rotation2D) * segment;
	}

	// The foot goes to a point of the spider's local space in the given time; the hinge limits
	// then hold the leg in that pose.
	private void MoveFootTo (Vector2 spiderLocalPoint, float time) {
		fromPoint = GetFootPoint();
		toPoint = spiderLocalPoint;
		moveTime = time;
		currentMoveTime = 0;
		//
		haveStretchPoint = false;
		holdRope = false;
		sprite3.SetRotation2D(0);
		//
		thisHingeJoint.useLimits = true;
	}

	public virtual void KeepInPoint (Vector2 spiderLocalPoint) {
		MoveFootTo(spiderLocalPoint, 0);
	}

	// Takes the rope stretchFactor leg lengths beyond the hip's height.
	public virtual void HangRope (float time, float stretchFactor) {
		MoveFootTo(GetRopeDirection() * (Mathf.Abs(thisTransform.localPosition.y) + stretchFactor * worldLegLength), time);
	}

	// Reaches for the point of the rope worldShift from the body; holds it once the foot is there.
	public virtual void StretchByRope (float worldShift, float time) {
		MoveFootTo(GetRopeDirection() * worldShift, time);
		haveStretchPoint = true;
	}

	// The body has climbed worldDistance: the point on the rope comes that much nearer, and a
	// held foot lets go once the body has passed it.
	public virtual void BendByDistance (float worldDistance) {
		if (haveStretchPoint || holdRope) {
			toPoint -= GetRopeDirection() * worldDistance;
			//
			if (holdRope && Vector2.Dot(toPoint, GetRopeDirection()) < 0) {
				holdRope = false;
				sprite3.SetRotation2D(0);
			}
		}
	}

	public virtual void Update () {
		// Without limits (electric shock, reset) the leg is left as it is.
		if (!thisHingeJoint.useLimits || spider.isPause) return;
		//
		float prog = 1.0f;
		if (currentMoveTime < moveTime) {
			currentMoveTime += Time.deltaTime;
			//
			if (currentMoveTime < moveTime) prog = currentMoveTime / moveTime;
		}
		//
		if (haveStretchPoint && prog >= 1.0f) {
			haveStretchPoint = false;
			holdRope = true;
			sprite3.SetRotation2D(-45 * kneeSide);
		}
		// Two equal segments: the knee angle comes from the distance between hip and foot.
		Vector2 foot = Vector2.Lerp(fromPoint, toPoint, prog) - (Vector2)thisTransform.localPosition;
		float c = Mathf.Min(foot.magnitude / worldLegLength, 1);
		float bend = Mathf.Atan2(Mathf.Sqrt(1 - c * c), c) * Mathf.Rad2Deg * kneeSide;
		//
		SetRotation2D(GFunc.Vector2ToAngle(foot) + bend);
		secondPart.SetRotation2D(-2 * bend);
	}

	public override void Main () {}
}

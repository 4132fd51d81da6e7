/*
 * Gives a 2D object a Rigidbody and a BoxCollider that follow its size and anchor, with motion
 * kept in the x-y plane. Physics is switched on and off for the whole hierarchy. Its state is
 * saved and restored across disable and game pause, and velocities are kept through a pause.
 */
using System;
using UnityEngine;

[Serializable]
public class PhysicalObject2DScript : SceneObjectScript
{
	
	[HideInInspector]
	public Rigidbody thisRigidbody;
	
	[HideInInspector]
	public BoxCollider thisBoxCollider;
	
	[HideInInspector]
	public bool physicalActive;
	
	private bool wasPhysicalActive;
	
	private bool wasPhysicalActiveBeforePause;
	
	private Vector3 oldVelocity;
	
	private Vector3 oldAngularVelocity;

	public PhysicalObject2DScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		isGUIObject = false;
		thisRigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		thisBoxCollider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		// Freezing z position and x and y rotation leaves only motion in the plane and spin about
		// z.
		thisRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		return;
	}

	public override void SetEnable(bool value)
	{
		// The base runs first, so enable already holds the new value.
		base.SetEnable(value);
		if (enable)
		{
			if (wasPhysicalActive)
			{
				SetPhysicalActive(true);
			}
		}
		else
		{
			wasPhysicalActive = physicalActive;
			SetPhysicalActive(false);
		}
		return;
	}

	public virtual void SetPhysicalActive(bool value)
	{
		foreach (PhysicalObject2DScript o in gameObject.GetComponentsInChildren(typeof(PhysicalObject2DScript)))
		{
			o.SetObjectPhysicalActive(value);
		}
		return;
	}

	public virtual void SetObjectPhysicalActive(bool value)
	{
		physicalActive = value;
		// Inactive bodies become kinematic triggers, so they neither move under physics nor
		// collide solidly.
		thisRigidbody.isKinematic = !value;
		thisBoxCollider.isTrigger = !value;
		if (value)
		{
			thisRigidbody.WakeUp();
		}
		return;
	}

	public virtual void UpdateCollider()
	{
		float offsetX = -worldContentSize.x * anchorPoint.x;
		float offsetY = -worldContentSize.y * anchorPoint.y;
		// Centres the box on the content: size 2 by 1 with anchor (0, 0) gives centre (1, 0.5);
		// with anchor (0.5, 0.5) it gives (0, 0).
		thisBoxCollider.center = new Vector3((offsetX + (worldContentSize.x * 0.5f)), (offsetY + (worldContentSize.y * 0.5f)), 0);
		thisBoxCollider.size = new Vector3(worldContentSize.x, worldContentSize.y, 0.1f);
		return;
	}

	public override void SetContentSize2D(float contentWidth, float contentHeight)
	{
		base.SetContentSize2D(contentWidth, contentHeight);
		UpdateCollider();
		return;
	}

	public override void SetAnchorPoint(float pointX, float pointY)
	{
		base.SetAnchorPoint(pointX, pointY);
		UpdateCollider();
		return;
	}

	public override void OnGamePause()
	{
		base.OnGamePause();
		wasPhysicalActiveBeforePause = physicalActive;
		// Velocities are read before deactivation makes the body kinematic.
		oldVelocity = thisRigidbody.velocity;
		oldAngularVelocity = thisRigidbody.angularVelocity;
		SetPhysicalActive(false);
		return;
	}

	public override void OnGameResume()
	{
		base.OnGameResume();
		// Only bodies that were active at pause time are restarted, with their saved velocities.
		if (wasPhysicalActiveBeforePause)
		{
			SetPhysicalActive(true);
			thisRigidbody.velocity = oldVelocity;
			thisRigidbody.angularVelocity = oldAngularVelocity;
		}
		return;
	}

	public override void Main()
	{
	}

}

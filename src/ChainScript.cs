/*
 * A single rope segment: a physics object that carries one hinge joint turning about the z axis,
 * created in Awake after SetAnchorPoint(0.5f, 0.5f). SetWorldAnchorPoint moves the hinge pivot to
 * a world point. RemoveJoint drops the hinge so the segment swings free, and CreateJoint adds a
 * new one only when none is held.
 */
using UnityEngine;
using System;

[Serializable]
public class ChainScript : PhysicalObject2DScript
{
	[HideInInspector]
	public int id;

	[HideInInspector]
	public HingeJoint thisHingeJoint;

	public override void Awake()
	{
		base.Awake();

		SetAnchorPoint(0.5f, 0.5f);

		CreateJoint();
	}
	
	public virtual void SetWorldAnchorPoint(Vector2 anchorPoint)
	{
		Vector2 newAchorPoint = thisTransform.InverseTransformPoint(anchorPoint);
		thisHingeJoint.anchor = new Vector2(newAchorPoint.x, newAchorPoint.y);
	}

	public virtual void CreateJoint()
	{
		if(!thisHingeJoint)
		{
			thisHingeJoint = gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
			thisHingeJoint.axis = Vector3.forward;

			thisHingeJoint.useSpring = true;
			// JointSpring is a struct, so each change is made on a copy and written back to the
			// joint.
			JointSpring tmpSpring = thisHingeJoint.spring;
			tmpSpring.spring = 0.00001f;
			thisHingeJoint.spring = tmpSpring;
			tmpSpring = thisHingeJoint.spring;
			tmpSpring.damper = 0.0f;
			thisHingeJoint.spring = tmpSpring;
		}
	}

	public virtual void RemoveJoint()
	{
		Destroy(thisHingeJoint);
		thisHingeJoint = null;
	}
	
	public virtual void RemoveAdvanceHingeJoint()
	{
		Component[] components = gameObject.GetComponents(typeof(HingeJoint));
		foreach(Component component in components)
		{
			if(component != thisHingeJoint)
			{
				Destroy(component);
			}
		}
	}

	public override void Main()
	{
	
	}
}

// Stand-in for Unity's physics components: they hold values; nothing simulates or moves a body.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		// A force over one fixed step.
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// WakeUp does nothing in this stub, while Unity's wakes a sleeping rigidbody.
		/// </summary>
		public void WakeUp() { }
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = new Vector3(1, 0, 0);
	}

	public class HingeJoint : Joint
	{
		public bool useLimits;
		public bool useSpring;
		public JointSpring spring;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit linearLimit;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float damper;
	}

	public enum ConfigurableJointMotion { Locked, Limited, Free }
}

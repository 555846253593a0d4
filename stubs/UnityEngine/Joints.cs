// Stand-in for the Unity engine: joints (they keep their settings; nothing is simulated)
namespace UnityEngine
{
	public class Joint : Component
	{
		public Vector3 axis = Vector3.right;
		public Rigidbody connectedBody;
	}

	public class HingeJoint : Joint
	{
		public JointLimits limits;
		public JointSpring spring;
		public bool useLimits, useSpring;
	}

	public class ConfigurableJoint : Joint
	{
	}

	public struct JointLimits
	{
		public float min, max;
	}

	public struct JointSpring
	{
		public float spring, damper;
	}
}

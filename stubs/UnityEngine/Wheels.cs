// Stand-in for the Unity engine: WheelCollider (keeps its settings; never touches ground)
namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		public bool isGrounded => false;
		public float rpm => 0f;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}
	}

	public struct WheelFrictionCurve
	{
		public float asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public float forwardSlip, sidewaysSlip;
	}
}

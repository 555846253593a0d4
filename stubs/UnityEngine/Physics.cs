// Stand-in for the Unity engine: physics (bodies and colliders keep values; there is no solver and no ray hits anything)
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
		public static bool Raycast(Ray ray, float maxDistance, LayerMask layerMask) => false;
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => new RaycastHit[0];
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Rigidbody rigidbody;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
		public Collider thisCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;

		public Quaternion rotation => transform.rotation;

		// A force acts for one fixed step; the velocity changes at once (torque ignores inertia).
		Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.VelocityChange ? f : f * (Time.fixedDeltaTime / mass);

		/// <summary>
		/// Every mode but VelocityChange is applied as Force, scaled by the fixed step over the
		/// mass, unlike Unity: a force of 10 on a mass of 2 with a 0.02 step adds 0.1 here even as
		/// an Impulse, where Unity would add 5.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddRelativeForce(float x, float y, float z) => AddForce(transform.TransformDirection(new Vector3(x, y, z)));
		public void AddTorque(float x, float y, float z) => angularVelocity += Change(new Vector3(x, y, z), ForceMode.Force);
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) => angularVelocity += Change(transform.TransformDirection(new Vector3(x, y, z)), mode);
	}
}

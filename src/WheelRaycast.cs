using UnityEngine;

/// <summary>
/// A wheel that finds the ground by raycast; speed is the spin the car's input gives it.
/// </summary>
public class WheelRaycast : MonoBehaviour
{
	public float speed;

	/// <summary>
	/// From the wheel's centre down to the road.
	/// </summary>
	public float radius = 0.4f;

	/// <summary>
	/// On the road the spinning wheel pushes the car's body along the wheel's heading; in the air
	/// it pushes nothing.
	/// </summary>
	private void FixedUpdate()
	{
		if (Physics.Raycast(base.transform.position, Vector3.down, this.radius))
		{
			base.transform.root.rigidbody.AddForce(base.transform.forward * this.speed, ForceMode.Force);
		}
	}
}

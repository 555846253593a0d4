/*
 * Pushes the rigidbody down with a constant force of gravity every physics step.
 */
using UnityEngine;

public class GravityInFly : MonoBehaviour {
	public WheelRaycast wheel;
	public float gravity = 100f;
	private void FixedUpdate() {
		rigidbody.AddForce(Vector3.down * gravity, ForceMode.Force);
	}
}

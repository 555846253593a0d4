/*
 * Each physics step removes part of the rigidbody's sideways (local x) velocity, capped at 7.5% of
 * its total speed, so the body slides less.
 */
using UnityEngine;

public class LimitVelocity : MonoBehaviour {
	private Vector3 localSpeed;

	private float compensationCoeff = 0.075f;

	private void FixedUpdate() {
		localSpeed = transform.InverseTransformDirection(rigidbody.velocity);

		float maxCompensation = compensationCoeff * rigidbody.velocity.magnitude;

		// At speed 20 the cap is 1.5, so a sideways speed of 4 drops by 1.5 in one step.
		Vector3 accelerationxz = new Vector3(Mathf.Clamp(-localSpeed.x, -maxCompensation, maxCompensation), 0f, 0f);
		accelerationxz = transform.TransformDirection(accelerationxz);
		rigidbody.AddForce(accelerationxz, ForceMode.VelocityChange);	
	}	
}

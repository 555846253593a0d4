/*
 * Once, at start, sets the parent rigidbody's center of mass to this object's local position.
 */
using UnityEngine;

public class MassCenter : MonoBehaviour {
	private void Start() {
		transform.parent.rigidbody.centerOfMass = transform.localPosition;
	}

	private void Update() {

	}
}

/*
 * Holds a heading angle in degrees about world up, and each physics step eases this object's
 * rotation toward it. FakeCar advances the angle and reads TargetRotation as the heading the body
 * must turn toward.
 */
using UnityEngine;

public class InertiaRotator : MonoBehaviour {
	public float rotateSpeed = 4;

	private Quaternion targetRotation;

	public float angle = 0;

	public Quaternion TargetRotation {
		get { return targetRotation; }
	}

	/// <summary>
	/// Sets the target and the eased rotation together, so the heading jumps without easing.
	/// </summary>
	public void ResetRotationTo(float a) {
		angle = a;
		currentRotation = targetRotation = Quaternion.AngleAxis(angle, Vector3.up);
	}

	private void Start() {
		angle = transform.parent.rotation.eulerAngles.y;

		if (transform.root.GetComponent<CarModeSwitcher>().mode == CarMode.BOT_MINE) {
		}
	}

	private Quaternion currentRotation = Quaternion.identity;

	private void OnDrawGizmos() {
		Debug.DrawLine(transform.position, transform.position + transform.TransformDirection(Vector3.forward) * 5, Color.cyan);
	}

	private void FixedUpdate() {
		targetRotation = Quaternion.AngleAxis(angle, Vector3.up);
		// Each step closes rotateSpeed times the step time of the remaining gap: 4 x 0.02 = 8%.
		currentRotation = Quaternion.Lerp(currentRotation, targetRotation, rotateSpeed * Time.deltaTime);
		transform.rotation = currentRotation;
	}
}

/*
 * Turns the object around its Y axis while the left mouse button is held, using horizontal mouse
 * movement scaled by speed.
 */
using UnityEngine;

public class grgCarRotate : MonoBehaviour
{
	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (Input.GetKey(KeyCode.Mouse0))
		{
			float angleDelta = -Input.GetAxis("Mouse X") * this.speed;
			Quaternion rotation = base.transform.rotation;
			Quaternion targetRotation = Quaternion.Euler(new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y + angleDelta, rotation.eulerAngles.z));
			// Lerp covers only part of the turn per step; e.g. with sens 1 and 0.02 s steps, about
			// 2%.
			base.transform.rotation = Quaternion.Lerp(rotation, targetRotation, Time.deltaTime * this.sens);
		}
	}

	public float speed = 1f;

	public float sens = 1f;
}

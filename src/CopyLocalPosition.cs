/*
 * Each frame copies the target's local height, clamped to ±0.3, and keeps this object's own x and
 * z.
 */
using UnityEngine;

public class CopyLocalPosition : MonoBehaviour {

	public Transform target;
	
	void Update () {
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Clamp(target.localPosition.y, -0.3f, 0.3f), transform.localPosition.z);
	}
}

/*
 * Each frame sets this object's local rotation halfway between the two targets' local rotations.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour {

	public Transform targetA;
	public Transform targetB;
	
	void Update () {
		transform.localRotation = Quaternion.Lerp(targetA.localRotation, targetB.localRotation, 0.5f);
	}
}

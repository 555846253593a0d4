/*
 * Parents a brake to its wheel, then each frame turns the brake back about local z by the change
 * in its world z angle. The brake follows the wheel but does not spin with it. Init must run
 * before the first Update.
 */
using UnityEngine;

public class WheelBrakePair : MonoBehaviour
{
	private Transform wheel;
	private Transform brake;

	public void Init(Transform _wheel, Transform _brake)
	{
		wheel = _wheel;
		brake = _brake;		
		brake.parent = wheel;

		lastBrakeRotation = brake.rotation.eulerAngles.z;
	}

	private float lastBrakeRotation;

	private void Update()
	{
		brake.localRotation = brake.localRotation * Quaternion.Euler(0, 0, lastBrakeRotation - brake.rotation.eulerAngles.z); 
		lastBrakeRotation = brake.rotation.eulerAngles.z;
	}
}

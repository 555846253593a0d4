/*
 * On start, turns camera shake off and sets a fixed car camera distance, height, pitch and
 * damping.
 */
using UnityEngine;

public class CameraModeSwitcher: MonoBehaviour 
{
	public CarCameras carCamera;
	public CameraShake camShake;

	void Start() 
	{
		camShake.enabled = false;

		carCamera.distance = 10;
		carCamera.height = 19;
		carCamera.pitchAngle = -16;
		carCamera.rotationDamping = 0;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Race camera that follows the car at distance and height, looking down at pitchAngle.
/// </summary>
public class CarCameras : MonoBehaviour
{
	public float distance;

	public float height;

	public float pitchAngle;

	public float rotationDamping;

	public void SetTarget(Transform target)
	{
		throw new NotImplementedException();
	}
}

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

	private Transform target;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	/// <summary>
	/// Runs after the cars have moved. The camera turns toward the car's heading by rotationDamping
	/// per second (0 keeps its own heading), stands distance behind and height above the car, looks
	/// at it and tilts by pitchAngle.
	/// </summary>
	private void LateUpdate()
	{
		if (this.target == null)
		{
			return;
		}
		float yaw = base.transform.eulerAngles.y;
		yaw += Mathf.DeltaAngle(yaw, this.target.eulerAngles.y) * Mathf.Clamp01(this.rotationDamping * Time.deltaTime);
		Quaternion heading = Quaternion.Euler(0f, yaw, 0f);
		base.transform.position = this.target.position - heading * Vector3.forward * this.distance + Vector3.up * this.height;
		base.transform.LookAt(this.target);
		base.transform.rotation = base.transform.rotation * Quaternion.Euler(this.pitchAngle, 0f, 0f);
	}
}

using UnityEngine;

/// <summary>
/// Turns a wheel model with its wheel collider: it spins at the collider's rpm and steers with it.
/// Left wheels are flipped to face outwards.
/// </summary>
public class WheelAlignment : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;

	public GameObject SlipPrefab;

	public bool flip;

	private float spinAngle;

	private void Update()
	{
		// rpm / 60 turns per second, 360 degrees a turn.
		this.spinAngle = (this.spinAngle + this.CorrespondingCollider.rpm / 60f * 360f * Time.deltaTime) % 360f;
		float steer = this.CorrespondingCollider.steerAngle + ((!this.flip) ? 0f : 180f);
		base.transform.localRotation = Quaternion.Euler(this.spinAngle, steer, 0f);
	}
}

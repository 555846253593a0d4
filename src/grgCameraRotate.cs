using UnityEngine;

/// <summary>
/// Garage camera. It floats freely until a focus point is set, then moves to that point; the field
/// of view eases to the destination set last.
/// </summary>
public class grgCameraRotate : MonoBehaviour
{
	public enum FOV_MODE
	{
		DECAL,
		VISUAL_PART
	}

	private const float SMOOTH = 5f;

	private Transform focus;

	private bool isFloat = true;

	private FOV_MODE fovMode;

	private float fovDestination;

	private bool isPhotoMode;

	private bool isLightOn = true;

	private void LateUpdate()
	{
		if (!this.isFloat && this.focus != null)
		{
			base.transform.position = Vector3.Lerp(base.transform.position, this.focus.position, Time.deltaTime * SMOOTH);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.focus.rotation, Time.deltaTime * SMOOTH);
		}
		Camera garageCamera = base.GetComponent<Camera>();
		// No destination has been set while it is 0, and the camera keeps its own field of view.
		if (garageCamera != null && this.fovDestination > 0f)
		{
			garageCamera.fieldOfView = Mathf.Lerp(garageCamera.fieldOfView, this.fovDestination, Time.deltaTime * SMOOTH);
		}
	}

	public void SetFocus(Transform newFocus)
	{
		this.focus = newFocus;
		this.isFloat = false;
	}

	public void SetFloat(bool isOn)
	{
		this.isFloat = isOn;
	}

	public void SetFOVMode(FOV_MODE mode)
	{
		this.fovMode = mode;
	}

	public void SetFovDestination(float fov)
	{
		this.fovDestination = fov;
	}

	public void SetPhotoMode(bool isOn)
	{
		this.isPhotoMode = isOn;
	}

	public void ToggleLight(bool isOn)
	{
		this.isLightOn = isOn;
	}
}

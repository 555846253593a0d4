using UnityEngine;

/// <summary>
/// Keeps the camera that a car light flare is drawn for.
/// </summary>
public class FlareScaler : MonoBehaviour
{
	private Transform cameraTransform;

	public void SetCamera(Transform camera)
	{
		this.cameraTransform = camera;
	}
}

/*
 * While the watched nitro is on, keeps a camera shake under the "nitro" preset id running at a
 * constant intensity of 1, and stops it when the nitro goes off.
 */
using UnityEngine;

public class CameraNitroShake : MonoBehaviour 
{
	public CameraShake cameraShake;
	private CarNitro nitro;

	public void SetTarget(CarNitro nitro, PlayerCar2 car)
	{
		// Detaches from the previous nitro before storing the new one, so its events no longer
		// reach this camera.
		TryClearNitroSubscribers();
		this.nitro = nitro;
		SubscribeOnNitroEvents();
	}

	void OnDestroy()
	{
		TryClearNitroSubscribers();
	}

	void SubscribeOnNitroEvents()
	{
		nitro.onNitroOn += OnNitroStart;
		nitro.onNitroOff += OnNitroStop;
	}

	void TryClearNitroSubscribers()
	{
		if (nitro != null)
		{
			nitro.onNitroOn -= OnNitroStart;
			nitro.onNitroOff -= OnNitroStop;
		}
	}

	void OnNitroStart()
	{
		cameraShake.StartShake("nitro", GetIntensity);
	}

	void OnNitroStop()
	{
		cameraShake.StopShake("nitro");
	}

	float GetIntensity()
	{
		return 1;
	}
}

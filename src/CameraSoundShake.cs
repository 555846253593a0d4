/*
 * Shakes the main camera with a named preset while a sound source is within its max distance of
 * the listener. Intensity adds nearness, which runs from 1 at the listener to 0 at maxDistance, to
 * the source's current RMS output scaled by volumeCoeff. Setup waits for global initialization
 * before per-frame updates are enabled.
 */
using System.Linq;
using UnityEngine;

public class CameraSoundShake : MonoBehaviour 
{
	public AudioSource soundSource;
	public string shakePreset;
	public float volumeCoeff = 1f;

	private CameraShake cameraShake;
	private AudioListener listener;
	private float[] soundSamples;
	private int samplesAmount = 1024;

	private float shakeIntensity;

	void Start () 
	{
		enabled = false;
		Global.CallAfterInit(Init);
	}

	void Init()
	{
		GameObject mainCamera = Camera.main.gameObject;
		cameraShake = mainCamera.GetComponent<CameraShake>();
		listener = mainCamera.GetComponentInChildren<AudioListener>();
		soundSamples = new float[samplesAmount];
		enabled = true;
	}
	
	void Update () 
	{
		// A disabled or destroyed sound source makes no sound to shake with.
		if (!soundSource || !soundSource.enabled)
		{
			cameraShake.StopShake(shakePreset);
			return;
		}
		float dist = (soundSource.transform.position - listener.transform.position).magnitude;
		// For example, maxDistance 50 at distance 10 gives 1 - 10/50 = 0.8. At or beyond 50 the
		// value is 0, and the shake is stopped.
		shakeIntensity = 1 - Mathf.Min(dist, soundSource.maxDistance) / soundSource.maxDistance;

		if (shakeIntensity > 0f)
		{
			cameraShake.StartShake(shakePreset, GetIntensity);
		}
		else
		{
			cameraShake.StopShake(shakePreset);
		}
	}

	// Disabled or destroyed, this stops its shake, so the camera does not keep calling it.
	void OnDisable()
	{
		if (cameraShake != null)
		{
			cameraShake.StopShake(shakePreset);
		}
	}

	float GetIntensity()
	{
		return GetVolume() * volumeCoeff + shakeIntensity;
	}

	float GetVolume()
	{
		// Fills the 1024-sample buffer with channel 0's latest output and returns the root mean
		// square of those samples.
		soundSource.GetOutputData(soundSamples, 0);

		float sum = 0f;
		for (int i = 0; i < soundSamples.Length; ++i)
		{
			sum += (soundSamples[i] * soundSamples[i]);
		}

		return Mathf.Sqrt(sum / samplesAmount);
	}
}

/*
 * Runs one camera shake at a time. It oscillates the car camera's distance, height and pitch
 * around values captured at start, and eases field of view and vignette toward a preset's targets.
 * Callers start a shake by preset id and pass an intensity callback, and they stop it with the
 * same id. Each frame, while a shake is active and its callback returns more than 0.05, the
 * parameters are moved. Otherwise they all ease back to the captured originals at resetSpeed.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	public CameraShakePreset[] presets;		// Camera shake presets
	public ShakeIntensity Intensity;

	private CarCameras carCamera;
	private Camera cameraObj;
	private Vignetting vignettingObj;

	private float originalDistance;
	private float originalHeight;
	private float originalPitch;
	private float originalFOV;
	private float originalVignette;

	public float resetSpeed = 0.3f;			// Reset to original value speed

	private float distanceDestinationPoint;
	private float pitchDestinationPoint;
	private float heightDestinationPoint;

	private CameraShakePreset activeShake;	// Currently used shake preset

	public delegate float ShakeIntensity();

	void Start()
	{
		carCamera = GetComponent<CarCameras>();

		originalDistance = carCamera.distance;
		originalHeight = carCamera.height;
		originalPitch = carCamera.pitchAngle;

		cameraObj = camera;
		originalFOV = cameraObj.fieldOfView;

		// The destinations start equal to the originals, so the first Shake frame finds each one
		// reached and picks a real target at once.
		distanceDestinationPoint = originalDistance;
		pitchDestinationPoint = originalPitch;
		heightDestinationPoint = originalHeight;

		vignettingObj = GetComponent<Vignetting>();
		if (vignettingObj != null)
		{
			originalVignette = vignettingObj.intensity;
		}
	}

	public void StartShake(string id, ShakeIntensity intensity)
	{
		CameraShakePreset newShake = GetCameraShake(id);
		// Equal priority does not replace the active shake, so repeated calls with the active
		// preset, as a per-frame caller makes, change nothing and keep the first caller's
		// callback.
		if(activeShake != null && activeShake.priority >= newShake.priority)
		{
			return;
		}

		activeShake = newShake;
		Intensity = intensity;
		Log("Starting shake " + id);
	}

	public void StopShake(string id)
	{
		if(activeShake == null)
		{
			return;
		}

		// Only the active preset's id clears it, so stopping a refused or replaced shake has no
		// effect.
		if(activeShake.id == id)
		{
			activeShake = null;
			Intensity = null;
			Log("Shake stopped");
		}
	}
	
	void Update()
	{		
		// The callback is called here and again inside Shake for each parameter it drives. At 0.05
		// or below, Reset runs without clearing the active shake.
		if(activeShake != null && Intensity() > 0.05f)
		{
			Shake();
		}
		else 
		{
			Reset();
		}
	}

	void Shake()
	{
		// For distance, height and pitch, the preset values only switch the shake on when
		// non-zero; their targets come from the originals. The fov and vignette values are the
		// targets themselves.
		if(activeShake.distance != 0)
		{
			Log("Requesting distance shake");
			ShakeParameter(ref distanceDestinationPoint, ref carCamera.distance, activeShake.distShakeForce, activeShake.shakeSmooth * Intensity(), originalDistance);
		}
		if(activeShake.height != 0)
		{
			Log("Requesting height shake");
			ShakeParameter(ref heightDestinationPoint, ref carCamera.height, activeShake.heightShakeForce, activeShake.shakeSmooth * Intensity(), originalHeight);
		}
		if(activeShake.pitch != 0)
		{
			Log("Requesting pitch shake");
			ShakeParameter(ref pitchDestinationPoint, ref carCamera.pitchAngle, activeShake.pitchShakeForce, activeShake.shakeSmooth * Intensity(), originalPitch);
		}
		if(activeShake.fov != 0)
		{
			Log("Requesting fov change");
			SetFov(activeShake.fov, activeShake.fovSpeed * Intensity());
		}
		if(activeShake.vignette != 0 && vignettingObj != null)
		{
			Log("Requesting vignette change");
			SetParameter(ref activeShake.vignette, ref vignettingObj.intensity, activeShake.vignetteSpeed * Intensity());
		}
	}

	/// <summary>
	/// Each value moves deltaTime * resetSpeed of its remaining gap per frame. At 60 fps with 0.3
	/// that is 0.5%, so the return is gradual.
	/// </summary>
	void Reset()
	{
		carCamera.distance = Mathf.Lerp(carCamera.distance, originalDistance, Time.deltaTime * resetSpeed);
		carCamera.pitchAngle = Mathf.Lerp(carCamera.pitchAngle, originalPitch, Time.deltaTime * resetSpeed);
		carCamera.height = Mathf.Lerp(carCamera.height, originalHeight, Time.deltaTime * resetSpeed);

		cameraObj.fieldOfView = Mathf.Lerp(cameraObj.fieldOfView, originalFOV, Time.deltaTime * resetSpeed);
		if(vignettingObj != null)
		{
			vignettingObj.intensity = Mathf.Lerp(vignettingObj.intensity, originalVignette, Time.deltaTime * resetSpeed);
		}

	}

	/// <summary>
	/// Once the parameter is within 0.05 of its destination, a new one is chosen at original ±
	/// shakeForce * amplitude: random within that range, or on alternating sides. With force 0.3,
	/// amplitude 1 and a distance of 10, the targets alternate 9.7, 10.3. The destination is a
	/// field passed by ref, so it persists between frames.
	/// </summary>
	void ShakeParameter(ref float destination, ref float parameter, float shakeForce, float shakeSmooth, float originalValue)
	{
		if(Mathf.Abs(parameter - destination) <= 0.05f)
		{
			if(activeShake.isRandom){
				destination = Random.Range(
					(originalValue - shakeForce * activeShake.amplitude),
					(originalValue + shakeForce * activeShake.amplitude));
			}
			else {
				if(destination >= originalValue)
				{
					destination = originalValue - shakeForce * activeShake.amplitude;
				}
				else 
				{
					destination = originalValue + shakeForce * activeShake.amplitude;
				}
			}
			Log("Destination reached, new destination: " + destination);
		}

		parameter = Mathf.Lerp(parameter, destination, Time.deltaTime * shakeSmooth);

	}

	void SetParameter(ref float destination, ref float parameter, float smooth)
	{
		parameter = Mathf.Lerp(parameter, destination, Time.deltaTime * smooth);
	}

	void SetFov(float destination, float smooth)
	{
		cameraObj.fieldOfView = Mathf.Lerp(cameraObj.fieldOfView, destination, Time.deltaTime * smooth);
	}

	/// <summary>
	/// Linear search in which the first matching id wins. An unknown id logs an error and returns
	/// null.
	/// </summary>
	CameraShakePreset GetCameraShake(string id)
	{
		for(int i = 0; i < presets.Length; i++)
		{
			if(presets[i].id == id)
			{
				return presets[i];
			}
		}
		RacingLog.LogError("Can't find " + id + " camera preset");
		return null;
	}

	public static void Log(string msg)
	{
		if(Global.instance.isCameraShakeDebug)
		{
			RacingLog.Log(msg);
		}
	}
}

/// <summary>
/// Serialized settings for one shake, found by id, and its priority decides whether it can displace
/// the running shake.
/// </summary>
[System.Serializable]
public class CameraShakePreset
{
	public string id;
	public float amplitude = 1f;			// Shake force multiplier
	public float distance = 8.8f;
	public float height = 12.78f;
	public float pitch = 7.56f;
	public float fov = 53;
	public float vignette = 6;

	public float distShakeForce = 0.3f;		// Distance shake intensity. 0.3
	public float heightShakeForce = 0.3f;	// High shake intensity. 0.3
	public float pitchShakeForce = 0.3f; 	// Pitch shake intencity. 0.3
	public float shakeSmooth = 1;			// Shake speed
	public float vignetteSpeed = 2;
	public float fovSpeed = 0.5f;
	public bool isRandom = true;
	public int priority = 1;
}

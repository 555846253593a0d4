/*
 * When debug input is enabled, keypad Enter toggles the named preset's shake, and keypad plus and
 * minus step the intensity returned to the shake by intensitySmooth.
 */
using UnityEngine;

public class CameraShakeDebug : MonoBehaviour 
{
	public string preset;
	public float intensity;
	public float intensitySmooth = 0.1f;

	private CameraShake cameraShake;
	private bool isActive;

	void Start()
	{
		cameraShake = GetComponent<CameraShake>();

		enabled = Global.instance.isDebugInputEnabled;
	}

	void Update()
	{
		if(!Global.instance.isDebugInputEnabled)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			if (!isActive)
			{
				cameraShake.StartShake(preset, GetIntensity);
				isActive = true;
			}
			else 
			{
				cameraShake.StopShake(preset);
				isActive = false;
			}
		}
		// The bound is checked before the step, so going up by 0.1 from 0.95 gives 1.05, after
		// which plus does nothing.
		if(Input.GetKeyDown(KeyCode.KeypadPlus) && intensity < 1f)
		{
			intensity += intensitySmooth;
		}
		else if(Input.GetKeyDown(KeyCode.KeypadMinus) && intensity > 0f)
		{
			intensity -= intensitySmooth;
		}
	}

	float GetIntensity()
	{
		return intensity;
	}
}

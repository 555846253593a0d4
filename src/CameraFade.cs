using UnityEngine;
using System;

/// <summary>
/// Starts disabled so Update only runs while a fade is in progress; FadeIn and FadeOut re-enable
/// it.
/// </summary>
[RequireComponent(typeof(ScreenOverlay))]
public class CameraFade : MonoBehaviour
{
	public Action OnFadeInComplete;
	public Action OnFadeOutComplete;
	public ScreenOverlay overlay;
	private float target;
	public float fadeInSpeed = 1.0f;
	public float fadeOutSpeed = 1.0f;
	private float threshold = 0.05f;

	void Awake ()
	{
		enabled = false;
	}

	void Start ()
	{
		overlay.blendMode = ScreenOverlay.OverlayBlendMode.Multiply;		
	}

	/// <summary>
	/// Intensity 0 is a clear view and 1 is full black under Multiply blending.
	/// </summary>
	public void FadeIn()
	{
		target = 0.0f;
		enabled = true;
		overlay.enabled = true;
	}

	public void FadeOut()
	{
		target = 1.0f;
		enabled = true;
		overlay.enabled = true;
	}

	void Update ()
	{
		// Set the speed of change based on whether we're fading to or from black; a fade asked at
		// the level the overlay already holds ends at once
		float speed = (target == 0.0f) ? fadeInSpeed : fadeOutSpeed;

		// Then move the current level toward it at the selected speed
		overlay.intensity = Mathf.Lerp (overlay.intensity, target, Time.deltaTime * speed);

		// Now clamp the current level depending on our target
		if (overlay.intensity >= target - threshold && overlay.intensity <= target + threshold)
		{
			// Lerp only approaches the target, so snapping within the threshold is what lets
			// the fade finish and fire its callback.
			overlay.intensity = target;
			enabled = false;
			if (target == 0.0f) 
			{
				ActionsUtil.TryCall(OnFadeInComplete);
			}
			else if (target == 1.0f) 
			{
				ActionsUtil.TryCall(OnFadeOutComplete);
			}
		}
	}
}

/*
 * Toggles fullscreen on click and updates its icon; Awake destroys the object.
 */
using UnityEngine;

public class FullscreenButton : MonoBehaviour
{
	public UISprite icon;

	void Awake() {
		Destroy(gameObject);
	}

	void OnClick()
	{
		Screen.fullScreen = !(Screen.fullScreen);
		// Bool formatting makes the name end in True or False.
		icon.spriteName = "icon_fullscreen_" + Screen.fullScreen;
	}
}

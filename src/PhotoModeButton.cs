/*
 * Clicking enters photo mode on the GaragePhoto model, or only shows a notice while in fullscreen.
 */
using UnityEngine;

public class PhotoModeButton : MonoBehaviour
{
	public GaragePhoto model;
	
	void OnClick()
	{
	    if (Screen.fullScreen == true)
	    {
            PopupScreenFactory.ShowOkScreen("UI_LABEL_FULL_SCREEN_PHOTO", "UI_INFO_FULL_SCREEN_PHOTO");
            return;
	    }
		model.Activate(true);
	}
}

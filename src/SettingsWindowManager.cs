/*
 * Settings pop-up whose two buttons switch the localization language to English or Russian.
 */
using UnityEngine;

/// <summary>
/// Manages logic behind settings window.
/// </summary>
public class SettingsWindowManager : BasePopUpScreenManager
{
    public GameObject btnLclEnglish;
    public GameObject btnLclRussian;
    
    void Update ()
	{	
	}

    protected override void SetupEventListener() {
        base.SetupEventListener();
        // Runs from the base class's Start, adding this handler to each language button's click.
        UIEventListener.Get (btnLclEnglish).onClick += onButtonClick;
        UIEventListener.Get (btnLclRussian).onClick += onButtonClick;
    }


    protected override void onButtonClick(GameObject button)
    {
        base.onButtonClick(button);

        // The language is set by its name string; any other clicked object leaves it unchanged.
        if (button == btnLclRussian)
        {
            Localization.instance.currentLanguage = "Russian";
        }
        else if (button == btnLclEnglish)
        {
            Localization.instance.currentLanguage = "English";
        }
    }
}

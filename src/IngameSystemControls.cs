/*
 * Wires up the in-race pause and reset-car controls. Start always hooks the reset button, but
 * hooks the pause button only when no tutorial is active. Update adds the R key for reset and, on
 * Android, the Escape key for pause. Pausing opens an OK/Cancel popup: network races keep running
 * and offer resume or leave, while other modes freeze time until either choice restores it.
 * Leaving records the race as interrupted before loading the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameSystemControls : MonoBehaviour
{
	public GameObject PauseButton;
	public GameObject ResetCarButton;

    public Button pauseButtonEvents;
     public Button resetCarEvents;

	void Start()
	{
        if (Global.TutorialManager.IsTutorialActive())
		{
			PauseButton.SetActive( false );
		}
		else
		{
            pauseButtonEvents.onClick.AddListener(OnPressPause);
		}
	    resetCarEvents.onClick.AddListener(RestorePlayerCar);
	}

	// remove the listeners otherwise they exist even when this monobehaviour is destroyed, making a lot of garbage and we dont want that
	void OnDestroy() {
		if (pauseButtonEvents != null)
		{
            pauseButtonEvents.onClick.RemoveAllListeners();
        }
		if (resetCarEvents != null)
		    resetCarEvents.onClick.RemoveAllListeners();
	}

    void Update()
    {
		if(Input.GetKeyDown(KeyCode.R))
		{
		    RestorePlayerCar();
		}

        // Escape is what Unity reports for the Android back key, so pause opens from it only on
        // Android.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnPressPause();
        }
    }
	void OnPressPause()
	{
        if (Main.instance.resultsScreen.gameObject.activeSelf)
        {
            // not needed, press button few times dirty fix
            ExitToMenu();
            return;
        }
        if (Global.instance.mode == RacingMode.NETWORK)
        {
	        PopupScreenFactory.ShowOkCancelScreen(
                Localization.instance.Get("UI_LABEL_PAUSE_MP_CAPTION"),
                Localization.instance.Get("UI_LABEL_PAUSE_MP_DESCRIPTION"),
                delegate
                {
                    Main.instance.okCancelPopupWindow.gameObject.SetActive(false);
                },
                ExitToMenu,
                Localization.instance.Get("UI_LABEL_PAUSE_MP_RESUME"),
                Localization.instance.Get("UI_LABEL_PAUSE_MP_MENU")
                );
        }
        else
        {
            // Time scale 0 freezes the single-player race behind the popup. Both callbacks set it
            // back to 1, so neither the race nor the menu starts frozen.
            Time.timeScale = 0;
            PopupScreenFactory.ShowOkCancelScreen(
                Localization.instance.Get("UI_LABEL_PAUSE_SP_CAPTION"),
                Localization.instance.Get("UI_LABEL_PAUSE_SP_DESCRIPTION"),
                delegate
                {
                    Time.timeScale = 1;
                    Main.instance.okCancelPopupWindow.gameObject.SetActive(false);
                },
                delegate
                {
                    Time.timeScale = 1;
                    ExitToMenu();
                },
                Localization.instance.Get("UI_LABEL_PAUSE_SP_RESUME"),
                Localization.instance.Get("UI_LABEL_PAUSE_SP_MENU")
                );
        }
    }

	private static void ExitToMenu()
	{
        GameStatistics.RaceInterrupted();
		Global.LevelLoader.LoadMenu();
	}

	// Reset Car
    private void RestorePlayerCar()
    {
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

		if(playerObj != null)
		{
			WaypointAgent agent = playerObj.GetComponent<WaypointAgent>();
			
			// Restore is called on the WaypointAgent of the object tagged Player. Nothing happens
			// when no such object exists.
			agent.Restore();
		}
    }
}

/*
 * Hides the menu progress panel while its panel is shown and restores it on hide.
 */
using UnityEngine;


public class ProgressbarHider : MonoBehaviour
{
	void OnShow()
	{
		MainMenuManager.menuManagerInstance.HideProgresspanel();
	}

	void OnHide() {
		MainMenuManager.menuManagerInstance.ShowProgresspanel();
	}
}

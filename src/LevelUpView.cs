/*
 * Shows the level-up popup when the experience model raises OnChangeLevel, and again on main menu
 * init while a level is still pending notification. The popup gets the level and this view, whose
 * ConfirmLevelUp marks the level as notified.
 */
using UnityEngine;

public class LevelUpView : MonoBehaviour
{
	private ExpModel expModel;

	private void Start()
	{
		Global.CallAfterInit(Init);
		MainMenuManager.menuManagerInstance.OnMenuInit += UpdateLevelUp;
	}

	private void Init()
	{
		expModel = Global.instance.expModel;
		expModel.OnChangeLevel += OnLevelUp;
	}

	private void OnDestroy()
	{
		if (expModel != null)
		{ 
			expModel.OnChangeLevel -= OnLevelUp;
		}
		if (MainMenuManager.menuManagerInstance != null)
		{
			MainMenuManager.menuManagerInstance.OnMenuInit -= UpdateLevelUp;
		}
	}

	public void UpdateLevelUp()
	{
		// Re-shows a pending level on each menu init until ConfirmLevelUp clears the flag.
		if (expModel.IsNeedToNotifyNewLevel)
		{
			OnLevelUp();
		}
	}

	public void ConfirmLevelUp()
	{
		expModel.OnNewLevelNotified();
	}

	private void OnLevelUp()
	{
		var screen = ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.POPUP_LEVEL_UP);
		var levelUpWindow = screen.GetComponent<LevelUpWindow>();
		levelUpWindow.Level = expModel.Level.val;
		levelUpWindow.levelUpView = this;
	}
}

/*
 * Header button actions: the bank opens only when no tutorial is active, and the leaderboard
 * always opens.
 */
using EZData;

public class HeaderContext : Context
{
	public void OpenBank()
	{
		if (!Global.TutorialManager.IsTutorialActive())
		{
			ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.BANK);
		}
	}

	public void OpenLeaderboard()
	{
		ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.LEADERS);
	}
}

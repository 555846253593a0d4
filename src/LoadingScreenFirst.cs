/*
 * Loading screen that hides its window once the main menu car cloth hides its renderer. The
 * handler unsubscribes itself, so it runs only once.
 */
using UnityEngine;

public class LoadingScreenFirst : LoadingScreenBase
{
	public CustomPanelManager win;
	private CarChangeAnimator carCloth;
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		carCloth = MainMenuSingletons.instance.carCloth;
		carCloth.onHideRenderer += HideMenu;
	}
	
	private void HideMenu()
	{
		carCloth.onHideRenderer -= HideMenu;
		ScreensManager.instance.HideScreen(win.id);
	}
}

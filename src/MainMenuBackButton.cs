/*
 * Back button that sends both its own click and, on Android, the hardware Escape key to the
 * screens manager's hide handler. Init caches the listener and the manager so that OnDestroy can
 * remove the same delegate.
 */
using UnityEngine;

public class MainMenuBackButton : BaseButton {
	private UIEventListener eventListener;
	private ScreensManager scrManager;
	
	protected override void Init()
	{
		eventListener = GameObjectUtils.GetUiEvents(this);
		scrManager = ScreensManager.instance;

		eventListener.onClick += scrManager.OnHideButtonClick;
	}

	void OnDestroy()
	{
		if(eventListener != null)
		{
			// Removes the handler that Init added, using the cached manager reference.
			eventListener.onClick -= scrManager.OnHideButtonClick;
		}
	}

	void Update()
	{
	    if(Application.platform == RuntimePlatform.Android &&
	        Input.GetKeyDown(KeyCode.Escape))
	    {
	        // Passes null as the button because no UI object was clicked.
	        scrManager.OnHideButtonClick(null);
	    }
	}
}

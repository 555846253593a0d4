using UnityEngine;

/// <summary>
/// All pop up windows have to derive from this class to get access to neccessary methods.
/// Base class is used to provide same set of methods like OnShow or OnHide.
/// </summary>
public class BasePopUpScreenManager : MonoBehaviour
{
    private MainMenuManager menuMng;

    /// <summary>
    /// MainMenuManager.instance must exist before any pop-up wakes.
    /// </summary>
    private void Awake()
    {
        menuMng = MainMenuManager.instance.GetComponent<MainMenuManager>();
    }
    // Use this for initialization
	public virtual void Start ()
	{
        // Listeners are wired in Start, after the Inspector has assigned the subclass button
        // fields.
        SetupEventListener();
	}
	
    /// <summary>
    /// Showing a pop-up disables the main menu and OnHide re-enables it, so the two calls should be
    /// paired.
    /// </summary>
    public void OnShow() {
        menuMng.EnableMainMenu(false);
    }

    public void OnHide() {
        menuMng.EnableMainMenu (true);
    }

    protected virtual void SetupEventListener() {}
    
    /// <summary>
    /// Subclasses should override this method to handle every button's events for only onPress, not onRelease
    /// </summary>
    /// <param name="button">Button.</param>
    protected virtual void onButtonClick(GameObject button) {}
}

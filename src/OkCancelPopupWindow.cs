using System;
using UnityEngine;

/// <summary>
/// OkPopup window with 2 button.
/// </summary>
public class OkCancelPopupWindow : OkPopupWindow
{
    /// <summary>
    /// Cancel button.
    /// </summary>
    public GameObject cancelButton;
    /// <summary>
    /// Cancel callbacks accumulate through +=; unlike the ok handler in the base class, repeated
    /// calls add more handlers.
    /// </summary>
    Action onCancelPress;
	UIEventListener eventListenerCancel;

    /// <summary>
    /// Init
    /// </summary>
    protected override void Start()
    {
        base.Start();
		
		eventListenerCancel = UIEventListener.Get(cancelButton);
		eventListenerCancel.onClick += new UIEventListener.VoidDelegate(OnPopupCancelButtonClick);
    }

    /// <summary>
    /// Set callbacks.
    /// </summary>
    /// <param name="ok">Ok.</param>
    /// <param name="cancel">Cancel.</param>
    public virtual void SetButtonCallback(Action ok, Action cancel)
    {
        // The ok handler is combined here, while the base class overload replaces it.
        onOkPress += ok;
        onCancelPress += cancel;
    }

    /// <summary>
    /// Set buttons text.
    /// </summary>
    /// <param name="ok">Ok.</param>
    /// <param name="cancel">Cancel.</param>
    public virtual void SetButtonText(string ok, string cancel)
    {
        okButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get(ok);
        cancelButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get(cancel);
    }

    /// <summary>
    /// Cancel button click processing.
    /// </summary>
    /// <param name="go">Cancel button</param>
    private void OnPopupCancelButtonClick(GameObject go)
    {
        // Without a screen manager the window is left as is and the listener stays attached, but
        // the cancel callback still runs.
        if (ScreensManager.instance != null)
        {
            ScreensManager.instance.HideScreen(GetComponent<CustomPanelManager>());
			// Unsubscribing after hiding prevents a second click from running the callback again
			// on this instance.
			eventListenerCancel.onClick -= OnPopupCancelButtonClick;
        }
        // Runs after hiding, so a callback that opens another screen does so with this popup
        // already hidden.
        ActionsUtil.TryCall(onCancelPress);
    }

}

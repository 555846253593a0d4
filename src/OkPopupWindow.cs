using System;
using UnityEngine;

/// <summary>
/// Popup window with one ok button
/// </summary>
public class OkPopupWindow : BasePopupWindow
{
    /// <summary>
    /// Ok button.
    /// </summary>
    public GameObject okButton;
    /// <summary>
    /// Ok callback; SetButtonCallback(Action) replaces it, the two-argument overload in
    /// OkCancelPopupWindow adds to it.
    /// </summary>
    protected Action onOkPress;

	protected UIEventListener eventListenerOk;

    /// <summary>
    /// Init
    /// </summary>
    protected override void Start()
    {
        base.Start();
		
		eventListenerOk = UIEventListener.Get(okButton);
		eventListenerOk.onClick += new UIEventListener.VoidDelegate(OnPopupOkButtonClick);
    }

    /// <summary>
    /// Ok callback.
    /// </summary>
    /// <param name="ok">Ok callback</param>
    public virtual void SetButtonCallback(Action ok)
    {
        // Assignment discards any callback set earlier.
        onOkPress = ok;
    }

    /// <summary>
    /// Ok button click processing.
    /// </summary>
    /// <param name="go">Ok button</param>
    protected virtual void OnPopupOkButtonClick(GameObject go)
    {
        // Hide first and detach the handler so repeated clicks do not fire the callback twice;
        // without a screen manager only the callback runs.
        if (ScreensManager.instance != null)
        {
            ScreensManager.instance.HideScreen(GetComponent<CustomPanelManager>());
			eventListenerOk.onClick -= OnPopupOkButtonClick;
        }

		ActionsUtil.TryCall(onOkPress);
    }

    /// <summary>
    /// Set ok button text.
    /// </summary>
    /// <param name="txt">Ok button text.</param>
    public virtual void SetButtonText(string txt)
    {
        okButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get(txt);
    }
}

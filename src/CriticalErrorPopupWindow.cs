/*
 * Popup whose single button opens a fixed store web address through Application.OpenURL. Start and
 * OnDestroy attach and detach the listener, and both skip it when _button is unassigned.
 */
using UnityEngine;

public class CriticalErrorPopupWindow : BasePopupWindow
{
    [SerializeField]
    private UIEventListener _button;

    protected override void Start()
    {
        if (_button != null)
            _button.onClick += OnClick;
    }

    protected override void OnDestroy()
    {
        if (_button != null)
            _button.onClick -= OnClick;
    }

    private void OnClick(GameObject go)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.draritec.race");
    }
}

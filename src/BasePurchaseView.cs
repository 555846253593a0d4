/*
 * Base for purchase screens that tracks one open popup window and the currency chosen for it.
 * CheckCurrentWindow refuses a new window while curWindow is set, logging the caller, and
 * ProcessCommonWindow clears the window and resets the currency.
 */
using UnityEngine;

public class BasePurchaseView : MonoBehaviour
{
    protected Localization localize;
    protected MONEY_TYPE activeMoneyType;
    protected BasePopupWindow curWindow;

    protected virtual void Start()
    {
        localize = Localization.instance;
    }

    /// <summary>
    /// Subclasses extend this to clear their own selection, and ProcessCommonWindow calls it after
    /// dropping the window.
    /// </summary>
    protected virtual void ResetActiveParams()
    {
        activeMoneyType = MONEY_TYPE.NULL;
    }

    protected string GetLocal(string key)
    {
        return localize.Get(key);
    }

    protected void ProcessCommonWindow()
    {
        curWindow = null;
        ResetActiveParams();
    }

    protected bool CheckCurrentWindow(string caller)
    {
        if (curWindow != null)
        {
            RacingLog.LogError("Try to show window from " + caller + ", when old " + curWindow.headerText + " is active");
            return false;
        }

        return true;
    }
}

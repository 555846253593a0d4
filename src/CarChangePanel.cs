/*
 * Shop panel for an owned car, with a change button that makes the car active and a sell button.
 * SetEntity sets the captions and enabled states, and SetCarButtonsID tags both buttons with the
 * car model. OnShopBtnClick receives clicks and passes the clicked InstallButton to the handler
 * registered through SubscribeOnButton.
 */
using UnityEngine;
using System;
using S;


public class CarChangePanel : BaseBuyPanel
{
    public string   changeCarKey;
    public string   sellCarKey;
    public GameObject changeButtonObj;
    public GameObject sellButtonObj;

    private InstallButton   changeBtn;
    private InstallButton   sellBtn;
    private Action<InstallButton>   onChangeButtonClick;
    private Action<InstallButton>   onSellButtonClick;


    protected override void Awake()
    {
        base.Awake();
        changeBtn = changeButtonObj.GetComponent<InstallButton>();
        sellBtn   = sellButtonObj.GetComponent<InstallButton>();
    }

    public override void SetEntity(S.CarModel mdl)
    {
        base.SetEntity(mdl);
        // Change is enabled only for an owned car that is not active. The active car shows a
        // disabled change button. For an unowned car the change button is left as it was. Sell is
        // enabled in every case.
        if (carManager.IsCarOwned(mdl) && mdl != Global.UserProfile.activeCar)
        {
            changeBtn.Enable(true);
            changeBtn.SetCaption(changeCarKey);
        }
        else if (mdl == Global.UserProfile.activeCar)
        {
            changeBtn.Enable(false);
            changeBtn.SetCaption(changeCarKey);
        }

        sellBtn.Enable(true);
        sellBtn.SetCaption(sellCarKey);
    }
    

    public override void EnableButtons(bool isEnable)
    {
        base.EnableButtons(isEnable);
        changeBtn.Enable(isEnable);
        sellBtn.Enable(isEnable);
    }

    /// <summary>
    /// The change button runs the change handler, the sell button the sell handler.
    /// </summary>
    public override void OnShopBtnClick(GameObject go)
    {
        // Any object other than changeButtonObj is treated as the sell button.
        ActionsUtil.TryCall(go == changeButtonObj ? onChangeButtonClick : onSellButtonClick, go.GetComponent<InstallButton>());
    }

    protected override void SetCarButtonsID(S.CarModel id)
    {
        changeBtn.SetID(id);
        sellBtn.SetID(id);
    }

    public void SubscribeOnButton(Action<InstallButton> change, Action<InstallButton> sell)
    {
        // Clearing first keeps one subscription per button, so a call for another car replaces the
        // handlers instead of stacking them.
        ClearSubscribers();
        onChangeButtonClick += change;
        onSellButtonClick += sell;
    }

    protected override void ClearSubscribers()
    {
        if (onChangeButtonClick == null && onSellButtonClick == null)
        {
            RacingLog.Log("ClearSubscribers onChangeButtonClick and onSellButtonClick == null");
            return;
        }
        // The invocation list is copied before the loop, so removing delegates from the field
        // while iterating is fine. A null field gives an empty array, which covers the case where
        // only one of the two handlers is set.
        var changeSubscriptions = onChangeButtonClick?.GetInvocationList() ?? new Delegate[0];
        foreach (Action<InstallButton> subscribFunc in changeSubscriptions)
        {
            onChangeButtonClick -= subscribFunc;
        }

        var sellSubscriptions = onSellButtonClick?.GetInvocationList() ?? new Delegate[0];
        foreach (Action<InstallButton> subscribFunc in sellSubscriptions)
        {
            onSellButtonClick -= subscribFunc;
        }
    }
}

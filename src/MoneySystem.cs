/*
 * Keeps the player's in-game and real balances in a Money object copied from the user profile once
 * global setup finishes. Each add or spend changes that copy, refreshes the MoneyIndicator
 * display, writes both values back to the profile and asks the server to save. A spend that fails
 * its check instead shows a popup that leads to the bank screen. Bracket keys on the debug input
 * change the balances for testing.
 */
using System;
using UnityEngine;

public class MoneySystem : MonoBehaviour {
    public Action OnIngameAdd;
    public Action OnIngameSpend;

    /// <summary>
    /// Assigned only in Init, so every method that reads it depends on Global.CallAfterInit having
    /// run.
    /// </summary>
    private Money money;

    private void Awake() {
        Global.CallAfterInit(Init);
    }

    private void Init() {
        InitMoney();
        UpdateUI();
    }

    private void Start() {
        Global.DebugInput.Subscribe(KeyCode.RightBracket, DbgAddMoney);
        Global.DebugInput.Subscribe(KeyCode.LeftBracket, DbgRemoveMoney);
    }

    void OnDestroy() {
        // Global.DebugInput can be null by the time this object is destroyed, so unsubscribing is
        // skipped in that case.
        if (Global.DebugInput != null) {
            Global.DebugInput.Unsubscribe(KeyCode.RightBracket, DbgAddMoney);
            Global.DebugInput.Unsubscribe(KeyCode.LeftBracket, DbgRemoveMoney);
        }
    }

    public Money GetMoney() {
        return money;
    }

    //Client transaction
    public bool SpendIngame(int price) {
        if (price > money.Ingame || price < 0) {
            ShowNotEnoughMoneyWindow();
            return false;
        }

        money.Ingame -= price;
        UpdateUI();
        ActionsUtil.TryCall(OnIngameSpend);
        SaveMoney();
        return true;
    }

    /// <summary>
    /// The amount is not checked here. The Money setter refuses a negative result, logs it and
    /// keeps the old value, e.g. a balance of 50 with AddIngame(-80) stays 50. The display update,
    /// OnIngameAdd and the save still run.
    /// </summary>
    public void AddIngame(int amount) {
        money.Ingame += amount;
        UpdateUI();
        ActionsUtil.TryCall(OnIngameAdd);
        SaveMoney();
    }

    /// <summary>
    /// Same checks as SpendIngame, but no event is raised.
    /// </summary>
    public bool SpendReal(int price) {
        if (price > money.Real || price < 0) {
            ShowNotEnoughMoneyWindow();
            return false;
        }

        money.Real -= price;
        UpdateUI();
        SaveMoney();
        return true;
    }

    /// <summary>
    /// Uses only the component of price that matches btnType. An unknown type returns false without
    /// showing a popup.
    /// </summary>
    public bool SpendByBtnType(Money price, MONEY_TYPE btnType) {
        switch (btnType) {
            case MONEY_TYPE.INGAME: return SpendIngame(price.Ingame);
            case MONEY_TYPE.REAL: return SpendReal(price.Real);
            default: return false;
        }
    }

    public void AddReal(int amount) {
        money.Real += amount;
        UpdateUI();
        SaveMoney();
    }

    public bool IsEnoughIngame(int price) {
        return price <= money.Ingame;
    }

    public bool IsEnoughMoney(Money price, MONEY_TYPE btnType) {
        switch (btnType) {
            case MONEY_TYPE.INGAME: return price.Ingame <= money.Ingame;
            case MONEY_TYPE.REAL: return price.Real <= money.Real;
            default: return false;
        }
    }

    /// <summary>
    /// True only when both balances cover their parts of price.
    /// </summary>
    public bool IsEnoughMoney(Money price) {
        return price.Ingame <= money.Ingame && price.Real <= money.Real;
    }

    public bool IsEnoughReal(int price) {
        return price <= money.Real;
    }

    public void ShowNotEnoughMoneyWindow() {
        PopupScreenFactory.ShowOkCancelScreen("UI_LABEL_NOT_ENOUGH_MONEY", "UI_DESC_NO_MONEY_GO_TO_BANK", OnClickBank);
    }

    private void OnClickBank() {
        ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.BANK);
    }

    public OkCancelPopupWindow ShowNotEnoughMoneyWindowDetailed(string subject, Money price, MONEY_TYPE priceType)
    {
        return ShowNotEnoughMoneyWindowDetailed(subject, price.GetByType(priceType), priceType);
    }

    public OkCancelPopupWindow ShowNotEnoughMoneyWindowDetailed(string subject, int price, MONEY_TYPE priceType) {
        // The shortfall shown to the player, e.g. a price of 500 against a balance of 320 gives
        // 180. It is the third format argument, after subject and the currency icon token.
        int diff = price - GetMoney().GetByType(priceType);
        string desc = string.Format(Localization.instance.Get("UI_DESC_NO_MONEY_GO_TO_BANK_DETAILED"), subject, GetMoneyIcon(priceType), diff);
        return ShowNotEnoughMoneyBase("UI_LABEL_NOT_ENOUGH_MONEY", desc);
    }

    public OkCancelPopupWindow ShowNotEnoughMoneyBase(string label, string info) {
        return PopupScreenFactory.ShowOkCancelScreen(label, info, OnClickBank, null, "UI_LABEL_TO_BANK", "UI_LABEL_CANCEL");
    }

    public OkCancelPopupWindow ShowNotEnoughMoneyBase(string label, string info, Action OnCancel) {
        return PopupScreenFactory.ShowOkCancelScreen(label, info, OnClickBank, OnCancel, "UI_LABEL_TO_BANK", "UI_LABEL_CANCEL");
    }

    /// <summary>
    /// Returns token strings that are placed into localized text. An unknown type yields a plain
    /// fallback text.
    /// </summary>
    public static string GetMoneyIcon(MONEY_TYPE type) {
        switch (type) {
            case MONEY_TYPE.INGAME: return "$ingame";
            case MONEY_TYPE.REAL: return "$real";
            default: return "icon not found";
        }
    }

    //Fill and update UI
    private void UpdateUI() {
        MoneyIndicator.SetInGame(money.Ingame);
        MoneyIndicator.SetReal(money.Real);
    }

    //Get data from client profile
    private void InitMoney() {
        // This Money constructor copies the values into new SecuredInt objects, so later changes
        // reach the profile only through SaveMoney.
        money = new Money(Global.UserProfile.player.Ingame, Global.UserProfile.player.Real);
    }

    private void SaveMoney() {
        Global.UserProfile.player.Real.val = money.Real;
        Global.UserProfile.player.Ingame.val = money.Ingame;
        Global.Server.Save();
    }

    /// <summary>
    /// Left Shift selects Real, otherwise Ingame. These changes update the display but do not call
    /// SaveMoney.
    /// </summary>
    private void DbgAddMoney() {
        if (Input.GetKey(KeyCode.LeftShift)) {
            money.Real += 1000;
        } else {
            money.Ingame += 1000;
        }
        UpdateUI();
    }

    private void DbgRemoveMoney() {
        // Floors at 0 rather than going negative. Each press lowers Real by 1000 or Ingame by
        // 10000.
        if (Input.GetKey(KeyCode.LeftShift)) {
            money.Real = money.Real < 1000 ? 0 : money.Real - 1000;
        } else {
            money.Ingame = money.Ingame < 10000 ? 0 : money.Ingame - 10000;
        }
        UpdateUI();
    }
}

/// <summary>
/// Holds the two balances in SecuredInt wrappers. Both setters refuse negative values: they log an
/// error and leave the stored value as it was.
/// </summary>
[System.Serializable]
public class Money {
    private S.SecuredInt ingameValue;
    public int Ingame
    {
        get { return ingameValue.val; }
        set
        {
            if (value >= 0)
            { ingameValue.val = value; }
            else
            { RacingLog.LogError("ingameValue < 0"); }
        }
    }

    private S.SecuredInt realValue;
    public int Real
    {
        get { return realValue.val; }
        set
        {
            if (value >= 0)
            { realValue.val = value; }
            else
            { RacingLog.LogError("realValue < 0"); }
        }
    }

    public Money() {
        ingameValue = new S.SecuredInt(0);
        realValue = new S.SecuredInt(0);
    }
    
    public Money(S.SecuredInt ingame, S.SecuredInt real) {
        ingameValue = new S.SecuredInt( ingame.val );
        realValue = new S.SecuredInt( real.val );
    }

    public Money(int ingame, int real) {
        ingameValue = new S.SecuredInt(ingame);
        realValue = new S.SecuredInt(real);
    }


    public void ChangeRealValue(int amount)
    { }

    
    public override bool Equals(object obj) {
        if (obj == null)
            return false;

        Money p = obj as Money;
        if ((System.Object)p == null)
            return false;

        return (p.Ingame == Ingame) && (p.Real == Real);
    }

    /// <summary>
    /// XOR of the two balances, so equal Money objects hash alike.
    /// </summary>
    public override int GetHashCode() {
        return Ingame ^ Real;
    }

    /// <summary>
    /// Returns -1 for any other type. Stored balances stay non-negative, so -1 never matches a real
    /// balance.
    /// </summary>
    public int GetByType(MONEY_TYPE type) {
        switch (type) {
            case MONEY_TYPE.INGAME: return Ingame;
            case MONEY_TYPE.REAL: return Real;
            default: return -1;
        }
    }

    public static bool operator >(Money a, Money b) {
        return a.Ingame > b.Ingame || a.Real > b.Real;
    }
    public static bool operator <(Money a, Money b) {
        return a.Ingame < b.Ingame || a.Real < b.Real;
    }
    public static bool operator >=(Money a, Money b) {
        return a.Ingame >= b.Ingame || a.Real >= b.Real;
    }
    public static bool operator <=(Money a, Money b) {
        return a.Ingame <= b.Ingame || a.Real <= b.Real;
    }
    public static bool operator ==(Money a, int b) {
        return a.Ingame == b && a.Real == b;
    }
    public static bool operator !=(Money a, int b) {
        return a.Ingame != b || a.Real != b;
    }
}

/*
 * Turns the tuning manager's buy, fast-delivery, install, uninstall and not-enough-money events
 * into popup windows. Each Show handler returns early when CheckCurrentWindow rejects it.
 * Otherwise it builds localized text, opens a popup and records the element, money type and level
 * with SetActiveParams. The popup's confirm callback passes those values back to the manager and
 * then runs ProcessCommonWindow. Subscriptions are made in Start and removed in OnDestroy.
 */
using S;
using System;

public class PartsPurchaseView : BasePurchaseView {
    public CarTuningManager manager;

    SellingTuningElement activeElement;
    /// <summary>
    /// A value of -1 means no level; fast delivery and uninstall use it, and ResetActiveParams
    /// restores it.
    /// </summary>
    int activeLevel = -1;

    protected override void Start() {
        base.Start();
        manager.OnBuyPart += ShowBuyPart;
        manager.OnFastDeliver += ShowFastDeliver;
        manager.OnInstallPart += ShowInstallPart;
        manager.OnUninstallPart += ShowUninstallPart;
        manager.OnNotEnoughMoneyForPart += ShowNotEnoughMoneyForPart;
        manager.OnFastDeliverNotEnoughMoney += ShowNotEnoughMoneyForDeliver;
    }
    
    void OnDestroy() {
        if (manager != null) {
            manager.OnBuyPart -= ShowBuyPart;
            manager.OnFastDeliver -= ShowFastDeliver;
            manager.OnInstallPart -= ShowInstallPart;
            manager.OnUninstallPart -= ShowUninstallPart;
            manager.OnNotEnoughMoneyForPart -= ShowNotEnoughMoneyForPart;
            manager.OnFastDeliverNotEnoughMoney -= ShowNotEnoughMoneyForDeliver;
        }
    }

    void ShowBuyPart(SellingTuningElement element, MONEY_TYPE moneyType, int level) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        var price = element.GetPrice(level);
        TimeSpan timeToDeliver = element.GetTimeToDeliver(level);
        string deliveryStr;

        // A part bought with real money, or one with no delivery time, gets the no-delivery text.
        if (timeToDeliver == TimeSpan.Zero || moneyType == MONEY_TYPE.REAL) {
            deliveryStr = GetLocal("UI_INFO_BUY_PART_NO_DELIVER");
        } else {
            // Whole hours, days included, and the minutes past them: 1 day 2 hours shows as 26 h 0 min.
            deliveryStr = string.Format(GetLocal("UI_INFO_BUY_PART_DELIVER"), (int)timeToDeliver.TotalHours, timeToDeliver.Minutes);
        }

        // The level number is shown only for parts with more than one level; otherwise the format
        // gets an empty string.
        string levelStr = element.GetMaxLevelRestriction() > 1 ? level.ToString() : string.Empty;
        var info = string.Format(GetLocal("UI_INFO_BUY_PART"), GetElementName(element), levelStr, MoneySystem.GetMoneyIcon(moneyType), price.GetByType(moneyType));

        // timeToExpend is in hours, as it goes through GetHoursToDaysString: 30 shows as 1 day 6
        // hours, wrapped in NGUI orange colour markup.
        if (element.timeToExpend > 0) {
            info += "\n" + GetLocal("UI_INFO_BUY_PART_EXPENDABLE") + " [FF9900]" + GetHoursToDaysString(element.timeToExpend) + "[-]";
        }

        info += "\n" + deliveryStr;

        int xp = element.GetXpIncome(level);

        if (xp > 0) {
           info += "\n\n" + string.Format(UIHelper.GetLocal("UI_INFO_BUY_ADD_XP"), xp);
        }
        
        curWindow = PopupScreenFactory.ShowBuyScreen("UI_LABEL_BUY_PART", info, price, moneyType, ProcessBuyPart);

        // Recorded so that ProcessBuyPart, which runs on confirm, buys this element at this level
        // with this currency.
        SetActiveParams(element, moneyType, level);
    }

    void ProcessBuyPart() {
        manager.BuyPart(activeElement, activeMoneyType, activeLevel);
        ProcessCommonWindow();
    }

    void ShowNotEnoughMoneyForPart(SellingTuningElement element, MONEY_TYPE moneyType, int level) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        var price = element.GetPrice(level);

        Global.MoneySystem.ShowNotEnoughMoneyWindowDetailed(GetElementName(element), price, moneyType);
    }

    void ShowFastDeliver(SellingTuningElement element) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        SetActiveParams(element, MONEY_TYPE.NULL, -1);

        // Fixed at 2, the same figure ShowNotEnoughMoneyForDeliver reports in real money.
        const int fastDeliverPrice = 2;
        var info = string.Format(GetLocal("UI_INFO_FAST_DELIVER"), fastDeliverPrice);
        
        curWindow = PopupScreenFactory.ShowBuyScreen("UI_LABEL_FAST_DELIVER", info, "UI_BUTTON_BUY_PRICE", fastDeliverPrice, ProcessFastDeliver);
    }

    void ProcessFastDeliver() {
        manager.FastDeliverPart(activeElement);
        ProcessCommonWindow();
    }

    void ShowNotEnoughMoneyForDeliver(SellingTuningElement element) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        const int fastDeliverPrice = 2;

        Global.MoneySystem.ShowNotEnoughMoneyWindowDetailed(GetLocal("UI_LABEL_FAST_DELIVER"), fastDeliverPrice, MONEY_TYPE.REAL);
    }

    void ShowInstallPart(SellingTuningElement element, int level) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        SetActiveParams(element, MONEY_TYPE.NULL, level);

        string info;
        string title;

        // A level of 0 or less shows the uninstall text, yet confirming still calls InstallPart
        // with that level.
        if (level > 0) {
            info = string.Format(GetLocal("UI_INFO_INSTALL_PART"), GetElementName(element), level.ToString());
            title = "UI_LABEL_INSTALL_PART";
        } else {
            info = string.Format(GetLocal("UI_INFO_UNINSTALL_PART"), GetElementName(element));
            title = "UI_LABEL_UNINSTALL_PART";
        }

        curWindow = PopupScreenFactory.ShowOkCancelScreen(title, info, ProcessInstallPart);
    }

    void ProcessInstallPart() {
        manager.InstallPart(activeElement, activeLevel);
        ProcessCommonWindow();
    }

    void ShowUninstallPart(SellingTuningElement element) {
        if (!CheckCurrentWindow("ShowSellCar")) return;

        SetActiveParams(element, MONEY_TYPE.NULL, -1);

        var info = string.Format(GetLocal("UI_INFO_UNINSTALL_PART"), GetElementName(element));
        curWindow = PopupScreenFactory.ShowOkCancelScreen("UI_LABEL_UNINSTALL_PART", info, ProcessUninstallPart);
    }

    void ProcessUninstallPart() {
        manager.UninstallPart(activeElement);
        ProcessCommonWindow();
    }

    void SetActiveParams(SellingTuningElement element, MONEY_TYPE moneyType, int level) {
        activeElement = element;
        activeMoneyType = moneyType;
        activeLevel = level;
    }

    protected override void ResetActiveParams() {
        base.ResetActiveParams();

        activeElement = null;
        activeLevel = -1;
    }

    /// <summary>
    /// All paint elements share one label; any other part builds its key from the lower-case part
    /// type, so a type X gives UI_UPGRADE_x_LABEL.
    /// </summary>
    private string GetElementName(SellingTuningElement element) {
        if (element is PaintTuningElement) {
            return GetLocal("UI_LABEL_BUY_PAINT");
        }

        return GetLocal("UI_UPGRADE_" + element.GetPartType().ToString().ToLower() + "_LABEL");
    }

    /// <summary>
    /// Splits the hours into whole days and the rest. For example, 50 gives 2 days and 2 hours, 48
    /// gives only the days part, 5 gives only the hours part with a leading space, and 0 gives an
    /// empty string.
    /// </summary>
    private String GetHoursToDaysString(int inHours) {
        string fullString = string.Empty;
        
        var days = inHours / 24;
        var hours = inHours % 24;

        if (days > 0) {
            fullString += days + " " + GetLocal("UI_INFO_DAYS_SHORT");
        }
        
        if (hours > 0) {
            fullString +=  " " + hours + " " +GetLocal("UI_INFO_HOURS_SHORT");
        }

        return fullString;
    }
}

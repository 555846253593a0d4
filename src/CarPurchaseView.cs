/*
 * Turns CarPurchaseManager events into popups and sends confirmed choices back to the manager.
 * Handlers are subscribed in Start and removed in OnDestroy. Each handler first asks
 * CheckCurrentWindow, then records the model and money type through SetActiveParams so that the
 * confirm callback acts on them. It stores the popup it opens in curWindow. Each confirm callback
 * calls one manager method and then ProcessCommonWindow.
 */
using UnityEngine;

public class CarPurchaseView : BasePurchaseView
{
	public CarPurchaseManager manager;

	/// <summary>
	/// Holds the model between showing a popup and its confirm callback; ResetActiveParams sets it
	/// back to NONE.
	/// </summary>
	S.CarModel activeModel;

	protected override void Start ()
	{
		base.Start ();
		manager.OnTryBuy += ShowBuyInfo;
		manager.OnLevelLocked += ShowLevelLocked;
		manager.OnTryBuyNoSlots += ShowNoSlots;
		manager.OnNothEnoughMoney += ShowNotEnoughMoney;
		manager.OnTrySellCar += ShowSellCar;
		manager.OnSwitchCar += ShowSwitchCar;
	}

	void OnDestroy()
	{
		// The manager may already be destroyed, so unsubscribing is skipped when it is null.
		if (manager != null) {
			manager.OnTryBuy -= ShowBuyInfo;
			manager.OnLevelLocked -= ShowLevelLocked;
			manager.OnTryBuyNoSlots -= ShowNoSlots;
			manager.OnNothEnoughMoney -= ShowNotEnoughMoney;
			manager.OnTrySellCar -= ShowSellCar;
			manager.OnSwitchCar -= ShowSwitchCar;
		}
	}

	void ShowBuyInfo (S.CarModel mdl, MONEY_TYPE moneyType)
	{
		if (!CheckCurrentWindow ("ShowBuyInfo")) {
			return;
		}
		SetActiveParams (mdl, moneyType);

		var moneyData = manager.GetCarPriceByModel(mdl);
		// The format arguments are the car name, the money icon, the price in the chosen currency
		// and an empty fourth value.
		string info = string.Format(GetLocal ("UI_INFO_BUY_CAR"), GetCarName(mdl), MoneySystem.GetMoneyIcon(moneyType), moneyData.GetByType(moneyType), string.Empty);

		curWindow = PopupScreenFactory.ShowBuyScreen (GetLocal ("UI_LABEL_BUY_CAR"), info + "\n" + UIHelper.GetLocal ("UI_INFO_BUY_PART_NO_DELIVER"), moneyData, moneyType, ProcessCarBuy);
	}

	void ProcessCarBuy()
	{
		manager.ProcessCarPurchase (activeModel, activeMoneyType);
		ProcessCommonWindow ();
	}

	void ShowNoSlots (S.CarModel mdl, MONEY_TYPE moneyType)
	{
		if (!CheckCurrentWindow ("ShowNoSlots")) {
			return;
		}
		SetActiveParams (mdl, moneyType);

		// When another slot can be bought, one button pays the car's real price plus the slot
		// price; otherwise only a max-slots notice is shown.
		if (Global.SlotsManager.IsCanBuySlot ()) {
			var carPrice = manager.GetCarPriceByModel(mdl).Real;
			var slotPrice = Global.SlotsManager.SlotPrice;
			string info = string.Format (GetLocal ("UI_INFO_NO_EMPTY_SLOTS_BUY_CAR"), GetCarName(mdl), carPrice.ToString(), slotPrice.ToString ());
			curWindow = PopupScreenFactory.ShowBuyScreen (GetLocal("UI_LABEL_NO_EMPTY_SLOTS"), 
				          info, GetLocal ("UI_BUTTON_BUY_PRICE"), carPrice + slotPrice, ProcessSlotAndCarBuy);
		} else {
			curWindow = PopupScreenFactory.ShowOkScreen (GetLocal ("UI_LABEL_MAX_SLOTS_REACHED"), GetLocal ("UI_INFO_MAX_SLOTS_REACHED"));
		}
	}

	void ShowLevelLocked (S.CarModel mdl, int level, int playerLevel)
	{
		if (!CheckCurrentWindow ("ShowLevelLocked")) {
			return;
		}
		// A level-locked car can only be bought with real money.
		SetActiveParams (mdl, MONEY_TYPE.REAL);

		var carPrice = manager.GetCarPriceByModel(mdl).Real;
		string info;
		// Buying past the level lock is offered only when an empty slot exists; otherwise the
		// popup just explains the lock.
		if (Global.SlotsManager.IsHaveEmptySlot ()) {
			
			info = string.Format (GetLocal ("UI_INFO_CAR_LEVEL_LOCKED_BUY"), GetLocal("UI_CAR_MODEL_" + mdl), level, playerLevel, carPrice);
			curWindow = PopupScreenFactory.ShowBuyScreen ("UI_LABEL_CAR_LEVEL_LOCKED", 
				info, "UI_BUTTON_BUY_PRICE", carPrice, ProcessLevelLockedCarPurchase);
		} else {
			info = string.Format (GetLocal ("UI_INFO_CAR_LEVEL_LOCKED"), GetLocal("UI_CAR_MODEL_" + mdl), level, playerLevel);
			curWindow = PopupScreenFactory.ShowOkScreen ("UI_LABEL_CAR_LEVEL_LOCKED", 
				info, ProcessCommonWindow);
		}
	}

	void ProcessLevelLockedCarPurchase()
	{
		manager.ProcessCarPurchase (activeModel, activeMoneyType);
		ProcessCommonWindow ();
	}

	void ShowNotEnoughMoney (S.CarModel mdl, MONEY_TYPE moneyType)
	{
		if (!CheckCurrentWindow ("ShowNotEnoughMoney")) {
			return;
		}
		Global.MoneySystem.ShowNotEnoughMoneyWindowDetailed(GetCarName(mdl), manager.GetCarPriceByModel(mdl), moneyType);		
	}

	void ShowSellCar (S.CarModel mdl, int reward)
	{
		if (!CheckCurrentWindow ("ShowSellCar")) {
			return;
		}
		SetActiveParams (mdl, MONEY_TYPE.INGAME);

		// The active car cannot be sold, so for it only an OK notice is shown.
		if (mdl != Global.UserProfile.activeCar) {
			var info = string.Format (GetLocal ("UI_INFO_SELL_CAR"), GetCarName(mdl), reward);
			curWindow = PopupScreenFactory.ShowOkCancelScreen ("UI_LABEL_SELL_CAR", info, ProcessCarSell);
		} else {
			curWindow = PopupScreenFactory.ShowOkScreen ("UI_LABEL_SELL_CAR", "UI_INFO_SELL_ACTIVE_CAR", ProcessCommonWindow);
		}
	}

	void ProcessCarSell ()
	{
		manager.ProcessCarSell (activeModel);
		ProcessCommonWindow ();
	}

	void ProcessSlotAndCarBuy()
	{
		manager.ProcessCarAndSlotPurchase (activeModel, activeMoneyType);
		ProcessCommonWindow ();
	}

	void ShowSwitchCar (S.CarModel mdl)
	{
		if (!CheckCurrentWindow ("ShowSwitchCar")) {
			return;
		}
		// no visual changes for player, so don't show anything here
	}

	void SetActiveParams (S.CarModel mdl, MONEY_TYPE moneyType)
	{
		activeModel = mdl;
		activeMoneyType = moneyType;
	}

	protected override void ResetActiveParams()
	{
		base.ResetActiveParams ();
		activeModel = S.CarModel.NONE;
	}

	string GetCarName (S.CarModel mdl)
	{
		return GetLocal ("UI_CAR_MODEL_" + mdl);
	}

}

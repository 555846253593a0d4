/*
 * Prices cars and carries out buy, sell and switch actions, mostly for the car previewed in the
 * main menu. Start builds one CarPrice per GameSettings price row, and a row level of -1 falls
 * back to the car class's required level. Price and level lookups scan those rows in order; for a
 * missing model they log an error and return null or -1. A purchase spends money through
 * MoneySystem, stores a deep copy of carData.Car in the profile and switches to the car. A sell
 * request raises OnTrySellCar with a sell price derived from the previewed car's price.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CarPrice
{
	public S.CarModel model;
	public Money price;
	public int requireLevel;

	public CarPrice (S.CarModel carModel, int ingame, int real, int level)
	{
		model = carModel;
		price = new Money ();
		price.Ingame = ingame;
		price.Real = real;
		// A level of -1 means the row gives no level of its own, so the car class data supplies
		// it.
		if (level != -1) {
			requireLevel = level;
		} else {
			requireLevel = GetRequiredLevel (carModel);
		}
	}

	int GetRequiredLevel(S.CarModel mdl) {
		return GameSettings.instance.GetCarClassData (mdl).requireLevel;
	}
}

public partial class CarPurchaseManager : MonoBehaviour {
	/// <summary>
	/// Filled in Start, so the price and level lookups below need Start to have run first.
	/// </summary>
	CarPrice[] priceData;

	public CarData carData = null;
	public SlotView slotView = null;

	public Action<S.CarModel> OnCarChanged;

	public Action<S.CarModel, MONEY_TYPE> OnTryBuyNoSlots;
	public Action<S.CarModel, MONEY_TYPE> OnTryBuy;
	public Action<S.CarModel, int, int> OnLevelLocked;
	public Action<S.CarModel, MONEY_TYPE> OnNothEnoughMoney;

	public Action<S.CarModel, int> OnTrySellCar;
	public Action<S.CarModel> OnSwitchCar;

	int PlayerLevel {
		get { return Global.Server.UserProfile.player.Level.val; }
	}

	public ShopSlotInfo slotInfo = null;

	public static CarPurchaseManager instance;

	MainMenuManager mainMenuMng = null;
	ShopDispatcher shop;
	CarSwitchGridManager carGridMng;

	void Awake()
	{
		// Set in Awake so that other objects can reach the instance from their own Start.
		instance = this;
	}

	void Start ()
	{
		mainMenuMng = MainMenuManager.menuManagerInstance;
		shop = ShopDispatcher.instance;
		carGridMng = MainMenuManager.menuManagerInstance.carShopGridMng;

		var data = GameSettings.instance.CarPriceData;
		priceData = new CarPrice[data.Count];
		for (int i = 0 ; i < priceData.Length ; i++)
			priceData[i] = new CarPrice (data[i].car, data[i].ingame, data[i].real, data[i].requireLevel);
	}

	public void TrySellCar(S.CarModel mdl)
	{
		// Both the ownership check and the sell price use the previewed model, not mdl.
		if (!IsCurCarOwned ()) {
			RacingLog.LogError ("Trying to sell car, that wasn't owned");
			return;
		}

		ActionsUtil.TryCall (OnTrySellCar, mdl, CalculateCurrentCarSellPrice ());
	}

	public void TrySwitchCar(S.CarModel mdl)
	{
		// Ownership is checked for the previewed car; if it is not owned, nothing happens.
		if (IsCurCarOwned ()) {
			Global.Server.UserProfile.SetActiveCar (mdl);
			mainMenuMng.OnCarSelect (mdl);
			ProcessCarSwitch (mdl);
		}
	}

	public void ProcessCarPurchase(S.CarModel mdl, MONEY_TYPE btnType)
	{
		if (IsCarOwned (mdl)) {
			RacingLog.LogError ("Trying to buy " + mdl + " when it's already bought");
			return;
		}

		// The price is that of the previewed model, which is expected to be mdl.
		Money carPrice = GetCurCarPrice();

		if (Global.MoneySystem.SpendByBtnType(carPrice, btnType)) {
            // The XP bonus flag is set on carData.Car before the copy below, so the stored copy
            // carries it; multiplayer-class cars skip it.
            if (GameSettings.instance.GetCarClassData(mdl).carClass != S.CarClass.CLASS_MULTIPLAYER)
            {
                RacingLog.Log("Set active xp bonus on car buy");
                carData.Car.isXpBonusActive = true;
            }
            
			// A deep copy keeps the profile's entry separate from the carData.Car being edited in
			// the menu.
			Global.UserProfile.cars.Add (SerializerUtils.DeepClone(carData.Car));
			GameStatistics.ProcessBuy (btnType, mdl);
			ProcessCarSwitch (mdl);
		} else {
			// When the spend fails, the grid selection goes back to the car currently in use.
			carGridMng.SetSelected(mainMenuMng.GetCurrentCarModel());
		}

		// Runs whether or not the purchase went through.
		Global.TutorialManager.UpdateTutorial ();
	}

	public void RemoveTutorialCar(S.CarModel mdl)
	{
		// Only the first car entry of the given model is removed.
		for (int i = 0 ; i < Global.UserProfile.cars.Count ; i++) {
			if (Global.UserProfile.cars [i].model == mdl) {
				Global.UserProfile.cars.RemoveAt (i);
				return;
			}
		}
	}

	/// <summary>
	/// The slot is taken before the car is paid for, and the car is bought only when the slot was;
	/// if the car payment then fails, the slot stays bought.
	/// </summary>
	public void ProcessCarAndSlotPurchase (S.CarModel mdl, MONEY_TYPE btnType)
	{
		if (Global.SlotsManager.IsCanBuySlot ()) {
			Global.SlotsManager.OnBuySlot ();
			// The car is bought only if the slot purchase actually left an empty slot.
			if (Global.SlotsManager.IsHaveEmptySlot ())
				ProcessCarPurchase (mdl, btnType);
		} else {
			RacingLog.LogError ("Trying to buy slot, when limit is reached");
		}
	}

	public void UpdateCarInfo (S.CarModel mdl)
	{
		if (mainMenuMng.IsShopActive ()) {
			shop.GetShopManager (mdl).SetEntity (mdl);
		}

		// The slot info panel shows only while the shop is open and every slot is full.
		if (!Global.SlotsManager.IsHaveEmptySlot () && mainMenuMng.IsShopActive ()) {
			slotInfo.Show ();
		} else {
			slotInfo.Hide ();
		}
	}

	public Money CurrentCarPrice {
		get {
			return GetCarPriceByModel(mainMenuMng.GetPreviewCarModel());
		}
	}

	public Money GetCarPriceByModel (S.CarModel mdl)
	{
		foreach (CarPrice item in priceData) {
			if (item.model == mdl) {
				// Returns the Money object stored in the row, so changes made by a caller alter
				// the price table.
				return item.price;
			}
		}
		RacingLog.LogError ("Can't find model " + mdl + " in car's price data");
		return null;
	}

	public int GetCarRequireLevel (S.CarModel mdl)
	{
		foreach (CarPrice item in priceData) {
			if (item.model == mdl) {
				return item.requireLevel;
			}
		}
		RacingLog.LogError ("Can't find model " + mdl + " in car's price data");
		// With -1, IsCarLevelLocked reports unlocked for any player level of 0 or more.
		return -1;
	}

	public bool IsCarLevelLocked ( S.CarModel mdl)
	{
		return GetCarRequireLevel (mdl) > PlayerLevel;
	}

	public bool IsCurCarLevelLocked ()
	{
		return IsCarLevelLocked(mainMenuMng.GetPreviewCarModel ());
	}

	public bool IsCurCarOwned()
	{
		return IsCarOwned (mainMenuMng.GetPreviewCarModel ());
	}

	public bool IsCarOwned(S.CarModel mdl)
	{
		foreach (var item in Global.Server.UserProfile.cars) {
			if (item.model == mdl) {
				return true;
			}
		}
		return false;
	}

	public S.CarModel GetCurCarModel()
	{
		return mainMenuMng.GetPreviewCarModel ();
	}

	public Money GetCurCarPrice ()
	{
		return GetCarPriceByModel(MainMenuManager.menuManagerInstance.GetPreviewCarModel());
	}

	/// <summary>
	/// The sell price is 30% of the in-game price, or, when the in-game price is 0, the real price
	/// times 200 times 0.3. For example, in-game 1000 gives 300, and in-game 0 with real 50 gives
	/// 3000. When both prices are 0 the result is 0.
	/// </summary>
	int CalculateCurrentCarSellPrice()
	{
		var moneyData = GetCurCarPrice ();
		if (moneyData.Ingame == 0) {
			if (moneyData.Real == 0) {
				return 0;
			} else {
				return (int)(moneyData.Real * 200f * 0.3f);
			}
		} else {
			return (int)(moneyData.Ingame * 0.3f);
		}
	}
}

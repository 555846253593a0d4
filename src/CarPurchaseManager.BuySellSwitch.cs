public partial class CarPurchaseManager
{
	/// <summary>
	/// An owned car is switched to (the owned-car panel's change button comes here). Otherwise checks
	/// a purchase in order: the player's level, a free garage slot, then the money for the
	/// price of mdl in the chosen currency. The first check that fails raises its event; when all
	/// pass, OnTryBuy asks for confirmation and the view then calls ProcessCarPurchase.
	/// </summary>
	public void TryBuyCar(S.CarModel mdl, MONEY_TYPE btnType)
	{
		if (this.IsCarOwned(mdl))
		{
			this.TrySwitchCar(mdl);
		}
		else if (this.IsCarLevelLocked(mdl))
		{
			if (this.OnLevelLocked != null)
			{
				this.OnLevelLocked(mdl, this.GetCarRequireLevel(mdl), this.PlayerLevel);
			}
		}
		else if (!Global.SlotsManager.IsHaveEmptySlot())
		{
			ActionsUtil.TryCall(this.OnTryBuyNoSlots, mdl, btnType);
		}
		else if (!Global.MoneySystem.IsEnoughMoney(this.GetCarPriceByModel(mdl), btnType))
		{
			ActionsUtil.TryCall(this.OnNothEnoughMoney, mdl, btnType);
		}
		else
		{
			ActionsUtil.TryCall(this.OnTryBuy, mdl, btnType);
		}
	}

	/// <summary>
	/// Removes the car from the profile and pays the sell price of the previewed car, the price
	/// TrySellCar offered.
	/// </summary>
	public void ProcessCarSell(S.CarModel mdl)
	{
		if (!this.IsCarOwned(mdl))
		{
			RacingLog.LogError("Trying to sell " + mdl + " when it's not owned");
			return;
		}
		int reward = this.CalculateCurrentCarSellPrice();
		Global.Server.RemoveCar(Global.Server.GetCarByModel(mdl));
		Global.MoneySystem.AddIngame(reward);
		GameStatistics.ProcessSale(mdl);
		Global.Server.Save();
		this.UpdateCarInfo(mdl);
		if (this.OnCarChanged != null)
		{
			this.OnCarChanged(mdl);
		}
	}

	/// <summary>
	/// Makes mdl the active car and saves it, then refreshes the shop controls for it.
	/// </summary>
	private void ProcessCarSwitch(S.CarModel mdl)
	{
		Global.UserProfile.SetActiveCar(mdl);
		Global.Server.Save();
		this.UpdateCarInfo(mdl);
		if (this.OnSwitchCar != null)
		{
			this.OnSwitchCar(mdl);
		}
		if (this.OnCarChanged != null)
		{
			this.OnCarChanged(mdl);
		}
	}
}

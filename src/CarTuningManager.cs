using System;
using UnityEngine;

/// <summary>
/// The tuning of one car: buying, delivering, installing and trying on parts, and the car
/// parameters that result. Views follow it through its events.
/// </summary>
public class CarTuningManager : MonoBehaviour
{
	/// <summary>
	/// Fast delivery costs a fixed amount of real money (PartsPurchaseView shows the same amount).
	/// </summary>
	private const int fastDeliverPrice = 2;

	public Action OnParametersInit;

	public Action OnPartPurchased;

	public Action<SellingTuningElement> OnElementSelect;

	public Action<SellingTuningElement> OnElementUpdate;

	public Action<SellingTuningElement, MONEY_TYPE, int> OnBuyPart;

	public Action<SellingTuningElement, MONEY_TYPE, int> OnNotEnoughMoneyForPart;

	public Action<SellingTuningElement, int> OnInstallPart;

	public Action<SellingTuningElement> OnUninstallPart;

	public Action<SellingTuningElement> OnFastDeliver;

	public Action<SellingTuningElement> OnFastDeliverNotEnoughMoney;

	private CarData carData;

	private CarTuningSetup tuningSetup;

	private CarParamsData parameters;

	private S.DecalType decalPlacement;

	/// <summary>
	/// Takes the parts of a newly built body (its CarTuningSetup, already Init'ed with the car) and
	/// works out the car parameters from them.
	/// </summary>
	public void SetCar(GameObject carBody)
	{
		this.carData = base.GetComponent<CarData>();
		this.tuningSetup = carBody.GetComponent<CarTuningSetup>();
		this.tuningSetup.SetOwner(base.gameObject);
		this.parameters = new CarParamsData();
		this.parameters.carModel = this.carData.Car.model;
		this.parameters.Init(this.tuningSetup.GetInstalledPartsMultipliers(), this.tuningSetup.GetAllPartsMultipliers());
		ActionsUtil.TryCall(this.OnParametersInit);
	}

	/// <summary>
	/// Null until a car is set.
	/// </summary>
	public CarTuningSetup GetTuningData()
	{
		return this.tuningSetup;
	}

	/// <summary>
	/// Null until a car is set.
	/// </summary>
	public CarParamsData GetParameters()
	{
		return this.parameters;
	}

	public int GetParameterValue(CAR_PARAMETERS param)
	{
		return (int)this.parameters.GetCurrentValue(param);
	}

	/// <summary>
	/// Race money multiplier: the car class's, plus the visual prize share reached by the installed
	/// visual tuning out of the most the car's parts give (as ProgressPanel shows it for a preview).
	/// </summary>
	public float GetProfitMultiplier()
	{
		float maxVisual = this.parameters.GetMaxValue(CAR_PARAMETERS.VISUAL);
		float visual = 0f;
		foreach (CarParams carParams in this.parameters.GetTuning())
		{
			if (carParams.GetParameter() == CAR_PARAMETERS.VISUAL)
			{
				visual = carParams.GetValue();
			}
		}
		int percents = (maxVisual > 0f) ? (int)(Mathf.Clamp01(visual / maxVisual) * 100f) : 0;
		float visualAffect = 0f;
		int[] visualMoneyThreshold = GameplaySettings.visualMoneyPrizeThreshold;
		for (int i = 0; i < visualMoneyThreshold.Length; i++)
		{
			if (percents >= visualMoneyThreshold[i])
			{
				visualAffect = GameplaySettings.visualMoneyPrizeAffect[i];
				break;
			}
		}
		return visualAffect + GameSettings.instance.GetCarClassData(this.carData.Car.model).raceRewardMoneyMP;
	}

	public float GetDurabilityDamageEffect()
	{
		return base.GetComponent<CarDurabilityModel>().GetDamageEffect();
	}

	public SellingTuningElement GetTuningElement(S.TuningCat part)
	{
		return this.tuningSetup.GetTuningElement(part);
	}

	/// <summary>
	/// A chosen body part, paint or decal is tried on the car.
	/// </summary>
	public void SelectTuningElement(S.TuningCat part)
	{
		SellingTuningElement tuningElement = this.GetTuningElement(part);
		if (tuningElement is VisualTuningElement)
		{
			this.tuningSetup.InstallDemo(part);
		}
		if (this.OnElementSelect != null)
		{
			this.OnElementSelect(tuningElement);
		}
	}

	/// <summary>
	/// The shop button of a stage: an owned stage is offered for install (or removal when it is the
	/// installed one), any other for purchase when the money is there. Views ask to confirm.
	/// </summary>
	public void TryBuyPart(S.TuningCat part, MONEY_TYPE moneyType, int level)
	{
		SellingTuningElement tuningElement = this.GetTuningElement(part);
		if (tuningElement.IsOwned(level))
		{
			if (tuningElement.IsInstalled(level) && tuningElement.IsCanUninstall())
			{
				if (this.OnUninstallPart != null)
				{
					this.OnUninstallPart(tuningElement);
				}
			}
			else if (this.OnInstallPart != null)
			{
				this.OnInstallPart(tuningElement, level);
			}
			return;
		}
		Money price = tuningElement.GetPrice(level);
		if (price == 0 || Global.MoneySystem.IsEnoughMoney(price, moneyType))
		{
			if (this.OnBuyPart != null)
			{
				this.OnBuyPart(tuningElement, moneyType, level);
			}
		}
		else if (this.OnNotEnoughMoneyForPart != null)
		{
			this.OnNotEnoughMoneyForPart(tuningElement, moneyType, level);
		}
	}

	/// <summary>
	/// Pays and owns the level (MONEY_TYPE.NULL only for a free one), adds its XP, then installs it
	/// at once or lists it for delivery.
	/// </summary>
	public void BuyPart(SellingTuningElement element, MONEY_TYPE moneyType, int level)
	{
		if (!element.IsCanBuy(level))
		{
			RacingLog.LogError(string.Concat(new object[]
			{
				"Trying to buy ",
				element.GetPartType(),
				" level ",
				level,
				" when ",
				element.GetOwnedLevel(),
				" owned"
			}));
			return;
		}
		Money price = element.GetPrice(level);
		if (!(price == 0 && moneyType == MONEY_TYPE.NULL) && !Global.MoneySystem.SpendByBtnType(price, moneyType))
		{
			return;
		}
		element.Buy(moneyType);
		GameStatistics.ProcessBuy(moneyType, element.GetPartType(), element.elementCategory, level);
		Global.ExpModel.Exp += element.GetXpIncome(level);
		if (element.IsInDeliver())
		{
			Global.DeliveryManager.AddToList(this.carData.Car, element.GetPartType());
			this.carData.Save();
			if (this.OnElementUpdate != null)
			{
				this.OnElementUpdate(element);
			}
		}
		else
		{
			this.InstallPart(element, level);
		}
		ActionsUtil.TryCall(this.OnPartPurchased);
	}

	public void TryFastDeliverPart(S.TuningCat part)
	{
		SellingTuningElement tuningElement = this.GetTuningElement(part);
		if (Global.MoneySystem.IsEnoughReal(CarTuningManager.fastDeliverPrice))
		{
			if (this.OnFastDeliver != null)
			{
				this.OnFastDeliver(tuningElement);
			}
		}
		else if (this.OnFastDeliverNotEnoughMoney != null)
		{
			this.OnFastDeliverNotEnoughMoney(tuningElement);
		}
	}

	/// <summary>
	/// Only ends the wait; the delivery manager then delivers the part as any other.
	/// </summary>
	public void FastDeliverPart(SellingTuningElement element)
	{
		if (!Global.MoneySystem.SpendReal(CarTuningManager.fastDeliverPrice))
		{
			return;
		}
		element.FastDeliver();
		GameStatistics.FastDelivery();
		this.carData.Save();
		if (this.OnElementUpdate != null)
		{
			this.OnElementUpdate(element);
		}
	}

	/// <summary>
	/// Level 0 takes the part off.
	/// </summary>
	public void InstallPart(SellingTuningElement element, int level)
	{
		element.InstallLevel(level);
		this.OnInstalledPartsChanged(element);
	}

	/// <summary>
	/// A delivered part goes on the car at its owned level.
	/// </summary>
	public void InstallPart(S.TuningCat part)
	{
		SellingTuningElement tuningElement = this.GetTuningElement(part);
		this.InstallPart(tuningElement, tuningElement.GetOwnedLevel());
	}

	public void UninstallPart(SellingTuningElement element)
	{
		element.Uninstall();
		this.OnInstalledPartsChanged(element);
	}

	public void ResetDemo()
	{
		this.tuningSetup.ResetDemo();
	}

	public DecalCustomization GetDecalCustomization()
	{
		return base.GetComponent<DecalCustomization>();
	}

	/// <summary>
	/// The placement chosen in the decal screen; decal lookups by part type take the decal there.
	/// </summary>
	public S.DecalType GetCurrentDecalPlacement()
	{
		return this.decalPlacement;
	}

	public void OnDecalPlaceChanged(S.DecalType place)
	{
		this.decalPlacement = place;
	}

	private void OnInstalledPartsChanged(SellingTuningElement element)
	{
		this.parameters.SetTuning(this.tuningSetup.GetInstalledPartsMultipliers());
		this.carData.Save();
		if (this.OnElementUpdate != null)
		{
			this.OnElementUpdate(element);
		}
	}
}

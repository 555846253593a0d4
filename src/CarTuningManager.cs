using System;
using UnityEngine;

/// <summary>
/// The tuning of one car: buying, delivering, installing and trying on parts, and the car
/// parameters that result. Views follow it through its events.
/// </summary>
public class CarTuningManager : MonoBehaviour
{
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

	public void SetCar(GameObject carBody)
	{
		throw new NotImplementedException();
	}

	public CarTuningSetup GetTuningData()
	{
		throw new NotImplementedException();
	}

	public CarParamsData GetParameters()
	{
		throw new NotImplementedException();
	}

	public int GetParameterValue(CAR_PARAMETERS param)
	{
		throw new NotImplementedException();
	}

	public float GetProfitMultiplier()
	{
		throw new NotImplementedException();
	}

	public float GetDurabilityDamageEffect()
	{
		throw new NotImplementedException();
	}

	public SellingTuningElement GetTuningElement(S.TuningCat part)
	{
		throw new NotImplementedException();
	}

	public void SelectTuningElement(S.TuningCat part)
	{
		throw new NotImplementedException();
	}

	public void TryBuyPart(S.TuningCat part, MONEY_TYPE moneyType, int level)
	{
		throw new NotImplementedException();
	}

	public void BuyPart(SellingTuningElement element, MONEY_TYPE moneyType, int level)
	{
		throw new NotImplementedException();
	}

	public void TryFastDeliverPart(S.TuningCat part)
	{
		throw new NotImplementedException();
	}

	public void FastDeliverPart(SellingTuningElement element)
	{
		throw new NotImplementedException();
	}

	public void InstallPart(SellingTuningElement element, int level)
	{
		throw new NotImplementedException();
	}

	public void InstallPart(S.TuningCat part)
	{
		throw new NotImplementedException();
	}

	public void UninstallPart(SellingTuningElement element)
	{
		throw new NotImplementedException();
	}

	public void ResetDemo()
	{
		throw new NotImplementedException();
	}

	public DecalCustomization GetDecalCustomization()
	{
		throw new NotImplementedException();
	}

	public S.DecalType GetCurrentDecalPlacement()
	{
		throw new NotImplementedException();
	}

	public void OnDecalPlaceChanged(S.DecalType place)
	{
		throw new NotImplementedException();
	}
}

/*
 * Connects the garage car view to the tuning, delivery, consumable and purchase systems. Awake
 * publishes this object as grgCar.instance. Start looks up the menu, progress panel, shop and
 * purchase components, then subscribes to tuning, delivery and consumable-expiry events; OnDestroy
 * removes the same subscriptions. Tuning events refresh the element's shop entry and progress
 * panel and then rebuild carData. Buy, sell and fast-delivery requests are handed to the tuning or
 * purchase managers.
 */
using System;
using System.Collections.Generic;
using S;
using UnityEngine;

public class grgCar : MonoBehaviour
{
	private void Awake()
	{
		grgCar.instance = this;
	}

	private void Start()
	{
		this.menuManager = MainMenuManager.instance;
		this.progressPanelMng = this.menuManager.GetComponent<ProgressPanelManager>();
		this.shop = ShopDispatcher.instance;
		this.carPurchaseManager = base.GetComponent<CarPurchaseManager>();
		this.carTuningMng.OnParametersInit += this.InitParameters;
		// Parameters may be ready before this subscription exists, so in that case InitParameters
		// runs at once instead of waiting for the event.
		if (this.carTuningMng.GetParameters() != null)
		{
			this.InitParameters();
		}
		this.carTuningMng.OnElementUpdate += this.UpdateElement;
		this.carTuningMng.OnElementSelect += this.SelectElement;
		Global.DeliveryManager.OnPartDelivered += this.OnPartDelivered;
		Global.ConsumableManager.OnPartTimeExpired += this.UpdateElementByType;
	}

	private void OnDestroy()
	{
		if (this.carTuningMng != null)
		{
			this.carTuningMng.OnParametersInit -= this.InitParameters;
			this.carTuningMng.OnElementUpdate -= this.UpdateElement;
			this.carTuningMng.OnElementSelect -= this.SelectElement;
		}
		// Each removal matches a subscription made in Start.
		if (Global.DeliveryManager != null)
		{
			Global.DeliveryManager.OnPartDelivered -= this.OnPartDelivered;
		}
		if (Global.ConsumableManager != null)
		{
			Global.ConsumableManager.OnPartTimeExpired -= this.UpdateElementByType;
		}
	}

	public void AssignCarBody(CarPrefab carBody)
	{
		// A missing prefab logs an error and leaves the cameras and OnChangeCar untouched.
		if (carBody == null)
		{
			RacingLog.LogError("Can't find CarPrefab");
			return;
		}
		this.cameras = carBody.cameras;
		this.camerasMap = carBody.cameraMap;
		ActionsUtil.TryCall(this.OnChangeCar);
	}

	public static Array EnumToArray(Type enumType)
	{
		return Enum.GetValues(enumType);
	}

	public void SelectTuningElement(TuningCat part)
	{
		this.carTuningMng.SelectTuningElement(part);
	}

	private void InitParameters()
	{
		if (this.progressPanelMng != null)
		{
			this.progressPanelMng.Init(this.carTuningMng);
		}
	}

	public void UpdateElement(SellingTuningElement element)
	{
		this.UpdateElementInfo(element);
		this.carData.UpdateCar();
	}

	public void SelectElement(SellingTuningElement element)
	{
		// Selection sets the shop entry with SetEntity, while UpdateElementInfo refreshes an
		// existing entry with UpdateEntity.
		this.shop.GetShopManager(element).SetEntity(element);
		this.progressPanelMng.OnElementChanged(element);
		this.carData.UpdateCar();
	}

	public void UpdateElementByType(TuningCat partType)
	{
		// An expired consumable or a delivered part is mapped from its category to the current
		// tuning element before the refresh.
		this.UpdateElement(this.carTuningMng.GetTuningElement(partType));
	}

	private void OnPartDelivered(TuningCat partType)
	{
		// The element view is refreshed before the delivered part is installed.
		this.UpdateElementByType(partType);
		this.carTuningMng.InstallPart(partType);
	}

	public void SelectCar(CarModel mdl)
	{
		MainMenuManager.menuManagerInstance.OnCarSelect(mdl);
		this.shop.GetShopManager(mdl).SetEntity(mdl);
	}

	public void UpdateElementInfo(SellingTuningElement element)
	{
		this.shop.GetShopManager(element).UpdateEntity(element);
		this.progressPanelMng.OnElementChanged(element);
	}

	public void UpdateCarInfo(CarModel mdl)
	{
		this.shop.GetShopManager(mdl).SetEntity(mdl);
	}

	public void TryBuyPart(TuningCat part, MONEY_TYPE moneyType, int level)
	{
		this.carTuningMng.TryBuyPart(part, moneyType, level);
	}

	public void TryFastDeliverPart(TuningCat part)
	{
		this.carTuningMng.TryFastDeliverPart(part);
	}

	public void TryBuyCar(CarModel mdl, MONEY_TYPE btnType)
	{
		this.carPurchaseManager.TryBuyCar(mdl, btnType);
	}

	public void TrySellCar(CarModel mdl)
	{
		this.carPurchaseManager.TrySellCar(mdl);
	}

	public Transform[] cameras;

	public Dictionary<CameraLocation, Transform> camerasMap;

	public Action OnChangeCar;

	public CarData carData;

	public CarTuningManager carTuningMng;

	[HideInInspector]
	public ShopDispatcher shop;

	public int MAX_UPGRADE_LEVEL = 3;

	public Transform carLocator;

	public static grgCar instance;

	public Action<SellingTuningElement> OnChangePartsStage;

	private ProgressPanelManager progressPanelMng;

	private GameObject menuManager;

	private CarPurchaseManager carPurchaseManager;
}

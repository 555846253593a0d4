/*
 * Drives the garage main menu. It sets up the showcase car, the side selection menus and the panel
 * clipping, and tracks a committed car model separately from a preview model. Awake wires the car
 * components and cloth events and hides the car. Start disables input and hands Init to
 * Global.CallAfterInit, keeping Update off until Init runs. Init builds the active car, and once
 * it is ready and the cloth hides, ShowMainScreen initializes the side menus and turns input back
 * on. Previews follow OnCarSelect, ChangePreviewCar and OnPreviewReady, with input blocked while a
 * car loads.
 */
using UnityEngine;
using System.Collections;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using S;
using System;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour {
	public GameObject menuHeader;

	public UIWindow mainWindow;

	public GameObject uiCamera;
	public GameObject garageCamera;
	public GameObject car;

	CarVisibleSwitcher carVisibleSwitcher;
	CarConstructor carConstructor;
	CarData carData;
	public CarModel defaultCarModel;

	public GameObject startRaceButton;

	public GameObject trackSelection;
	public GameObject garageSelection;
	public GameObject decalSelection;
	public GameObject paintSelection;
	public GameObject garagePanel;
	public GameObject visualPanel;
	public GameObject slidePanelsAnchor;
	public GameObject carSwitchPanel;
	public GameObject progressPanel;
	public GameObject moneyIndicator;

	public GameObject packsWindow;
	public GameObject bankWindow;
	public GameObject settingsWindow;
	public GameObject leadersWindow;
	public GameObject newsWindow;
	public CarSwitchGridManager carShopGridMng;

	public Transform centerAnchor;
	public Transform carLocator;

	public enum SCREEN {MAIN_MENU, GARAGE, DECALS}

	public enum MenuButtonID
	{
		GO_TO_MAP,
		GARAGE,
		SETTINGS,
		BANK,
		LEADERS,
		NEWS,
		BACK_TO_MAIN,
		BACK_TO_GARAGE
	}

	CarChangeAnimator carCloth;
	public Color selectButtonColor;

	public System.Action OnMenuInit;
	public GameObject testCar;


	[HideInInspector]
	public GameObject currentCar;
	
	/// <summary>
	/// Static handles set in Awake and cleared in OnDestroy, so they are null outside this
	/// component's lifetime.
	/// </summary>
	public static GameObject instance;
	public static MainMenuManager menuManagerInstance;

	Global glb;

	float camSize;
	/// <summary>
	/// currentCarModel is the car the menu has committed to, and previewCarModel is the car on
	/// display. The two differ while the player browses other cars.
	/// </summary>
	S.CarModel currentCarModel;
	S.CarModel previewCarModel;
	UICamera mainCamera;
	BaseSideSelectManager[] sideMenus;
	/// <summary>
	/// Non-null only while a loading screen opened here is up. This keeps a second one from being
	/// opened.
	/// </summary>
	CustomPanelManager carLoadingScreen;

	List<GameObject> mainMenuGridList;

	DateTime menuLoadedTimeStamp;
	float timeInMenu;
	/// <summary>
	/// Seconds since Init stamped menuLoadedTimeStamp, measured by the server clock rather than the
	/// timeInMenu counter.
	/// </summary>
	public float TimeInMenu {get {return (float)(Global.Server.ServerTime - menuLoadedTimeStamp).TotalSeconds;}}

	void Awake () 
	{
		glb = Global.instance;
		glb.mode = RacingMode.NULL;
		car.GetComponent<CarModeSwitcher>().Init(CarMode.GARAGE);
		carVisibleSwitcher = car.GetComponent<CarVisibleSwitcher>();
		carConstructor = car.GetComponent<CarConstructor>();
		carData = car.GetComponent<CarData>();
		camSize = uiCamera.GetComponent<Camera>().orthographicSize;
		carCloth = MainMenuSingletons.instance.carCloth;
		// The cloth and the car swap visibility: when the cloth renderer shows, the car is hidden,
		// and when the cloth hides, the car is shown.
		carCloth.onHideRenderer += ShowCar;
		carCloth.onShowRenderer += HideCar;
		CarVisualPartsCustomization visCompForCar = car.GetComponent<CarVisualPartsCustomization>();
		// Loading of the car's visual parts opens the tuning loading screen, and finishing closes
		// it.
		visCompForCar.OnStartLoading += ShowLoadingScreen;
		visCompForCar.OnAllPartsLoaded += HideLoadingScreen;
		HideCar();
		instance = gameObject;
		menuManagerInstance = this;

		menuHeader.SetActive(false);
		startRaceButton.SetActive(false);

		mainCamera = uiCamera.GetComponent<UICamera>();
	}

	void Start()
	{
		sideMenus = slidePanelsAnchor.GetComponentsInChildren<BaseSideSelectManager>();
		SetupMainMenuGridsList();
		
		EnableInput(false);
		// Init runs later through Global.CallAfterInit, and Update stays disabled until Init
		// re-enables it.
		Global.CallAfterInit(Init);
		enabled = false;
	}

	void Init()
	{
		SetupCarFirstTime();
		SetupEventListener();
		SetupTrackSelection();
		SetupGarageSelection();
		SetupDecalSelection();
		SetupVisualSelection();
		SetupCarSelection();
		SetupPaintSelection();

		// Both managers get OnMenuStart only after the car build and panel setup above have been
		// started.
		Global.DeliveryManager.OnMenuStart();
		Global.ConsumableManager.OnMenuStart();
		enabled = true;
		menuLoadedTimeStamp = Global.Server.ServerTime;

		// Two or more recorded violations open a critical error screen.
		if(Global.UserProfile.violationCount >= 2)
		{
			PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_MEMORY_HACK", "UI_ERROR_INFO_MEMORY_HACK_BAN");
		}
	}

	void OnDestroy()
	{
		carCloth.onHideRenderer -= ShowCar;
		carCloth.onShowRenderer -= HideCar;

		instance = null;
		menuManagerInstance = null;
		if(car != null)
		{
			// Both the car and its customization component are null-checked before the handlers
			// Awake added are removed.
			CarVisualPartsCustomization visCompForCar = car.GetComponent<CarVisualPartsCustomization>();
			if(visCompForCar != null)
			{
				visCompForCar.OnStartLoading -= ShowLoadingScreen;
				visCompForCar.OnAllPartsLoaded -= HideLoadingScreen;
			}
		}
	}

	void ShowCar()
	{
		carVisibleSwitcher.Visible = true;
	}

	void HideCar()
	{
		carVisibleSwitcher.Visible = false;
	}

	void SetupPacksWindow()
	{
		GameObject pack = Instantiate(packsWindow) as GameObject;
		pack.transform.parent = centerAnchor;
		pack.transform.localPosition = Vector3.zero;
		pack.transform.localScale = Vector3.one;
	}

	void SetupEventListener()
	{
	}
	
	void onPopUpButtonClick(GameObject button)
	{
	}
	
	public void EnableInput(bool isEnable)
	{
		if(mainCamera != null)
		{
			// All four input sources of the UI camera are switched on or off together.
			mainCamera.useController = isEnable;
			mainCamera.useKeyboard = isEnable;
			mainCamera.useMouse = isEnable;
			mainCamera.useTouch = isEnable;
		}
		else
		{
			RacingLog.LogError("mainCamera = null!");
		}
	}
	#region CarChange
	public S.CarModel GetPreviewCarModel() 
	{ 
		return previewCarModel; 
	}
	
	public void SetPreviewModel(S.CarModel mdl)
	{
		previewCarModel = mdl;
	}
	public void OnCarSelect(S.CarModel mdl)
	{
		// Selecting the car already on display does nothing.
		if(mdl == previewCarModel)
		{
			RacingLog.Log("mdl== previewCarModel return");
			return;
		}
		previewCarModel = mdl;
		GetComponent<ProgressPanelManager>().OnCarChanged(mdl);
		// In the shop the curtain closes and no car is loaded here; outside it the preview car is
		// loaded at once. In both cases input stays off until OnPreviewReady.
		if(IsShopActive())
		{
			carShopGridMng.CloseCurtain();
		}
		else
		{
			ChangePreviewCar(mdl);
		}
		EnableInput(false);
	}
	
	public bool ChangePreviewCar(S.CarModel mdl)
	{
		RacingLog.Log("Try to create car");

		EnableInput(false);
		// A model that is not on the server still gets a default car, so it can be previewed.
		Car server_car = Global.Server.GetCarByModel(mdl);
		if(server_car == null)
		{
		    server_car = Global.Server.CreateDefaultCar(mdl);
		}

		// The handler is subscribed before Car is assigned, so a build that completes during the
		// assignment still reaches OnPreviewReady.
		carConstructor.OnCarReady += OnPreviewReady;
		carData.Car = server_car;

		// The cloth and the loading screen appear only while loading is still running. A car that
		// is ready at once skips them.
		if(carConstructor.isLoadCarInProgress)
		{
			if(!IsShopActive())
			{
				carCloth.Show();
			}
			ShowLoadingScreen();
		}

		return true;
	}

	public void OnPreviewReady()
	{
		if(IsShopActive())
		{
			carShopGridMng.OpenCurtain();
		}
		else
		{
			if(!IsShopActive())
			{
				carCloth.Hide();
			}
			HideLoadingScreen();
		}

		// The handler removes itself, so it runs once per ChangePreviewCar call.
		carConstructor.OnCarReady -= OnPreviewReady;
		EnableInput(true);

		GetComponent<ProgressPanelManager>().OnCarChanged(previewCarModel);

		// When the display is back on the committed car, the side menus are rebuilt for it.
		if(currentCarModel == previewCarModel)
		{
			ReInitMenus();
		}
	}
	
	public void TryChangeCar()
	{
		// Nothing to do when the committed car is already the one on display.
		if(currentCarModel == previewCarModel)
		{
			return;
		}

		// The car committed is the profile's active car, which may differ from the preview. If it
		// differs, the active car is loaded back for display.
		S.CarModel car = Global.Server.UserProfile.activeCar;
		if(car != previewCarModel)
		{
			ChangePreviewCar(car);
		}

	    // Both the preview and the committed model end up as the active car.
	    previewCarModel = car;
        ChangeCurrentCarModel();
		RacingLog.Log("Change car to " + Global.Server.UserProfile.activeCar);
		UpgradesNotifier.instance.ClearMenuAssociations();

	}

	public void ReInitMenus()
	{
		UpgradesNotifier.instance.ClearMenuAssociations();
		foreach(BaseSideSelectManager manager in sideMenus)
		{
			manager.ReInit(car);
		}
	}
	
	public void ChangeCurrentCarModel()
	{
		currentCarModel = previewCarModel;
	}
	
	public void TrySaveCurrentCar()
	{

		// Saves only when the server knows the committed model.
		Car car = Global.Server.GetCarByModel(GetCurrentCarModel());

		if (car != null)
		{
			carData.Save();
		}
		else
		{
			RacingLog.LogError("Trying to save car, that not on the server");
		}
	}


	public S.CarModel GetCurrentCarModel()
	{ 
		return currentCarModel; 
	}

	public void SetCurrentCarModel(S.CarModel mdl)
	{ 
		currentCarModel = mdl; 
	}

	public bool IsShopActive()
	{
		return carShopGridMng.IsActive;
	}
		
	#endregion

	#region SlidePanel

	public void AddGridToMenuList(GameObject grid)
	{
		mainMenuGridList.Add(grid);
	}

	public void EnableMainMenu(bool isEnable)
	{
		// Toggles the buttons in every registered grid, including grids added through
		// AddGridToMenuList.
		for(int i = 0; i < mainMenuGridList.Count; i++)
		{
			UIHelper.EnableButtons(mainMenuGridList[i], isEnable);
		}
	}

	public void HideFooter()
	{
		RacingLog.Log("HideFooter");
		startRaceButton.GetComponent<CustomPanelManager>().Hide();
	}
	
	public void ShowFooter()
	{
		RacingLog.Log("ShowFooter");
		startRaceButton.GetComponent<CustomPanelManager>().Show();
	}

	public void HideMoneyIndicator()
	{
		moneyIndicator.SetActive(false);
	}

	public void ShowMoneyIndicator()
	{
		moneyIndicator.SetActive(true);
	}

	public void HideProgresspanel()
	{
		if(progressPanel != null)
		{
			progressPanel.SetActive(false);
		}
	}
	
	public void ShowProgresspanel()
	{
		if(progressPanel != null)
		{
			progressPanel.SetActive(true);
			progressPanel.GetComponent<ProgressPanel>().SwitchMode(ProgressPanel.MODE.COMMON);
		}

	}

	public void UpdateButtonsRate()
	{
		GeneratedSideSelectManager[] managers = slidePanelsAnchor.GetComponentsInChildren<GeneratedSideSelectManager>();
		foreach(GeneratedSideSelectManager manager in managers)
		{
			manager.UpdateButtonsRate();
		}
	}
	#endregion
	
	#region CarManagement

	void SetupCarFirstTime()
	{
		ShowLoadingScreen();
		Server server = Global.Server;

		CarModel car = server.UserProfile.activeCar;
		// With no active car, the tutorial car becomes active, slot defaults are set and the
		// profile is saved before the car is built.
		if(car == CarModel.NULL)
		{
			car = Global.TutorialManager.tutorialCar;
			server.UserProfile.SetActiveCar(car);
			Global.SlotsManager.SetupDefaultValues();
			server.Save();
		}

		currentCarModel = car;
		previewCarModel = car;

		foreach(BaseSideSelectManager manager in sideMenus)
		{
			manager.Reset();
		}

		if(glb.isAssetBundleDebug) 
			print("SetupCar");

		// The cloth covers the car until OnFirstCarReady hides it.
		carCloth.Show();

		// As in ChangePreviewCar, the handler is subscribed before the car is assigned.
		carConstructor.OnCarReady += OnFirstCarReady;
		carData.Car = Global.Server.GetOrCreatePlayerCar();
	}

	void OnFirstCarReady()
	{
		carConstructor.OnCarReady -= OnFirstCarReady;
		// ShowMainScreen runs when the cloth finishes hiding, and then removes itself.
		carCloth.onHideRenderer += ShowMainScreen;
		carCloth.Hide();
		(Global.MusicPlayer).enabled = true;
		HideLoadingScreen();
	}

	void ShowLoadingScreen()
	{
		// Skipped in the shop, and never opens a second loading screen on top of one already up.
		if(carLoadingScreen == null && !IsShopActive())
		{
			carLoadingScreen = ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.LOADING_TUNING);
		}
	}

	void HideLoadingScreen()
	{
		// Hidden only outside the shop. While the shop is active, the reference is kept.
		if(carLoadingScreen != null && !IsShopActive())
		{
			ScreensManager.instance.HideScreen(carLoadingScreen);
			carLoadingScreen = null;
		}
	}

	void ShowMainScreen()
	{
		carCloth.onHideRenderer -= ShowMainScreen;
		// currentCar is assigned only here, once the first car is shown.
		currentCar = car;
		foreach(BaseSideSelectManager manager in sideMenus)
		{
			manager.Init(car);
		}

		ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.MAIN);

		EnableInput(true);

		menuHeader.SetActive(true);
		startRaceButton.SetActive(true);

		Global.TutorialManager.UpdateTutorial();

		// OnMenuInit listeners run after the main screen and input are up. TryCall handles the
		// case with no subscribers.
		ActionsUtil.TryCall(OnMenuInit);
		Global.AdsController.TryShowAds();
	}

	#endregion
	
	#region Panels positioning
	void SetupTrackSelection()
	{
		// Each panel gets its own horizontal clip value, and only the height follows the window.
		trackSelection.GetComponent<UIPanel>().clipRange = SetPanelClipToCamSize(105.5873f);
	}
	
	void SetupGarageSelection()
	{
		garageSelection.GetComponent<UIPanel>().clipRange = SetPanelClipToCamSize(95.12666f);
	}

	void SetupDecalSelection()
	{
		decalSelection.GetComponent<UIPanel>().clipRange = SetPanelClipToCamSize(95.1267f);
	}
	
	void SetupVisualSelection()
	{
		visualPanel.GetComponent<UIPanel>().clipRange = SetPanelClipToCamSize(95.1267f);
	}

	void SetupCarSelection()
	{
		carSwitchPanel
			.GetComponentInChildren<UIPanel>().clipRange = SetPanelClipToCamSize(95.1267f);
	}
	
	void SetupPaintSelection()
	{
		paintSelection
			.GetComponentInChildren<UIPanel>().clipRange = SetPanelClipToCamSize(95.1267f);
	}

	void SetupMainMenuGridsList()
	{
		mainMenuGridList = new List<GameObject>();
		// For track, garage, decal and paint, the parent of each panel is registered, not the
		// panel itself.
		mainMenuGridList.Add(trackSelection.transform.parent.gameObject);
		mainMenuGridList.Add(garageSelection.transform.parent.gameObject);
		mainMenuGridList.Add(decalSelection.transform.parent.gameObject);
		mainMenuGridList.Add(paintSelection.transform.parent.gameObject);
		mainMenuGridList.Add(startRaceButton);
		mainMenuGridList.Add(visualPanel);
		mainMenuGridList.Add(carSwitchPanel);
	}

	public Vector4 SetPanelClipToCamSize(float sizeX)
	{
		float height = mainWindow.pixelRect.height;
		// The four values are sizeX, minus half the window height, 210, and the window height. A
		// 640-pixel-high window gives (sizeX, -320, 210, 640).
		return new Vector4(sizeX, -height/2, 210, height);
	}

	#endregion
	void Update()
	{
		// Counts frame time from the moment Init enables Update. TimeInMenu uses the server clock
		// instead.
		timeInMenu += Time.deltaTime;
		if(timeInMenu > float.MaxValue)
		{
			timeInMenu = 0;
		}
	}
}

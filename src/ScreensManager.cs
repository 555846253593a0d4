/*
 * Keeps a stack of open UI screens and popups, shows and hides them, and raises screen events.
 * AddScreenToStack pushes a screen, hides the previous top unless it is a popup, offsets popups in
 * depth and re-sorts the stack so popups stay above regular screens. GetActiveScreen and the back
 * button logic read the top of that stack. Button listeners registered here route clicks to
 * opening screens, choosing tuning elements and choosing cars. Server and matchmaking events show
 * the loading screen and error popups. The single instance is set in Awake and cleared in
 * OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public partial class ScreensManager : MonoBehaviour
{
    public enum SCREEN
    {
        NULL,
        MAIN,
        GARAGE,
        CAR_SWITCH,
        VISUAL,
        SETTINGS,
        BANK,
        NEWS,
        LEADERS,
        TUNING_POP_UP,
        DECALS,
        MAP,
        BUY_PACKS,
        TRACK_SELECT,
        LOADING_TRACK,
        PAINT,
        POPUP_OK,
        POPUP_OK_CANCEL,
        POPUP_LEVEL_UP,
        LOADING_FIRST,
        LOADING_CAR,
        POPUP_BUY,
        WHEELS,
        SPOILERS,
        HOOD,
        ROOF,
        BODY_FRONT,
        BODY_SIDE,
        BODY_BACK,
        LOADING_TUNING,
        TUTORIAL_WINDOW,
        WORK_IN_PROGRESS,
        CRITICAL_ERROR,
        LEVEL_INFO,
        GAS_INFO,
        DURABILITY_INFO,
        POPUP_LIST_OK_CANCEL,
        POPUP_LIST_OK,
        POPUP_GRID_OK,
        COMPETITION_MODE,
        DAILY_CARD_BONUS,
        NITRO_SHOP,
        TUTORIAL_WINDOW_TEXT_FIELD,
        CAMPAIGN,
        UPDATE_SCREEN,
        HUD,
        NONE
    };

    public CustomPanelManager backButton;
    public GameObject darkBGPrefab;
    public Transform centerAnchor;
    /// <summary>
    /// Both attributes apply to screens, so Unity does not save it and it is filled at run time
    /// rather than in the inspector.
    /// </summary>
    [NonSerialized]
    [HideInInspector]

    public List<CustomPanelManager> screens = new List<CustomPanelManager>();
    /// <summary>
    /// IsPopUp looks up ids in this list to decide whether a pushed screen is treated as a popup.
    /// </summary>
    public List<CustomPanelManager> popups = new List<CustomPanelManager>();
    /// <summary>
    /// Ordered bottom to top; after every push regular screens come first and popups last, so the
    /// last entry is the active one.
    /// </summary>
    private List<CustomPanelManager> screenStack = new List<CustomPanelManager>();

    public static ScreensManager instance = null;
    public Action<SCREEN> OnScreenChanged;
    public Action<SCREEN> OnScreenHide;

    private List<string> debugButtons = new List<string>();

    /// <summary>
    /// Incremented for each pushed popup and used to set that popup's depth.
    /// </summary>
    private int popUpIndex = 0;
    private float popUpDepthOffset = -150;
    /// <summary>
    /// Also gates ManageBackButton and clicks on the dark background.
    /// </summary>
    private bool isBackButtonEnabled = true;
    private GameObject darkBg;

    /// <summary>
    /// Once BlockAll sets this, AddScreenToStack ignores every push; nothing here clears it.
    /// </summary>
    private bool isBlocked;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ServerOnline onlineServer = Global.Server as ServerOnline;
        if (onlineServer != null)
        {
            // If a connection is already running, the loading screen is shown at once instead of
            // waiting for the start event; the end event hides it in both cases.
            if (onlineServer.IsConnecting)
                ShowConnectionScreen();
            else
                onlineServer.OnConnectionStart += ShowConnectionScreen; 


            onlineServer.OnConnectionEnd += HideConnectionScreen;

            onlineServer.OnSaveFailed += ShowSaveErrorScreen;

        }

        Global.MatchMaking.onConnectionFailed += ShowMatchMakingFailed;
    }

    void OnDestroy()
    {
        instance = null;
        if (Global.Server != null)
        {
            ServerOnline onlineServer = Global.Server as ServerOnline;
            if (onlineServer != null)
            {
                onlineServer.OnConnectionStart -= ShowConnectionScreen;
                onlineServer.OnConnectionEnd -= HideConnectionScreen;
                onlineServer.OnSaveFailed -= ShowSaveErrorScreen;
            }
        }
        if (Global.MatchMaking != null)
        {
            Global.MatchMaking.onConnectionFailed -= ShowMatchMakingFailed;
        }
    }

    private void ShowConnectionScreen()
    {
        ShowScreen(SCREEN.LOADING_FIRST);
    }

    private void HideConnectionScreen()
    {
        HideScreen(SCREEN.LOADING_FIRST);
    }

    void ShowSaveErrorScreen()
    {
       PopupScreenFactory.ShowOkScreen("UI_ERROR_LABEL_CONNECTION","UI_ERROR_INFO_SERVER_SAVE");
    }

    /// <summary>
    /// True если активен хоть один попап
    /// </summary>
    public bool IsAnyPopupOpened
    {
        get
        {
            // Counts the popups on the stack: up when one is added, down when one is hidden.
            return popUpIndex > 0;
        }
    }

    void ShowMatchMakingFailed(CONNECTION_ERROR_CODES code)
    {
        switch (code)
        {
            case (CONNECTION_ERROR_CODES.PHOTON_CONNECTION):
                PopupScreenFactory.ShowOkScreen("UI_ERROR_LABEL_CONNECTION", "UI_ERROR_LABEL_CONNECTION_PHOTON", HideMatchmakingScreen);
                break;
            default:
                // Other codes put their number into the localized template; in both cases
                // confirming the popup closes TRACK_SELECT.
                string errorMessage = string.Format(UIHelper.GetLocal("UI_ERROR_LABEL_CONNECTION_CODE"), (int)code);
                PopupScreenFactory.ShowOkScreen("UI_ERROR_LABEL_CONNECTION", errorMessage, HideMatchmakingScreen);
                break;
        }
    }

    void HideMatchmakingScreen()
    {
        HideScreen(SCREEN.TRACK_SELECT);
    }

    public void ToggleBackButton(bool isEnabled)
    {
        isBackButtonEnabled = isEnabled;
        backButton.gameObject.SetActive(isEnabled);
    }

    public void AddShowButtonListener(GameObject go)
    {
        // The clicked object must carry a BaseButton whose invokeScreenID names the screen to
        // open; the names are only collected in debugButtons.
        UIEventListener.Get(go).onClick += OnShowButtonClick;
        debugButtons.Add(go.name);
    }

    public void AddTuningButtonListener(GameObject go)
    {
        UIEventListener.Get(go).onClick += OnTuningButtonClick;
    }

    public void AddCarChangeButtonListener(GameObject go)
    {
        UIEventListener.Get(go).onClick += OnCarChangeButtonClick;
    }

    /// <summary>
    /// Returns null when the stack is empty.
    /// </summary>
    public CustomPanelManager GetActiveScreen()
    {
        if (screenStack.Count == 0)
            return null;

        return screenStack[screenStack.Count - 1];
    }
	

    public void OnShowButtonClick(GameObject go)
    {
        SCREEN id = go.GetComponent<BaseButton>().invokeScreenID;
        ShowScreen(id);
    }

    public void OnHideButtonClick(GameObject go)
    {
        // The bottom screen is never closed this way, nor is a loading screen on top.
        if (screenStack.Count > 1 && !screenStack[screenStack.Count - 1].isLoadingScreen)
            HideScreen(screenStack[screenStack.Count - 1]);
    }

    void OnDarkBackgroundClick(GameObject go)
    {
        if (isBackButtonEnabled)
            OnHideButtonClick(go);
    }

    void OnTuningButtonClick(GameObject go)
    {
        TuningGridButton button = go.GetComponent<TuningGridButton>();
        if(button == null)
        {
            RacingLog.LogError("Can't find TuningGridButton in "+go.name);
            return;
        }

        // While a tutorial runs, only the upgrade the tutorial expects can be selected; other
        // clicks are ignored.
        if(Global.TutorialManager.IsTutorialActive() && button.GetID() != Global.TutorialManager.GetFirstUpgrade())
            return;

        button.Select();
        grgCar.instance.SelectTuningElement(button.GetID());
    }

    void OnCarChangeButtonClick(GameObject go)
    {
        CarGridButton button = go.GetComponent<CarGridButton>();
        if (button == null)
        {
            RacingLog.LogError("Can't find TuningGridButton in " + go.name);
            return;
        }

        button.Select();
        grgCar.instance.SelectCar(button.GetID());
    }

    void ShowMainScreen()
    {
        AddScreenToStack(GetMainScreen());
    }

    public void BlockAll()
    {
        isBlocked = true;
    }

    /// <summary>
    /// Creates the dark background once under centerAnchor; clicking it acts as a back press while
    /// the back button is enabled.
    /// </summary>
    private void TryShowDarkBG()
    {
        if (darkBg == null)
        {
            darkBg = Instantiate(darkBGPrefab) as GameObject;
            darkBg.transform.parent = centerAnchor;
            UIEventListener.Get(darkBg).onClick += OnDarkBackgroundClick;
        }

    }

    private void TryHideDarkBG()
    {
        if (darkBg != null)
        {
            UIEventListener listener = UIEventListener.Get(darkBg);

            if (listener != null)
            {
                listener.onClick -= OnDarkBackgroundClick;
            }

            Destroy(darkBg);
            // Clearing the field lets TryShowDarkBG create a fresh background next time.
            darkBg = null;
        }
    }

    private bool IsPopUp(SCREEN id)
    {
        return GetPopUpScreen(id) != null;
    }

    public bool IsCurrentScreenAllowToShowInfo()
    {
        return GetActiveScreen() != null && GetActiveScreen().isAllowToShowInfo;
    }

    void AddScreenToStack(CustomPanelManager screen)
    {
        if (isBlocked)
            return;

        if (IsPopUp(screen.id))
        {
            popUpIndex++;
            // Each new popup sits one more popUpDepthOffset along z: the first at -150, the second
            // at -300.
            screen.transform.localPosition = new Vector3(screen.transform.localPosition.x, screen.transform.localPosition.y, popUpIndex * popUpDepthOffset);
        }
        else
        {
            if (screenStack.Count > 0)
            {
                CustomPanelManager current = screenStack[screenStack.Count - 1];
                // A new regular screen hides the regular screen below it; a popup on top is left
                // shown.
                if (!current.isPopUp)
                    current.Hide();
            }
        }

        screen.Show();
        screenStack.Add(screen);

        // OrderBy is stable, so regular screens (key -1) move below popups (key 1) while each
        // group keeps its push order; a regular screen pushed while popups are open lands beneath
        // them.
        screenStack = screenStack.OrderBy(panel =>
        {
            if (panel.isPopUp)
                return 1;
            else
                if (!panel.isPopUp)
                    return -1;
                else
                    return 0;
        }).ToList();


        ManageBackButton();
        ScreenStackDebug();
    }

    /// <summary>
    /// Hides the first stacked screen with this id, searching from the bottom; nothing happens when
    /// none matches.
    /// </summary>
    public void HideScreen(SCREEN id)
    {
        foreach (CustomPanelManager screen in screenStack)
        {
            if (screen.id == id)
            {
                HideScreen(screen);
                return;
            }
        }
    }

    CustomPanelManager GetPopUpScreen(SCREEN id)
    {
        // List.Find returns null when nothing matches, which IsPopUp relies on.
        return popups.Find(obj => obj.id == id) ;
    }

    CustomPanelManager GetMainScreen()
    {
        return screens.Find(obj => obj.id == SCREEN.MAIN);
    }

    CustomPanelManager GetScreenByID(SCREEN id)
    {
        return screens.Find(obj => obj.id == id);
    }

    public MainGridManager GetMainGridManager()
    {
        return GetMainScreen().GetComponent<MainGridManager>();
    }

    void ManageBackButton()
    {
        if (!isBackButtonEnabled)
            return;

        // With one screen or fewer the back button hides; otherwise the top screen's
        // isBackButtonActive decides. While disabled, the button stays as ToggleBackButton left
        // it.
        if (screenStack.Count > 1)
        {
            CustomPanelManager screen = screenStack[screenStack.Count - 1];
            if (screen.isBackButtonActive)
                backButton.Show();
            else
                backButton.Hide();
        }
        else
            backButton.Hide();
    }

    void Log(string msg)
    {
        if (Global.instance.isScreenStackDebug)
            RacingLog.Log(msg);
    }


    void ScreenStackDebug()
    {
        Log("ScreenStackDebug: -----------------------");
        foreach (CustomPanelManager screen in screenStack)
        {
            Log("ScreenStackDebug: " + screen.id);
        }
        Log("ScreenStackDebug: -----------------------");
    }
}

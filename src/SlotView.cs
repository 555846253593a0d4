/*
 * Builds the garage slot row. Once the server is initialized, Init adds one SlotButton per owned
 * car or per owned slot, whichever count is larger, plus a buy button while more slots can be
 * bought, and the UIGrid lays them out. Car changes and slot purchases rebuild the whole row.
 * Clicks switch cars, open the slot purchase popup or offer to visit the shop; they are ignored
 * while the car cover shows its renderer or a tutorial runs.
 */
using UnityEngine;
using S;
using System.Collections.Generic;

public class SlotView : MonoBehaviour {
    public enum STATE {EMPTY, SELECTED, CAR, BUY}

    public GameObject slotButton;

    public CarPurchaseManager carPurchaseManager;
    public CarChangeAnimator carCloth;

    private SlotsManager model;
    private List<SlotButton> buttons = new List<SlotButton>();
    private bool isBlocked;

    void Start() {
        model = Global.SlotsManager;

        carPurchaseManager.OnCarChanged += OnCarChanged;
        model.OnSlotPurchased += UpdateSlotInfo;
        model.OnTryBuy += TryBuy;

        carCloth.onShowRenderer += BlockInput;
        carCloth.onHideRenderer += UnblockInput;

        Global.Server.CallAfterInit(Init);
    }

    void OnDestroy() {
        if (carPurchaseManager != null) {
            carPurchaseManager.OnCarChanged -= OnCarChanged;
        }

        if (model != null) {
            model.OnSlotPurchased -= UpdateSlotInfo;
            model.OnTryBuy -= TryBuy;
        }
        
        if (carCloth != null) {
            carCloth.onShowRenderer -= BlockInput;
            carCloth.onHideRenderer -= UnblockInput;
        }
    }

    private void Init() {
        var info = model.GetSlotsInfo;

        // With 2 cars and 3 owned slots this makes buttons 0 and 1 for the cars and button 2
        // empty; each index matches a position in the profile's car list.
        for (int i = 0; i < info.Length || i < model.GetUserSlots; i++) {
            var slot = NGUITools.AddChild(gameObject, slotButton);
            var sb = slot.GetComponent<SlotButton>();
            buttons.Add(sb);
            
            bool isXpBonus = i < info.Length && Global.Server.GetCarByModel( info[i])
                                             .isXpBonusActive;
            
            // A car of model sample counts as an empty slot and never shows the XP tag.
            if ( i < info.Length && info[i] != CarModel.sample ) {
                if (info[i] == Global.UserProfile.activeCar) {
                    sb.Init(STATE.SELECTED, i, isXpBonus);
                } else {
                    sb.Init(STATE.CAR, i, isXpBonus);
                }
            } else {
                sb.Init(STATE.EMPTY, i, false);
            }

            UIEventListener.Get(slot).onClick += OnSlotButtonClicked;
        }

        if (model.IsCanBuySlot()) {
            var buy = NGUITools.AddChild(gameObject, slotButton);
            // The buy button gets index -1, since it maps to no car.
            buy.GetComponent<SlotButton>().Init(STATE.BUY, -1, false);
            UIEventListener.Get(buy).onClick += OnSlotButtonClicked;
            buttons.Add(buy.GetComponent<SlotButton>());
        }
        
        UpdateAligment();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
        UpdateAligment();
    }

    public void OnNoMoreSlots() {
        TryShowBuyScreen(true);
    }

    private void ClearButtons() {
        foreach (var b in buttons) {
            // Destroy only takes effect at the end of the frame, so each button is hidden and
            // detached now to keep the grid from laying it out during the rebuild.
            b.gameObject.SetActive(false);
            b.transform.parent = null;

            Destroy(b.gameObject);
        }

        buttons.Clear();
    }
    
    private void OnCarChanged(CarModel mdl) {
        UpdateSlotInfo();
    }

    private void UpdateSlotInfo() {
        ClearButtons();
        Init();
        UpdateAligment();
    }

    private void UpdateAligment() {
        GetComponent<UIGrid>().Reposition();
    }

    private void OnSlotButtonClicked(GameObject go) {
        if (isBlocked || Global.TutorialManager.IsTutorialActive()) return;
        var btn = go.GetComponent<SlotButton>();

        // A SELECTED button, which holds the active car, does nothing.
        switch (btn.State) {
            case STATE.CAR:
                carPurchaseManager.TrySwitchCar(model.GetModelBySlot(btn.Idx));
                break;
            case STATE.BUY:
                model.TryBuySlot();
                break;
            case STATE.EMPTY:
                PopupScreenFactory.ShowOkCancelScreen(
                    "UI_LABEL_EMPTY_SLOT", 
                    "UI_INFO_EMPTY_SLOT", 
                    OnVisitShop
                );
                break;
        }

        UpdateAligment();
    }

    private void OnVisitShop() {
        ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.CAR_SWITCH);
    }

    void TryBuy() {
        TryShowBuyScreen(false);
    }

    /// <summary>
    /// Confirm callback of the buy popup; a successful purchase raises OnSlotPurchased, which
    /// rebuilds the row through UpdateSlotInfo.
    /// </summary>
    void OnBuySlot() {
        model.OnBuySlot();
        UpdateAligment();
    }

    /// <summary>
    /// At the slot limit only a notice is shown. Otherwise, when called from the shop, the popup
    /// says no empty slots are left; from anywhere else it is the plain buy offer.
    /// </summary>
    void TryShowBuyScreen(bool isCalledFromShop) {
        if (!model.IsCanBuySlot()) {
            PopupScreenFactory.ShowOkScreen("UI_LABEL_MAX_SLOTS_REACHED", "UI_INFO_MAX_SLOTS_REACHED");
            return;
        }

        string title = "UI_LABEL_BUY_SLOT";        
        string info = "UI_INFO_BUY_SLOT";

        if (isCalledFromShop) {
            title = "UI_LABEL_NO_EMPTY_SLOTS";
            info = "UI_INFO_NO_EMPTY_SLOTS";
        }

        PopupScreenFactory.ShowBuyScreen( title, info, "UI_BUTTON_BUY_PRICE",
                                          model.SlotPrice, OnBuySlot );

    }
    
    void BlockInput() {
        isBlocked = true;
    }

    void UnblockInput() {
        isBlocked = false;
    }
}

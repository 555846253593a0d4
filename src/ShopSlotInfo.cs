/*
 * Shows a pulsing buy-slot label whose alpha ping-pongs between 0.5 and 1 every second. A click
 * asks the slots manager to buy a slot, and after any purchase the label hides itself if the
 * garage now has an empty slot.
 */
using UnityEngine;
using System.Collections;

public class ShopSlotInfo : MonoBehaviour {
    public UILabel label;

    void Start() {
        var animeParams = new Hashtable();
        animeParams.Add("looptype", iTween.LoopType.pingPong);        
        animeParams.Add("time", 1f);
        animeParams.Add("from", 0.5f);
        animeParams.Add("to", 1f);
        animeParams.Add("onupdate", "UpdateColor");

        iTween.ValueTo(gameObject, animeParams);

        UIEventListener.Get(gameObject).onClick += OnTryBuySlot;
        Global.SlotsManager.OnSlotPurchased += OnSlotUpdate;
    }

    void OnDestroy() {
        Global.SlotsManager.OnSlotPurchased -= OnSlotUpdate;
    }
    
    public void Show() {
        // Show and Hide do nothing when the object is already in the wanted state.
        if (gameObject.activeSelf) return;
        gameObject.SetActive(true);
    }

    public void Hide() {
        if (!gameObject.activeSelf) return;
        gameObject.SetActive(false);
    }

    private void UpdateColor(float val) {
        label.alpha = val;
    }

    private void OnTryBuySlot(GameObject go) {
        Global.SlotsManager.TryBuySlot();
    }

    private void OnSlotUpdate() {
        if (Global.SlotsManager.IsHaveEmptySlot()) {
            Hide();
        }
    }
}

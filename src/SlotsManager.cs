/*
 * Tracks the garage slots in the user profile: how many the user owns, which car sits in each, and
 * the purchase of extra slots for 30 real money up to maxSlots. Views call TryBuySlot to raise
 * OnTryBuy. OnBuySlot performs the purchase, then raises OnSlotPurchased and saves.
 */
using System;
using UnityEngine;
using S;

public class SlotsManager : MonoBehaviour {
	public Action OnSlotPurchased;
	public Action OnTryBuy;

    private S.UserProfile profile;

    public int defaultSlots = 2;
	public int maxSlots = 5;

	public int SlotPrice {
		get {return 30;}
	}

    public void Start() {
        Global.CallAfterInit(Init);
    }
    
    private void Init() {
        profile = Global.Server.UserProfile;
    }

    /// <summary>
    /// Execute after profile creation
    /// </summary>
    public void SetupDefaultValues() {
        // This may run before the deferred Init, so the profile is fetched here first.
        if (profile == null) Init();

        profile.GarageSize.val = Global.SlotsManager.defaultSlots;
    }


    public CarModel[] GetSlotsInfo { get {
        CarModel[] info = new CarModel[profile.cars.Count];

        for (int i = 0; i < info.Length; i++) {
            info[i] = profile.cars[i].model;
        }
        
        return info;
    }}

    public int GetUserSlots { get { return profile.GarageSize.val; } }

    public CarModel GetModelBySlot(int idx) {
        return profile.cars[idx].model;
    }
    
    public bool IsHaveEmptySlot() {
        RacingLog.Log("User have " + profile.garageSize + " slots. Now have " + profile.cars.Count + " cars");
        return profile.GarageSize > profile.cars.Count;
    }

	public bool IsCanBuySlot() {
		// With the defaults of 2 and 5, three slots can be bought.
		return profile.GarageSize < maxSlots;
	}
	
    public void TryBuySlot() {
        ActionsUtil.TryCall(OnTryBuy);
	}

	public void OnBuySlot() {
		if (IsCanBuySlot()) {
			// If SpendReal fails, nothing changes and no event is raised.
			if (Global.MoneySystem.SpendReal(SlotPrice)) {
                profile.GarageSize++;
				ActionsUtil.TryCall(OnSlotPurchased);
                
                Global.Server.Save();
			    
                GameStatistics.SlotPurchase();
            }
		} else {
			RacingLog.LogError("Can't buy more than max num of slots");
		}
	}
}

/*
 * Static helpers that turn game events into Unity Analytics custom events, each carrying a
 * dictionary of named values. Car purchases and sales also send garage summary events through
 * UpdateCarsInGarage. Several helpers read Global.UserProfile for the active car, the owned cars
 * or the player level. Race results go out as one labelled event per figure.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class GameStatistics
{
    public static void RegisterNewUser()
    {
    }
    
    // Purchase --------------------------------------------------------------

    // Покупка машин в автосалоне
    public static void ProcessBuy (MONEY_TYPE moneyType, S.CarModel carModel)
    {
        string eventName = "PurchaseCar";
        Dictionary <string, object> dict = new Dictionary <string, object>();
        dict.Add("moneyType", moneyType);
        dict.Add("car", carModel);
        // The garage summary is sent after the purchase event, so the summary follows each car
        // purchase.
        UnityAnalytics.CustomEvent (eventName, dict);

        UpdateCarsInGarage();
    }

    // Покупка деталей тюнинга в магазине
    public static void ProcessBuy (MONEY_TYPE moneyType, S.TuningCat partType, ELEMENT_TYPE elementCategory, int level)
    {
        string eventName = "Purchase";
        Dictionary <string, object> dict = new Dictionary <string, object>();
        dict.Add("moneyType", moneyType);
        dict.Add("elementCategory", elementCategory);
        dict.Add("partType", partType);
        dict.Add("level", level);
        UnityAnalytics.CustomEvent (eventName, dict);
    }

    // Продажа
    public static void ProcessSale (S.CarModel mdl)
    {
        string eventName = "Sale";
        Dictionary <string, object> dict = new Dictionary <string, object>();
        dict.Add("class", CarModelUtility.GetCarClassByModel(mdl));
        dict.Add("model", mdl);
        UnityAnalytics.CustomEvent (eventName, dict);

        UpdateCarsInGarage();
    }

    // Покупка реала
    public static void ProcessBuyMoneyPack (MONEY_TYPE moneyType, int packId, int price)
    {
        string eventName = "Bank:" + moneyType.ToString();

        string eventGeneral = "Bank";
        Dictionary <string, object> dict = new Dictionary <string, object>();
        dict.Add("moneyType", moneyType);
        dict.Add("packId", packId);
        dict.Add("price", price);
        // Only the general Bank event is sent, with currency, pack id and price in its payload.
        UnityAnalytics.CustomEvent(eventGeneral, dict);
    }

    // Matchmaking -----------------------------------------------------------

    public static void OnMatchmakingDone()
    {
        // The time spent in the menu is reported only when a main menu manager instance exists;
        // otherwise nothing is sent.
        if (MainMenuManager.menuManagerInstance != null) {
            UnityAnalytics.CustomEvent("MP:TimeSpentInMenu", new Dictionary<string, object>{{ "time", MainMenuManager.menuManagerInstance.TimeInMenu }});
        }
    }

    // Game ------------------------------------------------------------------

    public static void RaceStarted(bool isFullPvp)
    {
        // Both branches send the same payload, the loaded level name upper-cased and the active
        // car's class, and differ only in the event name.
        if (isFullPvp) {
            UnityAnalytics.CustomEvent("RaceStartedPVP", new Dictionary<string, object>{{ "level", Application.loadedLevelName.ToUpper() }, { "carClass", CarModelUtility.GetCarClassByModel(Global.UserProfile.activeCar) }});
        } else {
            UnityAnalytics.CustomEvent("RaceStarted", new Dictionary<string, object>{{ "level", Application.loadedLevelName.ToUpper() }, { "carClass", CarModelUtility.GetCarClassByModel(Global.UserProfile.activeCar) }});
        }
    }

    public static void RaceFinished(int position, float time, int money, int exp, int moneyFromPickups)
    {
        // Each figure goes as its own RaceFinished event with an info label and a float value, so
        // five events share one name. The int arguments are widened to float.
        RaceFinishedEvent("Position", position);
        RaceFinishedEvent("Time", time);
        RaceFinishedEvent("Income:INGAME", money);
        RaceFinishedEvent("Income:XP", exp);
        RaceFinishedEvent("Income:FromPickups", moneyFromPickups);
        // A separate event pairs the active car with its finishing position.
        UnityAnalytics.CustomEvent("Car:FinishPosition:", new Dictionary<string, object>{{ "activeCar", Global.UserProfile.activeCar }, { "position", position }});
    }

    public static void RaceInterrupted()
    {
        UnityAnalytics.CustomEvent("Race:Interrupted", new Dictionary<string, object>());
    }

    // Ремонт
    public static void Repair()
    {
        UnityAnalytics.CustomEvent("Monetization:Repair:Start", new Dictionary<string, object>());
    }

    public static void FastRepair()
    {
        UnityAnalytics.CustomEvent("Monetization:Repair:Express", new Dictionary<string, object>());
    }

    // Gas
    public static void GasPurchase()
    {
        UnityAnalytics.CustomEvent("Monetization:Gas:Purchase", new Dictionary<string, object>());
    }

    // Slots
    public static void SlotPurchase()
    {
        UnityAnalytics.CustomEvent("Monetization:Slot:Purchase", new Dictionary<string, object>());
        // The slot count is cast to float before it is put in the payload.
        UnityAnalytics.CustomEvent("Monetization:Slot:Total", new Dictionary<string, object>{{ "slots", (float)Global.SlotsManager.GetUserSlots }});
    }

    // Delivery
    public static void FastDelivery()
    {
        UnityAnalytics.CustomEvent("Monetization:Delivery:Fast", new Dictionary<string, object>());
    }

    // Player:

    public static void OnNewLevelReached(int level)
    {
        UnityAnalytics.CustomEvent("Player:Level", new Dictionary<string, object>{{ "level", level }});
    }

    public static void OnInactivePlayerVisit()
    {
        UnityAnalytics.CustomEvent("Player:InactiveVisit", new Dictionary<string, object>{{ "playerLevel", Global.UserProfile.player.level }});
    }

    // Какая карточка активнется с функционалом
    public static void OnCardActivated(string cardName, float val)
    {
        UnityAnalytics.CustomEvent("Player:Cards:", new Dictionary<string, object>{{ "cardName", cardName }, { "val", val }});
    }

    public static void OnMemoryHackDetected()
    {
        UnityAnalytics.CustomEvent("Player:Cheats:MemoryHack", new Dictionary<string, object>());
    }

    public static void OnPhotoMake()
    {
        UnityAnalytics.CustomEvent("Player:Photo:", new Dictionary<string, object>{{ "activeCar", Global.UserProfile.activeCar }});
    }

    public static void OnTutorialStarted()
    {
        UnityAnalytics.CustomEvent("Player:Tutorial:Started", new Dictionary<string, object>());
    }

    public static void OnTutorialStepFinished(string step)
    {
        UnityAnalytics.CustomEvent("Player:Tutorial:", new Dictionary<string, object>{{ "step", step }});
    }

    public static void OnTutorialFinished()
    {
        UnityAnalytics.CustomEvent("Player:Tutorial:Finished", new Dictionary<string, object>());
    }

    public static void OnAddFriendsPressed()
    {
        UnityAnalytics.CustomEvent("Virality:AddFriends", new Dictionary<string, object>());
    }

    public static void OnBadPing()
    {
        UnityAnalytics.CustomEvent("Network:BadPingStart", new Dictionary<string, object>());
    }

    public static void OnGoodPing()
    {
        UnityAnalytics.CustomEvent("Network:GoodPingStart", new Dictionary<string, object>());
    }

    public static void OnPhotonTimeout()
    {
        UnityAnalytics.CustomEvent("Network:PhotonTimeout", new Dictionary<string, object>());
    }

    public static void SendPingInfo(float ping)
    {
        UnityAnalytics.CustomEvent("Network:Ping", new Dictionary<string, object>{{ "ping", ping }});
    }

    // Nitro Consumable
    public static void NitroPurchase(float amount)
    {
        UnityAnalytics.CustomEvent("Monetization:NitroConsumable:Purchase", new Dictionary<string, object>{{ "amount", amount }});
    }

    public static void NitroSpend()
    {
        UnityAnalytics.CustomEvent("Monetization:NitroConsumable:Spend", new Dictionary<string, object>());
    }

    // --------------------------------------

    private static void UpdateCarsInGarage()
    {
        float numCars = Global.UserProfile.cars.Count;
        UnityAnalytics.CustomEvent("Cars:NumCars", new Dictionary<string, object>{{ "numCars", numCars }});

        int sumClass = 0;
        foreach (S.Car c in Global.UserProfile.cars)
        {
            // Each model's class is converted to int so the classes can be summed.
            sumClass += (int)(CarModelUtility.GetCarClassByModel(c.model));
        }
        UnityAnalytics.CustomEvent("Cars:AverageClass", new Dictionary<string, object>{{ "average", sumClass / numCars }});
    }

    /// <summary>
    /// Shared by RaceFinished, which passes each result under the same event name with its own
    /// label.
    /// </summary>
    private static void RaceFinishedEvent(string info, float val)
    {
        UnityAnalytics.CustomEvent("RaceFinished", new Dictionary<string, object>{{ "info", info }, { "val", val }});
    }
}

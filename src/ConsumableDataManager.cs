/*
 * Tracks timed consumable parts on all the user's cars. Init registers each consumable element
 * with the base time-tracking manager, which uses IsElementTimePassed to decide expiry. For an
 * expired part, ProcessPart raises OnPartTimeExpired with its category, and ShowInfo opens a
 * localized OK popup naming the part and the car.
 */
using System.Collections.Generic;

using S;

public class ConsumableDataManager : TimeDependentPartsManager
{
    public System.Action<TuningCat> OnPartTimeExpired;

    public override void Init()
    {
        base.Init();

        List<Car> allCars = Global.Server.UserProfile.cars;
        foreach (Car car in allCars)
        {
            TuningElementData[] consumables = car.GetConsumableElements();

            foreach (TuningElementData el in consumables)
            {
                AddToList(car, el.category);
            }
        }
    }

    protected override void ProcessPart(Car curCar, TuningElementData element)
    {
        base.ProcessPart(curCar, element);
        if (OnPartTimeExpired != null)
        {
            OnPartTimeExpired(element.category);
        }
    }

    protected override void ShowInfo(KeyValuePair<Car, TuningElementData> element)
    {
        base.ShowInfo(element);
        Localization local = Localization.instance;

        string   carName = local.Get("UI_CAR_MODEL_" + element.Key.model);
        // The key uses the lower-cased category name, so a category ABC gives
        // UI_UPGRADE_abc_LABEL.
        string   partName = local.Get("UI_UPGRADE_" + element.Value.category.ToString().ToLower() + "_LABEL");

        string   consumedInfo = string.Format(local.Get("UI_INFO_ON_CONSUMED"), partName, carName);

        infoWindow = PopupScreenFactory.ShowOkScreen("UI_LABEL_ON_DELIVERED", consumedInfo, OnInfoWindowClosed);
    }

    protected override bool IsElementTimePassed(TuningElementData element)
    {
        // A zero timestamp counts as already expired.
        if (element.expendTimeStamp == 0)
        {
            return true;
        }

        System.DateTime expendTime = TimeUtils.ConvertFromUnixTimestamp(element.expendTimeStamp);
        // The Unix timestamp is compared with server time, not the device clock.
        return (expendTime < Global.Server.ServerTime);
    }
}

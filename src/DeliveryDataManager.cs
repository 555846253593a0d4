/*
 * Tracks tuning parts that are on their way to the player's cars, through overrides of a base
 * manager's time check, part processing and info hooks. Init loads the in-delivery elements of
 * every car in the profile into the per-car list. A finished part goes through ProcessPart, which
 * raises OnPartDelivered only for the active car, and through ShowInfo, which opens a localized
 * popup. The F2 debug key zeroes the first pending stamp of the active car, so IsElementTimePassed
 * reports it as passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using S;

public class DeliveryDataManager : TimeDependentPartsManager
{
	/// <summary>
	/// Receives the category of a delivered part, and is raised only when that part belongs to the
	/// active car.
	/// </summary>
	public System.Action<TuningCat> OnPartDelivered;

	public override void Init ()
	{
		base.Init ();
		List<Car> cars = Global.Server.UserProfile.cars;
		foreach (Car car in cars)
		{
			var elements = car.GetElementsInDeliver();
			foreach (var element in elements)
			{
				AddToList(car, element.category);
			}
        }

        // F2 calls DebugDeliver. OnDestroy removes this subscription after checking DebugInput for
        // null.
        Global.DebugInput.Subscribe(KeyCode.F2, DebugDeliver);
    }

    void OnDestroy()
    {
        if (Global.DebugInput != null)
        {
            Global.DebugInput.Unsubscribe(KeyCode.F2, DebugDeliver);
        }
    }

    public bool IsDeliveryListEmpty()
	{
		// Returns false at the first car whose list is non-empty. A car key with an empty list
		// does not count, and a dictionary with no cars gives true.
		foreach (KeyValuePair<Car, List<TuningElementData>> pair in elementsInList)
		{
			if (elementsInList[pair.Key].Count != 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// The garage car installs what is delivered, so only a part of the active car is reported.
	/// </summary>
	protected override void ProcessPart(Car curCar, TuningElementData element)
	{
		base.ProcessPart(curCar, element);
		if (curCar.model == Global.UserProfile.activeCar && OnPartDelivered != null)
		{
			OnPartDelivered(element.category);
		}
	}

	protected override void ShowInfo(KeyValuePair<Car, TuningElementData> element)
	{
		base.ShowInfo(element);
		Localization loc = Localization.instance;
		string carName = loc.Get("UI_CAR_MODEL_" + element.Key.model);
		string elementName = loc.Get("UI_UPGRADE_" + element.Value.category.ToString().ToLower() + "_LABEL");
		string elementOnCar = string.Format(loc.Get("UI_INFO_ON_DELIVERED"), elementName, element.Value.level.ToString(), carName);
		infoWindow = PopupScreenFactory.ShowOkScreen("UI_LABEL_ON_DELIVERED", elementOnCar, OnInfoWindowClosed);
	}
	
	protected override bool IsElementTimePassed (TuningElementData element)
	{
		// A zero stamp means the part is already delivered. DebugDeliver and the fast-delivery
		// button set it to zero to skip the wait.
		if(element.deliverTimeStamp == 0)
		{
			return true;
		}
		DateTime endTime = TimeUtils.ConvertFromUnixTimestamp(element.deliverTimeStamp);
		// The comparison is strict, so a stamp equal to the current server time is still pending.
		return  endTime < Global.Server.ServerTime;
	}

	void DebugDeliver()
	{
		Car car = Global.Server.GetActiveCar();
		// Does nothing when the active car has no pending list.
		if(!elementsInList.ContainsKey(car))
		{
			return;
		}
		List<TuningElementData> elements = elementsInList[car];
		if(elements.Count > 0)
		{
			TuningElementData element = elements[0];
			element.deliverTimeStamp = 0;
		}
	}
}

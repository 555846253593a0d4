/*
 * Holds the player's current car and its class, and raises OnChangeModel when a car is assigned or
 * UpdateCar is called. The class is looked up from the game settings entry for the car's model.
 * Save puts the current car back into the server profile's car list, matched by model, and asks
 * the server to save, but only in modes that allow saving.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using S;

public class CarData : MonoBehaviour {

    public System.Action OnChangeModel;

	S.Car car;
	S.CarClass carClass;

    public S.Car Car {
		get {
			return car;
		} 
		
		set {
			// The value must be non-null; its demo state is cleared and its class resolved before
			// listeners hear OnChangeModel, so they see both.
			car = value;
			car.ClearDemo();
			CarClass = GetCarClass();
            ActionsUtil.TryCall(OnChangeModel);
            DebugRepair();
        }
	}

    public void UpdateCar()
    {
        ActionsUtil.TryCall(OnChangeModel);
    }

    public S.CarClass CarClass
    {
        get
        {
            return carClass;
        }
        set
        {
            carClass = value;
        }
    }
	
    public void Save()
    {
        if (!RacingModeUtils.IsModeAllowSaving(Global.instance.mode))
        {
            return;
        }

		List<S.Car> cars = Global.Server.UserProfile.cars;
		// Only the first entry with the same model is replaced; with no match the list is
		// unchanged, yet the server save still runs.
		for (int i = 0; i < cars.Count; i++) {
            if (cars[i].model == car.model)
            {
				cars[i] = car;
				break;
			}
		}
        
		DebugRepair ();
		WriteSaveData();
		
		Global.Server.Save();
    }

    private void DebugRepair ()
	{
		List<Car> cars = Global.Server.UserProfile.cars;
		for (int i = 0; i < cars.Count; i++)
		{
		}
	}

	public static void CarDataLog (string msg)
	{
		if (Global.instance.isCarDataPartsDebug)
			RacingLog.Log (msg);
	}

    private S.CarClass GetCarClass()
    {
        // First throws InvalidOperationException when no settings entry has this model.
        return GameSettings.instance.CarParamsBase
                                          .Where(el => el.car == Car.model)
                                          .Select(el => el.carClass)
                                          .First();
	}

	private void WriteSaveData ()
	{
	}

	/// <summary>
	/// Writes a tab-indented header followed by one double-tabbed line per element, or a single "is
	/// empty" line for an empty list.
	/// </summary>
	private void ListToLog (List<S.DecalElementData> list, StreamWriter stream, string header)
	{
		if (list.Count > 0) {
			stream.WriteLine ("\t" + header + ": ");
			foreach (S.DecalElementData el in list) {
				stream.WriteLine ("\t\t" + ElementDataToString (el));
			}
		} else {
			stream.WriteLine ("\t" + header + " is empty");
		}
	}

	private void ListToLog (List<S.TuningElementData> list, StreamWriter stream, string header)
	{
		if (list.Count > 0) {
			stream.WriteLine ("\t" + header + ": ");
			foreach (S.TuningElementData el in list) {
				stream.WriteLine ("\t\t" + ElementDataToString (el));
			}
		} else {
			stream.WriteLine ("\t" + header + " is empty");
		}
	}

	private string ElementDataToString (S.TuningElementData el)
	{
		return el.category + " \t\t\tlevel " + el.level;
	}

	private string ElementDataToString (S.DecalElementData el)
	{
		return el.tuningData.category + " \t\tplace: " + el.decalData.placement;
	}
}

/*
 * Popup that lists every pending part delivery, built once in Start from the delivery manager's
 * per-car lists, with one prefab row per element. Each row is matched against its car's tuning
 * table to get the delivery duration. Rows leave through RemoveElement, and when the last one goes
 * the window closes itself through the OK-button path.
 */
using UnityEngine;
using System.Collections.Generic;
using S;

public class DeliveryListWindow : OkPopupGridWindow 
{
	public GameObject deliverListElementPrefab;
	/// <summary>
	/// Rows owned by this window. RemoveElement and OnDestroy destroy them from here.
	/// </summary>
	List<GameObject> deliveryElements = new List<GameObject>();
		
	protected override void Start()
	{
		base.Start();
		GenerateList();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		foreach(GameObject element in deliveryElements)
		{
			Destroy(element);
		}
		deliveryElements.Clear();
	}

	public void RemoveElement(GameObject go)
	{
		// Objects not in the list are logged and ignored, so a row removed twice is not destroyed
		// twice.
		if(!deliveryElements.Contains(go))
		{
			RacingLog.LogError("Can't find element in delivery list");
			return;
		}

		deliveryElements.Remove(go);
		Destroy(go);

		if(deliveryElements.Count == 0)
		{
			// An empty list closes the popup through the same handler as the OK button.
			OnPopupOkButtonClick(null);
		}
	}
	
	void GenerateList()
	{
		Dictionary<Car, List<TuningElementData>> elements = Global.DeliveryManager.ElementsInList;
		foreach (KeyValuePair<Car, List<TuningElementData>> pair in elements)
		{
			TuningEntityLevelsData[] tuningData = GameSettings.instance.GetCarTuningData(pair.Key.model);
		
			foreach(TuningElementData element in elements[pair.Key])
			{
				GameObject go = Instantiate(deliverListElementPrefab) as GameObject;
				Transform trans = go.transform;
				// Each row is parented under the grid with its local transform reset, so the grid
				// lays it out. The repositionNow flag at the end arranges all rows at once.
				trans.parent = grid.transform;
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
				
				// The row is added to the list even when ProcessElement finds no tuning entry.
				// That row keeps a null element, so its Update does nothing.
				ProcessElement(pair.Key, element, tuningData, go.GetComponent<DeliveryListElement>());
				deliveryElements.Add(go);
			}
		}
		grid.repositionNow = true;
	}
	
	void ProcessElement(Car car, TuningElementData element, TuningEntityLevelsData[] tuningData, DeliveryListElement visual)
	{
		foreach(TuningEntityLevelsData tuningElement in tuningData)
		{
			// The duration comes from the entry one level below the part's level. For example, a
			// level 3 part uses the timeToDeliver of the level 2 entry.
			if(tuningElement.partType == element.category &&
			   tuningElement.level == element.level - 1)
			{
				visual.Init(car, element, tuningElement.timeToDeliver, this);
				return;
			}
		}
		// With no match the row is left uninitialized, and only an error is logged.
		RacingLog.LogError("Can't find element " + element.category + " in " + 
		                   car.model + " TuningEntityLevelsData");
	}
}

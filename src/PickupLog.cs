/*
 * Shows a short stack of pickup labels. AddItem spawns a label under this object, pushes the
 * existing labels up by heightOffset and appends the new one to a first-in-first-out list. Once
 * the list grows past maxItems, the oldest label is told to die. Its OnDie event then removes it
 * from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupLog : MonoBehaviour 
{
	public GameObject pickupLabelPrefab;
	public int heightOffset = 30;
	public int maxItems = 3;
	List<PickupLogItem> items;// is used as "first in - first out" queue
	
	
	void Start()
	{
	}
	
	public void AddItem(PickupItem pickedItem)
	{
		if (pickupLabelPrefab.GetComponent<PickupLogItem>() == null) {
			RacingLog.LogError("pickupLabelPrefab doesn't have UILabel");
			return;
		}
		
		if (items == null) {
			items = new List<PickupLogItem>();
		}

		var pickup = (GameObject) Instantiate(pickupLabelPrefab);
		
		pickup.transform.parent =  transform; 
		
		pickup.transform.localPosition = Vector3.zero;
		pickup.transform.localRotation = Quaternion.identity;
		pickup.transform.localScale = Vector3.one;
		
		PickupLogItem item = pickup.GetComponent<PickupLogItem>();
		
		item.SetText(pickedItem.ToPickupLog());
		item.OnDie += RemoveItem;
		// Moving before adding keeps the new label at the origin. With an offset of 30, after
		// three adds the older two have moved up by 60 and 30.
		MoveItems();
		items.Add(item);
		
		CheckItems();
	}
	
	void MoveItems()
	{
		if (items.Count == 0) {
			return;
		}
		
		foreach(PickupLogItem item in items) {
			item.MoveUp(heightOffset);
		}
	}
	
	void CheckItems()
	{
		if (items.Count > maxItems) {
			PickupLogItem itemToDie = items[0];
			itemToDie.Die();
		}
	}

	void RemoveItem(PickupLogItem item)
	{
		items.Remove(item);
		item.OnDie -= RemoveItem;
	}
}

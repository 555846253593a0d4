// Stand-in for NGUI: the inventory example types (InvBaseItem, InvDatabase, InvGameItem, InvEquipment), which keep values only
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvDatabase : MonoBehaviour
{
	private static List<InvDatabase> mList = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get { return mList.FindAll(db => db != null).ToArray(); }
	}

	private void OnEnable()
	{
		mList.Add(this);
	}

	private void OnDisable()
	{
		mList.Remove(this);
	}

	// An item's ID is its index in the first database.
	public static InvBaseItem FindByID(int id)
	{
		InvDatabase[] dbs = InvDatabase.list;
		return (dbs.Length > 0 && id >= 0 && id < dbs[0].items.Count) ? dbs[0].items[id] : null;
	}
}

public class InvGameItem
{
	public enum Quality
	{
	}

	public readonly int baseItemID;
	public readonly InvBaseItem baseItem;
	public InvGameItem.Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.baseItemID = id;
		this.baseItem = bi;
	}
}

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	// Items have no slots here, so nothing is replaced and null is returned.
	public InvGameItem Equip(InvGameItem item)
	{
		this.equippedItems.Add(item);
		return null;
	}
}

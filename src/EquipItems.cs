using UnityEngine;

/// <summary>
/// Example script that adds one of the items found in the inventory database to the equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			// Adds equipment if it is missing, so every resolved item has a target.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The upper bound is exclusive, so quality is drawn from 0 to 11.
			int maxQuality = 12;

			for (int i = 0,imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(itemID);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(itemID, bi);
					item.quality = (InvGameItem.Quality) Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
			}
		}
		// Removes only this script, after one run, whether or not any items were equipped.
		Destroy(this);
	}
}

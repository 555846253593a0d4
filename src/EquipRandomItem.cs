using UnityEngine;

/// <summary>
/// Example script that adds a random item listed in the first inventory database to the equipment on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Draws only from the first database in the list.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int maxQuality = 12;

		// The upper bound is exclusive, so the index stays within items.
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];
		// The list index is used as the item ID.
		InvGameItem item = new InvGameItem(index, bi);
		item.quality = (InvGameItem.Quality) Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}

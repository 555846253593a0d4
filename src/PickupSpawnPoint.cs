using UnityEngine;

/// <summary>
/// A place on the track where pickups appear; its weight sets how often it is chosen.
/// </summary>
public class PickupSpawnPoint : MonoBehaviour
{
	public float weight = 1f;

	private PickupsManager manager;

	private PickupItem item;

	private int spawnCount;

	public void Init(PickupsManager manager)
	{
		this.manager = manager;
	}

	public float GetWeight()
	{
		return this.weight;
	}

	/// <summary>
	/// Items spawned here in this race.
	/// </summary>
	public int GetSpawnCount()
	{
		return this.spawnCount;
	}

	/// <summary>
	/// Free once its item has been picked up (destroyed).
	/// </summary>
	public bool IsFree()
	{
		return this.item == null;
	}

	public bool IsCanSpawn()
	{
		return this.IsFree();
	}

	/// <summary>
	/// Spawns the kind of item that chance (0..1) falls on in the manager's current item weights.
	/// Every player gets the same chance and keeps the same weights, so all spawn the same item.
	/// </summary>
	public bool TrySpawnItem(float chance)
	{
		if (!this.IsCanSpawn())
		{
			return false;
		}
		PickupDesc desc = this.ChooseItem(chance);
		if (desc == null)
		{
			return false;
		}
		GameObject itemObject = (GameObject)Object.Instantiate(desc.itemPrefab, base.transform.position, base.transform.rotation);
		this.item = itemObject.GetComponent<PickupItem>();
		this.item.Init(this.manager);
		this.spawnCount++;
		this.manager.OnItemSpawned(this.item);
		this.manager.DbgAddItem(desc.itemPrefab.name, base.name);
		return true;
	}

	/// <summary>
	/// Kinds whose weight has dropped to zero or below are never chosen; null when none is left.
	/// </summary>
	private PickupDesc ChooseItem(float chance)
	{
		float total = 0f;
		foreach (PickupDesc desc in this.manager.descriptors)
		{
			total += Mathf.Max(0f, this.manager.GetProportionValueByID(desc.type).Proportion);
		}
		float roll = chance * total;
		PickupDesc chosen = null;
		foreach (PickupDesc desc in this.manager.descriptors)
		{
			float proportion = this.manager.GetProportionValueByID(desc.type).Proportion;
			if (proportion <= 0f)
			{
				continue;
			}
			chosen = desc;
			if (roll < proportion)
			{
				break;
			}
			roll -= proportion;
		}
		return chosen;
	}
}

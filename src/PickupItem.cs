using UnityEngine;

/// <summary>
/// An item on the track that a car picks up by driving through it.
/// </summary>
public class PickupItem : MonoBehaviour
{
	private PickupsManager manager;

	private bool isPicked;

	public void Init(PickupsManager manager)
	{
		this.manager = manager;
	}

	/// <summary>
	/// The line the pickup log shows for this item.
	/// </summary>
	public virtual string ToPickupLog()
	{
		return base.name;
	}

	/// <summary>
	/// Every player sees the car drive through, so each one handles the pickup. The item goes once,
	/// to the first car; its spawn point is free again when it is gone.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		CarPickupProcess picker = other.GetComponent<CarPickupProcess>();
		if (this.isPicked || picker == null)
		{
			return;
		}
		this.isPicked = true;
		this.manager.OnItemPicked(this, picker.gameObject);
		Object.Destroy(base.gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Applies the pickups a car collects and counts the money they gave; the money is paid with the
/// race reward (ProcessBase adds it as collected money).
/// </summary>
public class CarPickupProcess : MonoBehaviour
{
	private float collectedMoney;

	public void OnItemPickup(PickupItem item)
	{
		MoneyPickup moneyPickup = item as MoneyPickup;
		if (moneyPickup != null)
		{
			this.collectedMoney += moneyPickup.moneyToAdd;
		}
		RacingLog.Log(base.name + " picked up " + item.ToPickupLog());
	}

	public int GetCollectedMoney()
	{
		return (int)this.collectedMoney;
	}
}

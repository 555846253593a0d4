/// <summary>
/// A pickup that gives money.
/// </summary>
public class MoneyPickup : PickupItem
{
	public float moneyToAdd;
}

/// <summary>
/// A pickup that gives money.
/// </summary>
public class MoneyPickup : PickupItem
{
	public float moneyToAdd;

	public override string ToPickupLog()
	{
		return "+" + (int)this.moneyToAdd;
	}
}

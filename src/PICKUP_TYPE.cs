/// <summary>
/// Pickup kinds numbered 0 to 2: two nitro amounts and money.
/// </summary>
public enum PICKUP_TYPE
{
	NITRO_MIN,
	NITRO_MAX,
	MONEY_MED
}

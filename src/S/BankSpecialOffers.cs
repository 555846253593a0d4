namespace S
{
	/// <summary>
	/// Bank offers. NULL and Null are the same value, "no offer": the bank clears an offer to Null
	/// and the offer card checks for NULL.
	/// </summary>
	public enum BankSpecialOffers
	{
		NULL = 0,
		Null = 0,
		Always = 1,
		GOLD_25 = 2,
		GOLD_50 = 3
	}
}

/// <summary>
/// A money pack sold in the bank: in-game or real currency, shown while its offer is active.
/// </summary>
public class BankArticle
{
	public int id;
	public MONEY_TYPE type;
	public S.BankSpecialOffers offer;
	public int Money;
	public string Name;
	public int PriceAmount;
	public string MoneyIconSprite;
	public uint MoneyIconColor;
	public string ProgressbarDescription;
	public string ProgressbarBonusDescription;
	public string ProgressbarBonusSprite;
	public float ProgressBarFrontValue;
	public float ProgressBarBackValue;
}

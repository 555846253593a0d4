/// <summary>
/// A nitro pack sold for real currency.
/// </summary>
public class NitroArticle
{
	public int amount;
	public string Name;
	public int PriceAmount;
	public string PriceCurrency;
	public string ProgressbarDescription;
	public string ProgressbarBonusDescription;
	public float ProgressBarFrontValue;
	public float ProgressBarBackValue;
}

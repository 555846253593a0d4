/// <summary>
/// A card prize that repairs the main-menu car by data.durability percent. It is valid when that
/// percent, as a fraction, is at most the damage, or for a 100 repair when damage is at least 0.2.
/// For example, durability 30 needs damage of at least 0.3.
/// </summary>
public class CardPrizeRepair : CardPrizeBase
{

	public CardPrizeRepair ()
	{

	}

	public override void Process ()
	{
		MainMenuManager.menuManagerInstance.car.GetComponent<CarDurabilityModel> ().RepairPercent (data.durability);
		GameStatistics.OnCardActivated ("Repair", 1f);
	}

	public override string GetText ()
	{
		return UIHelper.GetLocal ("UI_CARD_INFO_REPAIR");
	}

	public override string GetInfo ()
	{
		return data.durability.ToString ();
	}

	public override bool IsValid ()
	{
		float damage = MainMenuManager.menuManagerInstance.car.GetComponent<CarDurabilityModel> ().GetDamagePercent ();
		return ((data.durability / 100f) <= damage || (data.durability == 100 && damage >= 0.2f));
	}
}

/// <summary>
/// A card prize that adds data.nitroAmount to the player's nitro, and the same number is shown as
/// the card text.
/// </summary>
public class CardPrizeNitroConsumable : CardPrizeBase
{
	public CardPrizeNitroConsumable ()
	{

	}

	public override void Process ()
	{
		Global.UserProfile.player.nitroAmount += data.nitroAmount;
	}

	public override string GetInfo ()
	{
		return data.nitroAmount.ToString ();
	}

	public override string GetText ()
	{
		return string.Format (UIHelper.GetLocal ("UI_CARD_INFO_NITRO_CONSUMABLE"), GetInfo ());
	}
}

/*
 * A card prize that grants data.realPrize real money and records the activation in the statistics.
 */
using UnityEngine;

public class CardPrizeReal : CardPrizeBase
{
	public CardPrizeReal ()
	{
		
	}

	public override void Process ()
	{
		Global.MoneySystem.AddReal (data.realPrize);
		GameStatistics.OnCardActivated("Real", data.realPrize);
	}

	public override string GetInfo ()
	{
		return data.realPrize.ToString ();
	}

	public override string GetText ()
	{
		return string.Format (UIHelper.GetLocal ("UI_CARD_INFO_REAL"), data.realPrize);
	}
}

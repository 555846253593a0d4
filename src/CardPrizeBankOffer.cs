/*
 * A card prize that activates the bank special offer given by data.id, ending
 * minutesBankOfferActive minutes after the current server time. The card is valid only when no
 * offer is active.
 */
using System;

public class CardPrizeBankOffer : CardPrizeBase
{
	public CardPrizeBankOffer ()
	{

	}

	public override void Process ()
	{

		Global.UserProfile.player.activeBankOffer = (S.BankSpecialOffers) data.id;
		Global.UserProfile.player.bankSpecialOfferTimeStamp = GetBankOfferTimestamp ();
	}

	long GetBankOfferTimestamp ()
	{
		// The expiry is stored as a Unix timestamp.
		DateTime timeStamp = Global.Server.ServerTime + TimeSpan.FromMinutes (GameplaySettings.minutesBankOfferActive);
		return  TimeUtils.ConvertToUnixTimestamp (timeStamp);
	}

	public override string GetInfo ()
	{
		S.BankSpecialOffers offerType = (S.BankSpecialOffers) data.id;
		// Only GOLD_25 and GOLD_50 have a label; any other offer gives an empty string.
		switch (offerType) {
			case S.BankSpecialOffers.GOLD_25:
				return "25%";
			case S.BankSpecialOffers.GOLD_50:
				return "50%";
		}
		return string.Empty;
	}

	public override string GetText ()
	{
		return string.Format (UIHelper.GetLocal ("UI_CARD_INFO_BANK_OFFER"), GetInfo ());
	}

	public override bool IsValid ()
	{
		return Global.UserProfile.player.activeBankOffer == S.BankSpecialOffers.NULL;
	}

}

/*
 * Defines the default card prize, whose data is set through SetData, and the in-game money prizes.
 * The money prize amounts come from CalculatePrize, which subclasses override. Process, GetInfo
 * and GetText each call CalculatePrize again.
 */
using UnityEngine;

public class CardPrizeBase
{
	protected CardsData data;

	public CardPrizeBase()
	{
		
	}

	public void SetData(CardsData _data)
	{
		data = _data;
	}

	public virtual void Process ()
	{
		RacingLog.Log ("Base process");
	}

	public virtual string GetInfo()
	{
		return string.Empty;
	}

	public virtual string GetText()
	{
		return "no text";
	}

	public virtual bool IsValid ()
	{
		return true;
	}
}


public class CardPrizeIngameBase : CardPrizeBase
{
	public CardPrizeIngameBase ()
	{
		
	}

	protected virtual int CalculatePrize()
	{
		return 0;
	}

	public override void Process ()
	{
		// CalculatePrize runs twice here, once for the payment and once for the statistics.
		Global.MoneySystem.AddIngame (CalculatePrize ());
		GameStatistics.OnCardActivated ("Ingame", CalculatePrize ());
	}

	public override string GetInfo ()
	{
		return CalculatePrize ().ToString ();
	}

	public override string GetText ()
	{
		return string.Format (UIHelper.GetLocal ("UI_CARD_INFO_INGAME"), CalculatePrize ());
	}
}

public class CardPrizeIngameMp: CardPrizeIngameBase
{
	public CardPrizeIngameMp ()
	{

	}

    protected override int CalculatePrize()
    {
        // With no owned cars, the maximum stays 0 and the prize is 0.
        var maxRaceRewardMoneyMP = 0f;
        foreach (var car in Global.UserProfile.cars)
        {
            var raceReward = GameSettings.instance.GetCarClassData(car.model).raceRewardMoneyMP;
            if (raceReward > maxRaceRewardMoneyMP)
            {
                maxRaceRewardMoneyMP = raceReward;
            }
        }        

        // The prize is the first-place quick-race prize times the highest multiplayer race reward
        // among owned cars times ingameCoeff. For example, 1000 × 1.5 × 2 gives 3000, truncated to
        // an int.
        return (int)(GameSettings.instance.QuickRaceData[0].prizeFirst * maxRaceRewardMoneyMP * data.ingameCoeff);
	}
}

public class CardPrizeIngameAbs: CardPrizeIngameBase
{
	public CardPrizeIngameAbs ()
	{

	}

	protected override int CalculatePrize()
	{
		return data.ingamePrize;
	}
}

/*
 * Holds the card buttons, the chosen cards and the weighted prize pool, which is loaded in Start
 * for the type given by GetCardsType. Subclasses choose that type and the opening sequence.
 * ChoosePrize keeps drawing until IsValid passes, removing each exclusive prize it draws from the
 * pool. Discarded cards get random prizes with no validity check and no removal, so their prizes
 * can repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CardsManagerBase : MonoBehaviour
{
	
	protected List<ProportionValue<CardsData>> allPrizes;
	protected int numCardsCanOpen = 1;

	protected List<CardButton> cards = new List<CardButton>();
	protected List<CardButton> chosenCards = new List<CardButton>();

	public Action<string> OnCardStateChanged;

	public Action<CardButton> OnAllCardsOpened;
	public Action<CardButton> OnCardChoosed;

	public int NumCardsCanOpen {
		get {
			return numCardsCanOpen;
		}
		set {
			numCardsCanOpen = value;
		}
	}

	public int NumCardsRemain {
		get {
			return (numCardsCanOpen - chosenCards.Count);
		}
	}

	void Start ()
	{ 
		allPrizes = GameSettings.instance.GetCardsData(GetCardsType());	
	}

	public void AddCard(GameObject go)
	{
		CardButton cb = go.GetComponentInChildren<CardButton> ();
		if (cb == null) {
			RacingLog.LogError ("Can't find component CardButton in card " + go.name);
			return;
		}
		cb.Manager = this;
		cards.Add (cb);
	}

	public CardButton GetLastChosenCard()
	{
		int count = chosenCards.Count;
		if (count > 0) {
			return chosenCards [count - 1];
		}
		return null;
	}

	protected virtual void OpenDiscarded()
	{
		List<CardsData> discardedPrizes = ChooseDiscardedPrize ();
		foreach (CardButton item in cards) {
			if (item.State == CARD_STATE.DISCARDED) {
				// One prize is drawn per non-chosen card, and each discarded card takes the last
				// one remaining in the list.
				var idx = discardedPrizes.Count - 1;
				PrizeToCard (item, discardedPrizes [idx]);
				discardedPrizes.RemoveAt (idx);
				item.Open ();
			}
		}
	}

	protected void DiscardCards()
	{
		foreach (CardButton item in cards) {
			var isChosed = false;
			foreach (var chosedCard in chosenCards) {
				if (item == chosedCard) {
					isChosed = true;
				}
			}
			if (!isChosed) {
				item.SetState (CARD_STATE.DISCARDED);
			}
		}
	}

	protected CardsData ChoosePrize()
	{
		if (chosenCards.Count == 0) {
			RacingLog.LogError ("Trying to choose prize, when no cards chosed");
			return null;
		}
		CardsData res = null;
		// An exclusive prize is removed when drawn, even if it then fails IsValid, so it is not
		// drawn again.
		do { 
			res = ProportionValue.ChooseByRandom<CardsData> (allPrizes);
			RemovePrizeFromList (allPrizes, res);
		} while (!res.IsValid ());
		return res;
	}

	protected List<CardsData> ChooseDiscardedPrize()
	{
		var res = new List<CardsData> ();
		foreach (CardButton item in cards) {
			if (item.State != CARD_STATE.CHOOSED) {
				res.Add (ProportionValue.ChooseByRandom<CardsData> (allPrizes));
			}
		}
		return res;
	}

	protected void PrizeToCard(CardButton card, CardsData prize)
	{
		// iconColor is stored as a string and converted by ColorUtils.
		card.SetSprite (prize.iconName, ColorUtils.ColorFromUint (prize.iconColor));
		card.SetText (prize.GetInfo ());
	}

	protected virtual CARD_TYPE GetCardsType()
	{
		return CARD_TYPE.NULL;
	}


	private void RemovePrizeFromList(List<ProportionValue<CardsData>> list, CardsData toRemove)
	{
		// Non-exclusive prizes stay in the pool and can be drawn again.
		if (!toRemove.isExclusive)
			return;
		
		for (int i = 0 ; i < list.Count ; i++) {
			if (list[i].Value == toRemove) {
				list.RemoveAt (i);
				return;
			}
		}
	}

}

/*
 * Runs the daily card flow. Until numCardsCanOpen cards have been chosen, each choice calls
 * OpenChosed at once. The choice that reaches the limit discards and opens the remaining cards
 * instead, and OpenChosed follows two seconds later.
 */
using UnityEngine;


public class CardsManagerDaily : CardsManagerBase
{
	public CardsManagerDaily () : base()
	{
		
	}

	public override void ChooseCard (CardButton card)
	{
		base.ChooseCard (card);
		if (chosenCards.Count == numCardsCanOpen) {
			DiscardCards ();
			OpenDiscarded ();
		} else {
			OpenChosed ();
		}
	}

	protected override void OpenDiscarded ()
	{
		base.OpenDiscarded ();
		Invoke ("OpenChosed", 2.0f);
	}

	protected override CARD_TYPE GetCardsType()
	{
		return CARD_TYPE.DAILY;
	}
}

/*
 * Runs the level-up card flow. After a choice, the back button is hidden and the other cards are
 * discarded. The discarded cards open after openCardAwaitTime seconds, and OpenChosed runs two
 * seconds after that. Invoke calls by method name, so the strings must match the method names.
 */
using UnityEngine;


public class CardsManager : CardsManagerBase
{
	public CardsManager () : base()
	{

	}

	public override void ChooseCard (CardButton card)
	{
		base.ChooseCard (card);
		ScreensManager.instance.ToggleBackButton (false);
		DiscardCards ();
		Invoke ("OpenDiscarded", GameplaySettings.openCardAwaitTime);
	}

	protected override CARD_TYPE GetCardsType()
	{
		return CARD_TYPE.LEVEL_UP;
	}

	protected override void OpenDiscarded ()
	{
		base.OpenDiscarded ();
		Invoke ("OpenChosed", 2.0f);
	}
}

public partial class CardsManagerBase
{
	/// <summary>
	/// Marks the clicked card as chosen; subclasses decide when cards open.
	/// </summary>
	public virtual void ChooseCard(CardButton card)
	{
		card.SetState(CARD_STATE.CHOOSED);
		this.chosenCards.Add(card);
		if (this.OnCardChoosed != null)
		{
			this.OnCardChoosed(card);
		}
	}

	/// <summary>
	/// Draws the prize for the last chosen card, shows it, opens the card and grants the prize.
	/// Once no choice is left, every card is open.
	/// </summary>
	protected void OpenChosed()
	{
		CardButton card = this.GetLastChosenCard();
		CardsData prize = this.ChoosePrize();
		this.PrizeToCard(card, prize);
		card.Open();
		prize.Process();
		if (this.OnCardStateChanged != null)
		{
			this.OnCardStateChanged(prize.GetText());
		}
		if (this.NumCardsRemain == 0 && this.OnAllCardsOpened != null)
		{
			this.OnAllCardsOpened(card);
		}
	}
}

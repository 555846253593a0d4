/*
 * Daily bonus popup built on the cards window, where the current streak day decides how many cards
 * may be opened. Awake fills the day-to-cards table and the day and card labels. Init stores the
 * model, applies its current day and subscribes to card choices. Each choice refreshes the
 * remaining count and confirms the bonus on the model.
 */
using UnityEngine;
using S;
using System.Collections.Generic;

public class DailyBonusWindow : BaseCardsWindow
{
    public UISlider progressBar;
    public UILabel[] dayLabels;
    public UILabel[] cardLabels;
    public UILabel remainLabel;
    public Color activeLabelColor;

    private Dictionary<int, int> day2cards;
    private DailyBonusModel model;

    protected override void Awake()
    {
        base.Awake();

        // Days 1 and 2 allow one card, days 3 and 4 allow two, and day 5 allows three.
        day2cards = new Dictionary<int, int>()
        {
            { 1, 1 },
            { 2, 1 },
            { 3, 2 },
            { 4, 2 },
            { 5, 3 }
        };

        for (int i = 0; i < dayLabels.Length; i++)
        {
            dayLabels[i].text = string.Format(UIHelper.GetLocal("UI_LABEL_DAILY_BONUS_DAY"), i + 1);
        }

        for (int i = 0; i < cardLabels.Length; i++)
        {
            // The first card label uses the singular key and the rest use the plural key, each
            // formatted with its count i + 1.
            string localKey = i > 0 ? "UI_LABEL_DAILY_BONUS_CARDS" : "UI_LABEL_DAILY_BONUS_CARD";
            cardLabels[i].text = string.Format(UIHelper.GetLocal(localKey), i + 1);
        }
    }

    public void Init(DailyBonusModel mdl)
    {
        model = mdl;
        SetDay(model.CurrentDayInRow);
        cardsManager.OnCardChoosed += ConfirmDailyBonus;
    }

    protected override void OnDestroy()
    {
        if (cardsManager != null)
        {
            cardsManager.OnCardChoosed -= ConfirmDailyBonus;
        }
    }

    public void SetDay(int day)
    {
        // Example: with five day labels, day 4 gives a slider value of 3/4 = 0.75, colours days 1
        // to 4, colours two card labels and allows two cards; day 9 clamps to 5.
        day = Mathf.Clamp(day, 1, dayLabels.Length);
        progressBar.sliderValue = (float)(day - 1) / (float)(dayLabels.Length - 1);
        for (int i = 0; i < day; i++)
        {
            dayLabels[i].color = activeLabelColor;
        }

        int cards = day2cards[day];
        for (int i = 0; i < cards; i++)
        {
            cardLabels[i].color = activeLabelColor;
        }

        SetRemainCards(cards);

        // The manager's limit is set last, after the labels already show the same count.
        cardsManager.NumCardsCanOpen = cards;
    }

    public void SetRemainCards(int cards)
    {
        remainLabel.text = string.Format(UIHelper.GetLocal("UI_LABEL_DAILY_BONUS_CARDS_REMAIN"), cards);
    }

    void ConfirmDailyBonus(CardButton card)
    {
        SetRemainCards(cardsManager.NumCardsRemain);
        model.ConfirmBonusRetreive();
    }
}

/*
 * Shows an item's in-game and real prices against the player's money from Global.MoneySystem,
 * coloring each label with notEnoughMoneyColor when that currency falls short.
 */
using UnityEngine;

public class PricePanel : MonoBehaviour 
{
    public UILabel ingame;
    public UILabel real;

    public Color notEnoughMoneyColor = new Color(255, 0, 0);

    /// <summary>
    /// Each currency is judged on its own, so one label can be marked short while the other is
    /// white.
    /// </summary>
    public void SetPrice( Money price )
    {
        Money playerMoney = Global.MoneySystem.GetMoney();

        SetPriceLabel( price.Ingame, playerMoney.Ingame, ingame );
        SetPriceLabel( price.Real, playerMoney.Real, real );
    }

    void SetPriceLabel( int price, int money, UILabel label )
    {
        label.text = price.ToString();

        // Equivalent to money < price; an affordable price shows in the label's plain white.
        if( Mathf.Min( price, money ) < price )
        {
            label.color = notEnoughMoneyColor;
        }
        else
        {
            label.color = Color.white;
        }
    }
}

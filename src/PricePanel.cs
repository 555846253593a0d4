using UnityEngine;

public class PricePanel : MonoBehaviour 
{
    public UILabel ingame;
    public UILabel real;

    /// <summary>
    /// Color takes 0..1 components, so 255 clamps to full red.
    /// </summary>
    public Color notEnoughMoneyColor = new Color(255, 0, 0);

    public void SetPrice( Money price )
    {
        Money playerMoney = Global.MoneySystem.GetMoney();

        SetPriceLabel( price.Ingame, playerMoney.Ingame, ingame );
        SetPriceLabel( price.Real, playerMoney.Real, real );
    }

    void SetPriceLabel( int price, int money, UILabel label )
    {
        label.text = price.ToString();

        // Equivalent to money < price; the colour is never reset, so a label stays red after the
        // player can afford it.
        if( Mathf.Min( price, money ) < price )
        {
            label.color = notEnoughMoneyColor;
        }
    }
}

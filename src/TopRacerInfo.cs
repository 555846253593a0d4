/*
 * Fills one result row's text fields: localized car name, money and bonus, experience, time, best
 * lap, shortened racer name and position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Big script, which shows every window's graphical info such as translated car name, xp, rewards etc.
/// </summary>
public class TopRacerInfo:MonoBehaviour
{
    public Text carName;
    public Text moneyInfo;
    public Text moneyBonusInfo;
    public Text timeInfo;
    public Text bestLapInfo;
    public Text xpInfo;
    public Text xpBonusInfo;
    public Text nameInfo;
    public Text posInfo;
    public GameObject positionView;
    
    public void SetSimpleCup(int pos) {
    }
    
    public void SetCarModel(string carModel) {
        if(carName != null) {
            carName.text = Localization.instance.Get(carModel);
        }
    }
    
    /// <summary>
    /// Money 300 with bonus 50 shows 300 then a green + 50; zero money shows only the green bonus,
    /// and when both are zero the money text keeps its previous value.
    /// </summary>
    public void SetMoneyPrize(int money, int bonus, string bonusInfo)
    {
        if (money > 0)
        {
            moneyInfo.text = money.ToString();

            if (bonus > 0)
            {
                moneyInfo.text += "<color=\"#c8faa5\"> + " + bonus + "</color>";
            }
        }
        else if (bonus > 0)
        {
            moneyInfo.text = "<color=\"#c8faa5\">" + bonus  + "</color>";
        }

        moneyBonusInfo.text = bonusInfo;
    }
    
    public void SetXP(int amount, string bonusInfo) {
        xpInfo.text = amount.ToString();
        xpBonusInfo.text = bonusInfo;
    }
    
    public void SetTime(int pos, string time) {
        // The winner shows the time as given, while every other position gets a leading plus sign
        // as a gap.
        timeInfo.text = (pos == 1)? time : "+ " + time;
    }
    
    public void SetBestLap(int pos, string time) {
        bestLapInfo.text = time;
    }
    
    public void SetName(String name) {
        if(String.IsNullOrEmpty(name)) {
            Debug.Log ("name is null");
            return;
        }

        // Text before the first space is kept, so a two-word name shows only its first word; a
        // name without a space is shown whole, and null or empty leaves the field unchanged.
        int index = name.IndexOf(' ');   // index of the space between first and second name

        if(index == -1) {
            nameInfo.text = name;
        }
        else{
            nameInfo.text = (index < 0)? name.Substring(0, 11) : name.Substring(0, index);           // shortened to first name
        }
    }
    
    public void SetPos(int pos)
    {
        posInfo.text = pos.ToString();
    }
    
}

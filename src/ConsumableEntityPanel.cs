/*
 * Counts down the time left on a consumable part. The component stays disabled, so Update does not
 * run, until SetEntity gives it an element. Each frame it then formats the remaining time, and it
 * hides itself once the element stops consuming. Show re-enables updates only if an element was
 * set.
 */
using UnityEngine;

public class ConsumableEntityPanel : BaseBuyPanel
{
    public UILabel labelEntity;
    public UILabel labelInfo;

    private SellingTuningElement  activeElement;


    protected override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    public override void SetEntity(SellingTuningElement element, int stage)
    {
        activeElement = element;
        base.SetEntity(element, stage);

        labelEntity.text = activeElement.LocalizedName;
        
        enabled = true;
    }

    void Update()
    {
        if (activeElement != null && activeElement.IsConsumingNow())
        {
            System.TimeSpan remainTime = activeElement.GetTimeToConsumeRemain();
            // Over 24 hours shows days and leftover hours, so 30 hours gives 1 and 6. Over one
            // minute shows hours and minutes. Anything shorter shows minutes and seconds, so 45
            // seconds gives 0 and 45.
            if (remainTime.TotalHours > 24)
            {
                labelInfo.text = string.Format(UIHelper.GetLocal("UI_INFO_CONSUME_DAYS"), remainTime.Days, remainTime.Hours);
            }
            else if (remainTime.TotalMinutes > 1)
            {
                labelInfo.text = string.Format(UIHelper.GetLocal("UI_INFO_CONSUME_HOURS"), remainTime.Hours, remainTime.Minutes);
            }
            else
            {
                labelInfo.text = string.Format(UIHelper.GetLocal("UI_INFO_CONSUME_LESS_MINUTE"), remainTime.Minutes, remainTime.Seconds);
            }

        }
        else if (activeElement != null && !activeElement.IsConsumingNow())
        {
            Hide();
        }
    }

    public override void Hide()
    {
        base.Hide();
        enabled = false;
    }

    public override void Show()
    {
        base.Show();
        if (activeElement != null)
        {
            enabled = true;
        }
    }
}

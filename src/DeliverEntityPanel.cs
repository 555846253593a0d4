/*
 * Counts down the delivery time of a tuning part and offers a get-now button. The component is
 * disabled until SetEntity supplies an element. Update then refreshes the label each frame and
 * hides the panel when delivery ends. SetPartsButtonsID tags only the get-now button with the part
 * category.
 */
using UnityEngine;

public class DeliverEntityPanel : BaseBuyPanel
{
    public UILabel labelEntity;
    public UILabel labelInfo;
    public GameObject getNowButtonObj;
    
    private InstallButton getNowBtn;
    private SellingTuningElement activeElement;

    protected override void Awake()
    {
        base.Awake();
        getNowBtn = getNowButtonObj.GetComponentInChildren<InstallButton>();
        enabled = false;
    }

    public override void SetEntity(SellingTuningElement element, int stage)
    {
        activeElement = element;
        base.SetEntity(element, stage);

        labelEntity.text = Localization.instance.Get("UI_UPGRADE_" + element.GetPartType().ToString().ToLower() + "_LABEL");
        // The caption is a fixed "2" and is not read from the element.
        getNowBtn.SetCaption(2.ToString());
        
        enabled = true;
    }

    void Update()
    {
        if (activeElement != null && activeElement.IsInDeliver())
        {
            // Example: 1 day, 3 hours, 5 minutes and 9 seconds remaining formats as 27, 5 and 9.
            System.TimeSpan remainTime = activeElement.GetDeliverTimeRemain();
            // Whole hours, days included, then minutes and seconds.
            labelInfo.text = string.Format(Localization.instance.Get("UI_INFO_DELIVER"), (int)remainTime.TotalHours, remainTime.Minutes, remainTime.Seconds);
        }
        else if (activeElement != null && !activeElement.IsInDeliver())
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

    protected override void SetPartsButtonsID(S.TuningCat id)
    {
        getNowBtn.SetID(id);
    }
}

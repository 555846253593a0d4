/*
 * Side panel for the car's technical upgrades: the grid gets one button per available tech part,
 * and the progress panel shows tuning levels while the panel is open. During the tutorial, only
 * the first upgrade's button can be clicked or picked by default.
 */
using UnityEngine;

using S;

public class GarageGridManager : GeneratedSideSelectManager
{
    public override void OnShow()
    {
        base.OnShow();
        progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.TUNING_LEVEL);
    }

    public override void OnHide()
    {
        base.OnHide();
        progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.CURRENT);
    }

    protected override void SetupGrid()
    {
        base.SetupGrid();
        //Add grid items
        foreach (TechTuningElement item in car.GetTuningData().GetTechParts())
        {
            if (!item.isAvailable) continue;
            string name = item.GetPartType().ToString().ToLower();
            buttons.Add(gridGenerator.CreateTuningGridButton(name, "UI_UPGRADE_" + name + "_LABEL", true, garageItem, BaseButton.BUTTON_TYPE.TUNING, item.GetPartType()));
            // Records this manager and the new button's index for that part type; after the Add,
            // the new button is the last in the list.
            UpgradesNotifier.instance.StoreMenuAssociation(item.GetPartType(), this, buttons.Count - 1);
        }
        gridGenerator.InitButtons();
        SetupEventListener();
        UpdateButtonsRate();
    }

    public void OnStageSelected(int stage)
    {
    }

    protected override void SelectDefault()
    {
        // In the tutorial, the first-upgrade button is clicked regardless of
        // isSelectDefaultOnShow; otherwise this matches the base behaviour.
        if (Global.TutorialManager.IsTutorialActive())
        {
            foreach (GameObject btn in buttons)
            {
                if (btn.GetComponent<TuningGridButton>().GetID() == Global.TutorialManager.GetFirstUpgrade())
                {
                    btn.SendMessage ("OnClick");
                }
            }
        }
        else
        {
            if (isSelectDefaultOnShow)
            {
                if (buttons.Count > 0)
                {
                    buttons[0].SendMessage ("OnClick");
                }
            }
        }
    }

    protected override void OnGridButtonClicked(GameObject go)
    {
        // Clicks on any other button are dropped before selection changes.
        if (Global.TutorialManager.IsTutorialActive() && go.GetComponent<TuningGridButton>().GetID() != Global.TutorialManager.GetFirstUpgrade())
        {
            return;
        }

        base.OnGridButtonClicked(go);
    }
}

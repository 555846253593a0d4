/*
 * A body part occupies a body slot. Installing one level first forcibly uninstalls any other body
 * part in the same slot that is installed or shown as a demo, so the slot is left to this part.
 */
using System;

[Serializable]
public class BodyTuningElement : VisualTuningElement
{

    public BodySlotType bodyType;

    public BodyMaterialType material_1;

    public BodyMaterialType material_2;

    public string geometryName;

    public string textureName;

    public bool isUninstallable;

    public BodyTuningElement()
    {
    }

    public override void InstallLevel(int lvl)
    {
        BodyTuningElement[] bodyParts = this.tuningManager.GetBodyParts();
        foreach (BodyTuningElement bodyTuningElement in bodyParts)
        {
            if (bodyTuningElement != this && this.bodyType == bodyTuningElement.bodyType && (bodyTuningElement.IsInstalled() || bodyTuningElement.IsDemoInstalled()))
            {
                RacingLog.Log(bodyTuningElement.GetPartType() + " uninstalled force");
                bodyTuningElement.Uninstall();
            }
        }
        base.InstallLevel(lvl);
    }

    public override bool IsCanUninstall()
    {
        // Removal needs both the base rule and the per-part flag loaded from settings.
        return base.IsCanUninstall() && this.isUninstallable;
    }

    public bool IsSlotOccupiedByDemo()
    {
        // There is no self-check here, so this part's own demo also counts as occupying the slot.
        BodyTuningElement[] bodyParts = this.tuningManager.GetBodyParts();
        foreach (BodyTuningElement bodyTuningElement in bodyParts)
        {
            if (bodyTuningElement.IsDemoInstalled() && this.bodyType == bodyTuningElement.bodyType)
            {
                return true;
            }
        }
        return false;
    }
}

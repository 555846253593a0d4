/*
 * A paint part carries reflection and specular settings on top of its color. A car keeps a single
 * paint, because installing one level uninstalls every other installed or demo paint whatever its
 * category, and IsCanUninstall always reports false for paint.
 */
using System;
using UnityEngine;

[Serializable]
public class PaintTuningElement : VisualTuningElement
{

    public UnityEngine.Color reflColor;

    public UnityEngine.Color specColor;

    public float specPower;

    public float glossPower;

    public bool isLowReflect;

    public PaintTuningElement()
    {
    }

    public override bool IsCanUninstall()
    {
        return false;
    }

    public override void InstallLevel(int lvl)
    {
        PaintTuningElement[] paintParts = this.tuningManager.GetPaintParts();
        foreach (PaintTuningElement paintTuningElement in paintParts)
        {
            if (paintTuningElement != this && (paintTuningElement.IsInstalled() || paintTuningElement.IsDemoInstalled()))
            {
                RacingLog.Log(paintTuningElement.GetPartType() + " uninstalled force");
                paintTuningElement.Uninstall();
            }
        }
        base.InstallLevel(lvl);
    }

    public override string LocalizedName
    {
        get
        {
            // A single shared label key is used instead of the per-category key that the base
            // class builds.
            return Localization.instance.Get("UI_UPGRADE_paint_LABEL");
        }
    }
}

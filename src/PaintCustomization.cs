/*
 * Recolours the car body from its paint tuning parts. UpdateView walks the paint parts twice,
 * first the installed ones and then the demo-installed ones, so a demo paint written later
 * overrides the installed one. Each applied part writes colour, reflection, specular and gloss
 * values to the first shared material and picks one of four cubemaps by scene and reflectivity.
 */
using UnityEngine;

public class PaintCustomization : BaseVisualCustomization {
    public Renderer body;
    
    public JpegCubemapLoader garageCubemapGloss;
    public JpegCubemapLoader garageCubemapMat;
    public JpegCubemapLoader raceCubemapGloss;
    public JpegCubemapLoader raceCubemapMat;
    
    protected override void UpdateView() {
        base.UpdateView();
        
        if (constructor.isLoadBodyInProgress) return;
        
        foreach (var partTun in constructor.carTuningSetup.GetPaintParts()) {
            if (!partTun.IsInstalled()) continue;
            ChangeMaterialsColor(partTun.color, partTun.reflColor, partTun.specColor, partTun.glossPower, partTun.specPower, partTun.isLowReflect);
        }

        foreach (var partTun in constructor.carTuningSetup.GetPaintParts()) {
            if (!partTun.IsDemoInstalled()) continue;
            ChangeMaterialsColor(partTun.color, partTun.reflColor, partTun.specColor, partTun.glossPower, partTun.specPower, partTun.isLowReflect);
        }
    }

    private void ChangeMaterialsColor(Color mainColor, Color reflColor, Color specColor, float glossPower, float specPower, bool isLowReflect) {
        // These are shared materials, so the change reaches every renderer that uses the same
        // material.
        var mats = constructor.GetCurrentSharedMaterials();

        var bodyMat = mats[0];
        bodyMat.SetColor("_Color", mainColor);
        bodyMat.SetColor("_ReflectColor", reflColor);
        bodyMat.SetColor("_SpecColor", specColor);
        bodyMat.SetFloat("_Gloss", glossPower);
        bodyMat.SetFloat("_Specular", specPower);

        // The scene named menu_01 gets the garage cubemaps and every other scene gets the race
        // ones; isLowReflect selects the matte set in either case.
        if (Application.loadedLevelName == "menu_01") {
            if (isLowReflect) {
                bodyMat.SetTexture("_Cube", garageCubemapMat.CubeMap);
            } else {
                bodyMat.SetTexture("_Cube", garageCubemapGloss.CubeMap);
            }
        } else {
            if (isLowReflect) {
                bodyMat.SetTexture("_Cube", raceCubemapMat.CubeMap);
            } else {
                bodyMat.SetTexture("_Cube", raceCubemapGloss.CubeMap);
            }
        }
    }
}

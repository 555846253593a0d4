/*
 * A decal part is identified by its category together with its placement on the car. Its owned,
 * installed and demo levels live in the car's decal lists rather than the generic part lists.
 * Install, demo and uninstall calls update the car's decal records through CarExtensions. They
 * also push a DecalData, carrying a texture ID derived from the category, into the
 * DecalCustomization set by SetCustomization, which must be assigned before any of them.
 * installInfo records the last install state.
 */
using S;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DecalTuningElement : VisualTuningElement
{

    public S.DecalType place;

    private DecalCustomization customization;

    private DecalTuningElement.INSTALL_TYPE installInfo;

    private DecalData data = new DecalData();

    protected override long DeliverTimeStamp
    {
        // Reads the delivery time from this decal's owned entry, or 0 when it is not owned; the
        // setter expects that owned entry to exist.
        get
        {
            S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.ownedDecals);
            if (decalElementData != null)
            {
                return decalElementData.tuningData.deliverTimeStamp;
            }
            return 0L;
        }
        set
        {
            this.CheckMeInDecalsData(this.attachedToCar.ownedDecals).tuningData.deliverTimeStamp = value;
        }
    }

    public override void Init(CarData carData, CarTuningSetup tuningManager)
    {
        base.Init(carData, tuningManager);
        // The texture ID is the category's offset from the first category whose name contains
        // DECAL: if that name sits at index 10 and this category's value is 12, TextureID is 2.
        Array tuningCats = grgCar.EnumToArray(typeof(S.TuningCat));
        int textureID = 0;
        for (int i = 0; i < tuningCats.Length; i++)
        {
            if (tuningCats.GetValue(i).ToString().Contains("DECAL"))
            {
                textureID = i;
                break;
            }
        }
        this.data.TextureID = ((int)this.partType - textureID);
        this.data.place = this.place;
    }

    public override void Install()
    {
        // The owned level, not a requested one, is written to the car.
        ProcessDecalInstall();
        CarExtensions.InstallDecal(this.carData.Car, this, this.GetOwnedLevel());
        RacingLog.Log(this.partType + " install " + place);
    }

    public override void InstallLevel(int lvl)
    {
        // Levels above the owned one are refused with a log entry.
        if (lvl > this.GetOwnedLevel())
        {
            RacingLog.LogError(string.Concat(new object[]
            {
                "Trying to install ",
                lvl,
                " level, when ",
                this.GetOwnedLevel(),
                " achieved"
            }));
            return;
        }
        // Any demo is cleared first so the shown decal reflects the real install; level 0 then
        // clears the decal from its placement.
        this.UninstallDemo();
        CarExtensions.InstallDecal(this.carData.Car, this, lvl);
        if (lvl > 0)
        {
            this.ProcessDecalInstall();
        }
        else
        {
            this.ProcessDecalUninstall();
        }
    }

    public override void InstallDemo()
    {
        // Acts as a toggle: when this decal is already installed, the call only removes its demo.
        if (this.IsInstalled())
        {
            this.UninstallDemo();
            return;
        }
        // The demo goes to the grid's current placement, not the element's own, and previews the
        // next level above the installed one.
        this.data.place = this.GetCurrentDecalPlacement();
        this.customization.SetDecal(this.data, true);
        this.installInfo = DecalTuningElement.INSTALL_TYPE.DEMO;
        CarExtensions.DemoDecal(this.carData.Car, this, this.GetInstalledLevel() + 1);
    }

    public override void UninstallDemo()
    {
        this.ProcessDecalUninstall();
        CarExtensions.DemoDecal(this.carData.Car, this, 0);
        RacingLog.Log(this.partType + " uninstallDemo " + place);
    }

    public override void Uninstall()
    {
        this.ProcessDecalUninstall();
        CarExtensions.InstallDecal(this.carData.Car, this, 0);
        RacingLog.Log(this.partType + " uninstall " + place);
    }

    public override bool IsInstalled()
    {
        return this.CheckMeInDecalsData(this.attachedToCar.installedDecals) != null;
    }

    public override bool IsDemoInstalled()
    {
        return this.CheckMeInDecalsData(this.attachedToCar.demoDecals) != null;
    }

    public override int GetOwnedLevel()
    {
        S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.ownedDecals);
        if (decalElementData != null)
        {
            return decalElementData.tuningData.level;
        }
        return 0;
    }

    public override int GetInstalledLevel()
    {
        S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.installedDecals);
        if (decalElementData != null)
        {
            return decalElementData.tuningData.level;
        }
        return 0;
    }

    public override bool IsOwned()
    {
        return this.CheckMeInDecalsData(this.attachedToCar.ownedDecals) != null;
    }

    public override bool IsOwned(int ownLevel)
    {
        S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.ownedDecals);
        return decalElementData != null && decalElementData.tuningData.level >= ownLevel;
    }

    public override bool IsInstalled(int instLevel)
    {
        S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.installedDecals);
        // The installed check needs an exact level match, unlike IsOwned, which accepts any owned
        // level at or above the one asked for.
        return decalElementData != null && decalElementData.tuningData.level == instLevel;
    }

    protected override void IncreaseLevel()
    {
        int ownedLevel = this.GetOwnedLevel();
        // A purchase needs the owned level to be below both the global maximum and this part's
        // cap. Owned 2 with a cap of 3 buys level 3, while owned 3 logs an error instead.
        if (ownedLevel < grgCar.instance.MAX_UPGRADE_LEVEL)
        {
            S.DecalElementData decalElementData = this.CheckMeInDecalsData(this.attachedToCar.ownedDecals);
            int ownedDecalLevel = 0;
            if (decalElementData != null)
            {
                ownedDecalLevel = decalElementData.tuningData.level;
            }
            if (ownedLevel < this.GetMaxLevelRestriction())
            {
                CarExtensions.BuyDecal(this.carData.Car, this, ownedDecalLevel + 1);
                return;
            }
        }
        RacingLog.LogError(string.Concat(new object[]
        {
            "Trying to increase level ",
            this.partType,
            " more then restriction"
        }));
    }

    public void SetCustomization(DecalCustomization customization)
    {
        this.customization = customization;
    }

    public DecalData GetDecalData()
    {
        return this.data;
    }

    public bool IsPlacedOnCar()
    {
        return IsInstalled() || IsDemoInstalled();
    }

    private S.DecalType GetCurrentDecalPlacement()
    {
        return DecalGridManager.instance.GetCurrentDecalPlacement();
    }

    private bool CheckInstall(DecalTuningElement.INSTALL_TYPE type)
    {
        return this.installInfo == type;
    }

    private void InstallInfoDebug()
    {
    }

    private void ProcessDecalInstall()
    {
        // The stored place is reset to the element's own, which undoes a demo placement, and the
        // decal counts in stats again.
        this.data.place = this.place;
        this.customization.SetDecal(this.data, false);
        this.installInfo = DecalTuningElement.INSTALL_TYPE.INSTALLED;
        SetStatsCalculatedState(true);
    }

    private void ProcessDecalUninstall()
    {
        // A fresh DecalData is sent so that the element's own data, including its texture ID,
        // stays intact for later installs.
        this.installInfo = DecalTuningElement.INSTALL_TYPE.NONE;
        DecalData decalData = new DecalData();
        decalData.TextureID = 0;
        // TextureID 0 at the element's own placement clears what is shown there.
        decalData.place = this.place;
        this.customization.SetDecal(decalData, false);
    }

    private S.DecalElementData CheckMeInDecalsData(List<S.DecalElementData> storage)
    {
        foreach (S.DecalElementData current in storage)
        {
            // Category and placement must both match, so the same decal category at two places has
            // separate entries.
            if (current.tuningData.category == this.partType && current.decalData.placement == this.place)
            {
                return current;
            }
        }
        return null;
    }

    private enum INSTALL_TYPE
    {
        NONE,
        DEMO,
        INSTALLED
    }
}

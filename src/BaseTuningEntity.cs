/*
 * Holds the data and level queries shared by every tuning part of a car: its per-level price list,
 * category and level cap, plus references to the car's data, the owning CarTuningSetup and the car
 * taken from that data. Init must run first, because the level queries read the owned and
 * installed part lists on the attached car and find this part by matching its category.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseTuningEntity
{

    public List<global::Money> price;

    public global::S.TuningCat partType;

    protected CarData carData;

    protected CarTuningSetup tuningManager;

    protected global::S.Car attachedToCar;

    public int maxLevelRestriction = -1;

    public float riseInPriceCoeff = 1f;

    protected bool isCalculatedInStats = true;

    public BaseTuningEntity()
    {
    }

    /// <summary>
    /// Returns the first entry whose category equals this part's type, or null when none matches;
    /// later entries with the same category are ignored.
    /// </summary>
    protected global::S.TuningElementData CheckMeInCarData(List<global::S.TuningElementData> list)
    {
        foreach (global::S.TuningElementData current in list)
        {
            if (current.category == this.partType)
            {
                return current;
            }
        }
        return null;
    }

    public float GetProgress()
    {
        if (!this.isCalculatedInStats)
        {
            return 0f;
        }
        int installedLevel = this.GetInstalledLevel();
        int maxLevelRestriction = this.GetMaxLevelRestriction();
        // The cast forces float division: installed level 2 with a cap of 4 gives 0.5.
        return (float)installedLevel / maxLevelRestriction;
    }

    public global::S.TuningCat GetPartType()
    {
        return this.partType;
    }

    public global::S.CarModel GetCarModel()
    {
        return this.attachedToCar.model;
    }

    public string Name
    {
        get
        {
            return "UI_UPGRADE_" + this.GetPartType().ToString().ToLower() + "_LABEL";
        }
    }

    public virtual string LocalizedName
    {
        get
        {
            return Localization.instance.Get(Name);
        }
    }

    public string GetDescription(int stage)
    {
        return string.Format("UI_UPGRADE_{0}_{1}_DESC", this.partType.ToString().ToLower(), stage);
    }

    public global::Money GetPrice(int level)
    {
        // Levels are 1-based, so level 1 reads price[0]; level 0 or a level past the end of the
        // list returns null.
        int index = level - 1;
        if (index < this.price.Count && index >= 0)
        {
            return this.price[index];
        }
        return null;
    }

    public virtual int GetOwnedLevel()
    {
        global::S.TuningElementData tuningElementData = this.CheckMeInCarData(this.attachedToCar.ownedParts);
        if (tuningElementData != null)
        {
            return tuningElementData.level;
        }
        return 0;
    }

    public virtual int GetInstalledLevel()
    {
        global::S.TuningElementData tuningElementData = this.CheckMeInCarData(this.attachedToCar.installedParts);
        if (tuningElementData != null)
        {
            return tuningElementData.level;
        }
        return 0;
    }

    public int GetMaxLevelRestriction()
    {
        return this.maxLevelRestriction;
    }

    public bool IsFullyUpgraded()
    {
        // With the default cap of -1, any owned level counts as fully upgraded; CarTuningSetup's
        // loader replaces the cap.
        return this.GetMaxLevelRestriction() <= this.GetOwnedLevel();
    }

    public bool IsCalculatedInStats()
    {
        return this.isCalculatedInStats;
    }

    public void SetStatsCalculatedState(bool isCalculated)
    {
        this.isCalculatedInStats = isCalculated;
    }

    public virtual void Init(CarData carData, CarTuningSetup tuningManager)
    {
        this.carData = carData;
        this.tuningManager = tuningManager;
        // The car is cached here, so every later level query reads the lists of the car that
        // carData held at this moment.
        this.attachedToCar = carData.Car;
    }
}

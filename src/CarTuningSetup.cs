/*
 * Builds and serves the tuning parts of one car model. SetOwner links the owning object's
 * CarTuningManager and CarData. Init then loads tech, decal, body and paint parts from
 * GameSettings rows filtered by carModel and gives each its per-level prices, times, rewards and
 * stat multipliers. It initialises each part with the car data and this setup and appends it to
 * one combined list in that order. Lookups, demo handling and multiplier sums walk that combined
 * list. The typed lists back the per-kind array getters, which the elements themselves call, for
 * example when a body or paint part clears its rivals.
 */
using S;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarTuningSetup : MonoBehaviour
{
    public S.CarModel carModel;

    [HideInInspector]
    public GameObject owner;

    /// <summary>
    /// Set only by SetOwner; GetTuningElement reads it for decals, so SetOwner must come before
    /// decal lookups.
    /// </summary>
    private CarTuningManager tuningMng;


    private List<TechTuningElement> techTuningData;
    private List<DecalTuningElement> decalsTuningData;
    private List<BodyTuningElement> bodyTuningData;
    /// <summary>
    /// Only the paint list starts non-null, so the other array getters need Init to have run first.
    /// </summary>
    private List<PaintTuningElement> paintTuningData = new List<PaintTuningElement>();

    /// <summary>
    /// The combined list of every part, filled by InitTuningData in tech, decal, body, paint order;
    /// first-match lookups depend on that order.
    /// </summary>
    private List<SellingTuningElement> tuningData;

    private CarData carData;


    public void SetOwner(GameObject newOwner)
    {
        owner = newOwner;
        // Both components are fetched from the new owner, and this replaces any carData that Init
        // set earlier.
        tuningMng = owner.GetComponent<CarTuningManager>();
        carData = owner.GetComponent<CarData>();
    }

    public void Init(CarData newData)
    {
        carData = newData;
        // carModel must be set beforehand, since every loader filters settings rows by it.
        InitTuningData();
    }

    public List<SellingTuningElement> GetAllParts()
    {
        // The live list is returned, not a copy.
        return tuningData;
    }

    public List<SellingTuningElement> GetDemoParts()
    {
        // Builds a new list of the parts currently shown as demos, whether owned or not.
        List<SellingTuningElement> list = new List<SellingTuningElement>();
        foreach (SellingTuningElement tuningData in this.tuningData)
        {
            if (tuningData.IsDemoInstalled())
            {
                list.Add(tuningData);
            }
        }
        return list;
    }

    public SellingTuningElement GetTuningElement(TuningCat part)
    {
        // The first part of the category wins. Decals must also have a place equal to the
        // manager's current placement; a decal at another place is skipped and the search
        // continues. Null is returned when nothing fits.
        foreach (SellingTuningElement tuningData in this.tuningData)
        {
            if (tuningData.GetPartType() == part)
            {
                if (tuningData is DecalTuningElement)
                {
                    DecalTuningElement decalTuning = tuningData as DecalTuningElement;
                    if (decalTuning.place == tuningMng.GetCurrentDecalPlacement())
                    {
                        return decalTuning;
                    }
                }
                else
                {
                    return tuningData;
                }
            }
        }
        return null;
    }

    public TechTuningElement[] GetTechParts()
    {
        return techTuningData.ToArray();
    }

    public BodyTuningElement[] GetBodyParts()
    {
        return bodyTuningData.ToArray();
    }

    public DecalTuningElement[] GetDecalParts()
    {
        return decalsTuningData.ToArray();
    }

    public PaintTuningElement[] GetPaintParts()
    {
        return paintTuningData.ToArray();
    }

    public List<VisualTuningElement> GetVisualParts()
    {
        List<VisualTuningElement> list = new List<VisualTuningElement>();
        // Picks out the parts that are VisualTuningElement instances, in combined-list order.
        foreach (SellingTuningElement tuningData in this.tuningData)
        {
            VisualTuningElement visualTuningElement = tuningData as VisualTuningElement;
            if (visualTuningElement != null)
            {
                list.Add(visualTuningElement);
            }
        }
        return list;
    }

    public DecalTuningElement GetDecalByTextureID(int idx, DecalType place)
    {
        DecalTuningElement result = null;
        foreach (DecalTuningElement current in this.decalsTuningData)
        {
            DecalData decalData = current.GetDecalData();
            // Both the texture ID and the place must match, and the first hit ends the search.
            if (decalData.TextureID == idx && current.place == place)
            {
                result = current;
                break;
            }
        }
        // A TextureID of 0 stands for no decal, so a miss on it returns null without logging.
        if (result == null && idx != 0)
        {
            RacingLog.LogError("Can't find DecalTuningElement with TextureID " + idx);
        }
        return result;
    }

    public DecalTuningElement GetDecalByPlace(DecalType place)
    {
        DecalTuningElement result = null;
        foreach (DecalTuningElement current in this.decalsTuningData)
        {
            // Only a decal actually shown at the place, installed or as a demo, is returned; the
            // first such decal wins.
            if (current.place == place && current.IsPlacedOnCar())
            {
                result = current;
                break;
            }
        }
        return result;
    }

    public float GetProgress(TuningCat part)
    {
        float progress = 0f;
        // Bumper progress is reported as 0 without looking up the part.
        if (part == TuningCat.ET_BUMPER)
        {
            return progress;
        }
        SellingTuningElement tuningElement = GetTuningElement(part);
        // A missing part counts as 0. Float division inside GetProgress yields NaN when both the
        // installed level and the cap are 0; that case is logged but the NaN is still returned.
        progress = ((!(tuningElement == null)) ? tuningElement.GetProgress() : 0f);
        if (float.IsNaN(progress))
        {
            RacingLog.LogError("Progress is NaN");
        }
        return progress;
    }

    public bool IsDemoInstalled(TuningCat part)
    {
        // The category must resolve to a part, because the result of GetTuningElement is used
        // without a null check; the same holds for IsPartOwned and InstallDemo.
        return GetTuningElement(part).IsDemoInstalled();
    }

    public bool IsPartOwned(TuningCat part)
    {
        return GetTuningElement(part).IsOwned();
    }

    public void InstallDemo(TuningCat part)
    {
        GetTuningElement(part).InstallDemo();
    }

    public void ResetDemo()
    {
        // Only demo parts the player does not own are rolled back by this loop; owned parts shown
        // as demos are not touched before the car's demo data is cleared and the car is refreshed.
        foreach (SellingTuningElement current in this.tuningData)
        {
            if (current.IsDemoInstalled() && !current.IsOwned())
            {
                current.UninstallDemo();
            }
        }
        carData.Car.ClearDemo();
        carData.UpdateCar();
    }

    public void SetInstalledParts(List<TuningElementData> partsToInstall)
    {
    }

    public void SetInstalledDecals(List<DecalElementData> decalsToInstall)
    {
    }

    public void SetOwnedParts(List<TuningElementData> ownedParts)
    {
        foreach (SellingTuningElement element in this.tuningData)
        {
            foreach (TuningElementData ownedPart in ownedParts)
            {
                if (ownedPart.category == element.GetPartType())
                {
                    CarData.CarDataLog(string.Concat(new object[]
                    {
                        "Init own status ",
                        element.GetPartType(),
                        " owned ",
                        element.GetOwnedLevel()
                    }));
                }
            }
        }
    }

    public List<CarParams> GetInstalledPartsMultipliers()
    {
        return this.GetAllMultipliers(true);
    }

    public List<CarParams> GetAllPartsMultipliers()
    {
        return this.GetAllMultipliers(false);
    }

    /// <summary>
    /// Decals are initialised again with the customization; InitTuningData has already listed them.
    /// </summary>
    public void SetDecals(DecalCustomization decals)
    {
        // Each decal needs SetCustomization before any install or demo call, because those calls
        // write into the customization object.
        foreach (DecalTuningElement current in this.decalsTuningData)
        {
            current.Init(carData, this);
            current.SetCustomization(decals);
        }
    }

    #region Data Loading

    private void InitTuningData()
    {
        // The combined list is rebuilt from scratch, so calling Init again replaces every
        // previously created element.
        tuningData = new List<SellingTuningElement>();
        LoadTechTuningElements();
        // Each part is initialised with the car data and this setup before it is added, so it can
        // reach the car and its sibling parts.
        foreach (TechTuningElement techElement in techTuningData)
        {
            techElement.Init(carData, this);
            tuningData.Add(techElement);
        }
        LoadDecalTuningElements();
        foreach (DecalTuningElement decalElement in decalsTuningData)
        {
            decalElement.Init(carData, this);
            tuningData.Add(decalElement);
        }
        LoadBodyTuningElements();
        foreach (BodyTuningElement bodyElement in bodyTuningData)
        {
            bodyElement.Init(carData, this);
            tuningData.Add(bodyElement);
        }
        LoadPaintTuningElements();
        foreach (PaintTuningElement paintElement in paintTuningData)
        {
            paintElement.Init(carData, this);
            tuningData.Add(paintElement);
        }
    }

    private CarParams GetMultiplier(CAR_PARAMETERS param, bool isInstalledOnly)
    {
        CarParams carParams = new CarParams();
        carParams.SetParameter(param);
        // Sums one parameter across the parts. With isInstalledOnly, uninstalled parts are skipped
        // and installed ones contribute their current multipliers. Otherwise every part
        // contributes its multipliers at its level cap.
        using (List<SellingTuningElement>.Enumerator enumerator = tuningData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                SellingTuningElement current = enumerator.Current;
                if (!(isInstalledOnly && !current.IsInstalled()))
                {
                    CarParams[] multipliers = (!isInstalledOnly) ? current.GetParamsMultiplier(current.GetMaxLevelRestriction()) : current.GetCurrentParamsMultiplier();
                    if (multipliers == null)
                    {
                        // If any part yields no multiplier array, the whole result for this
                        // parameter is null rather than a partial sum.
                        return null;
                    }
                    foreach (CarParams multiplier in multipliers)
                    {
                        if (multiplier.GetParameter() == param)
                        {
                            // Matching entries are accumulated through AddValue; entries for other
                            // parameters are ignored.
                            carParams.AddValue(multiplier.GetValue());
                        }
                    }
                }
            }
        }
        return carParams;
    }

    private List<CarParams> GetAllMultipliers(bool isInstalledOnly)
    {
        List<CarParams> list = new List<CarParams>();
        Array parameters = grgCar.EnumToArray(typeof(CAR_PARAMETERS));
        // Produces one entry per CAR_PARAMETERS value, in enum order; an entry is null when
        // GetMultiplier gave up.
        foreach (CAR_PARAMETERS param in parameters)
        {
            list.Add(GetMultiplier(param, isInstalledOnly));
        }
        return list;
    }

    private void LoadTechTuningElements()
    {
        techTuningData = new List<TechTuningElement>();
        IEnumerable<TechTuningElementData> carRows = GameSettings.instance.TechTuningElementData.Where((TechTuningElementData el) => { return el.car == carModel; });
        foreach (TechTuningElementData current in carRows)
        {
            TechTuningElement techTuningElement = new TechTuningElement();
            techTuningElement.partType = current.partType;
            techTuningElement.timeToExpend = current.timeToExpend;
            // Only the BREAKING_CONTROLLER category is marked as a brake; every other tech part
            // gets the default category.
            techTuningElement.elementCategory = ((techTuningElement.partType != TuningCat.BREAKING_CONTROLLER) ? ELEMENT_TYPE.DEFAULT : ELEMENT_TYPE.BRAKE);
            AddLevelDependentParams(techTuningElement);
            techTuningData.Add(techTuningElement);
        }
    }

    private void LoadDecalTuningElements()
    {
        decalsTuningData = new List<DecalTuningElement>();
        IEnumerable<DecalTuningElementData> carRows = from el in GameSettings.instance.DecalTuningElementData
                                                         where el.car == carModel
                                                         select el;
        foreach (DecalTuningElementData current in carRows)
        {
            DecalTuningElement decalTuningElement = new DecalTuningElement();
            decalTuningElement.partType = current.partType;
            decalTuningElement.riseInPriceCoeff = current.riseInPriceCoeff;
            // Colors are stored in settings as packed unsigned integers and converted here.
            decalTuningElement.color = ColorUtils.ColorFromUint(current.color);
            decalTuningElement.place = current.place;
            decalTuningElement.elementCategory = ELEMENT_TYPE.DECALS;
            AddLevelDependentParams(decalTuningElement);
            decalsTuningData.Add(decalTuningElement);
        }
    }

    private void LoadBodyTuningElements()
    {
        bodyTuningData = new List<BodyTuningElement>();
        IEnumerable<BodyTuningElementData> carRows = from el in GameSettings.instance.BodyTuningElementData
                                                        where el.car == carModel
                                                        select el;
        foreach (BodyTuningElementData current in carRows)
        {
            BodyTuningElement bodyTuningElement = new BodyTuningElement();
            bodyTuningElement.partType = current.partType;
            bodyTuningElement.riseInPriceCoeff = current.riseInPriceCoeff;
            bodyTuningElement.color = ColorUtils.ColorFromUint(current.color);
            bodyTuningElement.bodyType = current.bodyType;
            bodyTuningElement.geometryName = current.geometryName;
            bodyTuningElement.textureName = current.textureName;
            bodyTuningElement.material_1 = current.material_1;
            bodyTuningElement.material_2 = current.material_2;
            // The settings flag feeds IsCanUninstall for this body part.
            bodyTuningElement.isUninstallable = current.isCanUninstall;
            bodyTuningElement.elementCategory = ELEMENT_TYPE.VISUAL;
            AddLevelDependentParams(bodyTuningElement);
            bodyTuningData.Add(bodyTuningElement);
        }
    }

    private void LoadPaintTuningElements()
    {
        paintTuningData = new List<PaintTuningElement>();
        IEnumerable<PaintTuningElementData> carRows = from el in GameSettings.instance.PaintTuningElementData
                                                         where el.car == carModel
                                                         select el;
        foreach (PaintTuningElementData current in carRows)
        {
            PaintTuningElement paintTuningElement = new PaintTuningElement();
            paintTuningElement.partType = current.partType;
            paintTuningElement.riseInPriceCoeff = current.riseInPriceCoeff;
            paintTuningElement.color = ColorUtils.ColorFromUint(current.mainColor);
            paintTuningElement.reflColor = ColorUtils.ColorFromUint(current.reflColor);
            paintTuningElement.specColor = ColorUtils.ColorFromUint(current.specColor);
            paintTuningElement.specPower = current.specPower;
            paintTuningElement.glossPower = current.glossPower;
            paintTuningElement.isLowReflect = current.isLowReflect;
            // Alpha is forced to 1 after conversion, so paint colors are opaque whatever the
            // stored value holds.
            paintTuningElement.color.a = 1f;
            paintTuningElement.reflColor.a = 1f;
            paintTuningElement.specColor.a = 1f;
            paintTuningElement.elementCategory = ELEMENT_TYPE.PAINT;
            AddLevelDependentParams(paintTuningElement);
            paintTuningData.Add(paintTuningElement);
        }
    }

    private void AddLevelDependentParams(SellingTuningElement el)
    {
        // Rows are taken in settings order for this part type and car. Each row becomes the next
        // level, numbered from 1 regardless of the row's own level field.
        IEnumerable<TuningEntityLevelsData> levelRows = from tuningEntityLevelsData in GameSettings.instance.TuningEntityLevelsData
                                                         where tuningEntityLevelsData.partType == el.partType &&
                                                         tuningEntityLevelsData.car == carModel
                                                         select tuningEntityLevelsData;
        el.parameters = new List<TuningElementMultipliers>();
        el.price = new List<Money>();
        el.timeToDeliver = new List<int>();
        el.xpIncome = new List<int>();
        int level = 0;
        int highestLevel = 0;
        foreach (TuningEntityLevelsData current in levelRows)
        {
            level++;
            TuningElementMultipliers tuningElementMultipliers = new TuningElementMultipliers();
            tuningElementMultipliers.level = level;
            // Seven per-level stat values from the row become this level's multiplier list.
            tuningElementMultipliers.parameters = CarParams.GetParamsList(current.speed, current.acceleration, current.handling, current.visual, current.durabilityBonus, current.frontSidewaysStiffness, current.backSidewaysStiffness);
            el.parameters.Add(tuningElementMultipliers);
            Money money = new Money();
            money.Real = current.priceReal;
            money.Ingame = current.priceIngame;
            el.price.Add(money);
            el.timeToDeliver.Add(current.timeToDeliver);
            el.xpIncome.Add(current.xpIncome);
            // Availability is overwritten for each row, so the last row's flag wins.
            el.isAvailable = current.isAvailable;
            if (highestLevel < current.level)
            {
                highestLevel = current.level;
            }
        }
        // The cap is the highest row level plus one, so rows with levels 0, 1 and 2 give a cap of
        // 3. With no rows the cap is 1 and every per-level list stays empty.
        el.maxLevelRestriction = highestLevel + 1;
    }

    #endregion
}

/*
 * Computes, for each car, the parameter ceiling reached with all tech tuning installed, and across
 * all cars the highest ceiling and lowest base value of each parameter. Start builds one Data
 * entry per GameSettings.CarParamsBase entry. Each Data reads its car's body and paint slot
 * layout, then adds the stats of every tuning level whose part category belongs to no slot.
 * SetBestAndWorstParameters then folds all entries into MaxParameters and MinParameters. Both
 * lists and GetTuningParametersByModel depend on Start having run.
 */
using System.Collections.Generic;
using System.Linq;
using S;
using UnityEngine;

public class CarParametersStorage : MonoBehaviour {
    public List<CarParams> MaxParameters {
        get {
            return maxParameters;
        }
    }

    public List<CarParams> MinParameters {
        get {
            return minParameters;
        }
    }

    void Start() {
        allCarsParameters = new List<Data>();

        foreach (var parInfo in GameSettings.instance.CarParamsBase) {
            allCarsParameters.Add(new Data(parInfo ));
        }

        SetBestAndWorstParameters();
    }

    /// <summary>
    /// Returns the tuning headroom of the first entry for this model, as a new list of max minus
    /// base per parameter, or null when no entry has this model.
    /// </summary>
    public List<CarParams> GetTuningParametersByModel(S.CarModel mdl) {
        foreach (var data in allCarsParameters) {
            if (data.CarModel == mdl) {
                return data.AllTuningParameters;
            }
        }

        return null;
    }

    private void SetBestAndWorstParameters() {
        maxParameters = CarParams.GetEmptyParamsList();
        // Each minimum starts at 10000 and can only fall. With base speeds 80 and 120 the minimum
        // speed ends at 80. A parameter whose base values all exceed 10000 stays at 10000.
        minParameters = CarParams.GetParamsList(10000, 10000, 10000, 10000, 10000, 10000, 10000);

        // Maxima come from each car's tuned ceiling, minima from its untuned base values.
        foreach (Data data in allCarsParameters) {
            //max car params
            foreach (var par in data.MaxParameters) {
                TrySetMaxParameter(par, data.CarModel);
            }
            foreach (var par in data.BaseParameters) {
                TrySetMinParameter(par, data.CarModel);
            }
        }
    }

    private void TrySetMaxParameter(CarParams par, S.CarModel dbgMdl) {
        foreach (var curParam in maxParameters) {
            // Matching is by parameter kind, and every entry of that kind in the list is raised to
            // the larger value.
            if (curParam.GetParameter() == par.GetParameter() &&
                curParam.GetValue() < par.GetValue()) {
                curParam.SetValue(par.GetValue());
            }
        }
    }

    private void TrySetMinParameter(CarParams par, S.CarModel dbgMdl) {
        foreach (var curParam in minParameters) {
            if (curParam.GetParameter() == par.GetParameter() &&
                curParam.GetValue() > par.GetValue()) {
                curParam.SetValue(par.GetValue());
            }
        }
    }

    /// <summary>
    /// Per-car record holding the base parameters from GameSettings, the maximum parameters after
    /// all tech tuning, and the slot map that tells body parts from tech parts.
    /// </summary>
    private class Data {
        public S.CarModel CarModel {
            get {
                return mdl;
            }
        }

        public List<CarParams> MaxParameters {
            get {
                return maxParameters;
            }
        }

        public List<CarParams> AllTuningParameters {
            get {
                List<CarParams> outPars = new List<CarParams>();

                // Pairs each max entry with the base entries of the same kind. Example: base speed
                // 50 and max speed 75 give a speed entry of 25. A new list is built on every read.
                foreach (var max in maxParameters) {
                    foreach (var baseCar in baseParameters) {
                        if (max.GetParameter() == baseCar.GetParameter()) {
                            outPars.Add(new CarParams(max.GetParameter(), max.GetValue() - baseCar.GetValue()));
                        }
                    }
                }

                return outPars;
            }
        }

        public List<CarParams> BaseParameters {
            get {
                return baseParameters;
            }
        }

        private S.CarModel mdl;
        private List<CarParams> maxParameters;
        private List<CarParams> baseParameters;
        private Dictionary<BodySlotType, List<S.TuningCat>> slotInfo;

        private Data() { }

        /// <summary>
        /// Order matters: SetSlotsInfo must fill slotInfo before AddTuningParams uses it to
        /// classify each part. Both lists start from the same base values, and only maxParameters
        /// is raised afterwards.
        /// </summary>
        public Data(CarParamsBase info) {
            mdl = info.car;
            baseParameters = CarParams.GetParamsList(info.speed, info.acceleration, info.handling, info.visual, info.durabilityBonus, info.frontSidewaysStiffness, info.backSidewaysStiffness);
            maxParameters = CarParams.GetParamsList(info.speed, info.acceleration, info.handling, info.visual, info.durabilityBonus, info.frontSidewaysStiffness, info.backSidewaysStiffness);

            SetSlotsInfo();
            AddTuningParams();
        }

        private void SetSlotsInfo() {

            // slotInfo maps each body slot to the part categories it accepts, and every paint part
            // goes under BodySlotType.PAINT. A category listed twice for a slot is added twice.
            slotInfo = new Dictionary<BodySlotType, List<S.TuningCat>>();

            BodyTuningElementData[] bodyData = GameSettings.instance.GetCarBodyTuningData(mdl);


            foreach (BodyTuningElementData elementData in bodyData) {
                if (!slotInfo.ContainsKey(elementData.bodyType)) {
                    slotInfo[elementData.bodyType] = new List<S.TuningCat>();
                }

                slotInfo[elementData.bodyType].Add(elementData.partType);
            }


            PaintTuningElementData[] paintData = GameSettings.instance.GetCarPaintData(mdl);

            foreach (PaintTuningElementData elementData in paintData) {
                if (!slotInfo.ContainsKey(BodySlotType.PAINT)) {
                    slotInfo[BodySlotType.PAINT] = new List<S.TuningCat>();
                }

                slotInfo[BodySlotType.PAINT].Add(elementData.partType);
            }
        }

        private void AddTuningParams() {
            // Only level entries for this car are used.
            IEnumerable<TuningEntityLevelsData> levelInfo = GameSettings.instance.TuningEntityLevelsData.
                                                    Where(data => data.car == mdl);


            Dictionary<BodySlotType, float> bodyStyles = new Dictionary<BodySlotType, float>();

            foreach (TuningEntityLevelsData data in levelInfo) {

                BodySlotType slotType = GetBodySlotType(data);

                // A part category found in no slot counts as a tech part whose stats raise the
                // maximum. Slot parts only record the highest visual value seen per slot.
                if (slotType == BodySlotType.NULL) {
                    //add to max parameters
                    AddTechParameter(data);

                } else {
                    if (!bodyStyles.ContainsKey(slotType) || bodyStyles[slotType] < data.visual) {
                        bodyStyles[slotType] = data.visual;
                    }
                }
            }


            // The visual maximum is fixed at 100 for every car, overriding whatever the tech parts
            // added to it.
            foreach (CarParams par in maxParameters) {
                if (par.GetParameter() == CAR_PARAMETERS.VISUAL) {
                    par.SetValue(100);
                }

            }
        }

        private BodySlotType GetBodySlotType(TuningEntityLevelsData data) {
            // Returns the first slot whose list holds the category. Dictionary order is
            // unspecified, so a category present in two slots may map to either. NULL means the
            // category is in no slot.
            foreach (KeyValuePair<BodySlotType, List<S.TuningCat>> slotPair in slotInfo) {
                foreach (S.TuningCat tuningType in slotPair.Value) {
                    if (tuningType == data.partType) {
                        return slotPair.Key;
                    }
                }
            }

            return BodySlotType.NULL;
        }

        private void AddTechParameter(TuningEntityLevelsData data) {
            // Each level's stats are added to the running value, so tech parts accumulate: base
            // speed 50 with speed levels 10 and 15 gives a max of 75.
            foreach (CarParams maxPar in maxParameters) {
                float curVal = maxPar.GetValue();

                switch (maxPar.parameter) {
                    case CAR_PARAMETERS.SPEED:
                        maxPar.SetValue(curVal + data.speed);
                        break;
                    case CAR_PARAMETERS.ACCELERATION:
                        maxPar.SetValue(curVal + data.acceleration);
                        break;
                    case CAR_PARAMETERS.HANDLING:
                        maxPar.SetValue(curVal + data.handling);
                        break;
                    case CAR_PARAMETERS.VISUAL:
                        // A tech part that raises visual is logged as an error but still added.
                        // AddTuningParams later sets visual to 100 anyway.
                        if (data.visual > 0) {
                            RacingLog.LogError(data.partType + " for " + data.car + " increasing visual!");
                        }
                        maxPar.SetValue(curVal + data.visual);
                        break;
                    case CAR_PARAMETERS.DURABILITY_BONUS:
                        maxPar.SetValue(curVal + data.durabilityBonus);
                        break;
                    case CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS:
                        maxPar.SetValue(curVal + data.frontSidewaysStiffness);
                        break;
                    case CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS:
                        maxPar.SetValue(curVal + data.backSidewaysStiffness);
                        break;
                }
            }
        }
    }

    private List<Data> allCarsParameters;
    private List<CarParams> maxParameters;
    private List<CarParams> minParameters;
}

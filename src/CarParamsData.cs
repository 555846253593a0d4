/*
 * Serializable per-car parameter set holding three index-aligned lists: base values from
 * GameSettings, tuning additions and maximums. Init must run after carModel is set, since it looks
 * up the base values by that model. SetTuning later swaps in new tuning. The getters combine the
 * lists by position, so all three need the same parameter order.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;

//class for storing info about car parameters
//parameters could be tuned, only car depends
[Serializable]
public class CarParamsData {
	public S.CarModel carModel;

	public void Init(List<CarParams> tun, List<CarParams> max){
		tunParams = tun;
		maxParams = max;

        CarParamsBase baseParams = GameSettings.instance.GetBaseCarParams(carModel);

        this.baseParams = CarParams.GetParamsList(   baseParams.speed, 
		    									baseParams.acceleration,
		    									baseParams.handling,
		    									baseParams.visual,
		    									baseParams.durabilityBonus,
		    									baseParams.frontSidewaysStiffness,
		    									baseParams.backSidewaysStiffness);
	}

	public void SetTuning(List<CarParams> tun){
		tunParams = tun;
	}

	/// <summary>
	/// Iterates over the tuning count and indexes maxParams the same way. Where the maximum is 0, a
	/// new CarParams carrying only the parameter kind replaces the tuning entry, so parameters that
	/// cannot be tuned report no tuning.
	/// </summary>
	public List<CarParams> GetTuning(){
		List<CarParams> pars = new List<CarParams>();
		for(int i = 0; i < tunParams.Count; i++){
			if(maxParams[i].GetValue() == 0){
				CarParams par = new CarParams();
				par.SetParameter(maxParams[i].GetParameter());
				pars.Add(par);
			}
			else
				pars.Add(tunParams[i]);
		}

		return pars;
	}

	public List<CarParams> GetCurrent(){
		List<CarParams> pars = new List<CarParams>();
		// Adds base and tuning element by element with the CarParams + operator, so tunParams
		// needs at least as many entries as baseParams.
		for(int i = 0; i < baseParams.Count; i++){
            pars.Add(baseParams[i] + tunParams[i]);
		}

		return pars;
	}

	public List<CarParams> GetMax(){
		return maxParams;
	}

	public int GetCurrentSum(){
		List<CarParams> pars = GetCurrent();

		IEnumerable<float> valuesParameters = from el in pars
			select el.paramValue;

		// The float sum is truncated toward zero: 40.6 + 30.7 = 71.3 gives 71.
		return (int)valuesParameters.Sum();
	}

	public float GetCurrentValue(CAR_PARAMETERS param){
		List<CarParams> pars = GetCurrent();

		// Sums every entry of that kind, giving 0 when none match.
		IEnumerable<float> valuesParameters = from el in pars
													where el.parameter == param
													select el.paramValue;
		return valuesParameters.Sum();
	}

    public float GetMaxValue(CAR_PARAMETERS param){
        // Returns the first matching entry, or 0 when the parameter is absent.
        foreach(var el in maxParams){
            if(el.GetParameter() == param){
                return el.GetValue();
            }
        }

        return 0;
    }

    public float GetBaseValue(CAR_PARAMETERS param){
        foreach(var el in baseParams){
            if(el.GetParameter() == param){
                return el.GetValue();
            }
        }

        return 0;
    }

	private List<CarParams> baseParams;
	private List<CarParams> tunParams = new List<CarParams>();
	private List<CarParams> maxParams = new List<CarParams>();
}

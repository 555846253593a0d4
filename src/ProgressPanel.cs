/*
 * Fills the acceleration, speed, handling and visual bars from car parameter lists. Awake maps
 * each shown CAR_PARAMETERS value to the TuningProgressBar at the same enum position in bars. The
 * two SetValue overloads then write into those bars, and each acts only in the mode set by
 * SwitchMode: COMMON for the car's current state, ELEMENT for previewing tuning parts. Handling is
 * shown as the handling value plus the two scaled wheel stiffness values. The profit label and the
 * durability warning icons are driven from here too, and are reset by screen events from
 * ScreensManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ProgressPanel : MonoBehaviour {
    /// <summary>
    /// MODE decides which SetValue overload has an effect: COMMON enables the one taking
    /// damageEffect, ELEMENT the one taking demo parts.
    /// </summary>
    public enum MODE
    {
        COMMON,
        ELEMENT,        
    }

    public enum PROGRESS_MODE {CURRENT, TUNING_LEVEL, CAR};


    public GameObject[] bars;
    public UISprite[] durabilityWarningIcons;
    public UILabel profitLabel;
    public UILabel profitStaticLabel;

    /// <summary>
    /// Keys are boxed CAR_PARAMETERS values and values are TuningProgressBar components; only
    /// parameters passing IsParameterShownInProgressBars are added.
    /// </summary>
    private Hashtable progressBars = new Hashtable();

    private MODE curMode;
    public MODE CurrentMode { get { return curMode; } }

    private void Awake()
    {
        Array parameters = grgCar.EnumToArray(typeof(CAR_PARAMETERS));
        // The index i is the position in the enum's value array, so bars needs a bar at each shown
        // parameter's enum position, not merely one bar per shown parameter.
        for (int i = 0; i < parameters.Length; i++)
        {
            if (!IsParameterShownInProgressBars((CAR_PARAMETERS)parameters.GetValue(i)))
                continue;

            // Once a shown parameter's position runs past the end of bars, mapping stops, so that
            // parameter and all later ones get no bar.
            if (i >= bars.Length)
            {
                RacingLog.LogError("Not enough progress bars");
                return;
            }

            TuningProgressBar progressBar = bars[i].GetComponent<TuningProgressBar>();
            if (progressBar == null)
            {
                RacingLog.LogError("Can't find UISlider in "+bars[i].name);
                continue;
            }

            progressBars.Add(parameters.GetValue(i), progressBar);
        }
    }

    private void Start()
    {
        // Registers this panel with the main menu and listens for screen changes; OnDestroy
        // removes these handlers.
        MainMenuManager.menuManagerInstance.progressPanel = gameObject;
        ScreensManager.instance.OnScreenChanged += OnScreenChanged;
        ScreensManager.instance.OnScreenHide += OnScreenHide;
    }

    private void OnDestroy()
    {
        // ScreensManager clears its instance in its own OnDestroy, so unsubscribing is skipped
        // once it is gone.
        if (ScreensManager.instance != null)
        {
            ScreensManager.instance.OnScreenChanged -= OnScreenChanged;
            ScreensManager.instance.OnScreenHide -= OnScreenHide;
        }
    }

    /// <summary>
    /// Preview mode: each bar shows the parameter as a fraction of the car's max, plus the summed
    /// change the demo parts would bring going from their installed level to the stage selected in
    /// the shop.
    /// </summary>
    public void SetValue(List<CarParams> carParams, List<CarParams> maxParams, SellingTuningElement[] demoParts)
    {
        if (curMode != MODE.ELEMENT)
        {
            return;
        }
        foreach (CarParams param in carParams)
        {
            if (!IsParameterShownInProgressBars(param.GetParameter()))
                continue;

            TuningProgressBar progBar = progressBars[param.GetParameter()] as TuningProgressBar;
            progBar.SetValue(0, 0);

            float max = GetCorrespondingParameterValue(param.GetParameter(), maxParams);
            // A max of 0 means GetCorrespondingParameterValue found no entry for this parameter.
            if (max == 0)
            {
                RacingLog.LogWarning("No max value for " + param.GetParameter());
                progBar.SetValue(1, 1);
                // Only this parameter is skipped; the ones after it in the list are still shown.
                continue;
            }


            // Example: value 60 with max 120 gives val 0.5.
            float val = param.GetValue() / max;
            if (param.GetParameter() == CAR_PARAMETERS.HANDLING)
                val = CalculateHandling(carParams) / max;

            // The durability warning is not shown while previewing parts.
            ToggleDurabilityWarning(false);

            float diff = 0;

            // With no demo parts both ends of the bar show the current fraction; otherwise the
            // loop below draws it.
            if (demoParts.Length == 0)
                progBar.SetValue(val, val);

            // SetValue runs once per part with the running diff, so the last call shows the total:
            // val 0.4 with parts adding 0.1 and 0.05 draws (0.4, 0.5) and then (0.4, 0.55).
            foreach (SellingTuningElement element in demoParts)
            {
                int curLevel = element.GetInstalledLevel();
				int newLevel = ShopDispatcher.instance.GetSelectedStage();
				
                diff += element.GetDifferenceBetweenMultipliers(param.GetParameter(), curLevel, newLevel) / max;

                // For handling, diff is cleared and rebuilt from the three handling parameters,
                // with wheel stiffness scaled the same way as in CalculateHandling so it is in the
                // same units as val.
                if (param.GetParameter() == CAR_PARAMETERS.HANDLING)
                {
                    List<CAR_PARAMETERS> handlingParams = new List<CAR_PARAMETERS>() 
                    {CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS, CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS, CAR_PARAMETERS.HANDLING };
                    diff = 0;
                    foreach (CAR_PARAMETERS par in handlingParams)
                        diff += ProcessHandlingValue(par, element.GetDifferenceBetweenMultipliers(par, curLevel, newLevel)) / max;
                }
                progBar.SetValue(val, val + diff);
            }

            // Visual quality sets the profit label: the clamped previewed fraction is truncated to
            // whole percent, so 0.678 gives 67.
            if (param.GetParameter() == CAR_PARAMETERS.VISUAL)
			{
                float realValue = Mathf.Clamp01(val + diff);
                int percents = (int)(realValue * 100);
				
				int[] visualMoneyThreshold = GameplaySettings.visualMoneyPrizeThreshold;
				
				// The first threshold the percent reaches picks the prize bonus, so the order of
				// visualMoneyPrizeThreshold decides which one applies; if none is reached the
				// label keeps its old text.
				for(int i=0; i<visualMoneyThreshold.Length; ++i)
				{
					if(percents >= visualMoneyThreshold[i])
					{
						// The label shows the bonus plus the race reward of the previewed car's
						// class, with one decimal.
						profitLabel.text = string.Format("{0:F1}", GameplaySettings.visualMoneyPrizeAffect[i] + GameSettings.instance.GetCarClassData( 
						        	MainMenuManager.menuManagerInstance.GetPreviewCarModel()).raceRewardMoneyMP);
						break;
					}
				}
			}
        }
    }

    /// <summary>
    /// Current-state mode: each bar is placed between the global min and max for its parameter, and
    /// acceleration and speed also show the loss from durability damage.
    /// </summary>
    public void SetValue(List<CarParams> carParams, float damageEffect, List<CarParams> maxParams, List<CarParams> minParams, float profitMultiplier)
    {
        if(curMode != MODE.COMMON)
        {
            return;
        }
        foreach (CarParams param in carParams)
        {
            if (!IsParameterShownInProgressBars(param.GetParameter()))
                continue;

            TuningProgressBar progBar = progressBars[param.GetParameter()] as TuningProgressBar;
            progBar.SetValue(0, 0);

            float max = GetCorrespondingParameterValue(param.GetParameter(), maxParams);
            // Unlike the preview overload, a missing max here returns, so parameters later in
            // carParams are not updated.
            if (max == 0)
            {
                RacingLog.LogWarning("No max value for " + param.GetParameter());
                progBar.SetValue(1, 1);
                return;
            }
            float min = GetCorrespondingParameterValue(param.GetParameter(), minParams);
            float val = param.GetValue();
            if (param.GetParameter() == CAR_PARAMETERS.HANDLING)
                val = CalculateHandling(carParams);
            

            // Values needs to be between 0{min} -> 1{max}
            float normalizedValue = (val - min) / (max - min);
            // With min 100, max 300 and val 200 the fraction is 0.5; only ACCELERATION and SPEED
            // change realValue below.
            float realValue = normalizedValue;
            if (param.GetParameter() == CAR_PARAMETERS.ACCELERATION || param.GetParameter() == CAR_PARAMETERS.SPEED)
            {
                // With damageEffect 0.8, 0.5 becomes 0.4, so TuningProgressBar gets cur above max
                // and draws the lost part in its decrease colour; the warning follows whichever of
                // these two parameters comes last in the list.
                realValue *= damageEffect;
                ToggleDurabilityWarning(realValue != normalizedValue);
            }

            progBar.SetValue(normalizedValue, realValue);
            profitLabel.text = string.Format("{0:F1}", profitMultiplier);

        }
    }

    /// <summary>
    /// Returns the value of the last entry in list that matches par, or 0 when none does, which
    /// callers treat as missing; for HANDLING it returns the combined sum over the whole list
    /// instead of the entry's own value.
    /// </summary>
    private float GetCorrespondingParameterValue(CAR_PARAMETERS par, List<CarParams> list)
    {
        float res = 0;
        foreach (CarParams max in list)
            if (max.GetParameter() == par)
            {
                if (max.GetParameter() == CAR_PARAMETERS.HANDLING)
                    res = CalculateHandling(list);
                else
                    res = max.GetValue();
            }
        return res;
    }

    public void SetElement(SellingTuningElement element)
    {
    }

    public void SetValueByArray(float[] val)
    {
        if (bars.Length != val.Length)
        {
            RacingLog.LogError("Progress bars amount != values");
            return;
        }
        for (int i = 0; i < bars.Length; i++)
        {
            UISlider barScript = bars[i].GetComponentInChildren<UISlider>();
            if (barScript == null)
            {
                RacingLog.LogError("Can't find progressbar in " + bars[i].name);
                continue;
            }
        }
    }

    /// <summary>
    /// Callers switch mode before calling SetValue, since each overload returns at once in the
    /// other mode.
    /// </summary>
    public void SwitchMode(MODE mode)
    {
        curMode = mode;
    }

    private void ClearProgressBars()
    {
        if (progressBars.Count > 0)
        {
            foreach (DictionaryEntry item in progressBars)
            {
                UISlider uislider = item.Value as UISlider;
                uislider.sliderValue = 0;
            }
        }
    }

    /// <summary>
    /// Sums HANDLING and both wheel sideways stiffness values as scaled by ProcessHandlingValue:
    /// handling 2, back 0.001 and front 0.002 give 2 + 5 + 10 = 17.
    /// </summary>
    private float CalculateHandling(List<CarParams> parameters)
    {
        float val = 0;
        foreach (CarParams param in parameters)
            if (IsHandlingParameter(param.GetParameter()))
                val += ProcessHandlingValue(param.GetParameter(), param.GetValue());

        return val;
    }

    /// <summary>
    /// Only the two stiffness parameters are multiplied by 5000; any other value passes through
    /// unchanged.
    /// </summary>
    private float ProcessHandlingValue(CAR_PARAMETERS param, float val)
    {
        if (param == CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS ||
            param == CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS)
            return val * 5000;

        return val;
    }

    /// <summary>
    /// These four parameters are the only ones given bars in Awake and drawn by SetValue.
    /// </summary>
    private bool IsParameterShownInProgressBars(CAR_PARAMETERS param)
    {
        return param == CAR_PARAMETERS.ACCELERATION || param == CAR_PARAMETERS.SPEED ||
            param == CAR_PARAMETERS.HANDLING || param == CAR_PARAMETERS.VISUAL;
    }

    private bool IsHandlingParameter(CAR_PARAMETERS param)
    {
        return param == CAR_PARAMETERS.HANDLING || param == CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS ||
            param == CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS;
    }

    private void ToggleDurabilityWarning(bool isOn)
    {
        foreach (UISprite item in durabilityWarningIcons)
            item.enabled = isOn;
    }

    private void ToggleProfitLabel(bool isOn)
    {
        profitLabel.enabled = isOn;
        profitStaticLabel.enabled = isOn;
    }

    /// <summary>
    /// Entering the garage hides the profit label and the warnings; OnScreenHide shows the label
    /// again when the garage hides, while the warnings return only through the next COMMON
    /// SetValue.
    /// </summary>
    private void OnScreenChanged(ScreensManager.SCREEN newScreen)
    {
        if (newScreen == ScreensManager.SCREEN.GARAGE)
        {
            ToggleProfitLabel(false);
            ToggleDurabilityWarning(false);
        }
    }

    private void OnScreenHide(ScreensManager.SCREEN hiddenScreen)
    {
        if (hiddenScreen == ScreensManager.SCREEN.GARAGE)
        {
            ToggleProfitLabel(true);
        }
    }
}

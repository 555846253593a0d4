/*
 * Feeds a ProgressPanel with the parameters of the car passed to Init and keeps it current. Init
 * must come first: it stores the car, hooks that car's durability damage event and, on the first
 * call, the purchase manager's car change event, and then draws the current state.
 * UpdateProgressPanel picks the panel mode and the SetValue overload for each PROGRESS_MODE.
 * Damage changes redraw only while the panel is in COMMON mode, and element changes only while it
 * is in ELEMENT mode.
 */
using UnityEngine;

public class ProgressPanelManager : MonoBehaviour {

    public UIPanel progressUiPanel;
    public ProgressPanel progressPanel;

    /// <summary>
    /// Parameter data read from the car in InitProgressPanel; it is given the installed tuning
    /// again before each update.
    /// </summary>
    private CarParamsData carParameters;
    private CarTuningManager car;
    private CarPurchaseManager carPurchaseMng;
    private CarParametersStorage allCarsParameters;
    public void Init(CarTuningManager newCar)
    {
        // The car changes are heard from the first call on; the damage listener moves to each car
        // passed in, so OnDestroy unsubscribes the one that holds it.
        if(car == null)
        {
            carPurchaseMng = MainMenuManager.instance.GetComponent<CarPurchaseManager>();
            allCarsParameters = Global.CarParametersStorage;

            carPurchaseMng.OnCarChanged += OnCarChanged;
        }
        else
            car.GetComponent<CarDurabilityModel>().OnDamageLevelChanged -= UpdateDamageLevel;
        newCar.GetComponent<CarDurabilityModel>().OnDamageLevelChanged += UpdateDamageLevel;
        car = newCar;
        InitProgressPanel(ProgressPanel.PROGRESS_MODE.CURRENT);
    }

    private void OnDestroy()
    {
        if(carPurchaseMng)
            carPurchaseMng.OnCarChanged -= OnCarChanged;
        if(car)
            car.GetComponent<CarDurabilityModel>().OnDamageLevelChanged -= UpdateDamageLevel;
    }
    /// <summary>
    /// Загружает прогрессбары и инициализриует их
    /// </summary>
    public void InitProgressPanel(ProgressPanel.PROGRESS_MODE mode)
    {
        progressUiPanel.enabled = true;
        // UpdateProgressPanel reads this and the car, so Init must have run before any update.
        carParameters = car.GetParameters();
        UpdateProgressPanel(mode);
    }
    /// <summary>
    /// Обновляет значения на прогрессбарах 
    /// </summary>
    public void UpdateProgressPanel(ProgressPanel.PROGRESS_MODE mode)
    {
        // An unassigned panel is looked up under the UI panel, then InitProgressPanel calls back
        // here; without one there is nothing to update.
        if (progressPanel == null)
        {
            progressPanel = progressUiPanel.GetComponentInChildren<ProgressPanel>();
            if (progressPanel == null)
                return;
            InitProgressPanel(mode);
            return;
        }

        // Installed part multipliers are applied before values are read, so both modes reflect the
        // parts already fitted.
        carParameters.SetTuning(car.GetTuningData().GetInstalledPartsMultipliers());
        switch (mode)
        {
            case ProgressPanel.PROGRESS_MODE.CURRENT:
                progressPanel.SwitchMode(ProgressPanel.MODE.COMMON);
                // Current state uses the min and max across all cars, so the bars place this car
                // among all the others.
                progressPanel.SetValue(carParameters.GetCurrent(), car.GetDurabilityDamageEffect()
                    , allCarsParameters.MaxParameters,
                    allCarsParameters.MinParameters,
                    car.GetProfitMultiplier());
                break;
            case ProgressPanel.PROGRESS_MODE.TUNING_LEVEL:
                progressPanel.SwitchMode(ProgressPanel.MODE.ELEMENT);
                // Preview uses this car's own max and the demo parts held in its tuning data.
                progressPanel.SetValue(carParameters.GetTuning(), carParameters.GetMax(), car.GetTuningData().GetDemoParts().ToArray());
                break;
            case ProgressPanel.PROGRESS_MODE.CAR:
                // Only the mode changes; the bars keep whatever was drawn last.
                progressPanel.SwitchMode(ProgressPanel.MODE.COMMON);
                break;
        }
    }

    public void UpdateElementInfo(SellingTuningElement element)
    {
        // Element changes redraw only in preview mode; in COMMON mode nothing happens.
        if (progressPanel.CurrentMode == ProgressPanel.MODE.ELEMENT)
        {
            UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.TUNING_LEVEL);
            progressPanel.SwitchMode(ProgressPanel.MODE.ELEMENT);
        }
    }

    public void ResetTuningInfoPanel()
    {
        progressPanel.SwitchMode(ProgressPanel.MODE.COMMON);
    }

    public void OnElementChanged(SellingTuningElement element)
    {
        UpdateElementInfo(element);
        MainMenuManager.menuManagerInstance.UpdateButtonsRate();
    }

    /// <summary>
    /// The model is not read; the panel only switches to COMMON mode without redrawing.
    /// </summary>
    public void OnCarChanged(S.CarModel mdl)
    {
        UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.CAR);
    }

    /// <summary>
    /// Damage changes the damage effect used by CURRENT, so the redraw happens only while that view
    /// is up.
    /// </summary>
    private void UpdateDamageLevel(int newVal, int oldVal)
    {
        if (progressPanel.CurrentMode == ProgressPanel.MODE.COMMON)
            UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.CURRENT);
    }
}

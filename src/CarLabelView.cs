/*
 * Shows the car's localized model name with a Turbo suffix when a turbo is installed, its class,
 * and its parameter sum as the level label. It refreshes on model change, on parameter init, and
 * on any consumable being added or removed. It shifts the label horizontally by the number of
 * digits in the sum. Without parameters it blanks the level and model labels.
 */
using UnityEngine;
using S;
using System.Linq;

public class CarLabelView : MonoBehaviour {

    public UILabel[] carModelLabels;
    public UILabel carClassLabel;
    public UILabel carClassFloorLabel;
	public UILocalize	carLevelLabel;
	public Transform	carLabelTransform;
    
	public CarData carData;
    public CarTuningManager car;
    private CarParamsData carParams;

    void Start ()
	{
		carData.OnChangeModel += UpdateView;
		car.OnParametersInit += UpdateView;
		Global.ConsumableManager.OnElementAdd += CheckTurboState;
		Global.ConsumableManager.OnElementRemove += CheckTurboState;
		UpdateView ();
	}

	void OnDestroy ()
	{
		carData.OnChangeModel -= UpdateView;
		car.OnParametersInit -= UpdateView;
		// The consumable manager may already be gone at teardown, so unsubscribing from it is
		// guarded.
		if (Global.ConsumableManager != null) {
			Global.ConsumableManager.OnElementAdd -= CheckTurboState;
			Global.ConsumableManager.OnElementRemove -= CheckTurboState;
		}
	}

	void CheckTurboState(S.TuningCat partType)
	{
        // The part type is ignored; any consumable change redraws everything.
        UpdateView();
	}

	private void UpdateView ()
	{
        carParams = car.GetParameters();
		if (carParams != null) {
            foreach (UILabel label in carModelLabels)
            {
                label.text = UIHelper.GetLocal("UI_CAR_MODEL_" + carData.Car.model.ToString());

                if (car.GetTuningElement(TuningCat.turbo).IsInstalled())
                {
                    label.text += " [FF9900]Turbo[-]";
                }
            }

            // First throws when no settings entry has this model.
            S.CarClass carClass = GameSettings.instance.CarParamsBase
                                              .Where(el => el.car == carData.Car.model)
                                              .Select(el => el.carClass)
                                              .First();

			carClassLabel.text = carClass.ToString ();
			carLevelLabel.key = carParams.GetCurrentSum ().ToString ();
			carClassFloorLabel.text = carClass + " - class";

			int summ = carParams.GetCurrentSum ();
			int digitsCount = 0;
			// Counts the decimal digits of the sum: 345 gives 3, so x = -7 * (3 - 1) = -14; a sum
			// of 0 gives 0 digits and x = 7.
			while (summ > 0) {
				summ /= 10;
				digitsCount++;
			}
			carLabelTransform.transform.localPosition = new Vector3 (-7 * (digitsCount - 1), carLabelTransform.transform.localPosition.y, 0f);
		} else {
			carLevelLabel.key = string.Empty;
            foreach (UILabel label in carModelLabels)
            {
                label.text = string.Empty;
            }
		}
		// Runs in both branches, so a blanked key is applied too.
		carLevelLabel.Localize ();
	}
}

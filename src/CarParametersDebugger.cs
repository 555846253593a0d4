/*
 * On Awake gives every preset the car and applies the MED preset when enabled; Update then applies
 * any preset flagged processDbg once and clears the flag.
 */
using UnityEngine;

public class CarParametersDebugger : MonoBehaviour {
	public CarParametersPreset[] presets;
	public bool isEnabled = false;
	
	private void Awake()
	{
		PlayerCar2 car = GetComponent<PlayerCar2>();
		foreach(CarParametersPreset preset in presets)
		{
			preset.SetCar(car);
			if (preset.id == CarParametersPreset.TYPE.MED && isEnabled)
			{
				preset.ProcessParameters();
			}
		}
	}
	
	private void Update()
	{
		enabled = isEnabled;
		if (!isEnabled)
		{
			return;
		}
		
		foreach(CarParametersPreset preset in presets)
		{
			if (preset.processDbg)
			{
				preset.ProcessParameters();
				preset.processDbg = false;
			}
		}
	}
}

/*
 * Start race button that does nothing during the tutorial. Otherwise it checks gas first and
 * repairs second before asking the screens manager to show the next screen.
 */
using UnityEngine;

public class MainMenuStartButton : BaseButton 
{
	GasModel gasModel;
	public CarDurabilityModel durabilityModel;
	public CarDurabilityView durabilityView;
	
	protected override void Init ()
	{
		gasModel = Global.GasModel;
		UIEventListener.Get(gameObject).onClick += OnTryToStartRace;
	}
	
	void OnTryToStartRace(GameObject go)
	{
		if(Global.TutorialManager.IsTutorialActive())
		{
			return;
		}

		// Gas is checked before durability, so an empty tank is reported even while a repair is
		// running.
		if(!gasModel.IsGasEnough())
		{
			gasModel.OnStartRaceWithoutGas(); 
		}
		else if(durabilityModel.IsRepairInProgress())
		{
			durabilityView.ShowDamageInfo();
		}
		else
		{
			ScreensManager.instance.OnShowButtonClick(gameObject);
		}
	}
}

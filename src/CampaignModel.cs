/*
 * Keeps one CupModel per CarClass and, on each car change reported by the purchase manager, has
 * every cup refresh its locks; setup is deferred through Global.CallAfterInit.
 */
using S;
using System.Collections.Generic;

public partial class CampaignModel : BaseNDataModel
{
	Dictionary<CarClass, CupModel>	cupModels	= new Dictionary<CarClass, CupModel>();
	CarPurchaseManager				carPurchaseManager;

	// Initialization

	public CampaignModel()
	{
		Global.CallAfterInit(Init);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		carPurchaseManager.OnCarChanged -= OnCarChanged;
	}

	void OnCarChanged(CarModel mdl)
	{
		foreach (var cup in cupModels.Values)
		{
			cup.UpdateLocks();
		}
	}
}

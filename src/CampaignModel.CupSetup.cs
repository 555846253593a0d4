public partial class CampaignModel
{
	/// <summary>
	/// Builds one cup per campaign cup in the settings, in their order, with the star locks of the
	/// player's campaign stars (a race changes them, and the menu is built again after it), and
	/// keeps the locks up to date when the player's cars change.
	/// </summary>
	void Init()
	{
		MainMenuContext.instance.Stars = CampaignStateHelper.Stars;
		this.carPurchaseManager = CarPurchaseManager.instance;
		this.carPurchaseManager.OnCarChanged += this.OnCarChanged;
		foreach (CampaignCups cup in GameSettings.instance.CampaignCups)
		{
			CupModel cupModel = new CupModel(cup.carClass);
			this.cupModels[cup.carClass] = cupModel;
			MainMenuContext.instance.CampaignCups.Add(cupModel.viewModel);
		}
	}
}

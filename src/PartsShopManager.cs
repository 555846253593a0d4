/*
 * Shop panel for tuning parts that have upgrade stages. SetEntity picks the selected stage: from a
 * stepper for multi-stage parts not in delivery, the next level for parts in delivery, and 1 for
 * single-stage parts. UpdateControls then chooses delivery, consuming, install or buy controls.
 * curStageSelected is shared state passed to the buy and install managers and to TryBuyPart, so it
 * must be set before any shop click. The stepper is shown or hidden by toggling its panels and
 * colliders.
 */
using UnityEngine;

public class PartsShopManager : BaseShopManager
{
	public GameObject	stageStepper;

	UIPanel[]			stepperPanels;
	CustomStepper		stepper;

	SellingTuningElement activeElement;
	/// <summary>
	/// Stage index; 0 is the stock entry in the stepper labels.
	/// </summary>
	int					curStageSelected = 0;

	protected override void Awake()
	{
		base.Awake();

		stepperPanels = stageStepper.GetComponentsInChildren<UIPanel>();
		stepper = stageStepper.GetComponentInChildren<CustomStepper>();
	}

	public override void	SetEntity(SellingTuningElement element)
	{
		base.SetEntity(element);

		activeElement = element;
		int currentLevel = element.GetInstalledLevel();
		// Capped at the maximum; e.g. installed 2 of max 3 gives 3, and installed 3 of max 3 also
		// gives 3.
		int nextLevel = Mathf.Min(currentLevel + 1, element.GetMaxLevelRestriction());
		// With a maximum of 0 or below neither branch runs, and curStageSelected keeps its
		// previous value.
		if(element.GetMaxLevelRestriction() > 1)
		{
			if(element.IsInDeliver())
			{
				HideStepper();
				curStageSelected = nextLevel;
			}
			else
			{
				ShowStepper(element.GetMaxLevelRestriction());
				stepper.SetCurrentPosition(nextLevel);
				// Read back from the stepper so the selection matches what the stepper shows.
				curStageSelected = GetStepperStage();
			}
		}
		else if(element.GetMaxLevelRestriction() == 1)
		{
			HideStepper();
			curStageSelected = 1;
		}

		UpdateControls(element);
		if (car.OnChangePartsStage != null) car.OnChangePartsStage(element);
	}

	public override void	HideAll()
	{
		base.HideAll();
		HideStepper();
	}

	/// <summary>
	/// Updates the stage and refreshes the controls, but only after SetEntity has supplied an
	/// element.
	/// </summary>
	public void				OnStageSelectedStart(int stage)
	{
		curStageSelected = stage;
		if(activeElement != null)
		{
			UpdateControls(activeElement);
			if (car.OnChangePartsStage != null) car.OnChangePartsStage(activeElement);
		}
	}

	public override void	OnShopBtnClick(InstallButton btn)
	{
		// Buys at curStageSelected, not at the installed level.
		car.TryBuyPart(btn.GetPartID(), btn.btnMoneyType, curStageSelected);
	}

	public override void	OnDeliverBtnClick(InstallButton btn)
	{
		car.TryFastDeliverPart(btn.GetPartID());
	}

	/// <summary>
	/// Order matters: delivery wins over consuming, and consuming wins over ownership of the
	/// selected stage.
	/// </summary>
	void					UpdateControls(SellingTuningElement element)
	{
		if(element.IsInDeliver())
		{
			ShowDeliverControls(element);
			deliverPanel.SubscribeOnButton(OnDeliverBtnClick);
		}
		else if(element.IsConsumingNow())
		{
			ShowConsumingControls(element);
		}
		else if(element.IsOwned(curStageSelected))
		{
			ShowInstallControls(element);
			installMng.SubscribeOnButton(OnShopBtnClick);
		}
		else
		{
			ShowBuyControls(element);
			buyMng.SubscribeOnButton(OnShopBtnClick);
		}
	}

	public int				GetSelectedStage()
	{
		return curStageSelected;
	}

	int						GetStepperStage()
	{
		return stepper.GetCurrentPosition();
	}

	protected override void	ShowBuyControls(SellingTuningElement element)
	{
		base.ShowBuyControls(element);
		// The base call runs first, then the stage-specific entity is applied.
		buyMng.SetEntity(element, curStageSelected);
	}

	protected override void ShowInstallControls(SellingTuningElement element)
	{
		base.ShowInstallControls(element);
		installMng.SetEntity(element, curStageSelected);
	}

	void					ShowStepper(int steps)
	{
		foreach(var panel in stepperPanels)
		{
			panel.enabled = true;
		}
		// Colliders are fetched on each call, while panels were cached in Awake.
		foreach(var col in stageStepper.GetComponentsInChildren<Collider>())
		{
			col.enabled = true;
		}

		SetupStepper(steps);
	}

	void					HideStepper()
	{
		foreach(var panel in stepperPanels)
		{
			panel.enabled = false;
		}
		foreach(var col in stageStepper.GetComponentsInChildren<Collider>())
		{
			col.enabled = false;
		}

		// Resets the stepper to position 0, the stock entry.
		stepper.SetCurrentPosition(0);
	}

	void					SetupStepper(int steps)
	{
		// steps+1 names: index 0 is stock and the rest are stages. e.g. steps 3 gives Stock, Stage
		// 1, Stage 2, Stage 3 (localized).
		string[] stepNames = new string[steps + 1];
		for(int i = 0; i < stepNames.Length; ++i)
		{
			if(i == 0)
			{
				stepNames[i] = Localization.instance.Get("UI_LABEL_STOCK");
			}
			else
			{
				stepNames[i] = Localization.instance.Get("UI_LABEL_STAGE") + " " + i;
			}
		}
		stageStepper.GetComponentInChildren<CustomStepper>().SetSteps(stepNames);
	}
}

/*
 * Parts buy panel with a single handler button. Depending on the part's state at the given stage,
 * the button offers install, offers uninstall, or is disabled with the installed caption.
 */
using UnityEngine;

public class InstallPartsPanel : BaseBuyPanel 
{
	public string installKey;
	public string installedKey;
	public string uninstallKey;

	public GameObject handlerButtonObj;
	InstallButton handlerButton;

	protected override void Awake()
	{
		base.Awake();
		handlerButton = handlerButtonObj.GetComponent<InstallButton>();
	}

	public override void SetEntity(SellingTuningElement element, int stage)
	{
		base.SetEntity(element, stage);

		if (element.IsInstalled(stage))
		{
			// The button is disabled as installed when the part cannot be uninstalled, or when
			// this very stage is the installed level and the max level restriction is above 1.
			// Here && binds tighter than ||.
			if (!element.IsCanUninstall() ||
			    element.GetInstalledLevel() == stage && element.GetMaxLevelRestriction() > 1)
			{
				handlerButton.SetCaption(installedKey);
				handlerButton.Enable(false);
			}
			else if (element.IsCanUninstall())
			{
				// An installed part that can be removed offers uninstall.
				handlerButton.Enable(true);
				handlerButton.SetCaption(uninstallKey);
			}
			else
			{
				handlerButton.SetCaption(installedKey);
				handlerButton.Enable(false);
			}
		}
		else
		{
			// Any stage where the part is not installed gets an enabled install button.
			handlerButton.Enable(true);
			handlerButton.SetCaption(installKey);
		}


	}

	public override void EnableButtons(bool isEnable)
	{
		base.EnableButtons(isEnable);
		handlerButton.Enable(isEnable);
	}

	protected override void SetPartsButtonsID(S.TuningCat id)
	{
		// The handler button is tagged with the part category id.
		handlerButton.SetID(id);
	}
}

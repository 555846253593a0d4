/*
 * Switches between two buy panels in the install area, one for tuning parts and one for cars.
 * Whichever SetEntity overload is called decides the active panel. Show and Hide act only on that
 * panel. Each SubscribeOnButton overload works only while its own panel is active, so SetEntity
 * has to come first.
 */
using UnityEngine;
using S;
using System;

public class InstallPanelsManager : MonoBehaviour 
{
	public GameObject partsPanelObj;
	public GameObject carChangePanelObj;

	/// <summary>
	/// Null until the first SetEntity call, so Show and Hide do nothing before then.
	/// </summary>
	BaseBuyPanel activePanel;
	InstallPartsPanel partsPanel;
	CarChangePanel carPanel;
	
	void Start () 
	{
		partsPanel = partsPanelObj.GetComponent<InstallPartsPanel>();
		carPanel = carChangePanelObj.GetComponent<CarChangePanel>();
	}

	public void Hide()
	{
		if(activePanel != null)
		{
			activePanel.Hide();
		}
	}
	
	public void Show()
	{
		if(activePanel != null)
		{
			activePanel.Show();
		}
	}
	
	public void SubscribeOnButton(System.Action<InstallButton> callback)
	{
		// Only the parts panel takes a single callback. If the car panel or no panel is active,
		// this logs an error and subscribes nothing.
		if(activePanel != partsPanel)
		{
			RacingLog.LogError("Illegal SubscribeOnButton. Use another overriden func");
			return; 
		}
		partsPanel.SubscribeOnButton(callback);
	}

	public void SubscribeOnButton(System.Action<InstallButton> change,
	                              System.Action<InstallButton> sell)
	{
		// The car panel takes separate change and sell callbacks, and only while it is the active
		// panel.
		if(activePanel != carPanel)
		{
			RacingLog.LogError("Illegal SubscribeOnButton. Use another overriden func");
			return; 
		}
		carPanel.SubscribeOnButton(change, sell);
	}

	public virtual void SetEntity(SellingTuningElement element, int stage)
	{
		activePanel = partsPanel;
		activePanel.SetEntity(element, stage);
	}

	public virtual void SetEntity(CarModel mdl)
	{
		activePanel = carPanel;
		activePanel.SetEntity(mdl);
	}


}

/*
 * Popup that fills a status label, an hh:mm:ss repair countdown and a bar showing car durability.
 */
using UnityEngine;
using System;

public class DurabilityWindow : ProgressBarPopupWindow 
{
	public UILabel statusLabel;
	public UILabel timeToRepair;
	
	public void SetRepairInfo(string status, TimeSpan timeToRepair, float damagePercent)
	{
		statusLabel.text = status;
		this.timeToRepair.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
		                                       timeToRepair.Hours,
		                                       timeToRepair.Minutes,
		                                       timeToRepair.Seconds);
		// The bar shows the condition that remains. A damagePercent of 0.3 gives 0.7.
		SetProgressBarValue(1 - damagePercent);
	}
}

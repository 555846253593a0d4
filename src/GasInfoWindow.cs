/*
 * Popup that shows the gas amount, a mm:ss wait until the next refill, an hh:mm:ss wait until a
 * full tank, and a fill bar.
 */
using UnityEngine;
using System;

public class GasInfoWindow : ProgressBarPopupWindow 
{
	public UILabel timeToNextRefill;
	public UILabel timeToFullRefill;
	public UILabel currentGas;
	
	public void SetTime(TimeSpan nextRefill, TimeSpan fullRefill, int curValue, int maxValue)
	{
		// The displayed amount is the stored value times ten, so 3 shows as 30.
		currentGas.text = (curValue * 10).ToString();
		timeToNextRefill.text = string.Format("{0:D2}:{1:D2}",
		                                      nextRefill.Minutes,
		                                      nextRefill.Seconds);
		timeToFullRefill.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
		                                      fullRefill.Hours,
		                                      fullRefill.Minutes,
		                                      fullRefill.Seconds);
		// Both values are cast to float before dividing, so 3 of 5 gives 0.6 rather than integer
		// 0.
		SetProgressBarValue((float)curValue / (float)maxValue);
	}
}

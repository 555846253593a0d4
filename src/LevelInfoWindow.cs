/*
 * Popup that shows the player's level, total XP and XP for the next level, and passes the progress
 * value straight to the bar.
 */
using UnityEngine;

public class LevelInfoWindow : ProgressBarPopupWindow 
{
	public UILabel totalXP;
	public UILabel nextLevelXP;
	public UILabel level;
	
	public void SetXPLevel(int level, int totalXP, int nextLevelXP, float progress)
	{
		this.level.text = level.ToString();
		this.totalXP.text = totalXP.ToString();
		this.nextLevelXP.text = nextLevelXP.ToString();
		SetProgressBarValue(progress);
	}
}

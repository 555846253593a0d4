public partial class ExpModel
{
	/// <summary>
	/// Announces the level reached: level views update and show the level-up popup, and the exp
	/// icon blinks while notices are pending.
	/// </summary>
	public void NotifyNewLevel()
	{
		ActionsUtil.TryCall(this.OnChangeLevel);
		if (this.OnNotifyLevelUpChanged != null)
		{
			this.OnNotifyLevelUpChanged(this.IsNeedToNotifyNewLevel);
		}
	}

	/// <summary>
	/// The player has seen one level-up notice; the icon stops blinking when none is left.
	/// </summary>
	public void OnNewLevelNotified()
	{
		if (this.IsNeedToNotifyNewLevel)
		{
			Global.UserProfile.player.levelUpNotifyCount--;
			Global.Server.Save();
		}
		if (this.OnNotifyLevelUpChanged != null)
		{
			this.OnNotifyLevelUpChanged(this.IsNeedToNotifyNewLevel);
		}
	}
}

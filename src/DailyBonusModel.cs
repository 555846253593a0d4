/*
 * Decides on main-menu init whether to offer a daily bonus, using server time elapsed since the
 * bonus timestamp stored in the player profile. UpdateBonus first resets the streak to 1 when 48
 * hours or more have passed. It then opens the bonus window if more than 24 hours have passed. The
 * window is handed this model and calls ConfirmBonusRetreive, which increments the streak, stores
 * the server date's midnight as the new timestamp and saves.
 */
using System;
using UnityEngine;

public class DailyBonusModel : MonoBehaviour
{
	public int CurrentDayInRow
	{
		get { return Global.UserProfile.player.daysDailyBonusCollected; }
	}


	public bool IsDailyBonusActive
	{
		get { return TimeFromLastDailyBonus.TotalHours > 24; }
	}

	public bool IsDailyBonusRowBroken
	{
		get { return TimeFromLastDailyBonus.TotalHours >= 48; }
	}

	/// <summary>
	/// Truncates to midnight so the next bonus is measured from the start of the collection day,
	/// e.g. collected at 15:30 on day 1 stores 00:00 day 1, the bonus returns after 00:00 day 2 and
	/// the row breaks at 00:00 day 3.
	/// </summary>
	private DateTime NewBonusDateTime
	{
		get
		{
			DateTime dt = Global.Server.ServerTime;
			return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
		}
	}

	private TimeSpan TimeFromLastDailyBonus
	{
		get
		{
			DateTime lastBonusDateTime = TimeUtils.ConvertFromUnixTimestamp(Global.UserProfile.player.dailyBonusTimestamp);
			return Global.Server.ServerTime - lastBonusDateTime;
		}
	}

	private void Start()
	{
		MainMenuManager.menuManagerInstance.OnMenuInit += UpdateBonus;
	}

	private void OnDestroy()
	{
		if (MainMenuManager.menuManagerInstance != null)
		{
			MainMenuManager.menuManagerInstance.OnMenuInit -= UpdateBonus;
		}
	}

	private void UpdateBonus()
	{
		if (Global.TutorialManager.IsTutorialActive())
		{
			return;
		}
		
		// A row broken at 48 hours also exceeds 24, so this case always goes on to open the bonus
		// window below.
		if (IsDailyBonusRowBroken)
		{
			RacingLog.Log("DailyBonusRow Broken");
			Global.UserProfile.player.daysDailyBonusCollected = 1;
		}
		if (IsDailyBonusActive)
		{
			RacingLog.Log("DailyBonusRow ok");
			GiveDailyBonus();
		}
	}

	private void GiveDailyBonus()
	{
		DailyBonusWindow dailyBonusWindow = PopupScreenFactory.ShowDailyBonusWindow();
		dailyBonusWindow.Init(this);
	}

	public void ConfirmBonusRetreive()
	{
		// Rechecked so a repeated confirm does nothing: after the first, the timestamp is today's
		// midnight, which is under 24 hours ago.
		if (IsDailyBonusActive)
		{
			Global.UserProfile.player.daysDailyBonusCollected++;
			Global.UserProfile.player.dailyBonusTimestamp = TimeUtils.ConvertToUnixTimestamp(NewBonusDateTime);

			Global.Server.Save();
		}
	}
}

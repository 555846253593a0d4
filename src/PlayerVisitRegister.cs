/*
 * Once the server is initialised, compares server time with the stored last visit. After 24 hours
 * or more it turns on the XP bonus for every car, unless the stored timestamp is 0 (no earlier
 * visit), and records the new visit time. Absences over 336 hours are reported.
 */
using UnityEngine;
using S;
using System;

public class PlayerVisitRegister : MonoBehaviour
{
	private long LastVisitTimeStamp
	{
		get 
		{
			return Global.UserProfile.player.lastVisitTimeStamp;
		}
		set 
		{
			Global.UserProfile.player.lastVisitTimeStamp = value;
			// Each assignment saves to the server at once.
			Global.Server.Save();
		}
	}

	private DateTime LastVisitDateTime
	{
		get
		{
			return TimeUtils.ConvertFromUnixTimestamp(LastVisitTimeStamp);
		}
		set
		{
			LastVisitTimeStamp = TimeUtils.ConvertToUnixTimestamp(value);
		}
	}

	private void Start()
	{
		Global.Server.CallAfterInit(RegisterVisit);
	}

	private void RegisterVisit()
	{
		TimeSpan timeFromLastVisit = Global.Server.ServerTime - LastVisitDateTime;
		CheckInactive(timeFromLastVisit);

		// Within a day the stored time is left alone, so the 24-hour window counts from the last
		// recorded visit, not from the last launch.
		if (timeFromLastVisit.TotalHours < 24f)
		{
			return;
		}

		if (LastVisitTimeStamp != 0L)
		{
			SetCarBonus();
		}

		LastVisitDateTime = Global.Server.ServerTime;
	}

	private void CheckInactive(TimeSpan timeFromLastVisit)
	{
		// 336 hours is 14 days.
		if (timeFromLastVisit.TotalHours > 336f && LastVisitTimeStamp != 0L)
		{
			GameStatistics.OnInactivePlayerVisit();
		}
	}

	private void SetCarBonus()
	{
		foreach (Car car in Global.UserProfile.cars)
		{
			car.isXpBonusActive = true;
		}
		Global.Server.Save();
	}

}

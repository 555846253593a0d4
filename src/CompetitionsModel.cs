/*
 * Builds the competitions menu data: one tier per car class, each holding the race modes offered
 * for that class. RebuildView fills the shared Competitions context from the car settings and asks
 * GetCompetitionModes for each tier's entries. It runs again whenever the active car changes. The
 * dailyRace field holds the daily race entry created for the active car's tier. Update, hooked to
 * the global tick, uses that field to switch the entry between a countdown and unlocked. OnDestroy
 * removes both subscriptions the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EZData;
using S;
using UnityEngine;

public class CompetitionsModel : BaseNDataModel
{

#region Fields

	CompetitionsContext			viewModel = null;
	CompetitionModeContext		dailyRace = null;

	/// <summary>
	/// RebuildView sorts tiers by their position here and picks the selected tier by the same
	/// index. Tier positions therefore match this order when every listed class has a car in the
	/// settings. A class missing from the array gets index -1 and sorts first.
	/// </summary>
	CarClass[]	hardcodedCarClassOrder = new CarClass[]
	{
		CarClass.Ranking,
		CarClass.Professional,
		CarClass.Sport,
		CarClass.Advanced,
		CarClass.Standard,
		CarClass.Newbie,
	};

#endregion

#region Base data methods

	public CompetitionsModel()
	{
		// Subscriptions are added here and removed in OnDestroy; without OnDestroy the global
		// events would keep this model alive.
		Global.UserProfile.OnChangeActiveCar	+= OnChangeActiveCar;
		RebuildView();
		OnChangeActiveCar();
		Global.OnUpdate	+= Update;
	}

	//////////////////////////////////////////////////////////////////////////

	public override void		OnDestroy()
	{
		Global.UserProfile.OnChangeActiveCar	-= OnChangeActiveCar;
		Global.OnUpdate							-= Update;
	}

	//////////////////////////////////////////////////////////////////////////

	void						OnChangeActiveCar()
	{
		RebuildView ();
	}

//////////////////////////////////////////////////////////////////////////

	public override void		RebuildView()
	{
		// Clearing first keeps repeated rebuilds from piling up duplicate tiers in the shared
		// context.
		viewModel	= MainMenuContext.instance.Competitions;
		viewModel.Tiers.Clear();

		// Grouping by class and keeping the first car yields exactly one tier per car class
		// present in the settings.
		IEnumerable<CarParamsBase> orderedCarParams = GameSettings.instance.CarParamsBase
				.GroupBy(car => car.carClass, car => car)
				.Select(carGroup => carGroup.First())
				.OrderBy(car => Array.FindIndex(hardcodedCarClassOrder, element => car.carClass == element));

		var	backgroundPos	= new Vector3(0, 0.5f, 0);

		foreach (CarParamsBase par in orderedCarParams)
		{
			var	competitionModes	= GetCompetitionModes(par.carClass);

			var	tier	= new CompetitionTierContext();
			tier.Caption	= string.Format("Class [FF0000]{0}[-]", par.carClass);

			tier.CompetitionModes.AddRange(competitionModes);
			tier.CompetitionModes.SelectItem(0);
			tier.carClass		= par.carClass;

			tier.BackgroundPos		= backgroundPos;
			// Each tier sits 0.06 lower than the one before: 0.5, 0.44, 0.38, and so on.
			backgroundPos			-= new Vector3(0, 0.06f, 0);		// while just trick to work with  original scale

			viewModel.Tiers.Add(tier);
		}

		// The selected tier is found by the active car's class index in the fixed order, not by
		// searching the built tier list.
		CarClass	activeCarClass	= CarModelUtility.GetCarClassByModel(Global.UserProfile.activeCar);
		int			activeIndex		= Array.IndexOf(hardcodedCarClassOrder, activeCarClass);
		
		viewModel.Tiers.SelectItem(activeIndex);
	}

//////////////////////////////////////////////////////////////////////////

#endregion

#region Event handling

	string	GetRandomRaceBonusText(RacingRevenueData revenue)
	{
		string	info	= string.Empty;

		// Only a positive first-play bonus adds text; otherwise the revenue line ends with an
		// empty string.
		if (revenue.moneyFirstPlayBonus > 0)
		{
			info	= RacingStrings.FirstPlayBonusString;
		}

		return	info;
	}

#endregion

#region Getters/Setters

	public static CarClass DailyRaceClass
	{
		get
		{
			// Parity of the server's day of year picks the class. For example, day 34 gives 0, so
			// Standard; day 33 gives 1, so Newbie.
			int	day	= Global.Server.ServerTime.DayOfYear;

			// because modulo 2
			const int	numClasses		= 2;
			day %= numClasses;

			if (day == 0)
			{
				return	CarClass.Standard;
			}
			else
			{
				return	CarClass.Newbie;
			}
		}
	}

	private List<CompetitionModeContext>		GetCompetitionModes(CarClass tierClass)
	{
		var	competitionMode	= new List<CompetitionModeContext>();

		// Revenue is previewed with the player's car when it fits this tier; for other tiers a
		// default car of the tier's class is used.
		Car	car			= Global.Server.GetActiveCar();
		var	carClass	= car.GetCarClass();
		if (carClass != tierClass)
		{
			car	= Global.Server.CreateDefaultCar(tierClass.GetDefaultCarModel());
		}

		// Caption and description come from the first campaign cup of this class; FirstOrDefault
		// gives null when there is none.
		string	caption		= GameSettings.instance.CampaignCups.Where(c => c.carClass == tierClass).Select(c => c.name).FirstOrDefault();
			caption			= UIHelper.GetLocal(caption);

		string	description	= GameSettings.instance.CampaignCups.Where(d => d.carClass == tierClass).Select(d => d.description).FirstOrDefault();
		description			= UIHelper.GetLocal(description);

		// The campaign entry is locked whenever the tier isn't the active car's class, and its
		// revenue is shown as fixed placeholder text.
		var	campaignRace	= new CompetitionModeContext
		{
			RacingMode			= RacingMode.NULL,
			Caption				= caption,
			Description			= description,
			FuelCost			= GameplaySettings.gasRequireForRace,
			IconBig				= "main_btn_fg_LEADERS",
			IconSmall			= "main_btn_fg_LEADERS",
			IsLocked			= !(carClass == tierClass),
			LockText			= string.Format(UIHelper.GetLocal("UI_DESC_STADARD_RACE_LOCKED"), tierClass.ToString()),
			Revenue				= "? $ingame",
			CarClass			= tierClass
		};

		competitionMode.Add(campaignRace);

		IProcessRace	processor		= ProcessResults.GetProcessor(RacingMode.NETWORK);
		// Network race revenue is computed for the car chosen above, so locked tiers still show
		// the amount a default car would earn.
		var				networkRaceRev	= processor.CalculateRevenue(1, car);

		string	randomRaceBonusString	= GetRandomRaceBonusText(networkRaceRev);

		var	networkRace	= new CompetitionModeContext
		{
			RacingMode			= RacingMode.NETWORK,
			Caption				= UIHelper.GetLocal("UI_LABEL_STANDARD_RACE"),
			Description			= UIHelper.GetLocal("UI_DESC_STANDARD_RACE"),
			FuelCost			= GameplaySettings.gasRequireForRace,
			IconBig				= "comp_icon_rnd",
			IconSmall			= "comp_icon_rnd",
			IsLocked			= !(carClass == tierClass),
			LockText			= string.Format(UIHelper.GetLocal("UI_DESC_STADARD_RACE_LOCKED"), tierClass.ToString()),
			Revenue				= networkRaceRev.moneyClassBonus + networkRaceRev.money + " $ingame " + randomRaceBonusString,
			CarClass			= tierClass
		};

		competitionMode.Add(networkRace);

		// The daily race exists only in the active car's tier, so it always starts unlocked here;
		// Update then decides its real lock state.
		if (tierClass == carClass)
		{
			// create car for revenue calculation
			CarClass	dailyCarClass		= DailyRaceClass;
			CarModel	defaultModel		= dailyCarClass.GetDefaultCarModel();
			// Daily revenue uses the default car of today's DailyRaceClass, not the tier's class
			// or the player's car.
			Car			defaultCar			= Global.Server.CreateDefaultCar(defaultModel);

			processor						= ProcessResults.GetProcessor(RacingMode.DAILY_RACE);
			RacingRevenueData	dailyRaceRev	= processor.CalculateRevenue(1, defaultCar);
			// The first-play bonus is cleared on the returned revenue data before the entry is
			// built.
			dailyRaceRev.moneyFirstPlayBonus	= 0;

			// Each rebuild overwrites this field, so Update always works on the latest daily race
			// entry.
			dailyRace	= new CompetitionModeContext
			{
				RacingMode			= RacingMode.DAILY_RACE,
				Caption				= UIHelper.GetLocal("UI_LABEL_DAILY_RACE"),
				Description			= UIHelper.GetLocal("UI_DESC_DAILY_RACE"),
				FuelCost			= 0,
				IconBig				= "comp_icon_star",
				IconSmall			= "comp_icon_star",
				IsLocked			= !(carClass == tierClass),
				Revenue				= dailyRaceRev.moneyClassBonus + dailyRaceRev.money + " $ingame ",
				CarClass			= tierClass
			};

			competitionMode.Add(dailyRace);
		}

		return competitionMode;
	}

//////////////////////////////////////////////////////////////////////////

#endregion

#region Helper methods

	void Update()
	{
		// timers
		//-----------------------------------------------------
		if (dailyRace != null && Global.Server.GetActiveCar() != null)
		{
			// This only runs once a daily race entry exists and the server reports an active car;
			// the elapsed time is measured from the last daily race.
			TimeSpan	delta	= Global.Server.ServerTime - TimeUtils.ConvertFromUnixTimestamp(Global.UserProfile.player.lastDailyRaceTimestamp);
			if (delta.TotalHours > Global.instance.DailyBonusPeriodHrs)
			{
				// Unlocked once more than DailyBonusPeriodHrs have passed since the last daily
				// race.
				dailyRace.IsLocked	= false;
			}
			else
			{
				// Example: with a 24-hour period and a last race 20 hours ago, the entry stays
				// locked and shows 4 hours remaining.
				TimeSpan	timeTillRace	= new TimeSpan(Global.instance.DailyBonusPeriodHrs, 0, 0) - delta;
				dailyRace.LockText			= UIHelper.GetLocal("UI_DESC_TIME_TILL_DAILY_RACE") + TimeUtils.FormatRemainingTime(timeTillRace);
				dailyRace.IsLocked			= true;
			}
		}
	}

//////////////////////////////////////////////////////////////////////////

#endregion
}

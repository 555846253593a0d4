/*
 * Builds the view model for one car-class cup. The constructor looks up the cup's settings and
 * every campaign race of that class, and turns each race into a RaceContext with localized text,
 * car icons, earned stars and lock state. A race is locked when the player's star total is below
 * its lockStars or the player owns none of its required car models. GetLockMessage reports the
 * first reason that applies, checked in that same order. UpdateLocks recomputes the lock, message
 * and new flags on the existing entries without rebuilding the list.
 */
using System.Collections.Generic;
using System.Linq;
using Declarations;


public class CupModel
{
	public CupContext viewModel { get; private set; }

	public CupModel(S.CarClass carClass)
	{
		viewModel = new CupContext();
		// Settings must hold a CampaignCups entry for this class, because the lines below read
		// cupSettings directly.
		CampaignCups cupSettings = GameSettings.instance.CampaignCups.Where((CampaignCups cup) => cup.carClass == carClass).FirstOrDefault();
		viewModel.CarClass = carClass;
		viewModel.Name = Localization.instance.Get(cupSettings.name);
		viewModel.LockStars = cupSettings.lockStars;
		// Races are added in the order they appear in GameSettings CampaignData.
		IEnumerable<CampaignData> races = GameSettings.instance.CampaignData.Where((CampaignData race) => race.carClass == carClass);
		foreach (CampaignData data in races)
		{
			// IsNew is forced false for a locked race. Both car icon paths are built even for
			// class-only races, and there CarVisible and CarVisibleSecond stay false.
			viewModel.Races.Add(new RaceContext
			{
				data = data,
				Icon = data.icon,
				Name = Localization.instance.Get(data.name),
				LockStars = data.lockStars,
				TotalStars = 5,
				CarRestriction = GetCarRestrictionMessage(data),
				CarVisible = data.carRestrictionType == CarRestrictionType.SingleCarModelRestriction || data.carRestrictionType == CarRestrictionType.DoubleCarModelRestriction,
				CarVisibleSecond = data.carRestrictionType == CarRestrictionType.DoubleCarModelRestriction,
				EarnedStars = GetEarnedStars(data),
				IsNew = (!IsRaceLocked(data) && IsRaceNew(data)),
				IsLocked = IsRaceLocked(data),
				LockMessage = GetLockMessage(data),
				CarIcon = "icons/car_" + data.carModelA,
				CarIconSecond = "icons/car_" + data.carModelB
			});
		}
	}

	public void UpdateLocks()
	{
		for (int i = 0; i < viewModel.Races.Count; i++)
		{
			RaceContext item = viewModel.Races.GetItem(i);
			item.IsLocked = IsRaceLocked(item.data);
			item.LockMessage = GetLockMessage(item.data);
			// IsRaceNew already returns false for locked races, so a race that has just unlocked
			// and has never been started shows as new here.
			item.IsNew = IsRaceNew(item.data);
		}
	}

	private bool IsRaceLockedBySingleCar(CampaignData race)
	{
		if (race.carRestrictionType == CarRestrictionType.SingleCarModelRestriction)
		{
			return !Global.UserProfile.cars.Any((S.Car car) => car.model == race.carModelA);
		}
		return false;
	}

	private bool IsRaceLockedByDoubleCar(CampaignData race)
	{
		if (race.carRestrictionType == CarRestrictionType.DoubleCarModelRestriction)
		{
			// For a double restriction, owning either model A or model B is enough to unlock the
			// race.
			return !Global.UserProfile.cars.Any((S.Car car) => car.model == race.carModelA || car.model == race.carModelB);
		}
		return false;
	}

	private bool IsRaceLocked(CampaignData race)
	{
		if (!IsRaceLockedByStars(race) && !IsRaceLockedBySingleCar(race))
		{
			return IsRaceLockedByDoubleCar(race);
		}
		return true;
	}

	private string GetCarRestrictionMessage(CampaignData race)
	{
		switch (race.carRestrictionType)
		{
		case CarRestrictionType.ClassRestriction:
			return string.Format(Localization.instance.Get("UI_LABEL_CAMPAIGN_CAR_CLASS"), race.carClass);
		case CarRestrictionType.SingleCarModelRestriction:
			return Localization.instance.Get("UI_CAR_MODEL_" + race.carModelA);
		case CarRestrictionType.DoubleCarModelRestriction:
			return string.Format("{0}/{1}", Localization.instance.Get("UI_CAR_MODEL_" + race.carModelA), Localization.instance.Get("UI_CAR_MODEL_" + race.carModelB));
		default:
			return string.Empty;
		}
	}

	private string GetLockMessage(CampaignData race)
	{
		if (IsRaceLockedByStars(race))
		{
			return string.Format(Localization.instance.Get("UI_LABEL_CAMPAIGN_LOCKED_BY_STARS"), race.lockStars);
		}
		if (IsRaceLockedBySingleCar(race))
		{
			return string.Format(Localization.instance.Get("UI_LABEL_CAMPAIGN_LOCKED_BY_SINGLE_CAR"), Localization.instance.Get("UI_CAR_MODEL_" + race.carModelA));
		}
		if (IsRaceLockedByDoubleCar(race))
		{
			return string.Format(Localization.instance.Get("UI_LABEL_CAMPAIGN_LOCKED_BY_DOUBLE_CAR"), Localization.instance.Get("UI_CAR_MODEL_" + race.carModelA), Localization.instance.Get("UI_CAR_MODEL_" + race.carModelB));
		}
		return string.Empty;
	}

	/// <summary>
	/// Reads the star total from the main menu context, which CampaignModel sets from
	/// CampaignStateHelper.Stars.
	/// </summary>
	private bool IsRaceLockedByStars(CampaignData race)
	{
		// Example: with lockStars 10, a total of 9 stars locks the race and 10 unlocks it, because
		// the test is strictly greater.
		return race.lockStars > MainMenuContext.instance.Stars;
	}

	private int GetEarnedStars(CampaignData race)
	{
		S.CampaignRaceState raceState = CampaignStateHelper.GetRaceState(race);
		return raceState.stars;
	}

	private bool IsRaceNew(CampaignData race)
	{
		S.CampaignRaceState raceState = CampaignStateHelper.GetRaceState(race);
		// For a race with no saved state, GetRaceState caches a default that is new. It stays new
		// until RaceContext.OnClick clears isNew.
		return !IsRaceLocked(race) && raceState.isNew;
	}
}

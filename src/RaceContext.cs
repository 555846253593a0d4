/*
 * A single campaign race entry for the view. It adds lock message, icon and car restriction values
 * to the node fields, and keeps the CampaignData it was built from. OnClick starts the race. It
 * ignores locked entries, switches to a required car if one is owned, and records the race as the
 * current campaign race in global state. It then starts the race through matchmaking and marks it
 * as no longer new.
 */
using System.Linq;
using Declarations;
using EZData;

public class RaceContext : CampaignNode
{
	/// <summary>
	/// CupModel sets this when building the entry. OnClick and UpdateLocks read it, so it has to be
	/// assigned.
	/// </summary>
	public CampaignData data;

	private readonly Property<string> _privateLockMessageProperty = new Property<string>();

	private readonly Property<string> _privateIconProperty = new Property<string>();

	private readonly Property<string> _privateCarRestrictionProperty = new Property<string>();

	/// <summary>
	/// CupModel makes CarVisible true for single and double car restrictions, and CarVisibleSecond
	/// true only for double ones.
	/// </summary>
	private readonly Property<bool> _privateCarVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateCarIconProperty = new Property<string>();

	private readonly Property<bool> _privateCarVisibleSecondProperty = new Property<bool>();

	private readonly Property<string> _privateCarIconSecondProperty = new Property<string>();

	public Property<string> LockMessageProperty
	{
		get
		{
			return _privateLockMessageProperty;
		}
	}

	public string LockMessage
	{
		get
		{
			return LockMessageProperty.GetValue();
		}
		set
		{
			LockMessageProperty.SetValue(value);
		}
	}

	public Property<string> IconProperty
	{
		get
		{
			return _privateIconProperty;
		}
	}

	public string Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public Property<string> CarRestrictionProperty
	{
		get
		{
			return _privateCarRestrictionProperty;
		}
	}

	public string CarRestriction
	{
		get
		{
			return CarRestrictionProperty.GetValue();
		}
		set
		{
			CarRestrictionProperty.SetValue(value);
		}
	}

	public Property<bool> CarVisibleProperty
	{
		get
		{
			return _privateCarVisibleProperty;
		}
	}

	public bool CarVisible
	{
		get
		{
			return CarVisibleProperty.GetValue();
		}
		set
		{
			CarVisibleProperty.SetValue(value);
		}
	}

	public Property<string> CarIconProperty
	{
		get
		{
			return _privateCarIconProperty;
		}
	}

	public string CarIcon
	{
		get
		{
			return CarIconProperty.GetValue();
		}
		set
		{
			CarIconProperty.SetValue(value);
		}
	}

	public Property<bool> CarVisibleSecondProperty
	{
		get
		{
			return _privateCarVisibleSecondProperty;
		}
	}

	public bool CarVisibleSecond
	{
		get
		{
			return CarVisibleSecondProperty.GetValue();
		}
		set
		{
			CarVisibleSecondProperty.SetValue(value);
		}
	}

	public Property<string> CarIconSecondProperty
	{
		get
		{
			return _privateCarIconSecondProperty;
		}
	}

	public string CarIconSecond
	{
		get
		{
			return CarIconSecondProperty.GetValue();
		}
		set
		{
			CarIconSecondProperty.SetValue(value);
		}
	}

	public void OnClick()
	{
		// The check reads the stored IsLocked flag, not the live rules, so it reflects the last
		// CupModel build or UpdateLocks call.
		if (IsLocked)
		{
			return;
		}
		// With a car model restriction, switch to car A if owned,
		// otherwise to car B if owned; if neither is owned the current car is kept.
		if (data.carRestrictionType != CarRestrictionType.ClassRestriction)
		{
			if (Global.UserProfile.cars.Any((S.Car car) => car.model == data.carModelA))
			{
				CarPurchaseManager.instance.TrySwitchCar(data.carModelA);
			}
			else if (Global.UserProfile.cars.Any((S.Car car) => car.model == data.carModelB))
			{
				CarPurchaseManager.instance.TrySwitchCar(data.carModelB);
			}
		}
		// Mode and campaign data are set before StartRaceImmediately, so they are in place when
		// the race start is requested.
		Global.instance.mode = RacingMode.CAMPAIGN_CLASSIC;
		Global.instance.campaignData = data;
		Global.MatchMaking.StartRaceImmediately(data.icon);
		// Because isNew becomes false, SetRaceState saves this state into the profile even with
		// zero stars.
		S.CampaignRaceState raceState = CampaignStateHelper.GetRaceState(data);
		raceState.isNew = false;
		CampaignStateHelper.SetRaceState(data, raceState);
	}
}

/*
 * Holds the leaderboard screen's state: three page flags, a loading flag and a friends-only flag.
 * It also holds record lists for the current season, for all time and per track, each paired with
 * a single player record. Alongside these are a track list with a selected track, season time text
 * and a progress value. The Show methods only pass on to the LeaderModel in model, so the page
 * switching logic lives there.
 */
using EZData;

public class LeaderContext : Context
{
	/// <summary>
	/// Assigned from outside. The three Show methods throw NullReferenceException if it is still
	/// null.
	/// </summary>
	public LeaderModel model;

	/// <summary>
	/// The three page flags are independent booleans, and nothing in this class keeps exactly one
	/// of them true.
	/// </summary>
	private readonly Property<bool> _privateIsPageCurrentSeasonProperty = new Property<bool>();

	private readonly Property<bool> _privateIsPageAllTimeProperty = new Property<bool>();

	private readonly Property<bool> _privateIsPageTrackRecordsProperty = new Property<bool>();

	private readonly Property<bool> _privateIsInLoadingProperty = new Property<bool>();

	/// <summary>
	/// Stored only. No method in this class reads it, so setting it changes nothing here by itself.
	/// </summary>
	private readonly Property<bool> _privateOnlyFriendsProperty = new Property<bool>();

	private readonly Collection<LeaderRecordContext> _privateCurrentSeasonRecords = new Collection<LeaderRecordContext>(false);

	/// <summary>
	/// Each VariableContext starts at null, so the player record and selected track accessors
	/// return null until a value is assigned.
	/// </summary>
	public readonly VariableContext<LeaderRecordContext> PlayerSeasonRecordEzVariableContext = new VariableContext<LeaderRecordContext>(null);

	private readonly Collection<LeaderRecordContext> _privateAllTimeRecords = new Collection<LeaderRecordContext>(false);

	public readonly VariableContext<LeaderRecordContext> PlayerAllTimeRecordEzVariableContext = new VariableContext<LeaderRecordContext>(null);

	private readonly Collection<LeaderRecordContext> _privateTrackRecords = new Collection<LeaderRecordContext>(false);

	public readonly VariableContext<LeaderRecordContext> PlayerTrackRecordEzVariableContext = new VariableContext<LeaderRecordContext>(null);

	public readonly VariableContext<LeaderTrackContext> SelectedTrackEzVariableContext = new VariableContext<LeaderTrackContext>(null);

	private readonly Collection<LeaderTrackContext> _privateTrackList = new Collection<LeaderTrackContext>(false);

	/// <summary>
	/// TimeRemain and TimeRemainDesc are plain strings, so any formatting of the remaining time is
	/// done by the code that sets them.
	/// </summary>
	private readonly Property<string> _privateTimeRemainProperty = new Property<string>();

	private readonly Property<string> _privateTimeRemainDescProperty = new Property<string>();

	/// <summary>
	/// No range is enforced on SeasonProgress here.
	/// </summary>
	private readonly Property<float> _privateSeasonProgressProperty = new Property<float>();

	public Property<bool> IsPageCurrentSeasonProperty
	{
		get
		{
			return _privateIsPageCurrentSeasonProperty;
		}
	}

	public bool IsPageCurrentSeason
	{
		get
		{
			return IsPageCurrentSeasonProperty.GetValue();
		}
		set
		{
			IsPageCurrentSeasonProperty.SetValue(value);
		}
	}

	public Property<bool> IsPageAllTimeProperty
	{
		get
		{
			return _privateIsPageAllTimeProperty;
		}
	}

	public bool IsPageAllTime
	{
		get
		{
			return IsPageAllTimeProperty.GetValue();
		}
		set
		{
			IsPageAllTimeProperty.SetValue(value);
		}
	}

	public Property<bool> IsPageTrackRecordsProperty
	{
		get
		{
			return _privateIsPageTrackRecordsProperty;
		}
	}

	public bool IsPageTrackRecords
	{
		get
		{
			return IsPageTrackRecordsProperty.GetValue();
		}
		set
		{
			IsPageTrackRecordsProperty.SetValue(value);
		}
	}

	public Property<bool> IsInLoadingProperty
	{
		get
		{
			return _privateIsInLoadingProperty;
		}
	}

	public bool IsInLoading
	{
		get
		{
			return IsInLoadingProperty.GetValue();
		}
		set
		{
			IsInLoadingProperty.SetValue(value);
		}
	}

	public Property<bool> OnlyFriendsProperty
	{
		get
		{
			return _privateOnlyFriendsProperty;
		}
	}

	public bool OnlyFriends
	{
		get
		{
			return OnlyFriendsProperty.GetValue();
		}
		set
		{
			OnlyFriendsProperty.SetValue(value);
		}
	}

	public Collection<LeaderRecordContext> CurrentSeasonRecords
	{
		get
		{
			return _privateCurrentSeasonRecords;
		}
	}

	/// <summary>
	/// Reads and writes go through the public VariableContext field, so code holding that field
	/// sees the same value as this property.
	/// </summary>
	public LeaderRecordContext PlayerSeasonRecord
	{
		get
		{
			return PlayerSeasonRecordEzVariableContext.Value;
		}
		set
		{
			PlayerSeasonRecordEzVariableContext.Value = value;
		}
	}

	public Collection<LeaderRecordContext> AllTimeRecords
	{
		get
		{
			return _privateAllTimeRecords;
		}
	}

	public LeaderRecordContext PlayerAllTimeRecord
	{
		get
		{
			return PlayerAllTimeRecordEzVariableContext.Value;
		}
		set
		{
			PlayerAllTimeRecordEzVariableContext.Value = value;
		}
	}

	public Collection<LeaderRecordContext> TrackRecords
	{
		get
		{
			return _privateTrackRecords;
		}
	}

	public LeaderRecordContext PlayerTrackRecord
	{
		get
		{
			return PlayerTrackRecordEzVariableContext.Value;
		}
		set
		{
			PlayerTrackRecordEzVariableContext.Value = value;
		}
	}

	/// <summary>
	/// Nothing here checks that the selected track is one of the items in TrackList.
	/// </summary>
	public LeaderTrackContext SelectedTrack
	{
		get
		{
			return SelectedTrackEzVariableContext.Value;
		}
		set
		{
			SelectedTrackEzVariableContext.Value = value;
		}
	}

	public Collection<LeaderTrackContext> TrackList
	{
		get
		{
			return _privateTrackList;
		}
	}

	public Property<string> TimeRemainProperty
	{
		get
		{
			return _privateTimeRemainProperty;
		}
	}

	public string TimeRemain
	{
		get
		{
			return TimeRemainProperty.GetValue();
		}
		set
		{
			TimeRemainProperty.SetValue(value);
		}
	}

	public Property<string> TimeRemainDescProperty
	{
		get
		{
			return _privateTimeRemainDescProperty;
		}
	}

	public string TimeRemainDesc
	{
		get
		{
			return TimeRemainDescProperty.GetValue();
		}
		set
		{
			TimeRemainDescProperty.SetValue(value);
		}
	}

	public Property<float> SeasonProgressProperty
	{
		get
		{
			return _privateSeasonProgressProperty;
		}
	}

	public float SeasonProgress
	{
		get
		{
			return SeasonProgressProperty.GetValue();
		}
		set
		{
			SeasonProgressProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Each Show method forwards to the model with no checks of its own, even when that page is
	/// already shown.
	/// </summary>
	public void ShowCurrentSeason()
	{
		model.ShowCurrentSeason();
	}

	public void ShowAllTime()
	{
		model.ShowAllTime();
	}

	public void ShowTrackRecords()
	{
		model.ShowTrackRecords();
	}
}

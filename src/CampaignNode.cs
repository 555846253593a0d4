/*
 * Holds the display state shared by campaign entries: a name, new and locked flags, and three star
 * counts. Each value sits in a Property object with a plain get/set wrapper over it, so code can
 * bind to the Property or read and write the value directly. CupContext and RaceContext extend it,
 * and CupModel fills it.
 */
using EZData;

public class CampaignNode : Context
{
	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<bool> _privateIsNewProperty = new Property<bool>();

	private readonly Property<bool> _privateIsLockedProperty = new Property<bool>();

	/// <summary>
	/// CupModel copies this from the lockStars value of the cup or race settings. Its own lock
	/// checks read those settings, not this field.
	/// </summary>
	private readonly Property<int> _privateLockStarsProperty = new Property<int>();

	private readonly Property<int> _privateEarnedStarsProperty = new Property<int>();

	/// <summary>
	/// CupModel sets this to 5 for every race it builds, while EarnedStars comes from the race's
	/// saved state.
	/// </summary>
	private readonly Property<int> _privateTotalStarsProperty = new Property<int>();

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<bool> IsNewProperty
	{
		get
		{
			return _privateIsNewProperty;
		}
	}

	public bool IsNew
	{
		get
		{
			return IsNewProperty.GetValue();
		}
		set
		{
			IsNewProperty.SetValue(value);
		}
	}

	public Property<bool> IsLockedProperty
	{
		get
		{
			return _privateIsLockedProperty;
		}
	}

	public bool IsLocked
	{
		get
		{
			return IsLockedProperty.GetValue();
		}
		set
		{
			IsLockedProperty.SetValue(value);
		}
	}

	public Property<int> LockStarsProperty
	{
		get
		{
			return _privateLockStarsProperty;
		}
	}

	public int LockStars
	{
		get
		{
			return LockStarsProperty.GetValue();
		}
		set
		{
			LockStarsProperty.SetValue(value);
		}
	}

	public Property<int> EarnedStarsProperty
	{
		get
		{
			return _privateEarnedStarsProperty;
		}
	}

	public int EarnedStars
	{
		get
		{
			return EarnedStarsProperty.GetValue();
		}
		set
		{
			EarnedStarsProperty.SetValue(value);
		}
	}

	public Property<int> TotalStarsProperty
	{
		get
		{
			return _privateTotalStarsProperty;
		}
	}

	public int TotalStars
	{
		get
		{
			return TotalStarsProperty.GetValue();
		}
		set
		{
			TotalStarsProperty.SetValue(value);
		}
	}
}

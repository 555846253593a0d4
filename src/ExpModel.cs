/*
 * Keeps the player's experience and level in the user profile, deriving the level from a threshold
 * table in game settings. Assigning Exp clamps it to non-negative, stores it, recomputes the
 * level, adds the level difference to a pending notification counter, raises the level, saves and
 * fires OnChangeExp. The read-only members give the current level's exp range and progress for
 * display. A debug console command sets Exp directly.
 */
using System.Linq;
using UnityEngine;

public partial class ExpModel : MonoBehaviour
{
	public System.Action OnChangeLevel;
	public System.Action OnChangeExp;
	public System.Action<bool> OnNotifyLevelUpChanged;

	#region DEBUG
	private void Start()
	{
		DebugConsole.RegisterCommand("set_exp", SetExp);
	}

	/// <summary>
	/// Takes the value from the second argument of the console command.
	/// </summary>
	private object SetExp(params string[] exp_value)
	{
		Exp = int.Parse(exp_value[1]);
		return "exp changed";
	}
	#endregion

	#region MODIFIED


	public int NextLevel
	{
		get
		{
			int nextLevel = Level.val + 1;
			return Mathf.Min(GameSettings.instance.ExpData.Count, nextLevel);
		}
	}

	public S.SecuredInt Level
	{
		get { return Global.UserProfile.player.Level; }
		set
		{
			// Level only rises; assigning an equal or lower value is ignored.
			if (Level < value)
			{
				Global.UserProfile.player.Level = value;
			}
		}
	}


	public S.SecuredInt Exp
	{
		get { return Global.UserProfile.player.Exp; }
		set
		{
			if (Exp != value)
			{
				value.val = Mathf.Clamp(value.val, 0, int.MaxValue);
				Global.UserProfile.player.Exp.val = value.val;

				int newLevel = GetLevelByExp(value.val);
				// Each level gained adds one pending notification, e.g. going from level 3 to exp
				// that reaches level 5 adds 2.
				Global.UserProfile.player.levelUpNotifyCount += (newLevel - Level.val);

				if (newLevel > Level)
				{
					Level.val = newLevel;
					NotifyNewLevel();
					GameStatistics.OnNewLevelReached(Level.val);
				}

				Global.Server.Save();
				ActionsUtil.TryCall(OnChangeExp);
			}
		}
	}

	public bool IsNeedToNotifyNewLevel
	{
		get { return Global.UserProfile.player.levelUpNotifyCount > 0; }
	}

	/// <summary>
	/// Returns the highest level whose threshold is at or below expValue, e.g. thresholds 0/100/250
	/// for levels 1/2/3 and 180 exp give level 2. Max throws if no entry qualifies.
	/// </summary>
	private int GetLevelByExp(int expValue)
	{
		var expDataSelect = GameSettings.instance.ExpData
			.Where(expData => expData.exp <= expValue)
			.Select(expData => expData.level);
		return expDataSelect.Max();
	}

	public int CurrentLevelMinExp
	{
		get
		{
			return GameSettings.instance.ExpData
				.Where(expData => expData.level == Level)
				.Select(expData => expData.exp)
				.First();
		}
	}
	/// <summary>
	/// The next level is capped at the table's entry count, so at level Count this returns the
	/// current level's own threshold.
	/// </summary>
	public int CurrentLevelMaxExp
	{
		get
		{
			int nextLevel = Level.val + 1;
			nextLevel = System.Math.Min(GameSettings.instance.ExpData.Count, nextLevel);
			return GameSettings.instance.ExpData
				.Where(expData => expData.level == nextLevel)
				.Select(expData => expData.exp)
				.First();
		}
	}

	public S.SecuredInt ExpToLevelUp { get { return CurrentLevelMaxExp - Exp; } }

	public float LevelProgress
	{
		get
		{
			// Below the cap it gives the fraction of the range, e.g. min 100, max 250, exp 180
			// gives 80/150 ≈ 0.53. At level Count min and max are the same entry, so a full bar is
			// returned instead.
			if (GameSettings.instance.ExpData.Count > Level)
			{
				return (float)(Exp.val - CurrentLevelMinExp) / (float)(CurrentLevelMaxExp - CurrentLevelMinExp);
			}
			else
			{
				return 1;
			}
		}
	}

	#endregion
}

/*
 * A data-binding context for one competition mode entry. Each bound value sits in an EZData
 * Property with a plain get/set wrapper, so UI bindings use the Property object and code uses the
 * value. OnClickPlay is the command the UI calls. It does nothing while IsLocked is true.
 * Otherwise it stores RacingMode in Global.instance.mode and branches by mode: it starts a race at
 * once, opens the track selection screen, or opens the campaign screen filtered to CarClass.
 */
using System;
using EZData;
using Sv = Server;
using UnityEngine;

public class CompetitionModeContext : Context
{
    /// <summary>
    /// A plain field, not a bound property. The default branch of OnClickPlay uses it both to pick
    /// the current campaign cup by index and to filter which cups stay visible.
    /// </summary>
    public S.CarClass CarClass;
    public RacingMode RacingMode;
    
	private readonly Property<string> _privateIconBigProperty = new Property<string>();
	public Property<string> IconBigProperty {
		get {
			return _privateIconBigProperty;
		}
	}
	public String IconBig {
		get {
			return _privateIconBigProperty.GetValue();
		}
		set {
			_privateIconBigProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateIconSmallProperty = new Property<string>();
	public Property<string> IconSmallProperty {
		get {
			return _privateIconSmallProperty;
		}
	}
	public String IconSmall {
		get {
			return _privateIconSmallProperty.GetValue();
		}
		set {
			_privateIconSmallProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	public Property<string> CaptionProperty {
		get {
			return _privateCaptionProperty;
		}
	}
	public String Caption {
		get {
			return _privateCaptionProperty.GetValue();
		}
		set {
			_privateCaptionProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty {
		get {
			return _privateDescriptionProperty;
		}
	}
	public String Description {
		get {
			return _privateDescriptionProperty.GetValue();
		}
		set {
			_privateDescriptionProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Fuel cost is bound as an int, while Revenue is bound as display text.
	/// </summary>
	private readonly Property<int> _privateFuelCostProperty = new Property<int>();
	public Property<int> FuelCostProperty {
		get {
			return _privateFuelCostProperty;
		}
	}
	public int FuelCost {
		get {
			return _privateFuelCostProperty.GetValue();
		}
		set {
			_privateFuelCostProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateRevenueProperty = new Property<string>();
	public Property<string> RevenueProperty {
		get {
			return _privateRevenueProperty;
		}
	}
	public String Revenue {
		get {
			return _privateRevenueProperty.GetValue();
		}
		set {
			_privateRevenueProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// While true, OnClickPlay returns without doing anything.
	/// </summary>
	private readonly Property<bool> _privateIsLockedProperty = new Property<bool>();
	public Property<bool> IsLockedProperty {
		get {
			return _privateIsLockedProperty;
		}
	}
	public bool IsLocked {
		get {
			return _privateIsLockedProperty.GetValue();
		}
		set {
			_privateIsLockedProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateLockTextProperty = new Property<string>();
	public Property<string> LockTextProperty {
		get {
			return _privateLockTextProperty;
		}
	}
	public String LockText {
		get {
			return _privateLockTextProperty.GetValue();
		}
		set {
			_privateLockTextProperty.SetValue(value);
		}
	}


	// ------
	// Commands
	// ------
	
	public void OnClickPlay() {
	    if (!IsLocked) {
	        // The mode is stored before the branch, so it is set for every unlocked mode,
	        // including network play, where only a screen is opened.
	        Global.instance.mode = RacingMode;
	        
	        switch (RacingMode) {
	            case RacingMode.DAILY_RACE:
	                // Server time is converted to a Unix timestamp and written to the player
	                // profile, and the data is saved before the race starts.
	                long curTime = TimeUtils.ConvertToUnixTimestamp(Global.Server.ServerTime);
	                Global.UserProfile.player.lastDailyRaceTimestamp = curTime;
                    Global.Server.Save();
                    
	                // The scene is picked at random from the tracks GameSettings reports as
	                // available.
	                Global.MatchMaking.StartRaceImmediately(GameSettings.instance.GetAvailableTracks().PickRandom().sceneName);
	                break;
	                
	            case RacingMode.DRAG_RACE:
	                // Drag races always load the single "track_drag" scene.
	                Global.MatchMaking.StartRaceImmediately("track_drag");
	                break;
	                
	            case RacingMode.NETWORK:
	                ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.TRACK_SELECT);
	                break;
	                
	            default:
	                // Cups are indexed by the class's numeric value minus one. For a class whose
	                // value is 3, this picks the cup at index 2.
	                MainMenuViewModel.instance.Context.CurrentCup = MainMenuViewModel.instance.Context.CampaignCups.GetItem((int)CarClass - 1);

                    // Every cup's Visible flag is recomputed, so only cups whose CarClass equals
                    // this mode's class remain shown.
                    for (int i = 0; i < MainMenuViewModel.instance.Context.CampaignCups.Count; i++) {
	                    var cup = MainMenuViewModel.instance.Context.CampaignCups.GetItem(i);
	                    cup.Visible = (cup.CarClass == CarClass);
	                }

	                ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.CAMPAIGN);
	                break;
	        }
	    }
	}
}

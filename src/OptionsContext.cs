/*
 * The binding context for the options screen. Volume and music mute are PersistentProperty values,
 * stored under "volume" and "mute_music" with defaults 1 and false. Quality, its description and
 * the credits and mobile flags are plain Properties. The commands send music and mobile quality
 * toggles to Model, which OptionsModel assigns in its constructor. ShowCredits only sets a flag,
 * and OptionsModel clears it on any screen change.
 */
using UnityEngine;
using EZData;

public class OptionsContext : Context {
    public OptionsModel Model;

	/// <summary>
	/// OptionsModel copies this value to AudioListener.volume at start and again on every change.
	/// </summary>
	private readonly PersistentProperty<float> _privateVolumeProperty = new PersistentProperty<float>("volume", 1f);
	public PersistentProperty<float> VolumeProperty {
		get {
			return this._privateVolumeProperty;
		}
	}
	public float Volume {
		get {
			return this._privateVolumeProperty.GetValue();
		}
		set {
			this._privateVolumeProperty.SetValue(value);
		}
	}
    
    /// <summary>
    /// Stored under "mute_music", default false; OptionsModel hands it to MusicPlayer on start.
    /// </summary>
    private readonly PersistentProperty<bool> _privateMuteMusicProperty = new PersistentProperty<bool>("mute_music", false);
	public PersistentProperty<bool> MuteMusicProperty {
		get {
			return this._privateMuteMusicProperty;
		}
	}
	public bool MuteMusic {
		get {
			return this._privateMuteMusicProperty.GetValue();
		}
		set {
            this._privateMuteMusicProperty.SetValue(value);
		}
	}

	/// <summary>
	/// A change here fires OnChange. OptionsModel handles it by choosing the quality from
	/// IsMobileHighQuality, not from this float.
	/// </summary>
	private readonly Property<float> _privateQualityProperty = new Property<float>();
	public Property<float> QualityProperty {
		get {
			return this._privateQualityProperty;
		}
	}
	public float Quality {
		get {
			return this._privateQualityProperty.GetValue();
		}
		set {
			this._privateQualityProperty.SetValue(value);
		}
	}
    
    private readonly Property<string> _privateQualityDescProperty = new Property<string>();
	public Property<string> QualityDescProperty {
		get {
			return this._privateQualityDescProperty;
		}
	}
	public string QualityDesc {
		get {
			return this._privateQualityDescProperty.GetValue();
		}
		set {
			this._privateQualityDescProperty.SetValue(value);
		}
	}

    private readonly Property<bool> _privateIsCreditsVisibleProperty = new Property<bool>();
	public Property<bool> IsCreditsVisibleProperty {
		get {
			return this._privateIsCreditsVisibleProperty;
		}
	}
	public bool IsCreditsVisible {
		get {
			return this._privateIsCreditsVisibleProperty.GetValue();
		}
		set {
			this._privateIsCreditsVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// True means a quality level above Fastest. OptionsModel keeps it in step with the quality
	/// manager and flips it on toggle.
	/// </summary>
	private readonly Property<bool> _privateIsMobileHighQualityProperty = new Property<bool>();
	public Property<bool> IsMobileHighQualityProperty {
		get {
			return this._privateIsMobileHighQualityProperty;
		}
	}
	public bool IsMobileHighQuality {
		get {
			return this._privateIsMobileHighQualityProperty.GetValue();
		}
		set {
			this._privateIsMobileHighQualityProperty.SetValue(value);
		}
	}

	/// <summary>
	/// OptionsModel sets this to true when it is created.
	/// </summary>
	private readonly Property<bool> _privateIsMobileProperty = new Property<bool>();
	public Property<bool> IsMobileProperty {
		get {
			return this._privateIsMobileProperty;
		}
	}
	public bool IsMobile {
		get {
			return this._privateIsMobileProperty.GetValue();
		}
		set {
			this._privateIsMobileProperty.SetValue(value);
		}
	}

  //
  // Commands
  //
  public void ShowCredits() {
    // Set only here; OptionsModel resets it to false whenever the screen changes.
    IsCreditsVisible = true;
  }

  public void ToggleMusic() {
    // Model must already be assigned for these commands; OptionsModel assigns it in its
    // constructor.
    Model.ToggleMusic();
  }

    public void ToggleMobileQuality() {
        Model.ToggleMobileQuality();
    }
}

/*
 * The binding context for one news entry. Its caption, revenue text, icon and two flags are EZData
 * Properties with plain wrappers. The model field links back to the NewsEventWinSeason that fills
 * these values. The UI's claim command, OnClickGetRevenue, is forwarded to that model, which pays
 * the reward and sets RevenueReceived.
 */
using System;
using EZData;

public class NewsEventContext : Context {
    /// <summary>
    /// Assigned by NewsModel right after the model is built. OnClickGetRevenue dereferences it, so
    /// it must be set before that command runs.
    /// </summary>
    public NewsEventWinSeason model;
  private readonly Property<string> _privateCaptionProperty = new Property<string>();
  public Property<String> CaptionProperty {
    get {
      return _privateCaptionProperty;
    }
  }
  public String Caption {
    get {
        // These wrappers go through the public Property getters instead of the backing fields;
        // both refer to the same object.
        return CaptionProperty.GetValue();
    }
    set {
        CaptionProperty.SetValue(value);
    }
  }
  private readonly Property<string> _privateRevenueProperty = new Property<string>();
  public Property<String> RevenueProperty {
    get {
      return _privateRevenueProperty;
    }
  }
  public String Revenue {
    get {
        return RevenueProperty.GetValue();
    }
    set {
        RevenueProperty.SetValue(value);
    }
  }
  /// <summary>
  /// NewsEventWinSeason sets this to true. When the reward is claimed, it decides whether the wall
  /// post message is logged.
  /// </summary>
  private readonly Property<bool> _privateShareOnWallProperty = new Property<bool>();
  public Property<bool> ShareOnWallProperty {
    get {
      return _privateShareOnWallProperty;
    }
  }
  public bool ShareOnWall {
    get {
        return ShareOnWallProperty.GetValue();
    }
    set {
        ShareOnWallProperty.SetValue(value);
    }
  }
  private readonly Property<string> _privateIconProperty = new Property<string>();
  public Property<String> IconProperty {
    get {
      return _privateIconProperty;
    }
  }
  public String Icon {
    get {
        return IconProperty.GetValue();
    }
    set {
        IconProperty.SetValue(value);
    }
  }
  /// <summary>
  /// True once the reward has been claimed. NewsEventWinSeason keeps it equal to the flag in the
  /// saved event data.
  /// </summary>
  private readonly Property<bool> _privateRevenueReceivedProperty = new Property<bool>();
  public Property<bool> RevenueReceivedProperty {
    get {
      return _privateRevenueReceivedProperty;
    }
  }
  public bool RevenueReceived {
    get {
        return RevenueReceivedProperty.GetValue();
    }
    set {
        RevenueReceivedProperty.SetValue(value);
    }
  }
    public void OnClickGetRevenue() {
        // Hands the UI command to the linked model.
        model.OnClickGetRevenue();
    }
  }

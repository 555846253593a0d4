/*
 * Groups competition modes under one car class for the UI: a bound caption, a collection of
 * CompetitionModeContext entries and a bound background position. The carClass field is a plain
 * value with no binding.
 */
using System;
using EZData;
using Sv = Server;
using UnityEngine;

public class CompetitionTierContext : Context
{
    public S.CarClass carClass;
    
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
	
	private readonly Collection<CompetitionModeContext> _privateCompetitionModes = new Collection<CompetitionModeContext>(false);
	public Collection<CompetitionModeContext> CompetitionModes {
		get {
			return _privateCompetitionModes;
		}
	}

	/// <summary>
	/// A Vector3 position bound for the tier's background element.
	/// </summary>
	private readonly Property<Vector3> _privateBackgroundPosProperty = new Property<Vector3>();
	public Property<Vector3> BackgroundPosProperty {
		get {
			return _privateBackgroundPosProperty;
		}
	}
	public Vector3 BackgroundPos {
		get {
			return _privateBackgroundPosProperty.GetValue();
		}
		set {
			_privateBackgroundPosProperty.SetValue(value);
		}
	}
}

/*
 * The binding context for the tuning part info panel: upgrade name, description, part image key,
 * and a flag for whether the garage screen is active. TechUpgradesModel writes all four from
 * garage and tuning events.
 */
using System;
using EZData;

public class TechUpgradesContext : Context
{
	private readonly Property<string> _privateUpgradeNameProperty = new Property<string>();
	public Property<string> UpgradeNameProperty {
		get {
			return _privateUpgradeNameProperty;
		}
	}
	public String UpgradeName {
		get {
			return _privateUpgradeNameProperty.GetValue();
		}
		set {
			_privateUpgradeNameProperty.SetValue(value);
		}
	}
	
	private readonly Property<string> _privateUpgradeDescriptionProperty = new Property<string>();
	public Property<string> UpgradeDescriptionProperty {
		get {
			return _privateUpgradeDescriptionProperty;
		}
	}
	public String UpgradeDescription {
		get {
			return _privateUpgradeDescriptionProperty.GetValue();
		}
		set {
			_privateUpgradeDescriptionProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Holds a part type name as text. TechUpgradesModel starts it at the engine category name and
	/// replaces it with the selected part's type name.
	/// </summary>
	private readonly Property<string> _privateTechUpgradeImageProperty = new Property<string>();
	public Property<string> TechUpgradeImageProperty {
		get {
			return _privateTechUpgradeImageProperty;
		}
	}
	public String TechUpgradeImage {
		get {
			return _privateTechUpgradeImageProperty.GetValue();
		}
		set {
			_privateTechUpgradeImageProperty.SetValue(value);
		}
	}
	
	/// <summary>
	/// Set true when the garage screen is shown and false when it is hidden.
	/// </summary>
	private readonly Property<bool> _privateIsInGarageProperty = new Property<bool>();
	public Property<bool> IsInGarageProperty {
		get {
			return _privateIsInGarageProperty;
		}
	}
	public bool IsInGarage {
		get {
			return _privateIsInGarageProperty.GetValue();
		}
		set {
			_privateIsInGarageProperty.SetValue(value);
		}
	}
}

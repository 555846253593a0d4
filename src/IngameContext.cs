/*
 * Root data context for the in-game UI, holding state flags (start light, race mode, init done,
 * intro finished) as bindable properties. It also holds a nested DragRacingCarContext inside a
 * VariableContext. Creating an instance registers it as the static instance and attaches a fresh
 * car context. Each new construction replaces the previous static reference.
 */
using UnityEngine;
using S;

using EZData;

public class IngameContext : Context
{
#region Fields

	/// <summary>
	/// Set in the constructor, so it points to the most recently created context.
	/// </summary>
	public static IngameContext	instance;

	private readonly Property<bool>	_privateStartLightVisibleProperty = new Property<bool>();

	private readonly Property<bool>	_privateIsDragRacingModeProperty = new Property<bool>();

	private readonly Property<bool>	_privateIsRacingModeProperty = new Property<bool>();

	private readonly Property<bool>	_privateIsInitDoneProperty = new Property<bool>();

	private readonly Property<bool>	_privateIsIntroFinishedProperty = new Property<bool>();

	/// <summary>
	/// The car context sits in a VariableContext, so swapping the car context reaches bindings
	/// through this one object.
	/// </summary>
	public readonly VariableContext<DragRacingCarContext>	DragRacingCarEzVariableContext		= new VariableContext<DragRacingCarContext>(null);

#endregion

#region Properties
	public Property<bool> StartLightVisibleProperty
	{
		get
		{
			return	_privateStartLightVisibleProperty;
		}
	}

	public bool StartLightVisible
	{
		set
		{
			StartLightVisibleProperty.SetValue(value);
		}
		get
		{
			return	StartLightVisibleProperty.GetValue();
		}
	}

	public Property<bool> IsDragRacingModeProperty
	{
		get
		{
			return	_privateIsDragRacingModeProperty;
		}
	}

	public bool IsDragRacingMode
	{
		set
		{
			IsDragRacingModeProperty.SetValue(value);
		}
		get
		{
			return	IsDragRacingModeProperty.GetValue();
		}
	}

	public Property<bool> IsRacingModeProperty
	{
		get
		{
			return	_privateIsRacingModeProperty;
		}
	}

	public bool IsRacingMode
	{
		set
		{
			IsRacingModeProperty.SetValue(value);
		}
		get
		{
			return	IsRacingModeProperty.GetValue();
		}
	}

	public Property<bool> IsInitDoneProperty
	{
		get
		{
			return	_privateIsInitDoneProperty;
		}
	}

	public bool IsInitDone
	{
		set
		{
			IsInitDoneProperty.SetValue(value);
		}
		get
		{
			return	IsInitDoneProperty.GetValue();
		}
	}

	public Property<bool> IsIntroFinishedProperty
	{
		get
		{
			return	_privateIsIntroFinishedProperty;
		}
	}

	public bool IsIntroFinished
	{
		set
		{
			IsIntroFinishedProperty.SetValue(value);
		}
		get
		{
			return	IsIntroFinishedProperty.GetValue();
		}
	}

	/// <summary>
	/// Reads and writes go through the variable context's Value, never through a separate field.
	/// </summary>
	public DragRacingCarContext DragRacingCar
	{
		set
		{
			DragRacingCarEzVariableContext.Value	= value;
		}
		get
		{
			return	DragRacingCarEzVariableContext.Value;
		}
	}

#endregion

	public IngameContext()
	{
		instance	= this;

        // Creating the car context here means bindings to DragRacingCar find a non-null value from
        // the start.
        DragRacingCar = new DragRacingCarContext();
	}
}

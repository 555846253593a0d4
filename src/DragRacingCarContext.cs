/*
 * Exposes a drag-race car's live state (speed, rpm, gear, nitro, rpm lamp, wheel slip, gas) as
 * bindable properties for the UI. Each value is kept in a private Property object. A public
 * accessor returns that Property for binding, and a plain property reads and writes through it.
 * The four input handlers pass button events straight to model. model must be assigned before any
 * of them is called.
 */
using EZData;
using UnityEngine;

public class DragRacingCarContext : Context
{
#region Fields

	/// <summary>
	/// Each backing Property is readonly, so views bound to it keep the same instance for the
	/// context's lifetime.
	/// </summary>
	private readonly Property<float>	_privateSpeedKmhProperty = new Property<float>();

	private readonly Property<float>	_privateRpmProperty = new Property<float>();

	private readonly Property<float>	_privateMaxRpmProperty = new Property<float>();

    private readonly Property<int>	_privateGearProperty = new Property<int>();

	private readonly Property<bool>	_privateIsHaveNitroProperty = new Property<bool>();

	private readonly Property<float>	_privateNitroAmountProperty = new Property<float>();

	/// <summary>
	/// The index of the rpm indicator lamp to light, kept as an integer separate from Rpm.
	/// </summary>
	private readonly Property<int>	_privateRpmLampIndexProperty = new Property<int>();

	private readonly Property<bool>	_privateWheelSlipProperty = new Property<bool>();

	private readonly Property<bool>	_privateIsGasWasPressedProperty = new Property<bool>();

    /// <summary>
    /// Not set by this class; the input handlers below dereference it directly.
    /// </summary>
    public DragRacingCar model;
	#endregion

#region Properties
	/// <summary>
	/// Binding targets use these accessors; the matching plain properties are for code.
	/// </summary>
	public Property<float>	SpeedKmhProperty
	{
		get
		{
			return	_privateSpeedKmhProperty;
		}
	}

	public float	SpeedKmh
	{
		set
		{
			// Values go through SetValue on the existing Property rather than replacing it, so
			// bindings stay attached.
			SpeedKmhProperty.SetValue(value);
		}
		get
		{
			return	SpeedKmhProperty.GetValue();
		}
	}

	public Property<float>	RpmProperty
	{
		get
		{
			return	_privateRpmProperty;
		}
	}

	public float	Rpm
	{
		set
		{
			RpmProperty.SetValue(value);
		}
		get
		{
			return	RpmProperty.GetValue();
		}
	}

	public Property<float>	MaxRpmProperty
	{
		get
		{
			return	_privateMaxRpmProperty;
		}
	}

	public float	MaxRpm
	{
		set
		{
			MaxRpmProperty.SetValue(value);
		}
		get
		{
			return	MaxRpmProperty.GetValue();
		}
	}

	public Property<int>	GearProperty
	{
		get
		{
			return	_privateGearProperty;
		}
	}

	public int		Gear
	{
		set
		{
			GearProperty.SetValue(value);
		}
		get
		{
			return	GearProperty.GetValue();
		}
	}

	public Property<bool>	IsHaveNitroProperty
	{
		get
		{
			return	_privateIsHaveNitroProperty;
		}
	}

	public bool		IsHaveNitro
	{
		set
		{
			IsHaveNitroProperty.SetValue(value);
		}
		get
		{
			return	IsHaveNitroProperty.GetValue();
		}
	}

	public Property<float>	NitroAmountProperty
	{
		get
		{
			return	_privateNitroAmountProperty;
		}
	}

	public float	NitroAmount
	{
		set
		{
			NitroAmountProperty.SetValue(value);
		}
		get
		{
			return	NitroAmountProperty.GetValue();
		}
	}

	public Property<int>	RpmLampIndexProperty
	{
		get
		{
			return	_privateRpmLampIndexProperty;
		}
	}

	public int		RpmLampIndex
	{
		set
		{
			RpmLampIndexProperty.SetValue(value);
		}
		get
		{
			return	RpmLampIndexProperty.GetValue();
		}
	}

	public Property<bool>	WheelSlipProperty
	{
		get
		{
			return	_privateWheelSlipProperty;
		}
	}

	public bool WheelSlip
	{
		set
		{
			WheelSlipProperty.SetValue(value);
		}
		get
		{
			return	WheelSlipProperty.GetValue();
		}
	}

	public Property<bool>	IsGasWasPressedProperty
	{
		get
		{
			return	_privateIsGasWasPressedProperty;
		}
	}

	public bool IsGasWasPressed
	{
		set
		{
			IsGasWasPressedProperty.SetValue(value);
		}
		get
		{
			return	IsGasWasPressedProperty.GetValue();
		}
	}

#endregion

    /// <summary>
    /// Each handler adds nothing of its own and forwards the event to model.
    /// </summary>
    public void OnPressGas()
    {
        model.OnPressGas();
    }

    public void OnReleaseGas()
    {
        model.OnReleaseGas();
    }

    public void OnPressGearUp()
    {
        model.OnPressGearUp();
    }

    public void OnPressNitro()
    {
        model.OnPressNitro();
    }
}

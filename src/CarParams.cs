/*
 * Pairs a float value with the car parameter it belongs to, and builds seven-entry lists covering
 * every parameter kind in one fixed order. The + and / operators only combine values of the same
 * kind; on a mismatch they log an error and return null. Results are stored through SetValue,
 * which rejects negative values. A rejected result therefore keeps the default value of 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class CarParams
{
	public float paramValue;
	public CAR_PARAMETERS parameter;
		
	public CarParams(){}

	/// <summary>
	/// Copies both fields, so the new object can change independently of the original.
	/// </summary>
	public CarParams(CarParams original) {
		paramValue = original.paramValue;
		parameter = original.parameter;
	}

	public CarParams (CAR_PARAMETERS par, float val)
	{
		paramValue = val;
		parameter = par;
	}

	public static List<CarParams> GetEmptyParamsList ()
	{
		// The order here matches GetParamsList, so entries at the same index hold the same
		// parameter.
		return new List<CarParams>() {
			new CarParams(CAR_PARAMETERS.SPEED, 0),
			new CarParams(CAR_PARAMETERS.ACCELERATION, 0),
			new CarParams(CAR_PARAMETERS.HANDLING, 0),
			new CarParams(CAR_PARAMETERS.VISUAL, 0),
			new CarParams(CAR_PARAMETERS.DURABILITY_BONUS, 0),
			new CarParams(CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS, 0),
			new CarParams(CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS, 0)
		};
	}

	public static List<CarParams> GetParamsList (float speed, float acceleration, float handling, float visual, float durability, float frontWheelsSidewayStiffness, float backWheelsSidewayStiffness)
	{
		return new List<CarParams>() {
			new CarParams(CAR_PARAMETERS.SPEED, speed),
			new CarParams(CAR_PARAMETERS.ACCELERATION, acceleration),
			new CarParams(CAR_PARAMETERS.HANDLING, handling),
			new CarParams(CAR_PARAMETERS.VISUAL, visual),
			new CarParams(CAR_PARAMETERS.DURABILITY_BONUS, durability),
			new CarParams(CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS, frontWheelsSidewayStiffness),
			new CarParams(CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS, backWheelsSidewayStiffness)
		};
	}
	
	public void SetParameter (CAR_PARAMETERS param)
	{
		parameter = param;
	}
	
	public CAR_PARAMETERS GetParameter ()
	{
		return parameter;
	}
	
	public void SetValue (float val)
	{
		// A negative value is logged and the old value kept; zero is accepted.
		if (val >= 0)
			paramValue = val;
		else
			RacingLog.LogError ("Can't set parameter " + parameter + " " + val);
	}

	public void AddValue (float val)
	{
		// Unlike SetValue, this accepts negative amounts and can drive the value below zero.
		paramValue += val;
	}

	public float GetValue ()
	{
		return paramValue;
	}

	public static CarParams GetZero (CAR_PARAMETERS parameter)
	{
		return new CarParams (parameter, 0f);
	}

	public static CarParams operator + (CarParams x1, CarParams x2)
	{
		if (x1.GetParameter () != x2.GetParameter ()) {
			RacingLog.LogError ("Can't add two CarParams with different params (" + x1.GetParameter () + " and + " + x2.GetParameter ());
			return null;
		}

		CarParams result = new CarParams();
		result.SetParameter (x1.GetParameter ());
		// A negative sum is rejected: 3 + (-5) gives -2, so the result keeps 0 and an error is
		// logged.
		result.SetValue (x1.GetValue () + x2.GetValue ());
		return result;
	}

	public static CarParams operator /(CarParams x1, CarParams x2)
	{
		if (x1.GetParameter () != x2.GetParameter ()) {
			RacingLog.LogError ("Can't divide two CarParams with different params");
			return null;
		}

		CarParams result = new CarParams();
		result.SetParameter (x1.GetParameter ());
		// Float division by zero does not throw: 5/0 is +Infinity and is stored; 0/0 is NaN and
		// -5/0 is -Infinity, both fail the check and leave 0.
		result.SetValue (x1.GetValue () / x2.GetValue ());
		return result;
	}

	public static CarParams operator * (CarParams x1, float x2)
	{
		// The kind comes from the left operand only; a negative product is rejected like a
		// negative sum.
		CarParams result = new CarParams();
		result.SetParameter (x1.GetParameter ());
		result.SetValue (x1.GetValue () * x2);
		return result;
	}
}

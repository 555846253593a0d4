/*
 * Applies tuning parameters to the car's physics once the tuning manager has them. Start runs Init
 * at once if parameters already exist; otherwise it waits for OnParametersInit. Init turns the
 * current parameter list into top speed, torque, steering curve and wheel stiffness, then sets a
 * fixed torque curve and steering angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarParameterConverter : MonoBehaviour 
{
    private CarTuningManager tuningMng;
	private PlayerCar2 car;
	private CarDurabilityModel durability;

	private void Start()
	{
		tuningMng = GetComponent<CarTuningManager>();
		car = GetComponent<PlayerCar2>();
		durability = GetComponent<CarDurabilityModel>();
		if (tuningMng.GetParameters() == null)
		{
			tuningMng.OnParametersInit += Init;
		}
		else
		{
			Init();
		}
		RacingLog.Log("Start Called " + gameObject.name);
	}

    void OnDestroy()
	{
		if (tuningMng != null)
		{
			tuningMng.OnParametersInit -= Init;
		}
	}

	void Init()
	{
		ProcessParameters(tuningMng.GetParameters().GetCurrent());
		car.SetupTorqueCurve(4.30f, 0.08f);
		car.MaxSteeringAngle = 15.0f;
	}
	
	private void ProcessParameters(List<CarParams> parameters)
	{
		// Durability is initialised before the loop reads its damage effect.
		durability.InitCarParams();
		// Bots outside the tutorial ignore damage: durabilityEffect stays 1. Other cars are
		// scaled, e.g. speed 200 with damage effect 0.9 gives 180.
		bool isBot = GetComponent<CarModeSwitcher>().mode == CarMode.BOT_MINE;
		isBot = isBot && !Global.TutorialManager.IsTutorialActive();

		float durabilityEffect = 1f;
		
		foreach (CarParams param in parameters)
		{
			switch (param.GetParameter())
			{
				case CAR_PARAMETERS.SPEED:
					car.MaxSpeedKmh = isBot ? param.GetValue() * durabilityEffect : param.GetValue() * durability.GetDamageEffect();
					break;
				case CAR_PARAMETERS.ACCELERATION:
					car.DefaultTorque = isBot ? param.GetValue() * durabilityEffect : param.GetValue() * durability.GetDamageEffect();
					break;
				case CAR_PARAMETERS.HANDLING:
					float handlingValue = param.GetValue();
					// The steering curve spans handling minus 7 up to handling, e.g. 20 gives 13
					// to 20.
					float storedHandling = handlingValue - 7f;
					car.SetupSteerSpeedCurve(storedHandling, handlingValue, 0.1f);
					break;
				case CAR_PARAMETERS.BACK_WHEELS_SIDEWAYS_STIFFNESS:
					// WheelFrictionCurve is a struct, so it is copied, changed and written back to
					// both wheels; bots get 0.002 extra stiffness.
					WheelFrictionCurve backSideCurve = car.BackLeftWheel.sidewaysFriction;
					backSideCurve.stiffness = isBot ? param.GetValue() + 0.002f : param.GetValue();
					car.BackLeftWheel.sidewaysFriction = backSideCurve;
					car.BackRightWheel.sidewaysFriction = backSideCurve;
					
					break;
				case CAR_PARAMETERS.FRONT_WHEELS_SIDEWAYS_STIFFNESS:
					WheelFrictionCurve frontSideCurve = car.FrontLeftWheel.sidewaysFriction;
					frontSideCurve.stiffness = isBot ? param.GetValue() + 0.002f : param.GetValue();
					car.FrontLeftWheel.sidewaysFriction = frontSideCurve;
					car.FrontRightWheel.sidewaysFriction = frontSideCurve;
					break;
			}
		}

		
	}


}

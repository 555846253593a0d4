/*
 * Holds one serializable set of car tuning values and applies it to a car. SetCar stores the
 * target, and ProcessParameters needs it called first. ProcessParameters copies speed, torque and
 * steering values into the car and has the car rebuild its torque and steer-speed curves from the
 * preset numbers. It then rewrites the forward and sideways friction stiffness on all four wheel
 * colliders, with the front pair and the back pair each sharing one value.
 */
using UnityEngine;

[System.Serializable]
public class CarParametersPreset
{
	public enum TYPE
	{
		LOW,
		MED,
		HIGH
	}

	public TYPE id;
	public bool processDbg;
	private PlayerCar2 car;
	public int defaultTorque=500;
	public float maxTorqueCurveVal=2;
	public float fallOffTorqueCurveVal=0.05f;
	public int maxSpeed=100;
	public float steeringAngle = 15;
	public float steerRotationSpeedMax = 45;
	public float steerRotationSpeedMin = 35;
	public float steerSpeedFallOff = 0.05f;
	public float frontForwardStiffness= 0.05f;
	public float frontSidewaysStiffness= 0.0085f;
	public float backForwardStiffness= 0.05f;
	public float backSidewaysStiffness = 0.0085f;

	public void SetCar(PlayerCar2 newCar)
	{
		car = newCar;
	}

	public void ProcessParameters()
	{
		car.MaxSpeedKmh = maxSpeed;
		car.DefaultTorque = defaultTorque;
		car.MaxSteeringAngle = steeringAngle;
		car.SetupTorqueCurve(maxTorqueCurveVal, fallOffTorqueCurveVal);
		car.SetupSteerSpeedCurve(steerRotationSpeedMin, steerRotationSpeedMax, steerSpeedFallOff);
		
		// WheelFrictionCurve is a struct, so each curve is copied out, edited and assigned back.
		// Only the left wheels are read, so the right wheels end up with the left-side curves,
		// differing only in the stiffness set here.
		WheelFrictionCurve wheelBackS = car.BackLeftWheel.sidewaysFriction;
		WheelFrictionCurve wheelBackF = car.BackLeftWheel.forwardFriction;
		WheelFrictionCurve wheelFrontS = car.FrontLeftWheel.sidewaysFriction;
		WheelFrictionCurve wheelFrontF = car.FrontLeftWheel.forwardFriction;
		wheelBackF.stiffness = backForwardStiffness;
		wheelBackS.stiffness = backSidewaysStiffness;
		wheelFrontF.stiffness = frontForwardStiffness;
		wheelFrontS.stiffness = frontSidewaysStiffness;

		car.BackLeftWheel.sidewaysFriction = wheelBackS;
		car.BackLeftWheel.forwardFriction = wheelBackF;
		car.BackRightWheel.sidewaysFriction = wheelBackS;
		car.BackRightWheel.forwardFriction = wheelBackF;
		car.FrontLeftWheel.sidewaysFriction = wheelFrontS;
		car.FrontLeftWheel.forwardFriction = wheelFrontF;
		car.FrontRightWheel.sidewaysFriction = wheelFrontS;
		car.FrontRightWheel.forwardFriction = wheelFrontF;
	}
}

/*
 * Stores motor, car and inertia rotator references plus min and max bounds for speed,
 * acceleration, handling and handling inertia.
 */
using UnityEngine;

public class CarTweaker : MonoBehaviour {

	public bool guiEnabled = false;
	public FakeMotor motor;
	public FakeCar car;
	public InertiaRotator inertiaRotator;

	public float speedMin = 25f;
	public float speedMax = 55f;
	 
	public float accMin = 25f;
	public float accMax = 55f;
	
	public float handlingMin = 2f;
	public float handlingMax = 6f;
	
	public float handlingInertiaMin = 2f;
	public float handlingInertiaMax = 6f;
	
}

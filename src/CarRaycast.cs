/*
 * Drives a raycast-wheel car from input axes each frame. Throttle sets the rear wheel speed, brake
 * overrides it with reverse speed, and steering turns the front wheels.
 */
using UnityEngine;

public class CarRaycast : MonoBehaviour {

	private float steerInput;
	private float throttleInput;
	private float brakeInput;
	
	public float wheelSpeed = 50f;
	public float steerAngle = 35f;
	
	public WheelRaycast wheelFL;
	public WheelRaycast wheelFR;
	public WheelRaycast wheelRL;
	public WheelRaycast wheelRR;

	void Start () {
	
	}
	
	void Update () {
		steerInput = Input.GetAxis("Horizontal");
		throttleInput = Input.GetAxis("Throttle");
		brakeInput = Input.GetAxis("Brake");
		
		wheelRL.speed = throttleInput * wheelSpeed;
		wheelRR.speed = throttleInput * wheelSpeed;
		
		// Any brake input wins over throttle; e.g. brake 0.5 with wheelSpeed 50 gives a rear speed
		// of -25.
		if (brakeInput > 0) {
			wheelRL.speed = -brakeInput * wheelSpeed;
			wheelRR.speed = -brakeInput * wheelSpeed;
		}
		
		wheelFL.transform.localRotation = Quaternion.Euler(0, steerInput * steerAngle, 0);
		wheelFR.transform.localRotation = Quaternion.Euler(0, steerInput * steerAngle, 0);
		
		RacingLog.Log(steerInput);
	}
}

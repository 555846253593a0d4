/*
 * Simulates a single motor speed that FakeCar uses as the target wheel speed. Each physics step
 * throttle minus brake becomes acceleration shaped by accCurve, or braking at brakeAcc when the
 * input opposes the current direction. Drag applies only with no input, and the result is clamped
 * to the reverse and turbo limits. FakeCar then calls AddForceOnMotor to keep the motor near the
 * real wheel speed.
 */
using UnityEngine;

public class FakeMotor : MonoBehaviour {
	public AnimationCurve accCurve;
	public FakeCar fakeCar;

	public float brakeAcc = 70;
	public float acc = 50;
	public float maxDrag = 1;
	public float minDrag = 0.1f;
	public float maxMotorSpeed = 20;
	public float maxReverseMotorSpeedCoeff = 0.3f;

	public float turbo = 1;

	public float motorInput;
	private float motorSpeed;

	private RaceController raceController;

	public float MotorSpeed {
		get { return motorSpeed; }
	}

	private void Start() {
		raceController = Main.instance.raceController;

		// Bots get 10% more top speed and acceleration.
		if (transform.root.GetComponent<CarModeSwitcher>().mode == CarMode.BOT_MINE) {
			maxMotorSpeed *= 1.1f;
			acc *= 1.1f;
		}
	}

	private void FixedUpdate() {

		if (raceController.IsDriveLocked) {
			motorInput = 0;
		} else {
			motorInput = fakeCar.Accelarate - fakeCar.Brake;
		}

		// We reverse the input far less effectively than we accelerate forward.
		motorInput = Mathf.Clamp(motorInput , -0.33f, 1f); 

		float v = Mathf.Abs(motorSpeed) / maxMotorSpeed;
		float maxCurAcceleration = accCurve.Evaluate(v) * acc;
	
		// Mathf.Sign returns 1 for zero, so from rest a non-negative input uses curve acceleration
		// and a negative input uses brakeAcc.
		if (Mathf.Approximately(Mathf.Sign(motorSpeed), Mathf.Sign(motorInput))) {
			motorSpeed += motorInput * maxCurAcceleration * Time.fixedDeltaTime;
		} else {
			motorSpeed += motorInput * brakeAcc * Time.fixedDeltaTime;
		}

		float drag;
		if (!Mathf.Approximately(motorInput, 0)) {
			drag = 0;	
		} else {
			drag = Mathf.Lerp(minDrag, maxDrag, v);
		}
		motorSpeed -= motorSpeed * drag * Time.fixedDeltaTime;

		// With the defaults the range is -6 to 20 at turbo 1, and turbo raises only the forward
		// limit.
		motorSpeed = Mathf.Clamp(motorSpeed, -maxMotorSpeed * maxReverseMotorSpeedCoeff, maxMotorSpeed * turbo);
	}

	public void AddForceOnMotor(float wheelSlipSpeed) {
		// wheelSlipSpeed plus motorSpeed is the wheel's forward speed, so the motor is held within
		// that speed's magnitude plus a fifth of the top speed; at wheel speed 5 and top speed 20
		// the motor lies in [-9, 9].
		float maxSlippage = maxMotorSpeed / 5;

		float v = motorSpeed + wheelSlipSpeed; 
		float min = Mathf.Max(-Mathf.Abs(v) - maxSlippage, -maxMotorSpeed);
		float max = Mathf.Min(Mathf.Abs(v) + maxSlippage, maxMotorSpeed);

		motorSpeed = Mathf.Clamp(motorSpeed, min, max);
	}
}

/*
 * Drives an arcade car from ICar inputs each physics step. A steering value ramps toward the input
 * and is scaled into a turn speed that advances the InertiaRotator's heading. Yaw torque then
 * pulls the body toward that heading. Forward drive comes from FakeMotor: the wheel rigidbody's
 * slip against the motor speed is fed back to limit the motor, and while grounded a force pushes
 * the wheel toward the motor speed. Hard collisions snap the heading to the body's yaw or along a
 * wall, and Update turns the front wheel meshes and sets skidmark intensity from this state.
 */
using UnityEngine;

public class FakeCar : MonoBehaviour, ICar
{
	#region ICar
	public float Accelarate { get; set; }
	public float Brake { get; set; }

	public float steering;
	public float steeringInput;
	public float Steer {
		get { return steeringInput; }
		set { steeringInput = value; }
	}

	/// <summary>
	/// Body speed converted by RacingUtils.MsToKmh and rounded to the nearest integer.
	/// </summary>
	public int CurrentSpeed { get { return Mathf.RoundToInt(RacingUtils.MsToKmh(rigidbody.velocity.magnitude)); } }
	public bool Handbrake { get; set; }
	#endregion

	public float speedForMaxTurnSpeed = 10;
	public CarSkidmarks skidmarks;
	public AnimationCurve steeringBySpeedCurve;
	public InertiaRotator inertiaRotator;

	public bool guiEnabled;

	public ConfigurableJoint mainJoint;

	public RaceController raceController;

	public float steerMinTurnSpeed = 0.5f;
	public float steerMaxTurnSpeed = 3;
	public float steerSpeed = 3;
	public float steerGravity = 6;
	public float speedLooseInRotation = 3;

	public Vector3 localVelocity;

	private void Start() {
		skidmarks = GetComponent<CarSkidmarks>();

		raceController = Main.instance.raceController;
		// For BOT_MINE cars the heading is not advanced from steering in FixedUpdate.
		isBot = transform.root.GetComponent<CarModeSwitcher>().mode == CarMode.BOT_MINE;
	}

	public float maxVisualWheelsAngleRotation = 40;

	public Transform wheelRL, wheelRR, wheelFL, wheelFR;
	public WheelRaycast mainWheel;

	private float angleBetweenWheelAndBody;

	public Rigidbody wheel;

	private float rotationSpeed = 25;
	private float rotationDamping = 250;
	public float currentTurnSpeed;
	private float currentMaxTurnSpeed;
	public bool isOnGround;

	public FakeMotor motor;

	private bool isBot;

	private void FixedUpdate() {
		// A 0.4-unit ray straight down from the pivot; drive force reaches the wheel only when it
		// hits.
		isOnGround = Physics.Raycast(transform.position, Vector3.down, 0.4f);

		// While drive is locked, horizontal position and yaw are frozen and the rest of the step
		// is skipped; the constraints are cleared again once the lock lifts.
		if (raceController.IsDriveLocked) {
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY; 
			return;
		} else {
			rigidbody.constraints = RigidbodyConstraints.None; 
		}

		localVelocity = transform.InverseTransformDirection(rigidbody.velocity);

		// steering
		if (steeringInput < -0.01f) {
			// Local forward velocity picks the direction, so steering is inverted when reversing,
			// and a forward speed of exactly zero counts as reversing.
			if (localVelocity.z > 0) {
				// move right
				steering -= Time.deltaTime * steerSpeed;
			} else {
				// turn when backing up
				steering += Time.deltaTime * steerSpeed;
			}
		} else if (steeringInput > 0.01f) {
			if (localVelocity.z > 0) {
				// move left
				steering += Time.deltaTime * steerSpeed;
			} else {
				// turn when backing up
				steering -= Time.deltaTime * steerSpeed;
			}
		} else if (steering < 0) {
			// With no input, steering decays toward zero at steerGravity per second and the clamp
			// stops it at zero: -0.05 with steerGravity 6 and a 0.02 s step would reach +0.07, so
			// it clamps to 0.
			steering += Time.deltaTime * steerGravity;
			steering = Mathf.Clamp(steering, -1, 0); 
		} else {
			steering -= Time.deltaTime * steerGravity;
			steering = Mathf.Clamp(steering, 0, 1);
		}
		steering = Mathf.Clamp(steering, -1, 1);

		Vector3 wheelVelocity = transform.InverseTransformDirection(wheel.velocity);
		// Wheel speed as a 0..1 fraction of the motor's top speed, used to sample
		// steeringBySpeedCurve.
		float v = Mathf.InverseLerp(0, motor.maxMotorSpeed, wheelVelocity.magnitude);
		// Turn speed rises from steerMinTurnSpeed to steerMaxTurnSpeed as body speed reaches
		// speedForMaxTurnSpeed, then is scaled by the curve; with the defaults, speed 5 gives
		// Lerp(0.5, 3, 0.5) = 1.75 before the curve.
		currentMaxTurnSpeed = Mathf.Lerp(steerMinTurnSpeed, steerMaxTurnSpeed, localVelocity.magnitude / speedForMaxTurnSpeed) * steeringBySpeedCurve.Evaluate(v);

		// Only one multiplier applies, in this priority: turbo cuts turning to a third, otherwise
		// braking doubles it, otherwise coasting with no throttle gives 1.5x.
		if (motor.turbo > 1.01f) {
			currentMaxTurnSpeed *= 0.33f;
		} else if (Brake > 0) {
			currentMaxTurnSpeed *= 2f;
		} else if (Mathf.Approximately(Accelarate, 0)) {
			currentMaxTurnSpeed *= 1.5f;
		}

		// This amount is added to the heading angle once per physics step with no deltaTime
		// factor, so it is an angle per step.
		currentTurnSpeed = steering * currentMaxTurnSpeed;

		if (!isBot) {
			inertiaRotator.angle += currentTurnSpeed;
		}

		// Also read by Update to drive skidmarks.
		angleBetweenWheelAndBody = BrasatecMath.AngleBetweenTwoQuaternions(inertiaRotator.TargetRotation, rigidbody.rotation);

		// rotation
		float torque = -angleBetweenWheelAndBody * rotationSpeed - rigidbody.angularVelocity.y * rotationDamping;
		// Yaw torque is proportional to the heading error, scaled by rotationSpeed, minus the
		// current yaw angular velocity scaled by rotationDamping, which keeps the body from
		// overshooting the heading.
		rigidbody.AddTorque(0, torque, 0);


		float motorSpeed = motor.MotorSpeed;

		// Passed to the motor every step, airborne or not, so the motor speed cannot run away from
		// the real wheel speed.
		float wheelSlipSpeed = wheelVelocity.z - motorSpeed;

		motor.AddForceOnMotor(wheelSlipSpeed);

		if (isOnGround) {
			// Force is 50 times the gap between motor and wheel forward speed, minus the wheel
			// speed as light drag; motor 10 and wheel 8 give 100 - 8 = 92 along the wheel's local
			// z.
			float acc = (motorSpeed - wheelVelocity.z);
			float pAcc = acc * 50;
			float f = -wheelVelocity.z * 1;

			float p = pAcc + f;

			wheel.AddRelativeForce(0, 0, p);
		}
	}

	private void OnCollisionStay(Collision collInfo) {
		// Only impacts faster than 5 against objects that have a rigidbody reset the heading.
		if (collInfo.relativeVelocity.magnitude < 5 || collInfo.rigidbody == null) {
			return;
		}

		// The heading first snaps to the body's current yaw so steering stops pulling against the
		// impact.
		inertiaRotator.ResetRotationTo( rigidbody.rotation.eulerAngles.y);

		foreach (ContactPoint p in collInfo.contacts) {
			// Mostly vertical normals, such as floor or ceiling contacts, are skipped.
			if (Mathf.Abs(p.normal.y) > 0.5f) {
				continue;
			}

			// Despite its name, dot holds the angle result; its sign picks which way the normal is
			// turned 90 degrees, giving a direction along the contact surface.
			float dot = BrasatecMath.AngleBetweenTwoVectors(p.normal.normalized, rigidbody.velocity.normalized);
			Vector3 normal = p.normal.normalized;
			if (dot > 0) {
				normal = Quaternion.Euler(0, 90, 0) * normal;
			} else {
				normal = Quaternion.Euler(0, -90, 0) * normal;
			}

			float angle = Quaternion.LookRotation(normal).eulerAngles.y;
			float dAngle = Mathf.DeltaAngle(angle, inertiaRotator.angle);
			// The surface direction becomes the heading only if it is within 90 degrees of the yaw
			// just set, and the first such contact wins.
			if (Mathf.Abs(dAngle) < 90) {
				inertiaRotator.ResetRotationTo(angle);
				break;
			}
		}
	}

	private void Update() {
		// The visual update needs all four wheel transforms assigned.
		if (wheelRL == null || wheelRR == null || wheelFR == null || wheelFL == null) {
			return;
		}

		// rotation
		float currentWheelsAngleRotation = maxVisualWheelsAngleRotation * steering;

		// flip wheels when backing up
		if (localVelocity.z < 0) {
			// Mirrors the inverted steering that FixedUpdate uses when reversing.
			currentWheelsAngleRotation = -currentWheelsAngleRotation;
		}
		wheelFL.transform.localEulerAngles = Vector3.up * (currentWheelsAngleRotation + 180);
		wheelFR.transform.localEulerAngles = Vector3.up * currentWheelsAngleRotation;

		float start = 2;
		float end = 10;

		// Full skid when braking while moving forward or accelerating while moving backward.
		float bt = Brake > 0 && localVelocity.z > 0 || Accelarate > 0 && localVelocity.z < 0 ? 1 : 0;

		float v = Mathf.Abs(angleBetweenWheelAndBody);
		// Ramps 0..1 as the heading error grows from 2 to 10.
		float sk = Mathf.InverseLerp(start, end, v);
		// Launch wheelspin: full at zero forward speed and fading to 0 at 15; at 7.5 it is 0.5.
		float st = Accelarate > 0 && localVelocity.z > 0 ? (1 - Mathf.InverseLerp(0, end * 1.5f, localVelocity.z)) : 0;

		float skidIntensity = Mathf.Max(st, sk, bt);
		// Intensities of 0.1 or less are cut to zero.
		if (skidIntensity > 0.1f) {
			skidmarks.SetIntensity(skidIntensity);
		} else {
			skidmarks.SetIntensity(0f);
		}
	}
}

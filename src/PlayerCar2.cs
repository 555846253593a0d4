/*
 * Drives a front-wheel-drive car through four WheelColliders from the Accelarate, Brake and Steer
 * values that other code sets. Each Update derives engine RPM and gear from front-wheel rpm and
 * scales torque by a curve over current speed divided by RealMaxSpeed. It then either brakes
 * against the direction of travel, reverses, or drives forward, putting motor and brake torque on
 * the front wheels only. Steering is set directly for bots and rate-limited through lastAlpha for
 * everyone else. FixedUpdate casts a forward ray whose result, obstacleFound, Update reads to
 * block forward torque.
 */
using UnityEngine;
using System;

public class PlayerCar2 : MonoBehaviour, ICar 
{
    public WheelCollider FrontLeftWheel, FrontRightWheel, BackLeftWheel, BackRightWheel;

    /// <summary>
    /// Front-wheel forward-friction asymptote used while driving; the braking value below replaces
    /// it while braking against motion.
    /// </summary>
    public float forwardFrictionInMotion = 10000;
    public float forwardFrictionInBraking = 1800;

    /// <summary>
    /// Update indexes this with CurrentGear every frame and divides by the entry, so the array must
    /// be non-empty and CurrentGear must stay in range.
    /// </summary>
    public float[] GearRatio;
    public int CurrentGear;
    public float MaxEngineRPM = 3000.0f;
    public float MinEngineRPM = 1000.0f;

    private float EngineTorque;

    public AnimationCurve SteeringSensCurve;
    public AnimationCurve TorqueCoeffCurve;
    public AnimationCurve SteeringSpeedVal;
    public AnimationCurve AbsoluteSpeed2Steering;

    public float EngineRPM;

    public Vector3 localVelocity;

    /// <summary>
    /// Speed in km/h divided by this gives the input to AbsoluteSpeed2Steering.
    /// </summary>
    public int absoluteSpeedMaxVal = 150;

    /// <summary>
    /// Only y and z are kept from the inspector value; ShiftGears rewrites x every Update.
    /// </summary>
    public Vector3 centerOfMassOffset = new Vector3(0, -1, 0);
    public float centerOfMassCorrectionCoeff = 0.1f;
    public float centerOfMassCorrectionClamp = 0.5f;

    public float rearWheelStifness = 0.16f;

    public float MaxSpeedKmh = 150;
    public float MaxSpeedMultiplier = 1;
    public float turboMaxSpeedCoeff = 1.25f;
    public float turboTorqueCoeff = 1.25f;

    public float rearSpeedTorque = 400;
    public float maxRearSpeed = 20;
    public float BrakeTorque = 1800;
    public float MaxSteeringAngle = 15;
    public float handBrakeBackSidewaysStiffness = 0.001f;
    public float handBrakeFrontSidewaysStiffness = 0.001f;
    public float handBrakeFrontForwardStiffness = 0.001f;
    public float handBrakeBackForwardStiffness = 0.001f;
    public float handBrakeInterpolationSmoothIn = 1;
    public float handBrakeInterpolationSmoothOut = 1;
    public float handBrakeSteerSpeedCoeff = 1.5f;

    /// <summary>
    /// Scales reverse drive torque.
    /// </summary>
    private float rearSpeedCoeff = 0.6f;

    public CarSkidmarks skidmarks;

    private float driveShaftSpeed;

    public float DriveShaftSpeed 
    {
        get 
        {
            return driveShaftSpeed;
        }
    }

    /// <summary>
    /// Written by other code and read in Update: Accelarate and Brake are tested for values above
    /// zero, and Steer's sign and size drive steering.
    /// </summary>
    public float Accelarate { get; set; }
    public float Brake { get; set; }
    public float Steer { get; set; }
    public bool Handbrake { get; set; }

    public float DefaultTorque { get; set; }
    
    public bool turbo = false;

    private RaceController raceController;
    private CarMode mode;
    private CarVisibleHelper carVisibility;

    /// <summary>
    /// With turbo on and the defaults, 150 * 1.25 * 1 = 187.5 km/h; speeds are divided by this for
    /// torque and speed coefficients.
    /// </summary>
    public float RealMaxSpeed
    {
        get
        {
            float val = turbo ? MaxSpeedKmh * turboMaxSpeedCoeff : MaxSpeedKmh;
            return val * MaxSpeedMultiplier;
        }
    }

    /// <summary>
    /// Needs CarSkidmarks, CarModeSwitcher and CarVisibleHelper components on the same object;
    /// skidmark optimization is turned off only in PLAYER_PVP_MINE mode.
    /// </summary>
    private void Start()
    {
        rigidbody.centerOfMass = centerOfMassOffset;
        raceController = Main.instance.raceController;
        skidmarks = GetComponent<CarSkidmarks>();
        mode = GetComponent<CarModeSwitcher>().mode;
        carVisibility = GetComponent<CarVisibleHelper>();

        skidmarks.SetOptimization(!(mode == CarMode.PLAYER_PVP_MINE));
    }

    /// <summary>
    /// Uses rear-left sideways slip and front-left forward slip; the larger maps from 2..15 to
    /// 0..1, so slip 8.5 gives 0.5, and marks are cleared while the car is not visible.
    /// </summary>
    private void CalculateSkidmarks()
    {
        WheelHit hitBack;
        BackLeftWheel.GetGroundHit(out hitBack);

        WheelHit hitFront;
        FrontLeftWheel.GetGroundHit(out hitFront);

        float sidewaysSlip = Mathf.Abs(hitBack.sidewaysSlip);
        float forwardSlip = Math.Abs(hitFront.forwardSlip);

        float maxSlip = Mathf.Max(sidewaysSlip, forwardSlip);
        float skidmarkIntensity = Mathf.InverseLerp(2, 15, maxSlip);

        if (maxSlip > 2 && carVisibility.IsCarVisible)
            skidmarks.SetIntensity(skidmarkIntensity);
        else
            skidmarks.SetIntensity(0);
    }

    /// <summary>
    /// True when at least one wheel touches the ground.
    /// </summary>
    public bool IsGrounded 
    {
        get
        {
            return FrontLeftWheel.isGrounded ||
                    FrontRightWheel.isGrounded ||
                    BackLeftWheel.isGrounded ||
                    BackRightWheel.isGrounded;
        }
    }
    
    /// <summary>
    /// Overwrites keys 0 and 1 so the curve stays flat at maxValue from 0 to fallOffVal; the curve
    /// needs at least two keys, and an out-of-range value logs an error and leaves it unchanged.
    /// </summary>
    public void SetupTorqueCurve(float maxValue, float fallOffVal)
    {
        if (fallOffVal < 0 || fallOffVal > 1)
        {
            RacingLog.LogError("SetupTorqueCurve: durationVal is not in 0-1 range");
            return;
        }

        TorqueCoeffCurve.MoveKey(0, new Keyframe(0, maxValue));
        TorqueCoeffCurve.MoveKey(1, new Keyframe(fallOffVal, maxValue));
    }

    /// <summary>
    /// Sets three keys: flat at maxValue up to fallOff, then falling to minValue at 1; the curve
    /// needs at least three keys.
    /// </summary>
    public void SetupSteerSpeedCurve(float minValue, float maxValue, float fallOff)
    {
        if (fallOff < 0 || fallOff > 1)
        {
            RacingLog.LogError("SetupTorqueCurve: durationVal is not in 0-1 range");
            return;
        }

        SteeringSpeedVal.MoveKey(0, new Keyframe(0, maxValue));
        SteeringSpeedVal.MoveKey(1, new Keyframe(fallOff, maxValue));
        SteeringSpeedVal.MoveKey(2, new Keyframe(1, minValue));
        SteeringSpeedVal.SmoothTangents(2, 0);
    }
    
    /// <summary>
    /// Goes above 1 when the car exceeds RealMaxSpeed.
    /// </summary>
    public float GetCurSpeedCoeff()
    {
        float speed = RacingUtils.MsToKmh(rigidbody.velocity.magnitude);
        float maxSpeed = RealMaxSpeed;
        return speed / maxSpeed;
    }

    /// <summary>
    /// Bypasses lastAlpha, so in non-bot modes the next Update steers again from the stored angle.
    /// </summary>
    public void ForceSetSteerAngle(float angle)
    {
        FrontLeftWheel.steerAngle = angle;
        FrontRightWheel.steerAngle = angle;
    }

    public float GetWheelSteerAngle()
    {
        return FrontLeftWheel.steerAngle;
    }

    /// <summary>
    /// While driving is locked, the front wheels are held with a small brake torque and steering,
    /// torque and skidmarks are all skipped.
    /// </summary>
    private void Update()
    {
        if (raceController.IsDriveLocked)
        {
            FrontLeftWheel.brakeTorque = 100;
            FrontRightWheel.brakeTorque = 100;
            return;
        }

        rigidbody.constraints = RigidbodyConstraints.None;

        FrontLeftWheel.brakeTorque = 0;
        FrontRightWheel.brakeTorque = 0;

        // Average front rpm times the current ratio: rpm 500 and 600 with ratio 4 gives 2200; the
        // result is negative when rolling backwards.
        EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
        ShiftGears();

        float speed = RacingUtils.MsToKmh(rigidbody.velocity.magnitude);
        float maxSpeed = RealMaxSpeed;
        float speedCoeff = speed / maxSpeed;

        EngineTorque = DefaultTorque * TorqueCoeffCurve.Evaluate(speedCoeff) * (turbo ? turboTorqueCoeff : 1);
        // No drive torque at or above RealMaxSpeed.
        EngineTorque = speedCoeff >= 1 ? 0 : EngineTorque;

        // When rolling backwards, a fixed reverse torque applies only up to maxRearSpeed km/h.
        if (EngineRPM < 0)
            EngineTorque = speed <= maxRearSpeed ? rearSpeedTorque : 0;

        // This local hides the field of the same name, which ShiftGears sets.
        Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        // Проверяем: не жмём ли мы газ, катясь назад
        bool isMovingForward = Accelarate > 0.0f && localVelocity.z < -5;
        
        // Проверяем: не жмём ли мы тормоз, катясь вперёд
        bool isMovingBackward = Brake > 0.0f && localVelocity.z > 5;

        // Если мы напластовали газу в обратную сторону, Едем значит
        if (isMovingForward || isMovingBackward)
        {
            // Grip is lowered and drive cut, and brake torque follows the larger input: Brake 0.5
            // with BrakeTorque 1800 gives 900.
            SetFrontAxisForwardAsymptoteValue(forwardFrictionInBraking);
            FrontLeftWheel.motorTorque = 0;
            FrontRightWheel.motorTorque = 0;

            float maxVal = Mathf.Max(Brake, Accelarate);
            FrontLeftWheel.brakeTorque = BrakeTorque * maxVal;
            FrontRightWheel.brakeTorque = BrakeTorque * maxVal;
        }
        // Если мы едем назад и прессуем тормоз
        else if (Brake > 0.0f && localVelocity.z <= 5)
        {
            SetFrontAxisForwardAsymptoteValue(forwardFrictionInMotion);
            FrontLeftWheel.brakeTorque = 0;
            FrontRightWheel.brakeTorque = 0;
            // Negative torque for reversing: 400 / ratio 2 * Brake 1 * 0.6 = -120.
            driveShaftSpeed = (-EngineTorque / GearRatio[CurrentGear] * Brake) * rearSpeedCoeff;
            FrontLeftWheel.motorTorque = DriveShaftSpeed;
            FrontRightWheel.motorTorque = DriveShaftSpeed;
        }
        // Если мы едем вперед и прессуем газ
        else
        {
            SetFrontAxisForwardAsymptoteValue(forwardFrictionInMotion);
            FrontLeftWheel.brakeTorque = 0;
            FrontRightWheel.brakeTorque = 0;
            driveShaftSpeed = (EngineTorque / GearRatio[CurrentGear]) * Accelarate;
            // With an obstacle ahead, only zero or negative torque is allowed, so the car cannot
            // push forward into it.
            if (obstacleFound)
            {
                driveShaftSpeed = Mathf.Clamp(driveShaftSpeed, float.MinValue, 0);
            }
            FrontLeftWheel.motorTorque = DriveShaftSpeed;
            FrontRightWheel.motorTorque = DriveShaftSpeed;
        }

        // Bots set the wheel angle directly with no rate limit, and lastAlpha is left untouched.
        if (mode == CarMode.BOT_MINE)
        {
            FrontLeftWheel.steerAngle = MaxSteeringAngle * Steer;
            FrontRightWheel.steerAngle = MaxSteeringAngle * Steer;
        }
        else
        {
            // Speed / 40 is clamped to 0..1, so every speed of 40 km/h or more uses the curve's
            // value at 1.
            float maxSteeringAngleVal = MaxSteeringAngle * SteeringSensCurve.Evaluate(Mathf.Clamp01(speed / 40));
            float absoluteSpeedCoeffVal = AbsoluteSpeed2Steering.Evaluate(speed / (absoluteSpeedMaxVal));

            // Turn rate depends on how far the wheels are already turned relative to the current
            // limit, times a factor based on absolute speed.
            steeringSpeed = SteeringSpeedVal.Evaluate(Mathf.Abs(lastAlpha) / maxSteeringAngleVal) * absoluteSpeedCoeffVal;

            #region my shit
            newAlpha = 0;
            // Steer released or pointing against the current angle: the wheels return toward
            // center, and Mathf.Sign(0) is 1, so a negative Steer from center also comes here and
            // falls through to plain steering.
            if (Steer == 0 || Mathf.Sign(Steer) != Mathf.Sign(lastAlpha))
            {
                if (lastAlpha != 0)
                {
                    if(Steer == 0 && Mathf.Abs(FrontLeftWheel.steerAngle) < 2)
                    {
                        // Added to lastAlpha below, this gives zero only while the wheel angle
                        // still equals lastAlpha.
                        newAlpha = -FrontLeftWheel.steerAngle;
                    }
                    else
                    {
                        // Centering runs at four times the rate: speed 30, deltaTime 0.02 and a
                        // positive angle give -2.4 degrees this frame.
                        newAlpha = steeringSpeed * 4 * Time.deltaTime * -Mathf.Sign(lastAlpha);
                    }
                    
                }
                else
                    newAlpha = steeringSpeed * Time.deltaTime * Steer;
            }
            else
                newAlpha = steeringSpeed * Time.deltaTime * Steer;

            newAlpha += lastAlpha;
            // The limit shrinks with speed, so speeding up can pull an existing angle inward.
            newAlpha = Mathf.Clamp(newAlpha, -maxSteeringAngleVal, maxSteeringAngleVal);
            lastAlpha = newAlpha;

            FrontLeftWheel.steerAngle = newAlpha;
            FrontRightWheel.steerAngle = newAlpha;
            #endregion
        }

        CalculateSkidmarks();

        WheelHit hit = new WheelHit();
        FrontLeftWheel.GetGroundHit(out hit);
    }

    /// <summary>
    /// The ray starts half a unit above the pivot and reaches half the box depth plus 0.5, so the
    /// collider must be a BoxCollider; on a hit, yaw torque follows Steer.
    /// </summary>
    private void FixedUpdate()
    {
        obstacleRaycast = new Ray(transform.position + Vector3.up * 0.5f, transform.forward);
        raycastDistance = (collider as BoxCollider).size.z / 2 + 0.5f;
        if (Physics.Raycast(obstacleRaycast, raycastDistance, obstaclesLayer))
        {
            rigidbody.AddRelativeTorque(0, Steer * stuckRotateForce, 0, ForceMode.Force);
            obstacleFound = true;
        }
        else
        {
            obstacleFound = false;
        }
    }

    /// <summary>
    /// WheelFrictionCurve is a struct, so the changed copy must be assigned back; both wheels get
    /// the left wheel's curve.
    /// </summary>
    private void SetFrontAxisForwardAsymptoteValue(float friction)
    {
        WheelFrictionCurve fc = FrontLeftWheel.forwardFriction;
        fc.asymptoteValue = friction;
        FrontLeftWheel.forwardFriction = fc;
        FrontRightWheel.forwardFriction = fc;
    }

    /// <summary>
    /// An upshift picks the lowest index whose ratio keeps left-front rpm under the maximum, and a
    /// downshift searches from the top for one above the minimum; if none fits, the gear stays, and
    /// both checks can run in one call.
    /// </summary>
    private void ShiftGears()
    {
        if (EngineRPM >= this.MaxEngineRPM)
        {
            int AppropriateGear = this.CurrentGear;

            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            int AppropriateGear = CurrentGear;

            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }

        localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        // Sideways speed 3 m/s * 0.1 shifts the center of mass 0.3 sideways, limited to ±0.5.
        float x = Mathf.Clamp(localVelocity.x * centerOfMassCorrectionCoeff, -centerOfMassCorrectionClamp, centerOfMassCorrectionClamp);

        centerOfMassOffset = new Vector3(x, centerOfMassOffset.y, centerOfMassOffset.z);
        rigidbody.centerOfMass = centerOfMassOffset;
    }

    public LayerMask obstaclesLayer;
    public float stuckRotateForce = 10000;
    private float steeringSpeed;
    private float newAlpha;
    /// <summary>
    /// Steering angle kept between frames; the rate-limited steering builds on it.
    /// </summary>
    private float lastAlpha;
    private Ray obstacleRaycast;
    private bool obstacleFound = false;
    private float raycastDistance;

    /// <summary>
    /// The ray is drawn red while an obstacle is detected, and the sphere marks the local
    /// center-of-mass offset in world space.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = obstacleFound ? Color.red : Color.green;
        Gizmos.DrawLine(obstacleRaycast.origin, obstacleRaycast.origin + obstacleRaycast.direction * raycastDistance);
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position + transform.TransformDirection(centerOfMassOffset), 0.2f);
    }
}

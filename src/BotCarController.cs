/*
 * Drives an AI car along a waypoint route. When the target waypoint changes, FixedUpdate picks an
 * aim point a speed-dependent distance ahead, choosing a fork branch at the waypoint before the
 * start. Each step it turns that point into a signed steering angle and lets obstacle avoidance
 * and collision limits override it. ProcessDrive then picks a state, and UpdateDrive writes
 * throttle, brake and steer into the ICar. Entering AWAIT_RESTORE or BLOCKED starts coroutines
 * that restore the car or resume driving, and catch-up changes blend currentSpeedCoeff over four
 * seconds into PlayerCar2.MaxSpeedMultiplier.
 */
using UnityEngine;
using System.Collections;

public class BotCarController : MonoBehaviour
{
	public enum STATE
	{
		NULL,
		DRIVE,
		SHARP_TURN,
		TURN,
		BLOCKED,
		AWAIT_RESTORE
	}

	private float predictionMeters = 9;
	public float tutorialSpeedCoeff = 0.5f;
	public float minRestoreDelay = 3.0f;
	private const float AVOIDANCE_STEER_ANGLE = 20f;
	private const float SHARP_TURN_ANGLE = 40.0f;
	private const float NITRO_USE_CHANCE = 0.2f;
	
	
	
	Waypoint targetWaypoint;
	Vector3 currentTarget;
	public float targetSpeedCoeff;
	
	public WaypointAgent waypointAgent;
	
	ICar            car;
	RaceController  raceController;
	STATE           state = STATE.DRIVE;
	/// <summary>
	/// Steering limit in degrees while touching a player PvP car; a value of zero or below means no
	/// limit.
	/// </summary>
	float           steerConstraint = -1;
	
	float           lastRestoreTimestamp;
	float           predictionMultiplier = 1;
	CarNitro        nitro;
	
	/// <summary>
	/// Branch index passed to Waypoint.GetNext: 0 takes next, and 1 or more takes
	/// alternativeNext[index - 1] where alternatives exist.
	/// </summary>
	public int routeForkIndex { get; private set; }
	
	
	public float maxAcceleration;
	public ObstacleDetector obstacleDetector;
	public CarNetworkSync carSyncData;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	private float currentSpeedCoeff;
	public AverageSpeed averageSpeed;
	private float nitroUseChance;
	private PlayerCar2 _carController;
	private Coroutine _changeSpeedRoutine;


	void OnEnable()
	{
		_carController = GetComponent<PlayerCar2>();
		car = GameObjectUtils.GetComponentByInterface<ICar>(gameObject);
		nitro = GetComponent<CarNitro>();
		
		waypointAgent.reachWaypointDistance = 12;
		waypointAgent.OnReachFinish += OnReachFinish;
		waypointAgent.OnWaypointReached += CheckWaypoint;
		raceController = GameObject.FindGameObjectWithTag("Main").GetComponent<RaceController>();
		raceController.bots.Add(this);
		
		maxAcceleration = Random.Range(1f, 1f);
		
		if (Global.TutorialManager.IsTutorialActive())
		{
			targetSpeedCoeff = tutorialSpeedCoeff;
		}
		else
		{
			targetSpeedCoeff = 1;
		}

		currentSpeedCoeff = targetSpeedCoeff;
		// Spreads the nitro chance over the race: with 3 laps each nitro-on waypoint rolls against
		// 0.2 / 3 ≈ 0.067.
		nitroUseChance   = NITRO_USE_CHANCE / raceController.TotalLaps;
		
		routeForkIndex = 1;

		predictionMeters = raceController.routeSwitcher.activeRoute.PredictionMeters;
	}
	
	void OnDisable()
	{
		raceController.bots.Remove(this);
		waypointAgent.OnReachFinish -= OnReachFinish;
	}
	
	private void OnReachFinish(WaypointAgent wpAgent)
	{
		enabled = false;
		car.Accelarate = 0;
		car.Brake = 0;
	}
	
	
	/// <summary>
	/// Walks forward link by link along the chosen branch, adding segment lengths until targetDist
	/// is covered, then interpolates inside the segment that crosses it. Example: segments of 5 and
	/// 6 with targetDist 8 reach 11 ≥ 8, so t = (8 − 5) / 6 = 0.5 along the second segment.
	/// </summary>
	Vector3 GetPositionInXMetersFrom(Waypoint wp, float targetDist)
	{
		float cachedDistFromPrev = 0;
		
		while (true)
		{
			wp = wp.GetNext(routeForkIndex);
			
			var prevDist = cachedDistFromPrev;
			cachedDistFromPrev += wp.distanceFromPrev;
			
			if (cachedDistFromPrev >= targetDist)
			{
				// A zero-length segment gives t = 0, which avoids dividing by zero.
				var distLeft = wp.distanceFromPrev > 0 ? (targetDist - prevDist) / wp.distanceFromPrev : 0f;
				return Vector3.Lerp(wp.prev.Position, wp.Position, distLeft);
			}
		}
	}
	
	
	void FixedUpdate()
	{
		// The aim point is recomputed only when the agent's target waypoint changes, not every
		// physics step.
		if (targetWaypoint != waypointAgent.GetTarget(routeForkIndex))
		{
			// Reaching the waypoint just before the start waypoint rolls the branch again, 0 or 1,
			// for the next lap.
			if(targetWaypoint == raceController.routeSwitcher.activeRoute.StartWaypoint.prev)
			{
				routeForkIndex = Random.Range(0, 2);
				RacingLog.Log("RouteFork is " + routeForkIndex);
			}
			
			targetWaypoint = waypointAgent.GetTarget(routeForkIndex);
			predictionMultiplier = targetWaypoint.predictionModifier;
			
			var vel = averageSpeed.Speed;
			// Look-ahead grows with speed and is clamped by Lerp. With predictionMeters 9 and
			// multiplier 1, speed 0 gives 4 m, speed 8 gives 4 + 5·0.5 = 6.5 m, and 16 or more
			// gives 9 m.
			float preditionMetersCorrect = Mathf.Lerp(4.0f, this.predictionMeters * predictionMultiplier, vel / 16.0f);

			currentTarget = GetPositionInXMetersFrom(targetWaypoint, preditionMetersCorrect);
			if (Global.instance.mode != RacingMode.ROUTE_TEST)
			{
				// Adds up to half a metre of random offset in x and z; route-test mode keeps the
				// exact point.
				currentTarget	+= new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f));
			}
		}
		
		
		// The midpoint of both front wheels' forward vectors gives the current steered heading.
		var forward = Vector3.Lerp(FrontLeftWheel.transform.forward, FrontRightWheel.transform.forward, 0.5f);
		float targetSteerAngle = GetSignedAngle(forward, (currentTarget - transform.position));

		
		// Avoidance overrides only angles under 40 degrees, and replaces them with ±20 degrees
		// toward PrefferedDirection.
		if (obstacleDetector.IsAnyObstacleFound && Mathf.Abs(targetSteerAngle) < SHARP_TURN_ANGLE)
		{
			targetSteerAngle = obstacleDetector.PrefferedDirection * AVOIDANCE_STEER_ANGLE;
		}
		
		if (steerConstraint > 0 && Mathf.Abs(targetSteerAngle) > steerConstraint)
		{
			// Clamps the magnitude to steerConstraint and keeps the sign.
			targetSteerAngle = steerConstraint * (targetSteerAngle / Mathf.Abs(targetSteerAngle));
		}
		
		ProcessDrive(targetSteerAngle);
	}
	
	
	void ProcessDrive(float targetSteerAngle)
	{
		// Conditions are checked in priority order: blocked, nearly stopped, fast sharp turn, any
		// turn, straight.
		if (obstacleDetector.IsPathBlocked)
		{
			SetState(STATE.BLOCKED);
		}
		else if (averageSpeed.Speed < 2)
		{
			SetState(STATE.AWAIT_RESTORE);
		}
		else if (rigidbody.velocity.magnitude > 12 && Mathf.Abs(targetSteerAngle) > SHARP_TURN_ANGLE && !obstacleDetector.IsAnyObstacleFound)
		{
			SetState(STATE.SHARP_TURN);
		}
		else if (Mathf.Abs(targetSteerAngle) > 0.1f)
		{
			SetState(STATE.TURN);
		}
		else
		{
			SetState(STATE.DRIVE);
		}
		
		// Flips the sign of GetSignedAngle's counterclockwise angle and scales it, so 30 degrees
		// becomes −1. Larger angles go past ±1.
		UpdateDrive(-targetSteerAngle / 30f);
	}
	
	
	void UpdateDrive(float steerCoeff)
	{
		switch (state)
		{
		// DRIVE is chosen only for angles of 0.1 degree or less, so zero steer is used there.
		case STATE.DRIVE:		car.Accelarate	= 1f * currentSpeedCoeff;	car.Brake = 0;	car.Steer = 0; 			break;
		case STATE.AWAIT_RESTORE:car.Accelarate=1f * currentSpeedCoeff;	car.Brake = 0;	car.Steer = steerCoeff;break;
		case STATE.SHARP_TURN:	car.Accelarate	= 0.9f * currentSpeedCoeff;car.Brake = 0;	car.Steer = steerCoeff;	break;
		case STATE.TURN:		car.Accelarate	= 1 * currentSpeedCoeff;	car.Brake = 0;	car.Steer = steerCoeff;	break;
		// BLOCKED does not touch Steer, so the last steer value stays.
		case STATE.BLOCKED:		car.Accelarate	= 0;					car.Brake = 1; 		break;
		}
	}
	
	
	void SetState(STATE newState)
	{
		// Coroutines start only when a state is entered, so staying blocked or stalled does not
		// start duplicates.
		if (state == newState) return;
		
		state = newState;
		switch (state)
		{
		case STATE.AWAIT_RESTORE:	StartCoroutine(RestoreCar());	break;
		case STATE.BLOCKED:			StartCoroutine(ResumeDrive());	break;
		}
	}
	
	
	IEnumerator RestoreCar()
	{
		yield return new WaitForSeconds(2);
		// Restores only if the car is still waiting after two seconds; leaving AWAIT_RESTORE in
		// the meantime skips the restore.
		if (state == STATE.AWAIT_RESTORE) waypointAgent.Restore();
	}
	
	IEnumerator ResumeDrive()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			// Checks once a second and moves to DRIVE only while still BLOCKED and the path has
			// cleared.
			if (state == STATE.BLOCKED && !obstacleDetector.IsPathBlocked)
			{
				SetState(STATE.DRIVE);
				break;
			}
		}
	}
	
	
	public void ChangeSpeedCoeff(bool isSpeedUp)
	{
		if (Global.TutorialManager.IsTutorialActive())
		{
			return;
		}
		if (Global.instance.mode == RacingMode.ROUTE_TEST) return;
		// Catch-up coefficients come from the synced player data; values of zero or below fall
		// back to 0.85 for speeding up and 0.575 for slowing down.
		var newTargetSpeedCoeff = isSpeedUp ? carSyncData.PlayerData.catchUpSpeedUp : carSyncData.PlayerData.catchUpSlowDown;
		
		if (newTargetSpeedCoeff <= float.Epsilon)
		{
			newTargetSpeedCoeff = isSpeedUp ? 0.85f : 0.575f;
		}
		
		if (newTargetSpeedCoeff == targetSpeedCoeff)
		{
			return;
		}
		
		if (_changeSpeedRoutine != null)
		{
			StopCoroutine("ChangeSpeedCoeff");
		}
		
		// The blend starts from the previous target value, not from the value currently being
		// blended.
		_changeSpeedRoutine = StartCoroutine(ChangeSpeedCoeff(this.targetSpeedCoeff, newTargetSpeedCoeff));
		
		targetSpeedCoeff = newTargetSpeedCoeff;
	}
	
	private IEnumerator ChangeSpeedCoeff(float oldValue, float newValue)
	{
		float time = 4;
		float timer = 0;
		while (timer < time)
		{
			timer += Time.deltaTime;
			// Linear blend over four seconds; the last frame can push timer / time past 1, and
			// Lerp clamps it.
			currentSpeedCoeff = Mathf.Lerp(oldValue, newValue, timer / time);
			_carController.MaxSpeedMultiplier = currentSpeedCoeff;
			yield return null;
		}
		_changeSpeedRoutine = null;
	}
	
	public float GetSignedAngle(Vector3 forwardVector, Vector3 targetVector)
	{
		// Takes the heading difference in the XZ plane and wraps it into [−π, π]. Example: target
		// at 170° and forward at −170° give 340°, which wraps to −20°.
		float angle = Mathf.Atan2(targetVector.z, targetVector.x) - Mathf.Atan2(forwardVector.z, forwardVector.x);
		if (angle < -Mathf.PI)
		{
			angle += Mathf.PI * 2;
		}
		else if (angle > Mathf.PI)
		{
			angle -= Mathf.PI * 2;
		}
		
		return angle * Mathf.Rad2Deg;
	}
	
	void CheckWaypoint(Waypoint newWp)
	{
		// Bots never use nitro in the first race or in route testing.
		if (newWp == null || Global.TutorialManager.IsFirstRace() || Global.instance.mode == RacingMode.ROUTE_TEST)
		{
			return;
		}
		
		// A boost needs a nitro-on waypoint, a roll below nitroUseChance and more than half of the
		// nitro available.
		if (newWp.IsNitroOn && Random.Range(0f, 1f) < nitroUseChance && nitro.GetCurrentValueRestricted() > 0.5f)
		{
			nitro.TryToBoost();
		}
		else if (newWp.IsNitroOff)
		{
			nitro.TryToStop();
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Only contact with a player PvP car limits steering to 25 degrees.
		if (other.gameObject.layer == LayerMask.NameToLayer("Car"))
		{
			CarModeSwitcher switcher = other.gameObject.GetComponent<CarModeSwitcher>();
			if(switcher != null)
			{
				if (switcher.mode == CarMode.PLAYER_PVP_MINE || switcher.mode == CarMode.PLAYER_PVP_REMOTE)
				{
					steerConstraint = 25f;
				}
			}
		}
	}
	
	void OnCollisionExit (Collision other)
	{
		// The end of any collision removes the limit, whichever object it was with.
		steerConstraint = -1f;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(transform.position, currentTarget);
	}
}

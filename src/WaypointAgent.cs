/*
 * Tracks a car's progress around a looped route of linked waypoints. Update advances along the
 * route as waypoints are reached, keeps a short history and raises events. CheckWrongWay then
 * shifts lastVisitedWaypoint back or forward and sets the wrong-way warning. The distance
 * properties project the car onto the route near lastVisitedWaypoint, and Restore moves the car
 * back to a recent waypoint's restore point. InitWaypoint must run before the first Update, which
 * reads nextWaypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointAgent : Photon.MonoBehaviour {

    public CarModeSwitcher modeSwitcher;
	public float minRestoreDelay = 3f;
    public float reachWaypointDistance = 10f;
    public bool enableRestore;

    /// <summary>
    /// Cleared on the first pass of the start waypoint. IsStarted and DistanceToFinish both read
    /// it.
    /// </summary>
    private bool startingRace = true;

    protected float travelledDistance;
    protected float distFromPassedWp;

    protected float lastRestoreTimestamp;
    protected RaceController raceController;
    protected WrongWayInfo wrongWayInfo;
    protected Waypoint nextWaypoint;
    private Waypoint lastVisitedWaypoint;// last passed waypoint
    private Waypoint startWaypoint;
    private int lapCount;
    private Collider carCollider;
    public PlayerCar2 car;
    public const int HISTORY_SIZE = 10;

    public System.Action<WaypointAgent> OnReachStart;
    public System.Action<WaypointAgent> OnReachFinish;
    public System.Action<WaypointAgent> OnLapPassed;
    public System.Action<Waypoint> OnWaypointReached;

    private readonly float standSpeedSquare = RacingUtils.KmhToMs(15) * RacingUtils.KmhToMs(15);

    private bool isInitialized;

    private BotCarController botController;

    private GameObject sphere;

    public bool IsStarted
    {
        get{ return !startingRace;}
    }

    private WaypointsHistory wpHistory;
    public Waypoint GetTarget(int idx) {
        return lastVisitedWaypoint.GetNext(idx);
    }

    #region TO RACE CONTROLLER
    public float DistanceToFinish
    {
        get
        {
            // Laps not yet completed times the lap length, e.g. a 1000 m lap with 3 laps and
            // lapCount 1 gives 2000. The part of the current lap already covered is then
            // subtracted.
            float lapsDist = LapLength * (raceController.TotalLaps - lapCount);
            Waypoint my_last_wp = WaypointBehindMe.next;
            Vector3 projection = AgentToRouteProjection;
            if (startingRace)
            {
                // Before the race starts, the distance to the start line is added, e.g. with no
                // laps done, being 20 m short of the line gives 3000 + 20 = 3020.
                return lapsDist + (startWaypoint.Position - projection).magnitude;
            }
            if (my_last_wp == startWaypoint && my_last_wp == nextWaypoint)
            {
                return lapsDist - (LapLength - (startWaypoint.Position - projection).magnitude);
            }
            // Covered distance is the waypoint ahead's distanceFromStart minus the gap from the
            // projected point to it, e.g. 300 - 50 = 250, leaving 2000 - 250 = 1750.
            float thisLapPassedDist = my_last_wp.distanceFromStart - (my_last_wp.Position - projection).magnitude;
            float thisLapRemainedDist = lapsDist - thisLapPassedDist;

            return thisLapRemainedDist;
        }
    }



    private Waypoint WaypointBehindMe
    {
        get
        {
            Waypoint ptrWaypoint = lastVisitedWaypoint;
            if (ptrWaypoint == null)
            {
                RacingLog.LogError("Can't find last visited wp");
                return null;
            }
            // A negative dot product means the car has not yet passed lastVisitedWaypoint along
            // its incoming segment, so the waypoint behind the car is the one before it.
            if (Vector3.Dot(ptrWaypoint.Position - ptrWaypoint.prev.Position, base.transform.position - ptrWaypoint.Position) < 0)
            {
                ptrWaypoint = lastVisitedWaypoint.prev;
            }

            return ptrWaypoint;
        }
    }

    
    private Vector3 ProjectionToLastWp
    {
        get
        {
            return RacingUtils.ProjectPointToSegment(lastVisitedWaypoint.prev.Position, lastVisitedWaypoint.Position, base.transform.position);
        }
    }

    
    private Vector3 ProjectionToNextWp
    {
        get
        {
            return RacingUtils.ProjectPointToSegment(lastVisitedWaypoint.Position, lastVisitedWaypoint.next.Position, base.transform.position);
        }
    }

    /// <summary>
    /// Projects the car onto the line between its projections on the incoming and outgoing segments
    /// of lastVisitedWaypoint. This gives one route point that blends the two segments near that
    /// waypoint.
    /// </summary>
    private Vector3 AgentToRouteProjection
    {
        get
        {
            return RacingUtils.ProjectPointToSegment(ProjectionToLastWp, ProjectionToNextWp, base.transform.position);
        }
    }

    /// <summary>
    /// The distanceFromStart of the waypoint before the start, plus the closing segment back into
    /// the start.
    /// </summary>
    private float LapLength
    {
        get
        {
            return startWaypoint.prev.distanceFromStart + startWaypoint.distanceFromPrev;
        }
    }

    public string DbgInfo
    {
        get
        {
            Waypoint ptrWaypoint = WaypointBehindMe;
            Waypoint my_last_wp = WaypointBehindMe.next;
            Vector3 projection = AgentToRouteProjection;

            float myLastWpDist = my_last_wp == startWaypoint ? LapLength : my_last_wp.distanceFromStart;
            float thisLapRemainedDist = myLastWpDist - (my_last_wp.Position - projection).magnitude;

            string singlepath = "WP: " + lastVisitedWaypoint.name + " -> " + nextWaypoint.name + ". ";
            singlepath += string.Format("Car: {0:F2}.", thisLapRemainedDist);

            int lapsRemained = raceController.TotalLaps - lapCount;
            singlepath += string.Format(". Total: {0:F2}x{1:F2}={2:F2}", LapLength, lapsRemained, LapLength * lapsRemained);

            singlepath += "\n" + DistanceToFinish;


            return singlepath;
        }
    }

    #endregion
    

    public int CurrentLap
    {
        get { return lapCount; }
        set { lapCount = value; }
    }

    /// <summary>
    /// OnEnable runs on every enable, so the flag limits setup and the RaceController registration
    /// to the first call. The controller and WrongWayInfo are taken from the object tagged Main.
    /// </summary>
    protected virtual void OnEnable() {
        if (!isInitialized) {
            isInitialized = true;

            carCollider = GetComponentInChildren<Collider>();

            GameObject mainGO = GameObject.FindGameObjectWithTag("Main");

            raceController = mainGO.GetComponent<RaceController>();
            raceController.AddCar(this);

            wrongWayInfo = mainGO.GetComponent<WrongWayInfo>();

            wpHistory = new WaypointsHistory();

            if (modeSwitcher.mode == CarMode.BOT_MINE)
            {
                botController = GetComponent<BotCarController>();
            }
        }
    }

    void OnDestroy() {
        if (isInitialized)
        { raceController.RemoveCar(this); }
    }

    public void InitWaypoint(Waypoint start) {
        startWaypoint = nextWaypoint = start;
        // Starting from the start waypoint's predecessor makes the first projected segment run
        // into the start line.
        lastVisitedWaypoint = start.prev;
    }

	
	// Use this for initialization
	void Start () {
        lastRestoreTimestamp = Time.time;

    }

    /// <summary>
    /// Moves on when the next waypoint is reached; the start line is the race start the first time
    /// and the end of a lap at each later pass.
    /// </summary>
    void Update () {
        if (nextWaypoint.IsReached(carCollider, reachWaypointDistance)) {
            lastVisitedWaypoint = nextWaypoint;
            nextWaypoint = nextWaypoint.next;
            wpHistory.AddWaypoint(lastVisitedWaypoint);
            ActionsUtil.TryCall(OnWaypointReached, lastVisitedWaypoint);
            if (lastVisitedWaypoint == startWaypoint) {
                if (startingRace) {
                    startingRace = false;
                    ActionsUtil.TryCall(OnReachStart, this);
                } else {
                    // lapCount rises before OnLapPassed and OnReachFinish fire, so their handlers
                    // see the new count.
                    lapCount++;
                    ActionsUtil.TryCall(OnLapPassed, this);
                    ActionsUtil.TryCall(OnReachFinish, this);
                }
            }
        }
        CheckWrongWay();
    }

    private void CheckWrongWay() {
        //check if passed previous waypoint
        Waypoint prev = lastVisitedWaypoint.GetPrevReached(carCollider, reachWaypointDistance );
        // Stepping back to a reached earlier waypoint takes precedence over moving forward in the
        // same frame.
        if (prev != null) {
            RacingLog.Log("Prev wp reached. Requesting orient for " + prev);
            // A negative dot product means the car faces away from the waypoint it has fallen back
            // behind, so it is driving backwards.
            if (!IsCarOrientedToWaypoint(carCollider, prev, 0)) {
                wrongWayInfo.ToggleWrongWay(true);
                isWrongWay = true;
            }
            lastVisitedWaypoint = prev;
        }
        //not passed any of previous waypoints
        else {
            //check if one of next waypoints is reached
            if (lastVisitedWaypoint.IsNextReached(carCollider, reachWaypointDistance)) {
                lastVisitedWaypoint = lastVisitedWaypoint.next;
            }
        }

        //if in wrong way - check if car oriented to next waypoint
        if (isWrongWay) {
            // The dot product uses an unnormalised offset, so 10 means the waypoint lies at least
            // 10 units ahead along the car's facing, e.g. 30 m away at 60° gives 15. Clearing the
            // warning needs this margin, while setting it needs only a value below 0.
            if (IsCarOrientedToWaypoint(carCollider, lastVisitedWaypoint.next, 10f)) {
                wrongWayInfo.ToggleWrongWay(false);
                isWrongWay = false;
            }
        }
    }

    private bool IsCarOrientedToWaypoint(Collider car, Waypoint wp, float dotConstr) {
        float dot = Vector3.Dot(car.transform.forward, wp.transform.position - car.transform.position);
        return dot >= dotConstr;
    }

    public void Restore() {

        float timeDelta = Time.time - lastRestoreTimestamp;
        // Restore is refused when it is disabled, before any waypoint is known, or within
        // minRestoreDelay seconds of the last restore or of Start.
        if (!enableRestore || lastVisitedWaypoint == null || timeDelta <= minRestoreDelay)
        {
            return;
        }

        lastRestoreTimestamp = Time.time;

        Vector3 distFromPassedWp3 = transform.position - lastVisitedWaypoint.Position;
        distFromPassedWp = distFromPassedWp3.magnitude;

        // Approximates progress along the lap as the last waypoint's distanceFromStart plus the
        // straight-line offset from it, e.g. 400 + 15 = 415.
        float distanceToFinish = lastVisitedWaypoint.distanceFromStart + distFromPassedWp;
        Waypoint restorePoint = wpHistory.GetRestorePoint(distanceToFinish);

        if (restorePoint == null)
        {
            return;
        }

        Transform t = restorePoint.restorePoint.cachedTransform;
        if (t == null) {
            RacingLog.Log("Failed to restore WaypointAgent position");
            // Moving the timestamp back by the delay lets the next call pass the time check at
            // once.
            lastRestoreTimestamp -= minRestoreDelay * 1f;
            return;
        }

        lastVisitedWaypoint = restorePoint;
        transform.position = t.position;
        transform.rotation = t.rotation;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
    }

    
    
    bool isWrongWay;

    private void OnDrawGizmos() {
        

        if (enabled && nextWaypoint != null) {
            Gizmos.color = Color.cyan;
        }

        // Drawn only in PLAYER_PVP_MINE mode: a line to each alternative next waypoint, a sphere
        // at the last visited waypoint and a white sphere at the next one.
        if (enabled && lastVisitedWaypoint != null && modeSwitcher.mode == CarMode.PLAYER_PVP_MINE) {
            Gizmos.color = Color.yellow;
            Gizmos.color = Color.cyan;
            foreach (Waypoint wp in lastVisitedWaypoint.alternativeNext){
                Gizmos.DrawLine(transform.position, wp.Position);
            }
            Gizmos.DrawSphere(lastVisitedWaypoint.Position, 2);
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(nextWaypoint.Position, 2);
        }
    }

    
    /// <summary>
    /// Keeps the last HISTORY_SIZE reached waypoints and drops the oldest when an eleventh arrives.
    /// </summary>
    private class WaypointsHistory {
        private List<Waypoint> history = new List<Waypoint>();

        public void AddWaypoint(Waypoint wp) {
            history.Add(wp);
            if (history.Count > HISTORY_SIZE) {
                history.RemoveAt(0);
            }
        }

        /// <summary>
        /// Searches newest first and returns the latest waypoint that has a restore point and whose
        /// distanceFromStart is not beyond the given distance. Returns null when none qualifies.
        /// </summary>
        public Waypoint GetRestorePoint(float travelledDistanceLastLap) {
            for (int i = history.Count - 1; i >= 0; i--) {
                if (history[i].distanceFromStart > travelledDistanceLastLap) {
                    continue;
                }

                if (history[i].restorePoint != null) {
                    return history[i];
                }
            }

            return null;
        }

    }
}

/*
 * Each frame places this object on the route segment ending at currentWaypoint, at targetDistance
 * from the observed transform. It does this by solving a triangle with the law of sines, after
 * first advancing past waypoints that are already closer than targetDistance.
 */
using UnityEngine;

public class NavigationTarget : MonoBehaviour {

    public Waypoint currentWaypoint;
    public Transform observable;

    public float targetDistance;

	void Update () {
        if(observable == null || currentWaypoint == null)
        { return;}

        float dist = (observable.position - currentWaypoint.Position).magnitude;
        while (dist < targetDistance) {
            currentWaypoint = currentWaypoint.next;
            dist = (observable.position - currentWaypoint.Position).magnitude;
        }

        // The triangle has corners at prev, the observed point and the target point. Side c runs
        // from prev to the observed point, side a from the observed point to the target, and beta
        // is the angle at prev.
        Vector3 navVec = currentWaypoint.Position - currentWaypoint.prev.Position;
        Vector3 carVec = observable.position - currentWaypoint.prev.Position;
        float beta = Vector3.Angle(navVec, carVec) * Mathf.Deg2Rad;
        float cLength = (observable.position - currentWaypoint.prev.Position).magnitude;
        float aLength = targetDistance;

        float cToa = cLength / aLength;
        float sinBeta = Mathf.Sin(beta);
        float cToaSinBeta = cToa * sinBeta;
        // The law of sines gives gamma, the angle at the target point, from sin gamma = c sin beta
        // / a. For example, c=10, a=10 and beta=30° give gamma=30° and b≈17.3. Clamping keeps Asin
        // defined when the circle misses the line.
        float gamma = Mathf.Asin( Mathf.Clamp( cToaSinBeta, -1f, 1f) );
        RacingLog.Log(
            "beta = " + beta * Mathf.Rad2Deg 
            + "gamma = " + gamma * Mathf.Rad2Deg
            + " ctob = " + cToa
            + " sinBeta = " + sinBeta
            + " cToBSinBeta = " + cToaSinBeta);

        if (gamma > Mathf.PI / 2) {
            gamma = Mathf.PI - gamma;
        }

        float alpha = Mathf.PI - beta - gamma;

        // Distance along the segment from prev, the sum of the sides' projections on it, so a car
        // on the line (beta 0) gives c + a. E.g. a=10, beta=90°, c=6 gives gamma≈36.9°,
        // alpha≈53.1°, b=8.
        float bLength = cLength * Mathf.Cos(beta) + aLength * Mathf.Cos(gamma);

        // Debug.Break pauses play mode in the editor so that a NaN result can be inspected.
        if (float.IsNaN(bLength)) {
            Debug.Break();
        }

        Vector3 navVecNormalized = (currentWaypoint.Position - currentWaypoint.prev.Position).normalized;

        Debug.DrawLine(currentWaypoint.Position, currentWaypoint.prev.Position);
        Debug.DrawLine(currentWaypoint.Position, observable.position);
        Debug.DrawLine(observable.position, currentWaypoint.prev.Position);
        Debug.DrawLine(currentWaypoint.prev.Position, currentWaypoint.prev.Position + navVecNormalized * 5, Color.red);
        transform.position = currentWaypoint.prev.Position + navVecNormalized * bLength;
    }
}

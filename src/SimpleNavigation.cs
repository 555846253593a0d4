/*
 * Treats this object's child waypoints as one route. It draws their links in the editor, finds the
 * child waypoint nearest a point, and precomputes route geometry. CalculateWaypointsData starts at
 * the route's start waypoint, and ProcessWaypoint recurses along next links and into alternative
 * branches. Along the way it sets turn angle, turning radius, segment length and cumulative
 * distance, resets or keeps triggers, names waypoints and checks restore-point spacing. A static
 * counter carries the restore-point check through the recursion, so each calculation resets it
 * first.
 */
using UnityEngine;

public class SimpleNavigation : MonoBehaviour
{
	/// <summary>
	/// Counts waypoints met since the last restore point, across every branch of one calculation.
	/// </summary>
	private static int checkRestorePointCounter = 0;
	void OnDrawGizmos()
	{
		for (var i = 0; i < this.transform.childCount; ++i)
		{
			var child = this.transform.GetChild(i);
			var wp = child.gameObject.GetComponent<Waypoint>();
			if(wp != null && wp.next != null)
			{
				Gizmos.color = Color.green;
				// Main links are drawn green and alternative branches blue.
				DrawArrow.ForGizmo(wp.Position, wp.next.Position - wp.Position, 0.5f, 5.0f, 20);
			}

			if(wp != null && wp.alternativeNext != null && wp.alternativeNext.Count > 0)
			{
				Gizmos.color = Color.blue;
				foreach (var wpAlternativeNext in wp.alternativeNext)
				{
					DrawArrow.ForGizmo(wp.Position, wpAlternativeNext.Position - wp.Position, 0.5f, 5.0f, 20);
				}
			}
		}
	}

	public Waypoint GetClosestWaypoint(Vector3 to)
	{
		float minDist = float.MaxValue;
		Waypoint ret = null;

		for (var i = 0; i < this.transform.childCount; ++i)
		{
			var child = this.transform.GetChild(i);
			var wp = child.gameObject.GetComponent<Waypoint>();
			if(wp != null)
			{
				// Squared distance is enough for comparing; the method returns null when no child
				// has a Waypoint.
				var dist = (to - wp.Position).sqrMagnitude;
				if(minDist > dist)
				{
					minDist = dist;
					ret = wp;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Projects vPoint onto segment AB and clamps to its ends. Example: A = (0,0,0), B = (10,0,0)
	/// and point (4,3,0) give t = 4 and (4,0,0); t of −2 or 12 would return A or B.
	/// </summary>
	private Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
	{
		var vVector1 = vPoint - vA;
		var vVector2 = (vB - vA).normalized;
		
		var d = Vector3.Distance(vA, vB);
		var t = Vector3.Dot(vVector2, vVector1);
		
		if (t <= 0)
			return vA;
		
		if (t >= d)
			return vB;
		
		var vVector3 = vVector2 * t;
		
		var vClosestPoint = vA + vVector3;
		
		return vClosestPoint;
	}

	public static void CalculateWaypointsData(Route route, bool isPreserveTriggers)
	{
		var startWp = route.StartWaypoint;
		// Zeroed first, because each later distanceFromStart adds onto its predecessor's value.
		startWp.distanceFromStart = 0f;
		startWp.name = "start";

		if (startWp.trigger == null)
		{
			RacingLog.LogError("Start must have box trigger");
		}
		
		checkRestorePointCounter = 0;
		// Recursion begins at the waypoint after start with index 1, and the main loop ends on
		// reaching start again.
		ProcessWaypoint(startWp, startWp.next, isPreserveTriggers, 1);
	}

	/// <summary>
	/// Processes the waypoint and makes chain of internal data
	/// </summary>
	/// <param name="start">Start.</param>
	/// <param name="wp">Wp.</param> 
	/// <param name="idx">Idx.</param> 
	private static void ProcessWaypoint(Waypoint start, Waypoint wp, bool isPreserveTriggers, int idx)
	{
		// A missing link logs an error and stops only this branch.
		if (wp == null || wp.next == null || wp.prev == null)
		{
			RacingLog.LogError("Route is unfinished, one of the waypoints doesn't have prev or next link");
			return;
		}
		
		// Calculate waypoint angle and radius of turning
		var directionFromPrev = wp.Position - wp.prev.Position;
		var directionToNext = wp.next.Position - wp.Position;
		wp.angle = Vector3.Angle(directionFromPrev, directionToNext);
		
		// Capped at 179 degrees so the cosine of half the angle below stays positive.
		if (wp.angle > 179)
		{
			wp.angle = 179;
		}
		
		// Takes the shorter of the two adjacent segment lengths.
		var radiusMax = directionFromPrev.sqrMagnitude > directionToNext.sqrMagnitude ? directionToNext.magnitude : directionFromPrev.magnitude;
		
		// Radius grows with the turn: a shorter segment of 10 at 90 degrees gives 10 / cos 45° ≈
		// 14.1, and at 0 degrees it equals the segment length.
		wp.radius = radiusMax / (Mathf.Cos(Mathf.Deg2Rad * wp.angle / 2f));
		
		
		// Correct trigger offset and check for size
		if (wp.trigger != null)
		{
			if (isPreserveTriggers)
			{
				// Detaching keeps the trigger's world pose while LookAt below rotates the
				// waypoint; it is reattached afterwards.
				wp.trigger.transform.parent = null;
			}
			else
			{
				// Otherwise the trigger becomes a unit box spanning 0 to 1 along its local forward
				// axis, placed at the waypoint with the waypoint's rotation.
				BoxCollider box = wp.trigger.GetComponent<BoxCollider>();
				box.center = new Vector3(0f, 0f, 0.5f);
				box.size = Vector3.one;
				
				wp.trigger.transform.localPosition = Vector3.zero;
				wp.trigger.transform.localRotation = Quaternion.identity;
			}
		}
		
		// Calculate distance to previous waypoint
		wp.transform.LookAt(wp.next.transform);
		wp.distanceFromPrev = directionFromPrev.magnitude;
		// Depends on prev's distanceFromStart being set already.
		wp.distanceFromStart = wp.distanceFromPrev + wp.prev.distanceFromStart;
		
		if (isPreserveTriggers && wp.trigger != null)
		{
			wp.trigger.transform.parent = wp.transform;
		}
		
		wp.name = wp == start ? "start" : "wp_" + idx;
		
		if (wp.restorePoint == null)
		{
			checkRestorePointCounter++;
			// More than ten waypoints in a row without a restore point logs an error and restarts
			// the count.
			if (checkRestorePointCounter > 10)
			{
				RacingLog.LogError("Restore point must be every " + 10 + " waypoints");
				checkRestorePointCounter = 0;
			}
		}
		else
		{
			checkRestorePointCounter = 0;
			wp.restorePoint.name = "Restore_" + wp.name;
		}
		
		if (wp == start)
		{
			// Reaching start again closes the loop; its distance is set back to 0 because the step
			// above added a full lap length.
			wp.distanceFromStart = 0;
			RacingLog.Log("Calculate done");
			
			return;
		}
		
		if (wp.next.prev != wp)
		{
			RacingLog.LogWarning(wp.next.name + " prev wp is not " + wp.name);
		}
		
		if (wp.prev.next != wp)
		{
			RacingLog.LogWarning(wp.prev.name + " next wp is not " + wp.name);
		}

		if (wp.alternativeNext != null && wp.alternativeNext.Count > 0)
		{
			RacingLog.Log(wp.name + " has alternative waypoints");
			foreach (var alternativeWp in wp.alternativeNext)
			{
				// Alternative branches are walked depth-first before the main next link, using the
				// same index idx + 1.
				ProcessWaypoint(start,  alternativeWp, isPreserveTriggers, idx + 1);
			}
		}
		
		// When next lists this waypoint in additionalPrev, this branch is rejoining the main path.
		// Recursion stops here so the shared part is not processed again.
		if (wp.next.additionalPrev != null && wp.next.additionalPrev.Contains(wp))
		{
			RacingLog.Log(wp.name + " merged with " + wp.next
			           .name + " break");
			return;
		}
		
		ProcessWaypoint(start, wp.next, isPreserveTriggers, idx + 1);
	}
}

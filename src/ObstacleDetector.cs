/*
 * Each physics step casts three rays from this object: one straight ahead for 3 m, flattened to
 * the ground plane, and two angled slightly left and right for 15 m. A hit counts if it is a
 * static collider under 3 m or has a rigidbody other than this object's own. The results are
 * exposed as flags, and the nearest side hits set PrefferedDirection.
 */
using UnityEngine;

public class ObstacleDetector : MonoBehaviour
{
	private bool isObstacleFound;
	private bool isObstacleLFound;
	private bool isObstacleRFound;

	private float ltDistance;
	private float rtDistance;

	private float forwardAvoidanceDistance = 3;
	private float sideAvoidanceDistance = 15;
	

	public float PrefferedDirection
	{
		get 
		{  
			// Returns 1 when the left hit is as far as or farther than the right. With no side
			// hits both stay at float.MaxValue, which also returns 1.
			if (ltDistance >= rtDistance) return 1;
			if (rtDistance >= ltDistance) return -1;
			
			return 0;
		}
	}
	

	public bool IsAnyObstacleFound
	{
		get { return IsObstacleFound || IsObstacleLFound || IsObstacleRFound; }
	}

	public bool IsPathBlocked
	{
		// Blocked only when all three rays hit in the same step.
		get { return IsObstacleFound && IsObstacleLFound && IsObstacleRFound;}
	}

	public bool IsObstacleFound
	{
		get { return isObstacleFound; }
	}

	public bool IsObstacleLFound
	{
		get { return isObstacleLFound; }
	}

	public bool IsObstacleRFound
	{
		get { return isObstacleRFound; }
	}
	

	void FixedUpdate()
	{
		if (Global.instance.mode == RacingMode.ROUTE_TEST) return;
		// Resetting every step keeps the previous step's distances out of this step's result.
		ltDistance = rtDistance = float.MaxValue;
		
		var dir = new Vector3(transform.forward.x, 0, transform.forward.z);
		var centerHits = Physics.RaycastAll(transform.position, dir, forwardAvoidanceDistance);
		isObstacleFound = false;
		foreach (var hit in centerHits)
		{
			// A close static hit settles the ray at once; any other hit counts only if it has a
			// rigidbody other than this object's.
			if (hit.distance < 3 && hit.collider.gameObject.isStatic)
			{
				isObstacleFound = true;
				break;
			}
			else if (hit.rigidbody != rigidbody && hit.rigidbody != null)
			{
				isObstacleFound = true;
			}
		}
		Debug.DrawLine(transform.position, transform.position + transform.forward * forwardAvoidanceDistance, isObstacleFound ? Color.red : Color.green);
		
		// Tilts the ray 10% of the way from forward toward the side.
		var dirL = Vector3.Lerp(transform.forward, -transform.right, 0.1f);
		var leftHits = Physics.RaycastAll(transform.position, dirL, sideAvoidanceDistance);
		isObstacleLFound = false;
		foreach (var hit in leftHits)
		{
			if (hit.distance < 3 && hit.collider.gameObject.isStatic)
			{
				isObstacleLFound = true;
				// Keeps the nearest qualifying hit, since RaycastAll does not order its results.
				ltDistance = Mathf.Min(ltDistance, hit.distance);
				break;
			}
			else if (hit.rigidbody != rigidbody && hit.rigidbody != null)
			{
				isObstacleLFound = true;
				ltDistance = Mathf.Min(ltDistance, hit.distance);
			}
		}
		Debug.DrawLine(transform.position, transform.position + dirL * sideAvoidanceDistance, isObstacleLFound ? Color.red : Color.green);
		
		
		
		var dirR = Vector3.Lerp(transform.forward, transform.right, 0.1f);
		var rightHits = Physics.RaycastAll(transform.position, dirR, sideAvoidanceDistance);
		isObstacleRFound = false;
		foreach (var hit in rightHits)
		{
			if (hit.distance < 3 && hit.collider.gameObject.isStatic)
			{
				isObstacleRFound = true;
				rtDistance = Mathf.Min(rtDistance, hit.distance);
				break;
			}
			else if (hit.rigidbody != rigidbody && hit.rigidbody != null)
			{
				isObstacleRFound = true;
				rtDistance = Mathf.Min(rtDistance, hit.distance);
			}
		}
		Debug.DrawLine(transform.position, transform.position + dirR * sideAvoidanceDistance, isObstacleRFound ? Color.red : Color.green);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Little class that wrap waypoints to more 
/// flexible system for calculating next target and it's lenght
/// </summary>
public class Waypoint : MonoBehaviour 
{

	/// <summary>
	/// Nitro usage strategy between this and next waypoint
	/// </summary>
	public enum WP_NITRO_STATE
    {
        NULL,
        ON,
        OFF
    }

	/// <summary>
	/// The next waypoint
	/// </summary>
	public Waypoint next;
	
	/// <summary>
	/// The previous waypoint
	/// </summary>
	public Waypoint prev;

	/// <summary>
	/// Alternative next waypoints
	/// </summary>
	public List<Waypoint> alternativeNext;

	/// <summary>
	/// Additional prev waypoints
	/// </summary>
	public List<Waypoint> additionalPrev;
	
	public float angle;
	public float radius;
	public float distanceFromPrev;
	public float distanceFromStart;
	
	public WP_NITRO_STATE nitro;
	
	public RestorePoint restorePoint;
	
	public SimpleTrigger   trigger;

	public float predictionModifier = 1f;
	
	public Vector3 Position
	{ 
		get
		{
			return transform.position;
		}
	}

	public bool IsNitroOn
	{
		get { return nitro == WP_NITRO_STATE.ON; }
	}

	public bool IsNitroOff
	{
		get { return nitro == WP_NITRO_STATE.OFF; }
	}

	/// <summary>
	/// Check collider position, ignoring side and height differences
	/// </summary>
	/// <param name="other">Collider.</param>
	public bool IsReached(Collider other, float radius)
	{
		// Without a trigger, the waypoint counts as reached once the collider is past the plane
		// through this waypoint facing next. This needs next to be non-null.
		if (trigger != null)
		{
			return trigger.IsIntersect(other);
		}

		var normal = (next.Position - Position);
		var dir = (other.transform.position - Position);
		
		return Vector3.Dot(normal, dir) > 0;
	}

	/// <summary>
	/// Check collider position, ignoring side and height and prev differences
	/// </summary>
	/// <param name="other">Collider.</param>
	public bool IsInFrontOf(Collider other)
	{
		var dirToPrev = (prev.Position - Position);
		var dirToOther = (other.transform.position - Position);

		return Vector3.Dot(dirToPrev, dirToOther) > 0;
	}

	/// <summary>
	/// Returns the next or alternative next waypoint reached by the collider, if any
	/// </summary>
	/// <returns>The reached waypoint.</returns>
	public Waypoint GetNextReached(Collider other, float radius)
	{
		if(next == null)
		{
			RacingLog.LogError("Waypoint doesn't have next link");
			return null;
		}
		
		if (next.IsReached(other, radius))
		{
			return next;
		}
		
		// Throws if alternativeNext is null.
		if (alternativeNext.Count > 0)
		{
			foreach (var wp in alternativeNext)
			{
				if (wp.IsReached(other, radius))
				{
					return wp;
				}
			}
		}
		
		return null;
	}
	
	public Waypoint GetPrevReached(Collider other, float radius)
	{
		if (prev == null)
		{
			RacingLog.LogError("Waypoint doesn't have previous link");
			return null;
		}
		
		if (prev.IsInFrontOf(other))
		{
			var otherPos = other.transform.position;

			// The previous waypoint is chosen only when the collider is also closer to it than to
			// this one.
			if ((otherPos - Position).sqrMagnitude > (otherPos - prev.Position).sqrMagnitude)
			{
				return prev;
			}
		}
		
		if (additionalPrev.Count > 0)
		{
			foreach (var wp in additionalPrev)
			{
				if (wp.IsInFrontOf(other))
				{
					return wp;
				}
			}
		}
		
		return null;
	}

	public bool IsContainsNext(Waypoint wp)
	{
		if (alternativeNext == null || alternativeNext.Count == 0 || wp == next)
		{
			return next == wp;
		}

		for (var i = 0; i < alternativeNext.Count; ++i)
		{
			if (alternativeNext[i] == wp)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsNextReached(Collider other, float radius)
	{
		if(next == null)
		{
			RacingLog.LogError("Waypoint doesn't have next link");
			return false;
		}
		
		return
			next.IsReached(other, radius) && !IsReached(other, radius);
	}


	/// <summary>
	/// idx 0 is next and idx n is alternativeNext[n-1]. Out-of-range indices log an error and fall
	/// back to next.
	/// </summary>
	public Waypoint GetNext(int idx)
	{
		if (alternativeNext == null || alternativeNext.Count == 0 || idx == 0)
		{
			return next;
		}
		
		--idx;
		if (idx < 0 || idx >= alternativeNext.Count)
		{
			RacingLog.LogError("idx is out of range");
			return next;
		}

		return alternativeNext[idx];
	}


	private void OnDrawGizmos() 
	{
		switch (nitro)
		{
		case WP_NITRO_STATE.NULL: Gizmos.color = Color.yellow; break;
		case WP_NITRO_STATE.ON:  Gizmos.color = Color.green; break;
		case WP_NITRO_STATE.OFF:  Gizmos.color = Color.red; break;
		}

		// A larger sphere marks waypoints whose prediction modifier is not 1.
		var radius = predictionModifier == 1 ? 1 : 1.3f;

		Gizmos.DrawSphere(transform.position, radius);
	}
}

/*
 * Draws a one-unit cube gizmo at this object's position in the Scene view.
 */
using UnityEngine;

public class CarTrajectoryMarker : MonoBehaviour 
{

	void OnDrawGizmos()
	{
		Gizmos.DrawCube(transform.position, Vector3.one);
	}

}

// Stand-in for the DrawArrow wiki script: gizmo arrows, which nothing draws here
using UnityEngine;

public static class DrawArrow
{
	public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle, int arrowHeadSegments)
	{
	}
}

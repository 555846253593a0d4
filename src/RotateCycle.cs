/*
 * Rotates the target about world X or Y through the world origin, or about world Z in place. It
 * turns continuously at speed degrees per second when step is 0, otherwise in jumps of step
 * degrees.
 */
using UnityEngine;

public class RotateCycle : MonoBehaviour
{
	public Transform target;
	public float step;

	public enum Axis
	{
		X, Y, Z
	}

	public Axis rotationAxis = Axis.Z;
	public float speed = 0.2f;

	void Update()
	{
		float angle = (step == 0) ? (speed * Time.deltaTime) : step;

		switch (rotationAxis)
		{
			case Axis.X:
			{
				target.RotateAround(Vector3.zero, Vector3.right, angle);
				break;
			}
			case Axis.Y:
			{
				target.RotateAround(Vector3.zero, Vector3.up, angle);
				break;
			}
			case Axis.Z:
			{
				target.Rotate(Vector3.forward, angle, Space.World);
				break;
			}

		}

		if (step != 0)
		{
			// Disabling stops Update until Invoke turns it back on, so speed 0.2 gives one step
			// every 5 seconds.
			enabled = false;
			Invoke("Enable", 1.0f/speed);
		}

	
	}

	void Enable()
	{
		enabled = true;
	}
}

using UnityEngine;

/// <summary>
/// A wheel that finds the ground by raycast; speed is the spin the car's input gives it.
/// </summary>
public class WheelRaycast : MonoBehaviour
{
	public float speed;
}

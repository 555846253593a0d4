using UnityEngine;

/// <summary>
/// The camera of a drag race.
/// </summary>
public class DragRacingCamera : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// The camera of a drag race: it follows the drag car as CarCameras follows the car in the other
/// races, with its own distance, height and pitch.
/// </summary>
public class DragRacingCamera : CarCameras
{
}

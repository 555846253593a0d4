using UnityEngine;

/// <summary>
/// Sets up a drag race track.
/// </summary>
public class TrackManagerDrag : MonoBehaviour
{
}

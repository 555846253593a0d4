using UnityEngine;

/// <summary>
/// Sets up a network race track.
/// </summary>
public class TrackManagerNetwork : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// A race timer shared by all players of a network race.
/// </summary>
public class NetworkTimerSynced : MonoBehaviour
{
}

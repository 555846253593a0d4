/// <summary>
/// All level of logs (for Photon not Unity).
/// </summary>
using ExitGames.Client;
using Photon;
using UnityEngine;
/// <summary>
/// Members take implicit values 0 to 2; inserting one renumbers those after it.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}

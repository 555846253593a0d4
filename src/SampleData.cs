using UnityEngine;

using Photon;
using ExitGames.Client;
using ExitGames.Client.Photon;

//  Stores position, rotation during interpolation.
public struct SampleData {
    /// <summary>
    /// A struct, so assigning a sample copies both fields instead of sharing them.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;
}

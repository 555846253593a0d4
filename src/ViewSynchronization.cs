/*
 * Four sync modes numbered 0 to 3, with Off as the default.
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}

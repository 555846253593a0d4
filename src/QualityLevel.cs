/*
 * Byte-sized quality tiers, implicitly numbered from 0 (Fastest) to 5 (Fantastic).
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
public enum QualityLevel : byte
{
    Fastest,
    Fast,
    Simple,
    Good,
    Beautiful,
    Fantastic
}

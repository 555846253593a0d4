/*
 * Race modes with explicit numbers 0 to 8; the default value 0 is QUICK_RACE, and NULL is 4.
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
/// <summary>
/// Racing mode
/// </summary>
public enum RacingMode
{
    QUICK_RACE = 0,
    NETWORK = 1,
    DAILY_RACE = 2,
    TUTORIAL_RACE = 3,
    NULL = 4,
    DRAG_RACE = 5,
    ROUTE_TEST = 6,
    CAMPAIGN_CLASSIC = 7,
    CAMPAIGN_KNOCKOUT = 8
}

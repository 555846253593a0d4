/*
 * Byte-backed menu states with explicit numbers 0 to 8; MENU_CLOSED is 0, so a default or zeroed
 * value means closed.
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
/// <summary>
///  Racing mode menu state
/// </summary>
public enum RacingMenuState : byte
{
    MENU_CLOSED = 0,
    SETUP_CONNECTION = 1,
    SETUP_CONNECTION_PROGRESS = 2,
    WAITING_VOTE = 3,
    WAITING_PLAYERS = 4,
    LOADING_LEVEL = 5,
    CONNECTION_FAILED = 6,
    WAITING_PLAYERS_TO_CONNECT = 7,
    ANALIZING_PING = 8
}

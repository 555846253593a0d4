/*
 * Three server kinds numbered implicitly: MasterServer 0, GameServer 1, NameServer 2.
 */
using ExitGames.Client;
using Photon;
using UnityEngine;
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}

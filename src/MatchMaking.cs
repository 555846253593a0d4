using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds a network race: joins a game, lets the players vote for a track and starts the race.
/// </summary>
public class MatchMaking : MonoBehaviour
{
	/// <summary>
	/// Players in one race; every track has this many start positions.
	/// </summary>
	public const int MaxClients = 4;

	public Action onTrackListReady;

	public Action onRaceStart;

	public Action<CONNECTION_ERROR_CODES> onConnectionFailed;

	public List<RaceState> raceStates = new List<RaceState>();

	public int PlayerCount;

	public void ReconnectToGame()
	{
		throw new NotImplementedException();
	}

	public void CancelGame()
	{
		throw new NotImplementedException();
	}

	public void SelectRace(int raceId)
	{
		throw new NotImplementedException();
	}

	public void StartRaceImmediately(string sceneName)
	{
		throw new NotImplementedException();
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Finds a network race: joins a game, lets the players vote for a track and starts the race.
/// Single-player races start at once in a local offline room.
/// </summary>
public class MatchMaking : MonoBehaviour
{
	/// <summary>
	/// Players in one race; every track has this many start positions.
	/// </summary>
	public const int MaxClients = 4;

	/// <summary>
	/// The local player's number in the room: the first player of a room is 1.
	/// </summary>
	private const int LocalPlayerId = 1;

	public Action onTrackListReady;

	public Action onRaceStart;

	public Action<CONNECTION_ERROR_CODES> onConnectionFailed;

	public List<RaceState> raceStates = new List<RaceState>();

	public int PlayerCount;

	/// <summary>
	/// Joins a game and offers every available track for the vote. Connects to Photon first; if
	/// that fails the connection fails.
	/// </summary>
	public void ReconnectToGame()
	{
		this.CancelGame();
		if (!PhotonNetwork.connected && !PhotonNetwork.ConnectUsingSettings(Global.instance.buildVersion.ToString()))
		{
			RacingLog.LogError("MatchMaking: no connection to Photon");
			if (this.onConnectionFailed != null)
			{
				this.onConnectionFailed(CONNECTION_ERROR_CODES.PHOTON_CONNECTION);
			}
			return;
		}
		if (!PhotonNetwork.inRoom)
		{
			PhotonNetwork.CreateRoom(null);
		}
		// The local player is the only one in the room.
		this.PlayerCount = 1;
		foreach (RaceData race in GameSettings.instance.GetAvailableTracks())
		{
			this.raceStates.Add(new RaceState
			{
				raceId = race.id
			});
		}
		ActionsUtil.TryCall(this.onTrackListReady);
	}

	/// <summary>
	/// Leaves the vote: the offered races and their votes are dropped.
	/// </summary>
	public void CancelGame()
	{
		this.raceStates.Clear();
		this.PlayerCount = 0;
	}

	/// <summary>
	/// Moves the local player's vote to the race. Once every player has voted, the race with the
	/// most votes starts (on a tie the one offered first).
	/// </summary>
	public void SelectRace(int raceId)
	{
		RaceState selected = this.raceStates.Find((RaceState x) => x.raceId == raceId);
		if (selected == null)
		{
			RacingLog.LogError("MatchMaking: race " + raceId + " is not offered");
			return;
		}
		foreach (RaceState raceState in this.raceStates)
		{
			raceState.voters.Remove(MatchMaking.LocalPlayerId);
		}
		selected.voters.Add(MatchMaking.LocalPlayerId);
		if (this.raceStates.Sum((RaceState x) => x.voters.Count) < this.PlayerCount)
		{
			return;
		}
		RaceState winner = this.raceStates.OrderByDescending((RaceState x) => x.voters.Count).First();
		this.StartRace(GameSettings.instance.RaceData.Single((RaceData x) => x.id == winner.raceId).sceneName);
	}

	/// <summary>
	/// Starts a race with no vote in a local offline room. The caller sets the racing mode first.
	/// </summary>
	public void StartRaceImmediately(string sceneName)
	{
		PhotonNetwork.offlineMode = true;
		if (!PhotonNetwork.inRoom)
		{
			PhotonNetwork.CreateRoom(null);
		}
		this.StartRace(sceneName);
	}

	/// <summary>
	/// The race's data is set before the track loads, so that the race reads this track's data.
	/// </summary>
	private void StartRace(string sceneName)
	{
		RacingLog.Log("MatchMaking: start race on " + sceneName);
		Global.instance.activeRace = GameSettings.instance.RaceData.FirstOrDefault((RaceData x) => x.sceneName == sceneName);
		ActionsUtil.TryCall(this.onRaceStart);
		Global.LevelLoader.LoadLevel(sceneName);
	}
}

/*
 * Owns a track's start grid and its waypoint layouts. When offline, RequestFreeSpawnpoint picks a
 * grid slot locally. Otherwise it asks the master client by RPC, which picks a slot and replies
 * only to the requester. The answer arrives through OnPositionReady or OnNoPositionsLeft. The used
 * flags on startPositions are shared state, streamed to other clients in OnPhotonSerializeView.
 * ActivateRoute picks a RouteData by car class, restores its waypoint and trigger transforms, then
 * rebuilds navigation data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S;
using UnityEngine;

public class Route : Photon.MonoBehaviour {
	public Action<Vector3, Quaternion> OnPositionReady;
	public Action OnNoPositionsLeft;

    public Waypoint[] startWaypoints;

    [SerializeField]
	private List<RouteData> routes;
	private int startWaypointIndex;

	public float PredictionMeters = 9f;

	public Waypoint StartWaypoint {
		get {
			// Each read advances the index and cycles through the array; with three waypoints,
			// successive reads return entries 0, 1, 2, 0.
			return startWaypoints[startWaypointIndex++ % startWaypoints.Count()];
		}
	}

	public List<RouteSpawnPoint> startPositions = new List<RouteSpawnPoint>();

	/// <summary>
	/// Puts the cars on the start positions in grid order.
	/// </summary>
	public void SetupCarPositions(List<Transform> cars) {
		// Stops at the shorter list; extra cars keep their positions.
		for (int i = 0; i < cars.Count && i < startPositions.Count; i++) {
			cars[i].position = startPositions[i].transform.position;
			cars[i].rotation = startPositions[i].transform.rotation;
		}
	}
	
	public void RequestFreeSpawnpoint(PhotonPlayer player) {
		if (PhotonNetwork.offlineMode) {
			var spawnPoint = GetFreeSpawnpoint();
			if (spawnPoint == null) {
				ActionsUtil.TryCall(OnNoPositionsLeft);
				return;
			}
			ActionsUtil.TryCall(OnPositionReady, spawnPoint.transform.position, spawnPoint.transform.rotation);
		} else {
			// The master replies through NotifyPositionReady or NotifyNoPositionsLeft.
			photonView.RPC("DoRequestFreeSpawnpoint", PhotonTargets.MasterClient, new object[] {player});
		}
	}
	
	public void ActivateRoute(CarClass carClass) {
		if (Global.instance.mode == RacingMode.ROUTE_TEST) {
			return;
		}

		// Takes the first entry in list order whose maxCarClass is at or below the given class;
		// with no match the waypoints stay as they are.
		var routeData = routes.FirstOrDefault(e => e.maxCarClass <= carClass);

		if (routeData != null) {
			SetupRoute(routeData);
		}
	}
	
	public void SetupRoute(RouteData data) {
		foreach (var wp in data.waypoints) {
			wp.RestoreWpPosition();
		}
		
		SimpleNavigation.CalculateWaypointsData(this, true);
	}
	
	public void SaveRoute(RouteData data) {
		routes.Add(data);
	}

	/// <summary>
	/// Runs on the master client, which chooses and marks the slot before answering only the
	/// requesting player.
	/// </summary>
	[RPC]
	private void DoRequestFreeSpawnpoint(PhotonPlayer player) {
		var spawnPoint = GetFreeSpawnpoint();

		if (spawnPoint == null) {
			photonView.RPC("NotifyNoPositionsLeft", player, new object[] {});
			return;
		}

		photonView.RPC("NotifyPositionReady", player, new object[] {spawnPoint.transform.position, spawnPoint.transform.rotation});
	}

	[RPC]
	private void NotifyNoPositionsLeft() {
		ActionsUtil.TryCall(OnNoPositionsLeft);
	}

	[RPC]
	private void NotifyPositionReady(Vector3 pos, Quaternion rot) {
		ActionsUtil.TryCall(OnPositionReady, pos, rot);
	}
	
	private RouteSpawnPoint GetFreeSpawnpoint() {
		// Refuses to spawn when the grid is smaller than the client limit, e.g. 8 clients with 6
		// positions.
		if (MatchMaking.MaxClients > startPositions.Count()) {
			RacingLog.LogError("Not enough start points");
			return null;
		}

		if (Global.TutorialManager.IsTutorialActive()) {
			for (int i = 0; i < startPositions.Count(); i++) {
				var spawnPoint = ProcessSpawnPoint(startPositions[i], i);
				if (spawnPoint != null) {
					return spawnPoint;
				}
			}
		} else {
			// Tries up to MaxClients random picks; each pick comes only from unused slots.
			for (int i = MatchMaking.MaxClients - 1; i >= 0 ; i--) {
				var freePoint = GetFreeRandomPoint();
				if (freePoint == null) {
					break;
				}
				var spawnPoint = ProcessSpawnPoint(freePoint, startPositions.IndexOf(freePoint));
				if (spawnPoint != null) {
					return spawnPoint;
				}
			}
		}

		RacingLog.LogError("Can't find free spawnpoint!");
		return null;
	}

	private RouteSpawnPoint GetFreeRandomPoint() {
		var spawnPoints = new List<RouteSpawnPoint>();

		for (var i = 0; i < startPositions.Count(); i++) {
			if (!startPositions[i].used) {
				spawnPoints.Add(startPositions[i]);
			}
		}

		// Picks one of the grid slots that are still free, or null when none is.
		return spawnPoints.PickRandom();
	}

	/// <summary>
	/// Returns null for a used slot. Otherwise it marks the slot used locally and, when online,
	/// also asks the master client to mark the same index.
	/// </summary>
	private RouteSpawnPoint ProcessSpawnPoint(RouteSpawnPoint rsp, int idx) {
		if (!rsp.used) {
			var param = new object[] {idx, true};

			if (!PhotonNetwork.offlineMode) {
				photonView.RPC("SetAsUsed", PhotonTargets.MasterClient, param);
			}

			rsp.used = true;
			return rsp;
		}

		return null;
	}

	[RPC]
	private void SetAsUsed(int index, bool used) {
		if (startPositions.Count() > index) {
			startPositions[index].used = true;
		}
	}

	/// <summary>
	/// Both sides stream one bool per slot in list order, so sender and receiver need the same
	/// number of startPositions.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isReading) {
			for (var i = 0; i < startPositions.Count(); i++) {
				startPositions[i].used = (bool)stream.ReceiveNext();
			}
		} else {
			for (var i = 0; i < startPositions.Count(); i++) {
				stream.SendNext(startPositions[i].used);
			}
		}
	}
}

[Serializable]
public class RouteData {
	public CarClass maxCarClass;
	public RouteWaypointData[] waypoints;
}

[Serializable]
public class RouteWaypointData {
	public Waypoint wp;
	public Vector3 wpPos;
	public Quaternion wpRot;
	public Vector3 trgPos;
	public Quaternion trgRot;
	public Vector3 trgScale;

	/// <summary>
	/// Snapshots the waypoint's world position and rotation. When a trigger is given, it also saves
	/// the trigger's world position, rotation and local scale.
	/// </summary>
	public RouteWaypointData(Waypoint wp, Transform wpTransform, SimpleTrigger trigger) {
		this.wp = wp;
		this.wpPos = wpTransform.position;
		this.wpRot = wpTransform.rotation;

		if (trigger != null) {
			var trigT = trigger.transform;
			this.trgPos = trigT.position;
			this.trgRot = trigT.rotation;
			this.trgScale = trigT.localScale;
		}
	}

	/// <summary>
	/// A destroyed waypoint or a missing trigger logs an error and stops; the waypoint is moved
	/// before its trigger.
	/// </summary>
	public void RestoreWpPosition() {
		if (wp == null) {
			RacingLog.LogError("Waypoint has been destroyed");
			return;
		}
		
		wp.transform.position = wpPos;
		wp.transform.rotation = wpRot;

		if (wp.trigger == null) {
			RacingLog.LogError("Waypoint " + wp.name + " has no trigger");
			return;
		}

		wp.trigger.transform.position = trgPos;
		wp.trigger.transform.rotation = trgRot;
		wp.trigger.transform.localScale = trgScale;
	}
}

[Serializable]
public class RouteSpawnPoint {
	public Transform transform;
	public bool used;
}

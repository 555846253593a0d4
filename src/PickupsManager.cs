/*
 * Spawns race pickups at spawn points tagged in the scene, choosing points by weighted random with
 * weights lowered for points that have spawned more often. The master client, or an offline game,
 * fills up to maxPickups when the race begins and schedules a new spawn itemRespawnDelay seconds
 * after each pickup. The chosen point and a random value go out by RPC, so every client spawns at
 * the same point with the same roll. Money pickups lower the weight of money item entries in
 * proportion to their amount. Race end suspends spawning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = System.Random;

public class PickupSpawnPointFilterManager
{
	/// <summary>
	/// Filters run in array order, each changing the copied list in place.
	/// </summary>
	private PspFilterBase[] filters = new PspFilterBase[]
	{
		new PspFilterBySpawnCount()
	};

	public PickupSpawnPointFilterManager()
	{

	}
	public List<ProportionValue<PickupSpawnPoint>> RecalculateSpawnPoints(List<ProportionValue<PickupSpawnPoint>> list)
	{
		var listCopy = DuplicateList(list);

		foreach (var filter in filters)
		{
			filter.ProcessPointsList(listCopy);
		}
		return listCopy;
	}

	/// <summary>
	/// Only free points are copied, so an occupied point can never be chosen; the filters change
	/// these Clone results rather than the entries in the caller's list.
	/// </summary>
	private List<ProportionValue<PickupSpawnPoint>> DuplicateList(List<ProportionValue<PickupSpawnPoint>> list)
	{
		var listCopy = new List<ProportionValue<PickupSpawnPoint>>();

		foreach (var el in list)
		{
			if (el.Value.IsFree())
			{
				listCopy.Add(el.Clone());
			}
		}

		return listCopy;
	}
	
}

public class PspFilterBase
{
	public PspFilterBase()
	{

	}
	public virtual void ProcessPointsList(List<ProportionValue<PickupSpawnPoint>> list)
	{

	}
}

public class PspFilterBySpawnCount : PspFilterBase
{
	/// <summary>
	/// Weight drops by 0.1 per earlier spawn, floored at 0, e.g. proportion 0.5 after 3 spawns
	/// becomes 0.2, and after 6 becomes 0.
	/// </summary>
	private float penaltyForOneSpawnedItem = 0.1f;
	public PspFilterBySpawnCount()
	{

	}
	public override void ProcessPointsList(List<ProportionValue<PickupSpawnPoint>> list)
	{

		foreach (var el in list)
		{
			var penalty = el.Value.GetSpawnCount() * penaltyForOneSpawnedItem;
			el.Proportion = Mathf.Max(0, el.Proportion - penalty);
		}
	}
}

public class PickupsManager : Photon.MonoBehaviour
{
	public List<PickupDesc> descriptors;
	/// <summary>
	/// Upper bound on occupied points used when filling at race start.
	/// </summary>
	public int maxPickups = 5;
	public int itemRespawnDelay = 8;

	private PickupLog pickupLog;

	private RaceController raceCtrl;

	private List<ProportionValue<PickupSpawnPoint>> pointsList = new List<ProportionValue<PickupSpawnPoint>>();
	private List<ProportionValue<PickupDesc>> itemsList = new List<ProportionValue<PickupDesc>>();
	private PickupSpawnPointFilterManager filter = new PickupSpawnPointFilterManager();

	//debug
	private Dictionary<string, int> debugCountItems = new Dictionary<string, int>();
	private Dictionary<string, int> debugCountPoints = new Dictionary<string, int>();

	private MP_ROLE mpRole;

	/// <summary>
	/// Rolled only on the master; the value travels in the RPC so clients never roll their own.
	/// </summary>
	private Random random = new Random();

	private STATE state;

	private Main main;

	private float timePassed = 0f;
	private float timeToCheck = 0.01f;

	private void Awake()
	{
		main = Main.instance;
		// Attaching to Main object
		transform.parent = main.transform;

		// Determing multiplayer role
		if (PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode)
		{
			mpRole = MP_ROLE.MASTER;
		}
		else
		{
			mpRole = MP_ROLE.PUPPET;
		}
		RacingLog.Log("OFFLINE: " + PhotonNetwork.offlineMode);

		// Disable Update
		enabled = false;

		// Cache refs
		raceCtrl = main.GetComponent<RaceController>();
		raceCtrl.OnRaceBegin += OnRaceStarted;
		raceCtrl.OnAnyRaceFinish += OnRaceComplete;

		pickupLog = main.pickupsLog;

		GenerateItemsList();
		// Points are collected once from objects tagged at this moment; later ones must come
		// through AddPickupSpawnPoint.
		GeneratePointsList();
	}

	private void GenerateItemsList()
	{
		for (int i = 0; i < descriptors.Count; i++)
		{
			itemsList.Add(ProportionValue.Create(descriptors[i].probability, descriptors[i]));
		}
	}

	private void GeneratePointsList()
	{
		var pointsGameObjectList = GameObject.FindGameObjectsWithTag("ItemSpawnPoint");
		foreach (var ob in pointsGameObjectList)
		{
			PickupSpawnPoint point = ob.GetComponent<PickupSpawnPoint>();
			point.Init(this);
			pointsList.Add(ProportionValue.Create(point.GetWeight(), point));
		}
	}

	void OnDestroy()
	{
		if (raceCtrl)
		{
			raceCtrl.OnRaceBegin -= OnRaceStarted;
			raceCtrl.OnAnyRaceFinish -= OnRaceComplete;
		}
	}

	public void AddPickupSpawnPoint(PickupSpawnPoint point)
	{
		pointsList.Add(ProportionValue.Create(point.GetWeight(), point));
	}

	void OnRaceStarted()
	{
		SetState(STATE.ACTIVE);
		enabled = true;
	}

	void OnRaceComplete()
	{
		SetState(STATE.SUSPENDED);
	}

	void TrySpawn()
	{
		if (mpRole != MP_ROLE.MASTER)
		{
			RacingLog.LogError("TrySpawn called not on master");
			return;
		}

		// A retry or delayed spawn that lands after the race ends returns here.
		if (state != STATE.ACTIVE)
		{
			RacingLog.Log("TrySpawn when " + state);
			return;
		}

		var updatedList = filter.RecalculateSpawnPoints(pointsList);

		PickupSpawnPoint point = ProportionValue.ChooseByRandom(updatedList);

		// A null choice spawns nothing and schedules no retry.
		if (point != null)
		{
			if (point.IsCanSpawn())
			{
				int viewID = point.GetComponent<PhotonView>().viewID;
				float chance = (float)random.NextDouble();
				if (PhotonNetwork.offlineMode)
				{
					SpawnItem(viewID, chance);
				}
				else
				{
					// PhotonTargets.All includes the master, so it spawns through the same RPC
					// path as every other client.
					photonView.RPC("SpawnItem", PhotonTargets.All, new object[] { viewID, chance });
				}
			}
			else
			{
				// An unusable point is retried by name after 2 seconds with a fresh weighted
				// choice.
				Invoke("TrySpawn", 2f);
			}
		}
	}

	/// <summary>
	/// Runs on each client; the point is looked up by PhotonView id because object references
	/// cannot be sent by RPC.
	/// </summary>
	[RPC]
	void SpawnItem(int pointID, float rnd)
	{
		var pView = PhotonView.Find(pointID);
		var point = pView != null ? pView.GetComponent<PickupSpawnPoint>() : null;

		if (point == null)
		{
			RacingLog.LogError("Can't find spawn point with PhotonView id " + pointID);
			return;
		}

		var isSuccessfullySpawn = point.TrySpawnItem(rnd);
		if (!isSuccessfullySpawn)
		{
			RacingLog.LogError("Chosen point can't spawn on client!");
		}
	}

	public ProportionValue<PickupDesc> GetProportionValueByID(PICKUP_TYPE type)
	{
		for (int i = 0; i < itemsList.Count; i++)
		{
			if (itemsList[i].Value.type == type)
			{
				return itemsList[i];
			}
		}

		return null;
	}

	public void OnItemSpawned(PickupItem item)
	{
		var moneyPickup = item as MoneyPickup;
		if (moneyPickup != null)
		{
			foreach (var pvPickup in itemsList)
			{
				if (pvPickup.Value.itemPrefab.GetComponent<MoneyPickup>() != null)
				{
					// The full descriptor probability is removed per 150 money, e.g. probability
					// 0.4 and a 75-money pickup subtract 0.2 from every entry whose prefab has a
					// MoneyPickup component.
					float SkewIndex = moneyPickup.moneyToAdd / 150f;
					pvPickup.Proportion -= Mathf.Max(0, GetDescriptorByID(pvPickup.Value.type).probability * SkewIndex);
					if (pvPickup.Proportion == 0)
						RacingLog.Log(pvPickup.Value.itemPrefab.name + " prob set to zero");
				}
			}
		}

	}

	public void OnItemPicked(PickupItem item, GameObject picker)
	{
		// Only pickups by this client's own car go to the pickup log.
		if (picker.GetComponent<CarModeSwitcher>().mode == CarMode.PLAYER_PVP_MINE)
		{
			pickupLog.AddItem(item);
		}
		picker.GetComponent<CarPickupProcess>().OnItemPickup(item);

		// Each pickup starts its own delay coroutine, so several quick pickups queue several
		// spawns.
		if (mpRole == MP_ROLE.MASTER)
		{
			StartCoroutine("ItemSpawnDelay");
		}
	}

	private PickupDesc GetDescriptorByID(PICKUP_TYPE type)
	{
		foreach (PickupDesc pickupDesc in descriptors)
		{
			if (pickupDesc.type == type)
			{
				return pickupDesc;
			}
		}
		return null;
	}
	public IEnumerator ItemSpawnDelay()
	{
		yield return new WaitForSeconds(itemRespawnDelay);
		TrySpawn();
	}

	/// <summary>
	/// Free capacity, e.g. 5 max and 2 occupied give 3 spawn attempts; a negative result makes the
	/// start loop run zero times.
	/// </summary>
	private int GetNumItemsToSpawn()
	{
		int spawnedItems = 0;
		foreach (var p in pointsList)
		{
			if (!p.Value.IsFree())
			{
				spawnedItems++;
			}
		}
		return maxPickups - spawnedItems;
	}

	private void SetState(STATE newState)
	{
		// Repeated events for the same state are ignored, so a second race-begin does not refill
		// again.
		if (state == newState)
		{
			return;
		}

		state = newState;
		OnStateChanged();
	}

	private void OnStateChanged()
	{
		RacingLog.Log("OnStateChanged state: " + state);
		switch (state)
		{
			case STATE.ACTIVE:
				StartSpawn();
				break;
			case STATE.SUSPENDED:
				StopSpawn();
				break;
		}
	}

	private void StartSpawn()
	{
		if (pointsList.Count == 0)
		{
			RacingLog.LogError("Pickup spawn points list is empty");
			return;
		}

		if (mpRole == MP_ROLE.MASTER)
		{
			var numItems = GetNumItemsToSpawn();
			for (int i = 0; i < numItems; i++)
			{
				TrySpawn();
			}
		}

		enabled = true;
	}

	private void StopSpawn()
	{
		// Cancels pending respawn delays; Invoke retries are not coroutines and are rejected by
		// the state check in TrySpawn instead.
		StopAllCoroutines();
	}

	private void Update()
	{
		timePassed += Time.deltaTime;
		if (timePassed >= timeToCheck)
		{
			timePassed = 0;
		}
	}

	private enum STATE
	{
		/// <summary>
		/// Initial default, so the first switch to ACTIVE counts as a change.
		/// </summary>
		NULL,
		ACTIVE,
		SUSPENDED
	}

	//////////////////////////////DEBUG///////////////////////////////

	public void DbgAddItem(string itemName, string pointName)
	{
		DbgAddToDict(itemName, debugCountItems);
		DbgAddToDict(pointName, debugCountPoints);
	}

	/// <summary>
	/// Counts occurrences per name, starting new keys at 1.
	/// </summary>
	void DbgAddToDict(string key, Dictionary<string, int> dict)
	{
		if (dict.ContainsKey(key))
		{
			dict[key] = dict[key] + 1;
		}
		else
		{
			dict.Add(key, 1);
		}
	}

	void ShowItemInfo()
	{
		RacingLog.Log("-------------------------ShowItemInfo-------------------------");
		foreach (KeyValuePair<string, int> kvp in debugCountItems)
		{
			RacingLog.Log("Item: " + kvp.Key + " has spawned " + kvp.Value + " times");
		}

		RacingLog.Log("--------------------------------------------------------------");
		foreach (KeyValuePair<string, int> kvp in debugCountPoints)
		{
			RacingLog.Log("Point: " + kvp.Key + " was used " + kvp.Value + " times");
		}

	}

	#region PhotonEvents

	/// <summary>
	/// PUN calls these by name on connection failure; both show the same critical error screen.
	/// </summary>
	private void OnFailedToConnectToPhoton(object param)
	{
		PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_CONNECTION", "UI_ERROR_INFO_DISCONNECT");
	}

	private void OnConnectionFail(object param)
	{
		PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_CONNECTION", "UI_ERROR_INFO_DISCONNECT");
    }

    #endregion
}

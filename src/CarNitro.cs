/*
 * Runs a car's nitro boost, which needs both a full storage bar and a spare charge. Awake disables
 * the component until the tuning manager's OnParametersInit starts DoSetupRestriction. That
 * routine waits one second, sets the storage ceiling, the charge count and the class timings, then
 * re-enables it. TryToBoost spends a charge (also from the profile for the local player) and sends
 * the NitroOn RPC to all clients. Update drains storage while active, calls ProcessNitroStop when
 * it runs out, and refills it afterwards while charges remain.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public partial class CarNitro : Photon.MonoBehaviour
{
	public PlayerCar2 car;
	public CarSkidmarks carSkids;
	public CarEngineSound carEngineSound;
	public AudioSource nitroStart;
	public AudioSource nitroStop;
	public AudioClip nitroDisabledSound;
	[HideInInspector]
	public SoundEffectElement engineSnd;
	public CarModeSwitcher carMode;
	public CarNetworkSync carSyncData;
	
	public bool isSkidsOnNitro = true;
	public float carMute = -1;


	public Action onNitroOn;
	public Action onNitroOff;
	public Action onNitroDisabled;

	public Action<float> onNitroOffLocal;
	public Action<float> onNitroValueChanged;

	private bool isActive = false;

	/// <summary>
	/// Current charge, in the same units as nitroStorageMax (the class nitroActiveTime), so at use
	/// rate 1 a full bar lasts nitroActiveTime seconds.
	/// </summary>
	private float nitroStorage = 1;
	/// <summary>
	/// Stays at -1 until DoSetupRestriction sets it to 0 or 1; Update treats a negative value as
	/// "not set up" and switches itself off.
	/// </summary>
	private float nitroStorageRestrict = -1;
	private float nitroStorageMax = 1;
	private float nitroCooldownRate = 10;
	private float nitroUseRate = 1;

	private float coolDownTime = 0f;
	private float cooldownBeforeRegen = 2f;
	private float cooldownTax = 4f;
	private bool isRegeneratingNow = false;

	private S.SecuredInt nitroAmount;

	private AudioSource nitroDeniedAudioSource;
	private CarTuningManager tuningMng;

	public int NitroAmount
	{
		get
		{
            return nitroAmount == null ? 0 : nitroAmount.val;
		}
	}

	private float RestrictedStorage
	{
		get
		{
			// The regen ceiling: equal to the max when the restriction is 1, and 0 when the car
			// has no charges, so the bar can never fill.
			return nitroStorageMax * nitroStorageRestrict;
		}
	}

	void Awake()
	{
		tuningMng = GetComponent<CarTuningManager>();
		tuningMng.OnParametersInit += SetupRestriction;
		this.enabled = false;
		nitroAmount = new S.SecuredInt(0);

	}

	void OnDestroy()
	{
		if (tuningMng != null)
		{
			tuningMng.OnParametersInit -= SetupRestriction;
		}
	}

	void Update()
	{
		if (nitroStorageRestrict < 0)
		{
			enabled = false;
			return;
		}

		if (coolDownTime > 0)
		{
			coolDownTime -= Time.deltaTime;
		}

		// Drain step; with max 3 and a 0.02 s frame, storage drops 0.02 per frame, so a full bar
		// empties in about 150 frames.
		if (isActive && nitroStorage > 0)
		{
			isRegeneratingNow = false;
			SetNitroValue(nitroStorage - Time.deltaTime * nitroUseRate);
			// Overshooting below zero is clamped before the stop is processed, so listeners never
			// see a negative value.
			if (nitroStorage < 0)
			{
				SetNitroValue(0);
				ProcessNitroStop(true);
			}
		}
		else if (!isActive && !IsFullNitro && coolDownTime <= 0 && nitroCooldownRate > 0 && nitroAmount > 0)
		{
			// Refills only when idle, not full, past the cooldown and with charges left; at rate
			// 10 a bar with max 3 refills from empty in 0.3 s.
			if (!isRegeneratingNow)
			{
				isRegeneratingNow = true;
			}
				
			SetNitroValue(nitroStorage + Time.deltaTime * nitroCooldownRate);
			if (nitroStorage > RestrictedStorage)
			{
				SetNitroValue(RestrictedStorage);
			}
		}

		// IsFullNitro allows a 0.01 tolerance, so storage is snapped exactly onto the ceiling once
		// regen reaches it.
		if (!isActive && (IsFullNitro) && isRegeneratingNow)
		{
			isRegeneratingNow = false;
			SetNitroValue(RestrictedStorage);
		}
	}

	public void AddNitro(int amount)
	{
		// The amount is a percentage of the max: with max 3, amount 50 adds 1.5, capped at
		// RestrictedStorage.
		SetNitroValue(Mathf.Min(RestrictedStorage, nitroStorageMax / 100f * amount + nitroStorage));
	}
	
	public void TryToBoost()
	{
		// Outside a race the call is ignored; with no Main instance the boost is allowed.
		if (Main.instance != null && !Main.instance.raceController.IsInRace)
		{
			return;
		}
		if (IsCanUse)
		{
			// The local player's car also spends a profile charge and saves, except in the first
			// tutorial race, where profile charges are not touched.
			if (carMode.mode == CarMode.PLAYER_PVP_MINE || carMode.mode == CarMode.PLAYER_DRAG_MINE)
			{
				Global.instance.musicPlayer.SetMusicVolume(0.2f, 3);
				if (!Global.TutorialManager.IsFirstRace())
				{
					if (Global.UserProfile.player.nitroAmount <= 0)
					{
						RacingLog.LogError("Trying to use nitro, when profile storage  <= 0");
						return;
					}
					Global.UserProfile.player.nitroAmount--;
				}
				Global.Server.Save();
				
			}
			nitroAmount--;
			// Sent to all clients, so each copy of the car runs NitroOn and the turbo, skids and
			// sounds match everywhere.
			photonView.UniversalRPC("NitroOn", this, PhotonTargets.All);
			
			carEngineSound.isNitroOn = true;
			GameStatistics.NitroSpend();
		}
		else
		{
			// Feedback only when charges are gone and no boost is running. The first denial
			// creates the audio source; later ones replay it only if it is not already playing.
			if (nitroAmount != null && (nitroAmount == 0 && !isActive))
			{
				if (nitroDeniedAudioSource == null)
				{
					nitroDeniedAudioSource = SimpleCarSounds.CreateAudioSource(transform, nitroDisabledSound, false, true, Vector3.zero);
				}
				else if (!nitroDeniedAudioSource.isPlaying)
				{
					nitroDeniedAudioSource.Play();
				}

				ActionsUtil.TryCall(onNitroDisabled);
			}
		}
	}

	public void TryToStop()
	{
	}

	public bool IsActive
	{
		get
		{
			return isActive;
		}
	}

	public bool IsCanUse
	{
		get
		{
			// A boost needs storage at or above the max, not merely above zero, so a partly
			// refilled bar cannot be used.
			return (!isActive) && (nitroStorage >= nitroStorageMax) && (nitroAmount != null && nitroAmount > 0);
		}
	}

	public bool IsHaveNitro
	{
		get
		{
			return nitroStorageRestrict > 0;
		}
	}

	public bool IsRegenerating()
	{
		return isRegeneratingNow;
	}

	public float GetCurrentValueAbsolute()
	{
		return nitroStorage / nitroStorageMax;
	}

	public float GetCurrentValueRestricted()
	{
		// A car with no charges has a zero ceiling; returning 0 avoids dividing by it.
		if (RestrictedStorage == 0)
		{
			return 0;
		}
		return nitroStorage / RestrictedStorage;
	}

	public bool IsFullNitro
	{
		get
		{
            if (RestrictedStorage == 0)
            {
                return false;
            }
			return Mathf.Abs(nitroStorage - RestrictedStorage) < 0.01f;
		}
	}



	[RPC]
	private void NitroOn()
	{
		isActive = true;
		if (onNitroOn != null)
		{
			 onNitroOn();
		}
		car.turbo = true;
		// Skids are forced only when isSkidsOnNitro is set, while NitroOff always clears them.
		if (isSkidsOnNitro)
		{
			carSkids.forceShowSkids = true;
		}
		
		// Stops the opposite sound so start and stop never overlap.
		nitroStop.Stop();
		nitroStart.Play();
	}

	[RPC]
	private void NitroOff() 
	{

		isActive = false;
		if (onNitroOff != null)
		{
			onNitroOff();
		}

		car.turbo = false;
		carSkids.forceShowSkids = false;

		nitroStart.Stop();
		nitroStop.Play();
		
	}

	private void SetupRestriction()
	{
		StartCoroutine(DoSetupRestriction());
	}

	private System.Collections.IEnumerator DoSetupRestriction()
	{
		yield return new WaitForSeconds(1);
		
		CarClassData classData = GameSettings.instance.GetCarClassData(GetComponent<CarData>().Car.model);

		int playerNitroAmount = 0;
		// The charge count depends on the mode: the profile or the class maximum for the local
		// player, and synced player data for bots.
		if (carMode.mode == CarMode.PLAYER_PVP_MINE || carMode.mode == CarMode.PLAYER_DRAG_MINE)
		{
			if (Global.TutorialManager.IsFirstRace())
			{
				playerNitroAmount = classData.maxNitroPerRace;
			}
			else
			{
				playerNitroAmount = (int)Global.UserProfile.player.nitroAmount;
			}
		}
		else if (carMode.mode == CarMode.BOT_MINE || carMode.mode == CarMode.BOT_REMOTE)
		{
			playerNitroAmount = carSyncData.PlayerData.nitroCharges;
			// Bots with 0 get a random 0–3 (the integer upper bound is exclusive); -1 marks a bot
			// that explicitly has none.
			if (playerNitroAmount == 0)
			{
				playerNitroAmount = Random.Range(0, 4);
			}
			if (playerNitroAmount == -1)
			{
				playerNitroAmount = 0;
			}
		}

		nitroStorageRestrict = (playerNitroAmount == 0 ? 0 : 1);
		SetNitroValue(RestrictedStorage);

		this.enabled = true;

		nitroStorageMax = classData.nitroActiveTime;
		cooldownBeforeRegen = cooldownTax = classData.nitroCooldown;
        // Charges are capped by the class: a player with 5 charges and a class limit of 3 gets 3.
        nitroAmount.val = Mathf.Min(playerNitroAmount, classData.maxNitroPerRace);
	}
}

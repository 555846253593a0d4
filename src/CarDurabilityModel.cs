/*
 * Keeps a car's damage in its saved car data, clamped to a per-model max durability, and derives a
 * damage level, repair cost and repair time from it. A repair is stored as a server-time start
 * stamp plus the damage at start. While the repair runs, current damage is computed from elapsed
 * time at repairTimeCoeff seconds per unit instead of being read. Init runs on each model change
 * and credits repair progress made while away. Damage changes in the garage raise level, broken
 * and durability events for views.
 */
using System;
using UnityEngine;

public class CarDurabilityModel : MonoBehaviour 
{
	public CarData carData;
	public CarTuningManager carTuningMng;

	public Action OnDurabilityChanged, OnCarBroken, OnRepairResume;
	public Action<int, int> OnDamageLevelChanged;

	private float maxDurability;
	private float durabilityBonus;
	private float repairCostCoeff;
	private float repairTimeCoeff;
	private float instantRepairCostCoeff;
	private int currentDamageLevel;

    public CarModeSwitcher carModeSwitcher;

	public float CurDamage
	{
		get
		{
			if (IsRepairInProgress())
			{
				// For example, 60 damage at start, 2 seconds per unit and 30 seconds passed give
				// 60 - 30/2 = 45. With a second or less left, the stored damage is set to 0, which
				// the getter returns once the repair ends.
				float curResult = DamageBeforeRepairStart - (float)TimePassedFromRepairStart.TotalSeconds / SecondsToRepairUnit;
				if (TimeToFinishRepair.TotalMilliseconds <= 1000)
				{
					carData.Car.curDamage = 0;
				}
				Log("Repair in progress, so returning calculated value " + curResult + ". to finish Seconds " + TimeToFinishRepair.TotalMilliseconds);
				return curResult;
			}
		    return carData.Car.curDamage;
		} 
		set
		{
			// Clamps the value to 0..maxDurability and refreshes the damage level. Saving is left
			// to the caller.
			carData.Car.curDamage = Mathf.Clamp(value, 0, maxDurability);
			UpdateDamageLevel();
		}
	}

	float SecondsToRepairUnit
	{
		get
		{
			return 1 * repairTimeCoeff;
		}
	}

	float DamageBeforeRepairStart
	{
		get
		{
			return carData.Car.damageBeforeRepairStart;
		}
		set
		{
			if (value > maxDurability || value < 0)
			{
				RacingLog.LogError("Trying to set damageBeforeRepairStart " + value);
			}
			carData.Car.damageBeforeRepairStart = Mathf.Clamp(value, 0, maxDurability);
		}
	}

	/// <summary>
	/// Setting the stamp saves the car data, so starting or clearing a repair is persisted. A value
	/// of 0 means no repair.
	/// </summary>
	long RepairStartTimeStamp
	{
		set
		{
			carData.Car.repairStartTimeStamp = value;
			carData.Save();
		}
		get
		{
			return carData.Car.repairStartTimeStamp;
		}
	}

	DateTime RepairStartDateTime
	{
		get
		{
			return TimeUtils.ConvertFromUnixTimestamp(RepairStartTimeStamp);
		}
		set
		{
			RepairStartTimeStamp = TimeUtils.ConvertToUnixTimestamp(value);
		}
	}

	TimeSpan TimeToFinishRepair
	{
		get
		{
			TimeSpan result = FinishRepairDateTime - Global.Server.ServerTime;
			if (result < TimeSpan.Zero)
			{
				return TimeSpan.Zero;
			}
			return result;
		}
	}

	TimeSpan TimeToRepair
	{
		get
		{
			return TimeSpan.FromSeconds(CurDamage * SecondsToRepairUnit);
		}
	}

	DateTime FinishRepairDateTime
	{
		get
		{
			// The finish time is fixed by the damage at repair start, not the current damage:
			// start + DamageBeforeRepairStart * SecondsToRepairUnit seconds.
			TimeSpan repairTime = TimeSpan.FromSeconds(DamageBeforeRepairStart * SecondsToRepairUnit);
			return RepairStartDateTime + repairTime;
		}
	}

	TimeSpan TimePassedFromRepairStart
	{
		get
		{
			if (RepairStartTimeStamp == 0)
			{
				return TimeSpan.Zero;
			}
			return Global.Server.ServerTime - RepairStartDateTime;
		}
	}

	int CarDurabilityBonus
	{
		get
		{
			return carTuningMng.GetParameterValue(CAR_PARAMETERS.DURABILITY_BONUS);
		}
	}

	void Start()
	{
		carData.OnChangeModel += Init;
		DebugConsole.RegisterCommand("set_damage", SetDamage);
		Global.DebugInput.Subscribe(KeyCode.D, DamageCar);

		enabled = false;
	}

	void OnDestroy()
	{
		carData.OnChangeModel -= Init;

		// The implicit bool test is false once the Global object has been destroyed.
		if (Global.instance)	// Hack
		{
			Global.DebugInput.Unsubscribe(KeyCode.D, DamageCar);
		}
	}

	void Init()
	{
		InitCarParams();
		if (RepairStartTimeStamp != 0)
		{
			// Damage repaired while away is elapsed time divided by seconds per unit, e.g. 100 s
			// at 2 s per unit is 50. The start is reset to now before restoring; otherwise
			// CurDamage would already subtract the elapsed time and the credit would count twice.
			long repairedDamage = (long)(TimePassedFromRepairStart.TotalSeconds / SecondsToRepairUnit);
			Log("Car was in repair. Restoring " + repairedDamage);

			RepairStartDateTime = Global.Server.ServerTime;
			RestoreDamage(repairedDamage);
			if (CurDamage > 0)
			{
				OnRepairResume.TryCall();
			}
		}
		OnDurabilityChanged.TryCall();

		if(Global.instance.isRepairingDebug)
		{
			enabled = true;
		}
	}

	public void InitCarParams()
	{
		// Only the first entry for the model is used. With no match, the coefficients keep their
		// previous values, which are zero at first.
		foreach (CarParamsBase carParam in GameSettings.instance.CarParamsBase)
		{
			if (carParam.car == carData.Car.model)
			{
				maxDurability = carParam.maxDurability;
				repairCostCoeff = carParam.repairCostCoeff;
				repairTimeCoeff = carParam.repairTimeCoeff;
				instantRepairCostCoeff = carParam.instantRepairCostCoeff;
				UpdateDamageLevel();
			    break;
			}
		}
	}

	public void DamageCar()
	{
		float minDamage = 40f;
		float maxDamage = 80f;
		float damage = UnityEngine.Random.Range(minDamage, maxDamage);

		Log("Dealing " + damage + " damage. Reduced by " + CarDurabilityBonus);
		// The durability bonus reduces the hit but never below zero, e.g. 60 with a bonus of 15
		// deals 45.
		DamageCar(Mathf.Max(0, damage - CarDurabilityBonus));
	}

	public void DamageCar(float damage)
	{
		CurDamage += damage;
		carData.Save();
		Log("Current damage now " + CurDamage + ". Damage level is " + currentDamageLevel);
	}

	public float GetDamagePercent()
	{
		return CurDamage / maxDurability;
	}

	public int GetRepairCost()
	{
		return (int)(CurDamage * 1 * repairCostCoeff);
	}

	public int GetInstantRepairPrice()
	{
		return (int)(1 * instantRepairCostCoeff);
	}

	public TimeSpan GetRepairTime()
	{
		return TimeToRepair;
	}

	public bool IsRepairInProgress()
	{
		return TimeToFinishRepair > TimeSpan.Zero;
	}

	public int GetDamageLevel()
	{
		return currentDamageLevel;
	}

	public void StartRepair()
	{
		// The repair starts only if the in-game money is spent. The start damage is stored before
		// the stamp, whose setter saves both.
		if (Global.MoneySystem.SpendIngame(GetRepairCost()))
		{
			DamageBeforeRepairStart = CurDamage;
			RepairStartDateTime = Global.Server.ServerTime;
            GameStatistics.Repair();
		}
		Log("Repair started");
	}

	public void InstantRepair()
	{
        if (CurDamage > 0)
        {
            if (Global.MoneySystem.SpendReal(GetInstantRepairPrice()))
            {
                FullRepair();
                GameStatistics.FastRepair();
            }
        }
	}

    public void RepairPercent(int percent)
    {
        // Restores a share of max durability, e.g. 25 percent of 200 restores 50 units.
        RestoreDamage(maxDurability / 100 * percent);
    }

	public void FullRepair()
	{
		RestoreDamage(maxDurability);
	}

	public float GetDamageEffect()
	{
		return GameplaySettings.damageCarAffect[GetCurrentDamageLevel()];
	}

	void UpdateDamageLevel()
	{
		// Outside the garage, damage changes neither update the level nor raise events.
		if (carModeSwitcher.mode != CarMode.GARAGE)
		{
			return;
		}
		int newLevel = GetCurrentDamageLevel();
		if (newLevel != currentDamageLevel)
		{
			OnDamageLevelChanged.TryCall(newLevel, currentDamageLevel);
		}
		currentDamageLevel = newLevel;

		if (IsCarBroken())
		{
			OnCarBroken.TryCall();
		}
		OnDurabilityChanged.TryCall();
	}

	void RestoreDamage(float amount)
	{
		Log("Restoring damage " + amount);
		// Both values are clamped at 0, so over-repairing simply ends at zero and then clears the
		// repair timestamp. The damage is read before the repair's start value is lowered, since
		// during a repair it is computed from that value.
		float damage = CurDamage - amount;
		DamageBeforeRepairStart -= amount;
		CurDamage = damage;
		if (CurDamage == 0)
		{
			Log("Damage is fully restored");
			DamageBeforeRepairStart = 0;
			RepairStartTimeStamp = 0;
		}
	}

	int GetCurrentDamageLevel()
	{
		// Condition is the remaining percent, truncated. Scanning from the last index down, the
		// first index whose threshold is at least the condition wins. With thresholds {100, 60,
		// 30, 0} and 65% damage, the condition is 35 and the level is 1; -1 means no threshold
		// matched.
		int carCondition = 100 - (int)(GetDamagePercent() * 100);
		int[] thresholds = GameplaySettings.damageThreshold;
		for (int i = thresholds.Length - 1; i >= 0; i--)
		{
			if (carCondition <= thresholds[i])
			{
				return i;
			}
		}
		RacingLog.LogError("GetCurrentDamageLevel carCondition: " + carCondition + ". Can't calculate damage level");
		return -1;
	}

	public bool IsCarBroken()
	{
		// Broken means the level has reached the last threshold index. It uses the level cached by
		// the garage-only update.
		return currentDamageLevel >= GameplaySettings.damageThreshold.Length - 1;
	}

	#region Debug
	object SetDamage(params string[] damage_value)
	{
		// The console arguments carry the amount at index 1, parsed as a float.
		DamageCar(float.Parse(damage_value[1]));
		return "car damage changed";
	}

	private void Log(string msg)
	{
		if (Global.instance.isRepairingDebug)
		{
			RacingLog.Log(msg);
		}
	}
	#endregion

    public void OnRaceStart()
    {
		// Each race start deals one random hit, except in daily and tutorial races.
		if(Global.instance.mode != RacingMode.DAILY_RACE && Global.instance.mode != RacingMode.TUTORIAL_RACE)
		{
			DamageCar();

		}
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tuning part that can be bought, delivered, consumed and installed per level, with demo
/// (try-on) installs. Body, decal and paint parts override the install rules.
/// </summary>
[Serializable]
public class SellingTuningElement : BaseTuningEntity
{
	public Color color;

	public ELEMENT_TYPE elementCategory;

	public bool isAvailable;

	public List<TuningElementMultipliers> parameters;

	/// <summary>
	/// Minutes per level, index 0 for level 1.
	/// </summary>
	public List<int> timeToDeliver;

	public List<int> xpIncome;

	/// <summary>
	/// Hours the part lasts once installed; 0 for parts that do not wear out.
	/// </summary>
	public int timeToExpend;

	private bool isDemoInstalled;

	public SellingTuningElement()
	{
	}

	/// <summary>
	/// Unix seconds when the owned level arrives; 0 when nothing is on its way.
	/// </summary>
	protected virtual long DeliverTimeStamp
	{
		get
		{
			global::S.TuningElementData tuningElementData = base.CheckMeInCarData(this.attachedToCar.ownedParts);
			if (tuningElementData != null)
			{
				return tuningElementData.deliverTimeStamp;
			}
			return 0L;
		}
		set
		{
			// Throws if the part is not owned, since the lookup then returns null.
			base.CheckMeInCarData(this.attachedToCar.ownedParts).deliverTimeStamp = value;
		}
	}

	public static void Log(string msg)
	{
		if (Global.instance.isElementsInstallDebug)
		{
			RacingLog.Log(msg);
		}
	}

	/// <summary>
	/// Owns the next level. It arrives after its delivery time, or at once when paid in real money.
	/// </summary>
	public void Buy(MONEY_TYPE moneyType)
	{
		int level = this.GetOwnedLevel() + 1;
		this.IncreaseLevel();
		TimeSpan time = this.GetTimeToDeliver(level);
		if (moneyType != MONEY_TYPE.REAL && time > TimeSpan.Zero)
		{
			this.DeliverTimeStamp = TimeUtils.ConvertToUnixTimestamp(Global.Server.ServerTime + time);
		}
	}

	/// <summary>
	/// A zero timestamp counts as delivered (see DeliveryDataManager).
	/// </summary>
	public void FastDeliver()
	{
		this.DeliverTimeStamp = 0L;
	}

	public virtual void Install()
	{
		this.InstallLevel(this.GetOwnedLevel());
	}

	/// <summary>
	/// Level 0 removes the part. A part that wears out starts its time when it goes on the car.
	/// </summary>
	public virtual void InstallLevel(int lvl)
	{
		if (lvl > this.GetOwnedLevel())
		{
			RacingLog.LogError(string.Concat(new object[]
			{
				"Trying to install ",
				lvl,
				" level, when ",
				this.GetOwnedLevel(),
				" achieved"
			}));
			return;
		}
		this.UninstallDemo();
		this.SetLevel(this.attachedToCar.installedParts, lvl);
		if (lvl > 0 && this.timeToExpend > 0 && !this.IsConsumingNow())
		{
			base.CheckMeInCarData(this.attachedToCar.ownedParts).expendTimeStamp = TimeUtils.ConvertToUnixTimestamp(Global.Server.ServerTime.AddHours(this.timeToExpend));
			Global.ConsumableManager.AddToList(this.attachedToCar, this.partType);
		}
		SellingTuningElement.Log(this.partType + " install " + lvl);
	}

	/// <summary>
	/// Tries on the level after the installed one; choosing an installed part drops its demo instead.
	/// </summary>
	public virtual void InstallDemo()
	{
		if (this.IsInstalled())
		{
			this.UninstallDemo();
			return;
		}
		this.isDemoInstalled = true;
		SellingTuningElement.Log(this.partType + " installDemo");
	}

	/// <summary>
	/// Does not go through InstallLevel: body and paint parts uninstall their neighbours there.
	/// </summary>
	public virtual void Uninstall()
	{
		this.UninstallDemo();
		this.SetLevel(this.attachedToCar.installedParts, 0);
		SellingTuningElement.Log(this.partType + " uninstall");
	}

	public virtual void UninstallDemo()
	{
		this.isDemoInstalled = false;
	}

	public virtual bool IsCanUninstall()
	{
		return this.IsInstalled();
	}

	public virtual bool IsInstalled()
	{
		return base.CheckMeInCarData(this.attachedToCar.installedParts) != null;
	}

	/// <summary>
	/// Level 0 (stock) counts as installed while the part is not on the car.
	/// </summary>
	public virtual bool IsInstalled(int instLevel)
	{
		return this.GetInstalledLevel() == instLevel;
	}

	public virtual bool IsDemoInstalled()
	{
		return this.isDemoInstalled;
	}

	public virtual bool IsOwned()
	{
		return base.CheckMeInCarData(this.attachedToCar.ownedParts) != null;
	}

	public virtual bool IsOwned(int ownLevel)
	{
		return this.GetOwnedLevel() >= ownLevel;
	}

	protected virtual void IncreaseLevel()
	{
		int ownedLevel = this.GetOwnedLevel();
		if (ownedLevel < this.GetMaxLevelRestriction())
		{
			this.SetLevel(this.attachedToCar.ownedParts, ownedLevel + 1);
			return;
		}
		RacingLog.LogError(string.Concat(new object[]
		{
			"Trying to increase level ",
			this.partType,
			" more then restriction"
		}));
	}

	/// <summary>
	/// A demo always shows the level after the installed one, as decals store it.
	/// </summary>
	public int GetDemoInstalledLevel()
	{
		if (!this.IsDemoInstalled())
		{
			return 0;
		}
		return this.GetInstalledLevel() + 1;
	}

	/// <summary>
	/// Only the next level can be bought, up to the part's restriction.
	/// </summary>
	public bool IsCanBuy(int level)
	{
		return level == this.GetOwnedLevel() + 1 && level <= this.GetMaxLevelRestriction();
	}

	public bool IsInDeliver()
	{
		return TimeUtils.ConvertFromUnixTimestamp(this.DeliverTimeStamp) >= Global.Server.ServerTime;
	}

	public bool IsConsumingNow()
	{
		global::S.TuningElementData tuningElementData = base.CheckMeInCarData(this.attachedToCar.ownedParts);
		return tuningElementData != null && TimeUtils.ConvertFromUnixTimestamp(tuningElementData.expendTimeStamp) >= Global.Server.ServerTime;
	}

	public TimeSpan GetTimeToDeliver(int level)
	{
		int index = level - 1;
		if (index < this.timeToDeliver.Count && index >= 0)
		{
			return TimeSpan.FromMinutes(this.timeToDeliver[index]);
		}
		return TimeSpan.Zero;
	}

	public TimeSpan GetDeliverTimeRemain()
	{
		return SellingTuningElement.GetTimeRemain(this.DeliverTimeStamp);
	}

	public TimeSpan GetTimeToConsumeRemain()
	{
		global::S.TuningElementData tuningElementData = base.CheckMeInCarData(this.attachedToCar.ownedParts);
		if (tuningElementData == null)
		{
			return TimeSpan.Zero;
		}
		return SellingTuningElement.GetTimeRemain(tuningElementData.expendTimeStamp);
	}

	public int GetXpIncome(int level)
	{
		int index = level - 1;
		if (index < this.xpIncome.Count && index >= 0)
		{
			return this.xpIncome[index];
		}
		return 0;
	}

	/// <summary>
	/// Each level adds its row to the ones below it, so level 2 gives rows 1 and 2 summed and level
	/// 0 (stock) gives zeros. Null when the part has no row for the level.
	/// </summary>
	public CarParams[] GetParamsMultiplier(int level)
	{
		List<CarParams> result = CarParams.GetEmptyParamsList();
		bool isFound = level == 0;
		foreach (TuningElementMultipliers current in this.parameters)
		{
			if (current.level > level)
			{
				continue;
			}
			isFound |= current.level == level;
			foreach (CarParams param in current.parameters)
			{
				foreach (CarParams sum in result)
				{
					if (sum.GetParameter() == param.GetParameter())
					{
						sum.AddValue(param.GetValue());
					}
				}
			}
		}
		if (!isFound)
		{
			return null;
		}
		return result.ToArray();
	}

	public CarParams[] GetCurrentParamsMultiplier()
	{
		return this.GetParamsMultiplier(this.GetInstalledLevel());
	}

	public float GetDifferenceBetweenMultipliers(CAR_PARAMETERS param, int fromLevel, int toLevel)
	{
		return this.GetParamValue(param, toLevel) - this.GetParamValue(param, fromLevel);
	}

	private float GetParamValue(CAR_PARAMETERS param, int level)
	{
		CarParams[] multipliers = this.GetParamsMultiplier(level);
		if (multipliers != null)
		{
			foreach (CarParams carParams in multipliers)
			{
				if (carParams.GetParameter() == param)
				{
					return carParams.GetValue();
				}
			}
		}
		return 0f;
	}

	/// <summary>
	/// Entries are replaced, not changed: a new car holds one entry in both its owned and installed
	/// lists (Server.AddPartToCarData), and a level set in one list must not move the other.
	/// </summary>
	private void SetLevel(List<global::S.TuningElementData> list, int level)
	{
		global::S.TuningElementData tuningElementData = base.CheckMeInCarData(list);
		int index = list.Count;
		if (tuningElementData != null)
		{
			index = list.IndexOf(tuningElementData);
			list.Remove(tuningElementData);
		}
		if (level > 0)
		{
			global::S.TuningElementData newData = new global::S.TuningElementData();
			newData.category = this.partType;
			newData.level = level;
			list.Insert(index, newData);
		}
	}

	private static TimeSpan GetTimeRemain(long timeStamp)
	{
		TimeSpan result = TimeUtils.ConvertFromUnixTimestamp(timeStamp) - Global.Server.ServerTime;
		if (result < TimeSpan.Zero)
		{
			return TimeSpan.Zero;
		}
		return result;
	}
}

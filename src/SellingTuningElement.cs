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

	public List<int> timeToDeliver;

	public List<int> xpIncome;

	public int timeToExpend;

	public SellingTuningElement()
	{
	}

	protected virtual long DeliverTimeStamp
	{
		get
		{
			throw new NotImplementedException();
		}
		set
		{
			throw new NotImplementedException();
		}
	}

	public static void Log(string msg)
	{
		if (Global.instance.isElementsInstallDebug)
		{
			RacingLog.Log(msg);
		}
	}

	public virtual void Install()
	{
		throw new NotImplementedException();
	}

	public virtual void InstallLevel(int lvl)
	{
		throw new NotImplementedException();
	}

	public virtual void InstallDemo()
	{
		throw new NotImplementedException();
	}

	public virtual void Uninstall()
	{
		throw new NotImplementedException();
	}

	public virtual void UninstallDemo()
	{
		throw new NotImplementedException();
	}

	public virtual bool IsCanUninstall()
	{
		throw new NotImplementedException();
	}

	public virtual bool IsInstalled()
	{
		throw new NotImplementedException();
	}

	public virtual bool IsInstalled(int instLevel)
	{
		throw new NotImplementedException();
	}

	public virtual bool IsDemoInstalled()
	{
		throw new NotImplementedException();
	}

	public virtual bool IsOwned()
	{
		throw new NotImplementedException();
	}

	public virtual bool IsOwned(int ownLevel)
	{
		throw new NotImplementedException();
	}

	protected virtual void IncreaseLevel()
	{
		throw new NotImplementedException();
	}

	public int GetDemoInstalledLevel()
	{
		throw new NotImplementedException();
	}

	public bool IsCanBuy(int level)
	{
		throw new NotImplementedException();
	}

	public bool IsInDeliver()
	{
		throw new NotImplementedException();
	}

	public bool IsConsumingNow()
	{
		throw new NotImplementedException();
	}

	public TimeSpan GetTimeToDeliver(int level)
	{
		throw new NotImplementedException();
	}

	public TimeSpan GetDeliverTimeRemain()
	{
		throw new NotImplementedException();
	}

	public TimeSpan GetTimeToConsumeRemain()
	{
		throw new NotImplementedException();
	}

	public int GetXpIncome(int level)
	{
		throw new NotImplementedException();
	}

	public CarParams[] GetParamsMultiplier(int level)
	{
		throw new NotImplementedException();
	}

	public CarParams[] GetCurrentParamsMultiplier()
	{
		throw new NotImplementedException();
	}

	public float GetDifferenceBetweenMultipliers(CAR_PARAMETERS param, int fromLevel, int toLevel)
	{
		throw new NotImplementedException();
	}
}

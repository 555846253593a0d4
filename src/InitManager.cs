using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Initialises the members of initSequence one after another: each IInitDependent's Init runs
/// once the one before it has reported ready through its CallAfterInit. When the last one is
/// ready, the callbacks given to CallAfterInit run.
/// </summary>
public class InitManager : MonoBehaviour
{
	public List<MonoBehaviour> initSequence = new List<MonoBehaviour>();

	private DelayedInit delayedInit = new DelayedInit();

	private int currentIndex;

	public void Init()
	{
		this.currentIndex = 0;
		this.InitNext();
	}

	public void CallAfterInit(Action callback)
	{
		this.delayedInit.CallAfterInit(callback);
	}

	private void InitNext()
	{
		if (this.currentIndex >= this.initSequence.Count)
		{
			RacingLog.Log("InitManager: init done");
			this.delayedInit.SendReadyNotification();
			return;
		}
		IInitDependent dependent = this.initSequence[this.currentIndex] as IInitDependent;
		if (dependent == null)
		{
			// Only IInitDependent members can report ready; any other member is passed over.
			RacingLog.LogError("InitManager: member " + this.currentIndex + " of initSequence is not IInitDependent");
			this.OnCurrentReady();
			return;
		}
		RacingLog.Log("InitManager: init " + dependent.GetType().Name);
		dependent.Init();
		dependent.CallAfterInit(this.OnCurrentReady);
	}

	private void OnCurrentReady()
	{
		this.currentIndex++;
		this.InitNext();
	}
}

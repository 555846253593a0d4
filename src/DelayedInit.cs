using System;
using System.Collections.Generic;

/// <summary>
/// Holds callbacks until its owner reports ready. Callbacks queued before that run once, in
/// order, on SendReadyNotification; later ones run at once.
/// </summary>
public class DelayedInit
{
	private List<Action> callbacks = new List<Action>();

	public bool IsInitDone
	{
		get;
		private set;
	}

	public void CallAfterInit(Action callback)
	{
		if (this.IsInitDone)
		{
			ActionsUtil.TryCall(callback);
		}
		else
		{
			this.callbacks.Add(callback);
		}
	}

	/// <summary>
	/// Only the first call runs the queue; a callback that queues another one gets it run at once.
	/// </summary>
	public void SendReadyNotification()
	{
		if (this.IsInitDone)
		{
			return;
		}
		this.IsInitDone = true;
		List<Action> queued = this.callbacks;
		this.callbacks = new List<Action>();
		foreach (Action callback in queued)
		{
			ActionsUtil.TryCall(callback);
		}
	}
}

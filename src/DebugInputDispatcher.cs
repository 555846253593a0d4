using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls the actions subscribed to a debug key in the frame that key is pressed.
/// </summary>
public class DebugInputDispatcher : MonoBehaviour
{
	private Dictionary<KeyCode, Action> subscribers = new Dictionary<KeyCode, Action>();

	public void Subscribe(KeyCode key, Action action)
	{
		Action current;
		this.subscribers.TryGetValue(key, out current);
		this.subscribers[key] = current + action;
	}

	public void Unsubscribe(KeyCode key, Action action)
	{
		Action current;
		if (this.subscribers.TryGetValue(key, out current))
		{
			this.subscribers[key] = current - action;
		}
	}

	private void Update()
	{
		// A copy, because an action may subscribe or unsubscribe while it runs.
		foreach (KeyValuePair<KeyCode, Action> pair in new List<KeyValuePair<KeyCode, Action>>(this.subscribers))
		{
			if (Input.GetKeyDown(pair.Key))
			{
				ActionsUtil.TryCall(pair.Value);
			}
		}
	}
}

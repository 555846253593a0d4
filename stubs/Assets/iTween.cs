// Stand-in for the iTween asset: ValueTo tweens a float over frames and sends its onupdate/oncomplete messages
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none,
		pingPong
	}

	// Kept by a copy of the object, so that a copied tween goes on.
	[SerializeField] private Hashtable _args;
	[SerializeField] private float _from;
	[SerializeField] private float _to;
	[SerializeField] private float _time;
	[SerializeField] private float _elapsed;
	[SerializeField] private LoopType _loopType;
	[SerializeField] private bool _stopped;

	// Keys are read in any case ("onUpdate" is "onupdate"); the value moves linearly.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween._from = Convert.ToSingle(tween._args["from"]);
		tween._to = Convert.ToSingle(tween._args["to"]);
		tween._time = tween._args.Contains("time") ? Convert.ToSingle(tween._args["time"]) : 1f;
		tween._loopType = tween._args.Contains("looptype") ? (LoopType)tween._args["looptype"] : LoopType.none;
	}

	public static int Count(GameObject target)
	{
		int count = 0;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (!tween._stopped)
				count++;
		return count;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween._stopped = true;
			Destroy(tween);
		}
	}

	// A ping-pong tween sends oncomplete at the end of each leg and turns back.
	private void Update()
	{
		if (_stopped)
			return;
		_elapsed += Time.deltaTime;
		float t = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		Send("onupdate", Mathf.Lerp(_from, _to, t));
		if (t < 1f || _stopped)
			return;
		if (_loopType == LoopType.pingPong)
		{
			float from = _from;
			_from = _to;
			_to = from;
			_elapsed = 0f;
		}
		else
		{
			_stopped = true;
			Destroy(this);
		}
		Send("oncomplete", null);
	}

	private void Send(string key, object value)
	{
		string method = _args[key] as string;
		if (method == null)
			return;
		GameObject target = _args[key + "target"] as GameObject;
		if (target == null)
			target = gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}

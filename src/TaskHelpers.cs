/*
 * Adds waitable objects and cancellation to coroutines. RadicalRoutine.Execute steps a wrapped
 * enumerator. A yielded CoroutineReturn, such as WaitForAnimation, is polled at each end of frame
 * until finished instead of being passed to Unity, and its cancel flag ends the whole routine.
 * Other values pass through unchanged, and Cancelled and Finished fire when the loop ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoroutineReturn {

	public virtual bool finished {get; set;}
	public virtual bool cancel { get; set; }
}

public class WaitForAnimation : CoroutineReturn { 
	private GameObject _go;
	private string _name;
	private float _time;
	private float _weight;
	private int startFrame;
	public WaitForAnimation(GameObject go, string name, float time = 1f, float weight = -1) {
		startFrame = Time.frameCount;
		_go = go;
		_name = name;
		_time = Mathf.Clamp01 (time);
		_weight = weight;
	}

	public string name {
		get { return _name; }
	}

	/// <summary>
	/// Returns false through the frame after creation. With weight -1 it ends once the clip is
	/// disabled, reaches the normalized time, or has zero weight or speed. Otherwise it waits for
	/// the weight to drop to a target below 0.5, or to rise to a target at or above 0.5.
	/// </summary>
	public override bool finished {
		get {
			if (Time.frameCount <= startFrame + 1)
				return false;
			if (_weight == -1)
				return !_go.animation[_name].enabled || _go.animation[_name].normalizedTime >= _time ||
					_go.animation[_name].weight == 0 || _go.animation[_name].speed == 0;
			if (_weight < 0.5)
				return _go.animation[_name].weight <= Mathf.Clamp01(_weight);
			return _go.animation[_name].weight >= Mathf.Clamp01(_weight);
		}
		set {
			base.finished = value;
		}
	}
}

public static class TaskHelpers {
	public static WaitForAnimation WaitForAnimation(this GameObject go, string name, float time = 1f) {
		return new WaitForAnimation(go, name, time, -1);
	}
	
	public static WaitForAnimation WaitForAnimationWeight(this GameObject go, string name, float weight = 0) {
		return new WaitForAnimation(go, name, 0, weight);
	}
}

public class RadicalRoutine {
	
	/// <summary>
	/// Run executes on this one shared instance, while Create builds a separate instance whose
	/// enumerator the caller must start.
	/// </summary>
	private static RadicalRoutine own = new RadicalRoutine ();
	private bool cancel;
	
	public IEnumerator enumerator;
	
	public event Action Cancelled;
	public event Action Finished;
	
	public void Cancel() {
		cancel = true;
	}
	
	public static IEnumerator Run (IEnumerator extendedCoRoutine) {
		return own.Execute (extendedCoRoutine);
	}
	
	public static RadicalRoutine Create (IEnumerator extendedCoRoutine) {
		RadicalRoutine rr = new RadicalRoutine();
		rr.enumerator = rr.Execute (extendedCoRoutine);
		return rr;
	}
	
	private IEnumerator Execute (IEnumerator extendedCoRoutine) {
		while (!cancel && extendedCoRoutine != null && extendedCoRoutine.MoveNext ()) {
			var e = extendedCoRoutine.Current;
			var cr = e as CoroutineReturn;
			if (cr != null) {
				if (cr.cancel) {
					cancel = true;
					break;
				}
				while (!cr.finished) {
					if (cr.cancel) {
						cancel = true;
						break;
					}
					yield return new WaitForEndOfFrame ();
				}
			} else
				yield return e;
		}
		if (cancel && Cancelled != null) {
			Cancelled();
		}
		if (Finished != null) {
			Finished();
		}
	}
}

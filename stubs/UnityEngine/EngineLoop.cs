// Stand-in for the Unity engine: the frame loop that tests and the start drive (not a Unity type)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string methodName;
			internal readonly double time;

			internal Invocation(MonoBehaviour owner, string methodName, double time)
			{
				this.owner = owner;
				this.methodName = methodName;
				this.time = time;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<WWW> downloads = new List<WWW>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		internal static string pendingLevel;

		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && mb.live)
				{
					mb.started = true;
					mb.Message("Start", null, false);
				}
			}
			// FixedUpdate runs exactly once per frame while time runs; Unity runs it as many
			// times, zero or more, as fixed time steps fit in the frame.
			if (Time.timeScale > 0f)
			{
				Send("FixedUpdate");
			}
			Send("Update");
			foreach (WWW www in downloads.ToArray())
			{
				www.Finish();
			}
			downloads.Clear();
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.Ready())
				{
					c.Advance();
				}
			}
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.Reached(i.time) && invokes.Remove(i) && i.owner)
				{
					i.owner.Message(i.methodName, null, false);
				}
			}
			Send("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.AtEndOfFrame)
				{
					c.Advance();
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Object o in pendingDestroys.ToArray())
			{
				o.DestroyNow();
			}
			pendingDestroys.Clear();
			if (pendingLevel != null)
			{
				Application.FinishLoad();
			}
			Input.EndFrame();
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Step();
			}
			return condition();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					go.DestroyNow();
				}
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			downloads.Clear();
			pendingDestroys.Clear();
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			Application.Reset();
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!pendingDestroys.Contains(obj))
			{
				pendingDestroys.Add(obj);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.live && !mb.destroyed)
				{
					mb.Message(message, null, false);
				}
			}
		}
	}
}

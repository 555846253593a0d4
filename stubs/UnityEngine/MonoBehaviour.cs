// Stand-in for the Unity engine: MonoBehaviour, script components with messages, coroutines and Invoke
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal bool awoken;
		internal bool started;
		internal bool live;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, withArgument), out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && (count == 0 || (withArgument && count == 1)) && !m.IsGenericMethodDefinition)
					{
						if (found == null || count == 1)
						{
							found = m;
						}
					}
				}
			}
			methods[(type, name, withArgument)] = found;
			return found;
		}

		internal bool Message(string name, object argument, bool withArgument)
		{
			MethodInfo m = FindMethod(this.GetType(), name, withArgument);
			if (m == null)
			{
				return false;
			}
			object result = null;
			try
			{
				result = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			catch (ArgumentException e)
			{
				Debug.LogError(e.ToString());
			}
			// Any message whose method returns an IEnumerator runs as a coroutine in this stub,
			// Awake and OnEnable included, whereas Unity runs Start that way but does not run
			// Awake or OnEnable as coroutines.
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				this.StartCoroutine(routine);
			}
			return true;
		}

		internal void HierarchyActivated()
		{
			if (!this.awoken)
			{
				this.awoken = true;
				this.Message("Awake", null, false);
			}
			if (this.enabled && !this.live && !this.destroyed && this.gameObject.activeInHierarchy)
			{
				this.live = true;
				this.Message("OnEnable", null, false);
			}
		}

		internal void HierarchyDeactivated()
		{
			if (this.live)
			{
				this.live = false;
				this.Message("OnDisable", null, false);
			}
			this.StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			if (this.owner == null || !this.gameObject.activeInHierarchy)
			{
				return;
			}
			if (this.enabled)
			{
				this.HierarchyActivated();
			}
			else if (this.live)
			{
				this.live = false;
				this.Message("OnDisable", null, false);
			}
		}

		internal override void OnRemove()
		{
			if (this.live)
			{
				this.live = false;
				this.Message("OnDisable", null, false);
			}
			if (this.awoken)
			{
				this.Message("OnDestroy", null, false);
			}
			this.StopAllCoroutines();
			EngineLoop.invokes.RemoveAll(i => i.owner == this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return this.StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = FindMethod(this.GetType(), methodName, true);
			if (m == null)
			{
				Debug.LogError("StartCoroutine: no method " + methodName);
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
			return this.StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!this.gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: " + this.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine(this, methodName, routine);
			EngineLoop.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.coroutines)
			{
				if (c.owner == this && c.methodName == methodName)
				{
					c.done = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.coroutines)
			{
				if (c.owner == this)
				{
					c.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, Time.now + time));
		}
	}
}

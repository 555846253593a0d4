// Stand-in for the Unity engine: Coroutine and the yield instructions it waits on
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitingFor;
		double resumeTime;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			this.owner = owner;
			this.methodName = methodName;
			this.stack.Push(routine);
		}

		internal bool AtEndOfFrame
		{
			get { return this.waitingFor is WaitForEndOfFrame; }
		}

		internal bool Ready()
		{
			if (this.done || Time.frameCount <= this.yieldFrame || this.AtEndOfFrame)
			{
				return false;
			}
			if (this.waitingFor is WaitForSeconds)
			{
				return Time.Reached(this.resumeTime);
			}
			Coroutine other = this.waitingFor as Coroutine;
			if (other != null)
			{
				return other.done;
			}
			WWW www = this.waitingFor as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			AsyncOperation operation = this.waitingFor as AsyncOperation;
			if (operation != null)
			{
				return operation.isDone;
			}
			return true;
		}

		internal void Advance()
		{
			while (!this.done)
			{
				if (!this.owner || this.stack.Count == 0)
				{
					this.done = true;
					return;
				}
				IEnumerator top = this.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					this.done = true;
					return;
				}
				if (!moved)
				{
					this.stack.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null)
				{
					this.stack.Push(nested);
					continue;
				}
				this.waitingFor = top.Current;
				this.yieldFrame = Time.frameCount;
				WaitForSeconds wait = this.waitingFor as WaitForSeconds;
				if (wait != null)
				{
					this.resumeTime = Time.now + wait.seconds;
				}
				return;
			}
		}
	}
}

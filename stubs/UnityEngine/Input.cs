// Stand-in for the Unity engine: Input with no devices; keys are pressed for one frame by PressKey
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return 0f;
		}

		/// <summary>
		/// Any index gives a touch in phase Began; Unity throws for an index not below touchCount.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			return new Touch();
		}

		internal static void BeginFrame()
		{
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began
	}

	public enum KeyCode
	{
		None,
		Return,
		Escape,
		D,
		R,
		LeftBracket,
		RightBracket,
		KeypadMinus,
		KeypadPlus,
		KeypadEnter,
		F2,
		F8,
		F12,
		LeftShift,
		Mouse0
	}
}

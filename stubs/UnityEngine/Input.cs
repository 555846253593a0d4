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
		None = 0,
		Return = 13,
		Escape = 27,
		D = 100,
		R = 114,
		LeftBracket = 91,
		RightBracket = 93,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		F2 = 283,
		F8 = 289,
		F12 = 293,
		LeftShift = 304,
		Mouse0 = 323
	}
}

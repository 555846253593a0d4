// Stand-in for the Unity engine: Application (paths, platform, level loading of empty scenes)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string persistentPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
		static readonly List<string> levels = new List<string>();

		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName { get; private set; } = "";

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string absoluteURL
		{
			get { return ""; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.pendingLevel = name;
		}

		internal static void FinishLoad()
		{
			string name = EngineLoop.pendingLevel;
			EngineLoop.pendingLevel = null;
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go.transform.parent == null && !go.keepOnLoad)
				{
					go.DestroyNow();
				}
			}
			loadedLevelName = name;
			if (!levels.Contains(name))
			{
				levels.Add(name);
			}
			// The index is the order in which level names were first loaded, not the level's place
			// in the build settings as in Unity.
			int level = levels.IndexOf(name);
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go)
				{
					go.SendMessage("OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			platform = RuntimePlatform.WindowsPlayer;
		}

		/// <summary>
		/// ExternalEval, OpenURL and CaptureScreenshot only log their argument; Unity runs the
		/// script, opens the URL or writes the screenshot file.
		/// </summary>
		public static void ExternalEval(string script)
		{
			Debug.Log("Application.ExternalEval: " + script);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			Debug.Log("Application.CaptureScreenshot: " + filename);
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		IPhonePlayer,
		XBOX360,
		Android,
		WindowsPlayer,
		WindowsWebPlayer
	}
}

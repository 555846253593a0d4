// Stand-in for the Unity engine: LayerMask, Screen, SystemInfo and QualitySettings, which keep values
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default" };

		/// <summary>
		/// An unknown name is added as a new layer and its index returned (the first new name gets
		/// 1, after "Default" at 0), whereas Unity returns -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.Contains(layerName))
			{
				layers.Add(layerName);
			}
			return layers.IndexOf(layerName);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceName = Environment.MachineName;
		public static string deviceUniqueIdentifier = Environment.MachineName;
		public static int graphicsShaderLevel = 50;
		public static bool supportsRenderTextures = true;
	}

	public static class QualitySettings
	{
		static int level;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
	}
}

// Stand-in for the Unity engine: Resources, text assets from the output's Resources folder, blank art otherwise
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		// An asset already loaded under the path, of whatever type, is the one found there.
		public static Object Load(string path)
		{
			foreach (KeyValuePair<(string, Type), Object> asset in loaded)
			{
				if (asset.Key.Item1 == path && asset.Value)
				{
					return asset.Value;
				}
			}
			return Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (loaded.TryGetValue((path, systemTypeInstance), out asset) && asset)
			{
				return asset;
			}
			string file = FindFile(path);
			if (file != null && (systemTypeInstance == null || systemTypeInstance.IsAssignableFrom(typeof(TextAsset))))
			{
				asset = new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file));
				asset.name = Path.GetFileName(path);
			}
			else if (systemTypeInstance == null || systemTypeInstance == typeof(TextAsset))
			{
				return null;
			}
			else
			{
				asset = Placeholder(Path.GetFileName(path), systemTypeInstance);
			}
			loaded[(path, systemTypeInstance)] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// The asset is loaded before this returns and the request is done from the start,
			// unlike Unity's asynchronous load.
			return new ResourceRequest(Load(path, typeof(T)));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Forgets every cached asset, so later Load calls build new objects, whereas Unity
			// unloads only assets that nothing references.
			loaded.Clear();
			return new AsyncOperation();
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			return files.Length > 0 ? files[0] : null;
		}

		internal static Object Placeholder(string name, Type type)
		{
			Object asset = type == typeof(GameObject) || type == typeof(Object) ? new GameObject(name, true) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public readonly Object asset;

		internal ResourceRequest(Object asset)
		{
			this.asset = asset;
		}
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public readonly byte[] bytes;

		internal TextAsset(string text, byte[] bytes)
		{
			this.text = text;
			this.bytes = bytes;
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}

// Stand-in for the Unity engine: AssetBundle, whose assets are blank placeholders
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		/// <summary>
		/// Any name yields a placeholder, where Unity gives null for an asset the bundle lacks.
		/// </summary>
		public Object Load(string name)
		{
			return Resources.Placeholder(name, typeof(GameObject));
		}

		public Object[] LoadAll()
		{
			return new Object[0];
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest(Resources.Placeholder(name, type));
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public readonly Object asset;

		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
		}
	}
}

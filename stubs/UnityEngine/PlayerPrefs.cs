// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.txt under Application.persistentDataPath
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				if (file != loadedFrom)
				{
					loadedFrom = file;
					values.Clear();
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Split('\t');
							string value = Uri.UnescapeDataString(parts[2]);
							values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
								: parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
						}
					}
				}
				return values;
			}
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static float GetFloat(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : 0f;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}

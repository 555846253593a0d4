using System.Collections.Generic;
using UnityEngine;

public static class NguiUtils
{
	/// <summary>
	/// The components on the object that are a T, in component order; empty when none is.
	/// </summary>
	public static List<T> GetComponentsAs<T>(GameObject go) where T : class
	{
		List<T> result = new List<T>();
		foreach (Component component in go.transform.GetComponents<Component>())
		{
			T item = component as T;
			if (item != null)
			{
				result.Add(item);
			}
		}
		return result;
	}

	/// <summary>
	/// A format string may be a localization key; one that is not ("{0}") comes back unchanged.
	/// </summary>
	public static string LocalizeFormat(string format)
	{
		return UIHelper.GetLocal(format);
	}
}

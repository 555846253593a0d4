using System.Collections.Generic;
using System.Linq;

public static class CollectionRandomExtensions
{
	/// <summary>
	/// An element chosen with UnityEngine.Random, each equally likely; default (null) when the
	/// sequence is empty.
	/// </summary>
	public static T PickRandom<T>(this IEnumerable<T> source)
	{
		IList<T> items = source as IList<T> ?? source.ToList();
		if (items.Count == 0)
		{
			return default(T);
		}
		return items[UnityEngine.Random.Range(0, items.Count)];
	}
}

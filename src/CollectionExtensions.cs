/*
 * Adds AddRange helpers to EZData collections that append items one by one through Add, keeping
 * source order.
 */
using System.Collections;
using EZData;

public static class CollectionExtensions
{
    public static void AddRange<T>(this Collection<T> collection, IEnumerable elements) where T : Context
    {
        // Each element is cast to T, so an element of another type throws InvalidCastException.
        foreach (T elem in elements)
            collection.Add(elem);
    }

    public static void AddRange<T>(this Collection<T> collection, Collection<T> elements)
        where T : Context
    {
        for (int i = 0; i < elements.Count; ++i)
            collection.Add(elements.GetItem(i));
    }
}

using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when items are removed from a collection.
    /// </summary>
    /// <param name="position">(Previous) Index in the collection the item was removed from.</param>
    public delegate void ItemRemoveDelegate(int position);
}

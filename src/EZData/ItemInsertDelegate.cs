using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when items are inserted into a collection.
    /// </summary>
    /// <param name="position">Index in the collection the item was inserted at.</param>
    /// <param name="insertedItem">The data context referencing inserted item.</param>
    public delegate void ItemInsertDelegate(int position, Context insertedItem);
}

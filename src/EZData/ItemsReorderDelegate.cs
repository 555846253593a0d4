using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for wheniems in a collection are reordered; when a move operation is performed.
    /// </summary>
    /// <param name="oldPosition">Old index in the collection the item was at.</param>
    /// <param name="newPosition">New index in the collection the item raw moved to.</param>
    public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);
}

using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when the entire collection is cleared.
    /// </summary>
    public delegate void ItemsClearDelegate();
}

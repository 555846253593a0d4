using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when a collections selection index has changed.
    /// </summary>
    public delegate void SelectionChangeDelegate();
}

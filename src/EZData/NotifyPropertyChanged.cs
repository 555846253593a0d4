using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when a Variable has it's value changed.
    /// </summary>
    public delegate void NotifyPropertyChanged();
}

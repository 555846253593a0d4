using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Delegate for when the context the variable is referencing is changed.
    /// </summary>
    public delegate void VariableContextChangeDelegate();
}

using System;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Command/Action
    /// </summary>
    public delegate void Command();
}

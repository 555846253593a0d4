/*
 * Callback delegate that takes a single string and returns nothing.
 */
using System;
using UnityEngine;

namespace VK.Core
{
    public delegate void ResponseCallback(String s);
}

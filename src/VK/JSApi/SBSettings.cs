/*
 * Bit flags combined with |: each named value is a distinct power of two, and All is 0, with no
 * bit set.
 */
using System;
using UnityEngine;

namespace VK.JSApi
{
    [Flags]
    public enum SBSettings
    {
        All = 0,
        Notice = 1,
        Friends = 2,
        Photos = 4,
        Audio = 8,
        Video = 16,
        Matches = 32,
        Questions = 64,
        Wiki = 128,
        LeftMenu = 256,
        WallPublishing = 512,
        Status = 1024,
        Notes = 2048
    }
}

/*
 * Four radius steps numbered 1 to 4; no member has the value 0.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum RadiusType
    {
        _100m = 1,
        _800m = 2,
        _6km = 3,
        _50km = 4
    }
}

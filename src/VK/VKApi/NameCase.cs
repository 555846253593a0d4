/*
 * Six cases numbered 0 to 5, with nom_Default at 0 as the default.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum NameCase
    {
        nom_Default = 0,
        gen = 1,
        dat = 2,
        acc = 3,
        ins = 4,
        abl = 5
    }
}

/*
 * Numbered from 1; AllAds, at 3, equals OnlyTargetAds plus OnlyDirectAppAds.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum AdsType
    {
        OnlyTargetAds = 1,
        OnlyDirectAppAds = 2,
        AllAds = 3
    }
}

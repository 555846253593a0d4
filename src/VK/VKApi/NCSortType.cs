/*
 * The same date sort pair as ASortType: increasing 0, decreasing 1.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum NCSortType
    {
        DateInc = 0,
        DateDec = 1
    }
}

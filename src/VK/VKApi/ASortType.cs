/*
 * Two sort orders by date, increasing as 0 and decreasing as 1.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum ASortType
    {
        DateInc = 0,
        DateDec = 1
    }
}

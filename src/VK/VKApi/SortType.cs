/*
 * Sort key choice: Date is 0, which is the default, and Duration is 1.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum SortType
    {
        Date = 0,
        Duration = 1
    }
}

/*
 * Creation-order sort where 0 is decreasing and 1 is increasing.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
    public enum NSortType
    {
        CreationDec = 0,
        CreationInc = 1
    }
}

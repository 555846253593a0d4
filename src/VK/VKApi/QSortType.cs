/*
 * Two sort enums: QSortType holds three orders, and QSortType2 holds two keys.
 */
using VK;
using VK.Core;


namespace VK.VKApi
{
	public enum QSortType
	{
		UpdateDec = 0,
		CreationInc = 1,
		CreationDec = 2
	}
    public enum QSortType2
    {
        Date = 0,
        Comments = 1
    }
}

/*
 * Transaction direction filter: All is 0, and the three specific directions are 1 to 3.
 */
using VK;
using VK.Core;


namespace VK.VKApi
{
	public enum TransactionType
	{
		All = 0,
		UserToApp = 1,
		AppToUser = 2,
		UserToUser = 3
	}
}

/*
 * All three members share the value -1, so they are equal values.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
	public enum VKs
	{
		All = -1,
		CurrentUser = -1,
		Ingnore = -1
	}
}

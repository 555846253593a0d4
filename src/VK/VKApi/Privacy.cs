/*
 * Two enums: Privacy starts at Default -1, and Privacy2 starts at OnlyLeaders 0.
 */
using VK;
using VK.Core;

namespace VK.VKApi
{
	public enum Privacy
	{
		Default = -1,
		All = 0,
		Friends = 1,
		FnFs = 2,
		OnlyMe = 3
	}
    public enum Privacy2
    {
        OnlyLeaders = 0,
        OnlyMembers = 1,
        All = 2
    }
}

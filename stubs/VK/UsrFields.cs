// Stand-in for the VK SDK: the user profile fields a request asks for
using System;

namespace VK.VKApi
{
    [Flags]
    public enum UsrFields
    {
        uid = 1,
        first_name = 2,
        last_name = 4,
        sex = 8,
        photo_medium = 16
    }
}

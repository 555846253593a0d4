// Stand-in for the VK SDK: friends.get through the page's JavaScript API (VK.Core)
using VK.Core;

namespace VK.VKApi
{
    public static class VKFriends
    {
        public static void Get(int uid, UsrFields fields, NameCase name_case, int count, int offset, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "fields:" + fields.ToString().Replace(" ", string.Empty) +
                            (uid == -1 ? string.Empty : ";uid:" + uid) +
                            (name_case == NameCase.nom_Default ? string.Empty : ";name_case:" + name_case) +
                            (count == -1 ? string.Empty : ";count:" + count) +
                            (offset == -1 ? string.Empty : ";offset:" + offset);
            JSCore.Api("friends.get", Params, Callback.Substring(0, Callback.IndexOf('(')));
        }
    }
}

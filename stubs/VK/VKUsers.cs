// Stand-in for the VK SDK: users.get through the page's JavaScript API (VK.Core)
using VK.Core;

namespace VK.VKApi
{
    public static class VKUsers
    {
        public static void UsersGet(string uids, UsrFields fields, NameCase name_case, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "uids:" + uids +
                            ";fields:" + fields.ToString().Replace(" ", string.Empty) +
                            (name_case == NameCase.nom_Default ? string.Empty : ";name_case:" + name_case);
            JSCore.Api("users.get", Params, Callback.Substring(0, Callback.IndexOf('(')));
        }
    }
}

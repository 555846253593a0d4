// Stand-in for the VK SDK: posting a photo on the wall through the page's JavaScript API (VK.Core)
using VK.Core;

namespace VK.VKApi
{
    public static class VKWallPost
    {
        public static void GetPhotoUploadServer(ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            JSCore.Api("photos.getWallUploadServer", string.Empty, Callback.Substring(0, Callback.IndexOf('(')));
        }

        public static void SaveWallPhoto(string uid, string server, string photo, string hash, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "uid:" + uid + ";server:" + server + ";photo:" + photo + ";hash:" + hash;
            JSCore.Api("photos.saveWallPhoto", Params, Callback.Substring(0, Callback.IndexOf('(')));
        }

        public static void PostWithImage(int owner_id, string message, string photo_id, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "owner_id:" + owner_id + ";message:" + message + ";attachments:" + photo_id;
            JSCore.Api("wall.post", Params, Callback.Substring(0, Callback.IndexOf('(')));
        }
    }
}

/*
 * Wraps calls to VK application API methods through JSCore.Api. Each method builds a
 * semicolon-separated key:value Params string, leaving out any integer argument equal to -1. It
 * derives the callback's method name the same way JSEvents does. The response then reaches that
 * method as XML text through SendMessage on the object named by JSCore.GameObjName.
 */
using System;
using VK.Core;

namespace VK.VKApi
{
    internal static class VKApp
    {
        public static void GetVariable(int key, int user_id, int session, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            // E.g. key 5, user_id -1 and session 1 give "key:5;session:1", which JSCore.Api turns
            // into {key:'5', session:'1'}.
            string Params = "key:" + key +
                            (user_id.ToString() == string.Empty || user_id.ToString() == "-1" ?
                             string.Empty : ";user_id:" + user_id) +
                            (session.ToString() == string.Empty || session.ToString() == "-1" ?
                             string.Empty : ";session:" + session);
            // Only the part of the method text before '(' is sent, e.g. "Void
            // OnVar(System.String)" becomes "OnVar" once "Void " is dropped.
            JSCore.Api("getVariable", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void GetVariables(int key, int count, int user_id, int session, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            // E.g. key 5, count 10, user_id 7 and session -1 give "key:5;count:10;user_id:7".
            string Params = "key:" + key +
                            ";count:" + count +
                            (user_id.ToString() == string.Empty || user_id.ToString() == "-1" ?
                             string.Empty : ";user_id:" + user_id) +
                            (session.ToString() == string.Empty || session.ToString() == "-1" ?
                             string.Empty : ";session:" + session);
            JSCore.Api("getVariables", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void PutVariable(int key, string value, int user_id, int session, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            // value goes into the pair list as it is. A ':' inside it survives because JSCore.Api
            // joins extra colons back, and the whole string is escaped by EscapeJS before it is
            // put into the script.
            string Params = "key:" + key +
                            ";value:" + value +
                            (user_id.ToString() == string.Empty || user_id.ToString() == "-1" ?
                             string.Empty : ";user_id:" + user_id) +
                            (session.ToString() == string.Empty || session.ToString() == "-1" ?
                             string.Empty : ";session:" + session);
            JSCore.Api("putVariable", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void GetHighScores(ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = string.Empty;
            JSCore.Api("getHighScores", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void SetUserScore(string score, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "score:" + score;
            JSCore.Api("setUserScore", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void GetMessages(int messages_to_get, int session, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            // Both parts are optional; with messages_to_get 20 and session -1 the string is
            // "messages_to_get:20".
            string Params = (messages_to_get.ToString() == string.Empty || messages_to_get.ToString() == "-1" ?
                             string.Empty : "messages_to_get:" + messages_to_get) +
                            (session.ToString() == string.Empty || session.ToString() == "-1" ?
                             string.Empty : ";session:" + session);
            JSCore.Api("getMessages", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void SendMessage(string message, int session, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "message:" + message +
                            (session.ToString() == string.Empty || session.ToString() == "-1" ?
                             string.Empty : ";session:" + session);
            JSCore.Api("sendMessage", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void GetServerTime(ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = string.Empty;
            JSCore.Api("getServerTime", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void GetAds(int count, AdsType type, string apps_ids, int min_price, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            // type is an enum, so its member name, not its number, follows ";type:"; apps_ids is
            // left out when it is the text "-1".
            string Params = (count.ToString() == string.Empty || count.ToString() == "-1" ? string.Empty : "count:" + count) +
                            (type.ToString() == string.Empty || type.ToString() == "-1" ? string.Empty : ";type:" + type) +
                            (apps_ids.ToString() == string.Empty || apps_ids.ToString() == "-1" ? string.Empty : ";apps_ids:" + apps_ids) +
                            (min_price.ToString() == string.Empty || min_price.ToString() == "-1" ? string.Empty : ";min_price:" + min_price);
            JSCore.Api("getAds", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
        public static void SetNameInMenu(string name, ResponseCallback callback)
        {
            string Callback = callback.Method.ToString().Remove(0, 5);
            string Params = "name:" + name;
            JSCore.Api("setNameInMenu", Params, Callback.Substring(0, Callback.IndexOf('(')));

        }
    }
}

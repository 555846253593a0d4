/*
 * Registers or removes page handlers for the outcomes of the order dialog opened by
 * JSApiPayments.ShowOrderBox. It uses the same name-only scheme as JSEvents: the handler's method
 * name, cut from the callback.Method text, is what the page calls on the object named by
 * JSCore.GameObjName.
 */
using System;
using VK.Core;

namespace VK.JSApi
{
    public static class JSEventsPayments
    {
        // Last bool parameter define if event will be
        // with default behavior or deleted. Default behavior is Set.
        public static void OnOrderSuccess(ResponseCallback callback, params bool[] toDelete)
        {
            // E.g. a handler void VkCallbackOnOrderSuccess(string) yields
            // "VkCallbackOnOrderSuccess"; passing true as the flag removes the handler instead of
            // adding it.
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onOrderSuccess", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onOrderSuccess", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// VkPayment adds all three handlers in Start and removes them with true in OnDestroy.
        /// </summary>
        public static void OnOrderFail(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onOrderFail", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onOrderFail", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnOrderCancel(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onOrderCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onOrderCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }
    }
}

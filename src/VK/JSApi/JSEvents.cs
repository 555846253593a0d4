/*
 * Registers or removes handlers for VK page events. Only a method name is sent to the page, never
 * the delegate: callback.Method.ToString() gives text like "Void OnAdded(System.String)",
 * Remove(0, 5) drops "Void ", and the Substring up to '(' leaves "OnAdded". The page calls that
 * name through SendMessage on the object named by JSCore.GameObjName, so the handler must be a
 * method of a component on that object. Passing no flag or false adds the handler and true removes
 * it; only the first flag is read.
 */
using System;
using System.Collections.Generic;
using VK.Core;

namespace VK.JSApi
{
    public static class JSEvents
    {
        // Last bool parameter define if event will be
        // with default behavior or deleted. Default behavior is Set.
        public static void OnApplicationAdded(ResponseCallback callback, params bool[] toDelete)
        {
            // Remove(0, 5) relies on the method text starting with the five characters "Void ",
            // which holds for the void string handlers used with this class.
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onApplicationAdded", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onApplicationAdded", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// Whatever arguments the event carries reach the handler as one comma-joined string, so
        /// the handler must split it itself.
        /// </summary>
        public static void OnSettingsChanged(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onSettingsChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onSettingsChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// To remove, call e.g. OnBalanceChanged(cb, true); the method name must match the one used
        /// when adding, because only the name identifies the handler on the Unity side.
        /// </summary>
        public static void OnBalanceChanged(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onBalanceChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onBalanceChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnMerchantPaymentCancel(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onMerchantPaymentCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onMerchantPaymentCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// SendMessage calls the named method on every component of the target object, so two
        /// components with the same handler name both run for one event.
        /// </summary>
        public static void OnMerchantPaymentSuccess(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onMerchantPaymentSuccess", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onMerchantPaymentSuccess", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnMerchantPaymentFail(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onMerchantPaymentFail", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onMerchantPaymentFail", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnProfilePhotoSave(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onProfilePhotoSave", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onProfilePhotoSave", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// Each outcome has its own registration, so a component that wants to hear about both
        /// saving and cancelling must register for onWallPostSave and onWallPostCancel separately.
        /// </summary>
        public static void OnWallPostSave(ResponseCallback callback, params bool[] toDelete)
        {

            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onWallPostSave", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onWallPostSave", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnWallPostCancel(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onWallPostCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onWallPostCancel", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// If the event passes two values such as 800 and 600, the handler receives "800,600"
        /// through AddCallback's joining.
        /// </summary>
        public static void OnWindowResized(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onWindowResized", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onWindowResized", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnLocationChanged(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onLocationChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onLocationChanged", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        public static void OnWindowBlur(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onWindowBlur", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onWindowBlur", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }

        /// <summary>
        /// One handler method may be registered for several events, but it then cannot tell which
        /// event fired except from its argument string.
        /// </summary>
        public static void OnWindowFocus(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onWindowFocus", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onWindowFocus", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }
        
        public static void OnScrollTop(ResponseCallback callback, params bool[] toDelete)
        {
            string CallbackName = callback.Method.ToString().Remove(0, 5);

            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
            {
                JSCore.AddCallback("onScrollTop", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
            else
            {
                JSCore.RemoveCallback("onScrollTop", CallbackName.Substring(0, CallbackName.IndexOf('(')));
            }
        }
    }
}

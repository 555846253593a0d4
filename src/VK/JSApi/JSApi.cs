/*
 * Opens VK page dialogs and runs window actions through JSCore.CallMethod, passing arguments as
 * one comma-separated string; the merchant payment box instead gets its own script that builds a
 * parameter object.
 */
using System;
using VK.Core;
using VK.VKApi;
using UnityEngine;

namespace VK.JSApi
{
    public static class JSApi
    {
        public static void ShowInstallBox()
        {
            JSCore.CallMethod("showInstallBox", string.Empty);
        }

        public static void ShowSettingsBox(SBSettings settings)
        {
            // Sends the enum's integer value as text, not its name.
            JSCore.CallMethod("showSettingsBox", ((int)settings).ToString());
        }

        public static void ShowInviteBox()
        {
            JSCore.CallMethod("showInviteBox", string.Empty);
        }

        public static void ShowPaymentBox(int votes)
        {
            JSCore.CallMethod("showPaymentBox", votes.ToString());
        }

        public static void ShowMerchantPaymentBox(string Params)
        {

            // Params uses the key:value;key:value form, e.g. "amount:10;item:a" gives
            // {amount:'10', item:'a'}. Unlike JSCore.Api, parts after a second colon are not kept,
            // so a value must not contain ':'. ObjToXml is appended as in JSCore.Api.
            Application.ExternalEval(
                                        @"function VKSMPB(Params)
                                        {
                                            var Pars = new Object();
                                            var KVPairs = new Array();
                                            KVPairs = Params.split(';');

                                            for (var i = 0; i < KVPairs.length; i++)
                                            {
                                                var KVArr = new Array();
                                                KVArr = KVPairs[i].split(':');
                                                Pars[KVArr[0]] = KVArr[1];
                                            }
                                            VK.showMerchantPaymentBox(Pars);
                                        }
                                        "+
                                        "VKSMPB(Params);".Replace("Params", "'" + JSCore.EscapeJS(Params) + "'") +
                                        JSCore.ObjToXml());
        }

        public static void ShowProfilePhotoBox(string hash)
        {
            JSCore.CallMethod("showProfilePhotoBox", hash);
        }

        public static void SaveWallPost(string hash)
        {
            JSCore.CallMethod("saveWallPost", hash);
        }

        public static void ResizeWindow(int width, int height)
        {
            // The comma makes CallMethod's split pass width and height as two separate arguments,
            // e.g. 800 and 600 become "800,600".
            JSCore.CallMethod("resizeWindow", width + "," + height);
        }

        public static void ScrollWindow(int top, int speed)
        {
            // Same two-argument form as ResizeWindow: top first, then speed.
            JSCore.CallMethod("scrollWindow", top + "," + speed);
        }

        public static void SetTitle(string title)
        {
            JSCore.CallMethod("setTitle", title);
        }

        public static void SetLocation(string location)
        {
            JSCore.CallMethod("setLocation", location);
        }

        public static void ScrollTop()
        {
            JSCore.CallMethod("scrollTop", string.Empty);
        }
    }
}

/*
 * Opens VK's order dialog for one item by running a script that builds the order parameters and
 * calls showOrderBox; results arrive through the handlers registered by JSEventsPayments.
 */
using System;
using UnityEngine;
using VK.Core;


namespace VK.JSApi
{
    public static class JSApiPayments
    {
        /// <summary>
        /// Opens payment dialog.
        /// Use JSEventsPayments class for receiving callback
        /// </summary>
        /// <param name="item">item_id of purchase in group table</param>
        public static void ShowOrderBox(string item)
        {
            Application.ExternalEval(
                @"var orderBoxParams = {
                  type:'item',
                  item:'%ITEM%'
               };
               VK.callMethod('showOrderBox', orderBoxParams);".Replace("%ITEM%", JSCore.EscapeJS(item))
                );
        }
    }
}

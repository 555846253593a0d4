/*
 * Handles VK purchases for the game's payment system. Start registers the order result handlers
 * and OnDestroy removes them; the page reaches them by method name, so this component must sit on
 * the object named by JSCore.GameObjName. TryBuyItem switches the server to read-only mode,
 * remembers the item and opens the order box. On success the purchase is reported to statistics
 * and the page reloads; on fail or cancel read-only mode is lifted and the base class is notified.
 */
using UnityEngine;
using VK.JSApi;
using VK.Core;
using System.Linq;


	public class VkPayment : BasePaymentSystem 
	{
		public VkPayment()
		{
		}
		
		void Start()
		{				
          Log("Begin init");
          JSEventsPayments.OnOrderSuccess(new ResponseCallback(VkCallbackOnOrderSuccess));
          JSEventsPayments.OnOrderFail(new ResponseCallback(VkCallbackOnOrderFail));
          JSEventsPayments.OnOrderCancel(new ResponseCallback(VkCallbackOnOrderCancel));
          Log("Finish init");
        }
					 
		void OnDestroy()
		{
			JSEventsPayments.OnOrderSuccess(new ResponseCallback(VkCallbackOnOrderSuccess), true);
			JSEventsPayments.OnOrderFail(new ResponseCallback(VkCallbackOnOrderFail), true);
			JSEventsPayments.OnOrderCancel(new ResponseCallback(VkCallbackOnOrderCancel), true);
		}
		
		public override void TryBuyItem(int item)
		{
            Global.Server.ToggleReadOnlyMode(true);
            currentItemId = item;
            
            Log("call try buy item");
            JSApiPayments.ShowOrderBox(item.ToString());
            Log("waiting answer from vk");
		}
		
		#region collbacks
		private void VkCallbackOnOrderSuccess(string param)
		{
		    Log("OnOrderSuccess");
		    // Statistics are reported only when the remembered id matches a bank entry; the page
		    // reloads either way.
		    var bankItems = GameSettings.instance.BankArticle.Where(item => item.id == currentItemId);

            if (bankItems.Count() > 0)
            {
                var bankItem = bankItems.FirstOrDefault();
                GameStatistics.ProcessBuyMoneyPack(bankItem.type, currentItemId, bankItem.PriceAmount);
            }						

			JSApiExtension.ReloadApplication();
		}
		private void VkCallbackOnOrderFail(string param)
        {
            Global.Server.ToggleReadOnlyMode(false);
            Log("OnOrderFail");
            OnOrderFail(param);
		}
		private void VkCallbackOnOrderCancel(string param)
        {
            Global.Server.ToggleReadOnlyMode(false);
            Log("OnOrderCancel");
            OnOrderCancel();
		}	
		
		#endregion
		
	}

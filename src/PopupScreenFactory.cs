/*
 * Static entry points that open popup screens through ScreensManager and configure them. Most use
 * InstantiateScreen, which shows the screen, takes its first BasePopupWindow, wires the show/hide
 * animation events and returns null on failure. Callers cast the result to the expected subclass
 * and pass null on. Overloads chain: shorter ones build the popup, and longer ones add callbacks
 * or captions. When ScreensManager.instance is null, the captioned OK/Cancel, critical error and
 * update methods fall back to uGUI windows held by Main.
 */
using System;
using UnityEngine;

public static class PopupScreenFactory
{
	public static BuyPopupWindow ShowBuyScreen(string title, string info, string realButtonLabel, int realAmount, Action onBuyWithReal, string ingameButtonLabel, int ingameAmount, Action onBuyWithIngame)
	{
		// Calls ShowScreen directly, without checking ScreensManager.instance for null as
		// InstantiateScreen does.
		CustomPanelManager screen = ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.POPUP_BUY);

		if(screen == null)
		{
			RacingLog.LogError("ShowScreen returned null");
			return null;
		}

		var popup = screen.gameObject.GetComponent<BuyPopupWindow>();

		popup.Init(title, info, realButtonLabel, realAmount, onBuyWithReal, ingameButtonLabel, ingameAmount, onBuyWithIngame);

		return popup;
	}

	/// <summary>
	/// Buy with premium currency only, e.g. fast delivery or a garage slot; the in-game option stays
	/// empty.
	/// </summary>
	public static BuyPopupWindow ShowBuyScreen(string title, string info, string buttonLabel, int price, Action onBuy)
	{
		// Leaves the in-game option empty with a null callback.
		return ShowBuyScreen(title, info, buttonLabel, price, onBuy, string.Empty, 0, null);
	}

	public static BuyPopupWindow ShowBuyScreen(string title, string info, Money price, MONEY_TYPE priceType, Action onBuy)
	{
		CustomPanelManager screen = ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.POPUP_BUY);

		if(screen == null)
		{
			RacingLog.LogError("ShowScreen returned null");
			return null;
		}

		var popup = screen.gameObject.GetComponent<BuyPopupWindow>();

		// One localized label serves whichever currency is used.
		string label = Localization.instance.Get("UI_BUTTON_BUY_PRICE");

		// Any other priceType skips Init, and the popup is still returned.
		switch(priceType)
		{
			case MONEY_TYPE.INGAME:				
				popup.Init(title, info, string.Empty, 0, null, label, price.GetByType(priceType), onBuy);
				break;

			case MONEY_TYPE.REAL:
				popup.Init(title, info, label, price.GetByType(priceType), onBuy, string.Empty, 0, null);
				break;
		}

		return popup;
	}

	public static OkPopupWindow ShowOkScreen(string title, string info)
	{
		// A direct cast throws InvalidCastException if the found component is not an
		// OkPopupWindow.
		var popup = (OkPopupWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_OK);
		if(popup == null)
		{
			return null;
		}
		popup.SetText(title, info);
		popup.SetButtonText("UI_LABEL_OK");

		return popup;
	}

	public static OkPopupWindow ShowOkScreen(string title, string info, Action callback)
	{
		var popup = ShowOkScreen(title, info);
		if(popup == null)
		{
			return null;
		}
		// OkPopupWindow.SetButtonCallback assigns the OK callback, replacing any earlier one.
		popup.SetButtonCallback(callback);
		return popup;
	}

	public static OkPopupWindow ShowOkScreen(string title, string info, Action callback, string btnCaption)
	{
		var popup = ShowOkScreen(title, info, callback);
		if(popup == null)
		{
			return null;
		}
		popup.SetButtonText(btnCaption);
		return popup;
	}

	public static OkCancelPopupWindow ShowOkCancelScreen(string title, string info)
	{
		var popup = (OkCancelPopupWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_OK_CANCEL);
		if(popup == null)
		{
			return null;
		}
		popup.SetText(title, info);
		popup.SetButtonText("UI_LABEL_OK", "UI_LABEL_CANCEL");
		return popup;
	}

	public static OkCancelPopupWindow ShowOkCancelScreen(string title, string info, Action ok)
	{
		var popup = ShowOkCancelScreen(title, info);
		if(popup == null)
		{
			return null;
		}
		// The single-argument overload resolves to the base method, so only the OK callback is
		// assigned.
		popup.SetButtonCallback(ok);
		popup.SetButtonText("UI_LABEL_OK", "UI_LABEL_CANCEL");
		return popup;
	}

	public static OkCancelPopupWindow ShowOkCancelScreen(string title, string info, Action ok, Action cancel)
	{
		var popup = ShowOkCancelScreen(title, info);
		if(popup == null)
		{
			return null;
		}
		// The two-argument overload adds both callbacks with +=.
		popup.SetButtonCallback(ok, cancel);
		return popup;
	}

	public static OkCancelPopupWindow ShowOkCancelScreen(string title, string info, Action ok, string btnOkCaption, string btnCancelCaption)
	{
		var popup = ShowOkCancelScreen(title, info, ok);
		if(popup == null)
		{
			return null;
		}
		popup.SetButtonText(btnOkCaption, btnCancelCaption);
		return popup;
	}

	public static OkCancelPopupWindow ShowOkCancelScreen(string title, string info, Action ok, Action cancel, string btnOkCaption, string btnCancelCaption)
	{
		// Without a ScreensManager, the uGUI window on Main is used instead.
		if(ScreensManager.instance != null)
		{
			var popup = ShowOkCancelScreen(title, info, ok, cancel);
			if(popup == null)
			{
				return null;
			}
			popup.SetButtonText(btnOkCaption, btnCancelCaption);

			return popup;
		}
		else
		{
			BasePopupWindowUgui popup = Main.instance.okCancelPopupWindow;
			popup.gameObject.SetActive(true);
			popup.SetLabel(title);
			popup.SetInfo(info);
			popup.SetButtonText(btnOkCaption, btnCancelCaption);
			popup.SetButtonCallback(ok, cancel);
			// Returns null even though a window is shown, so null does not signal failure here.
			return null;
		}
	}

	/// <summary>
	/// The list text is set last and is not localized.
	/// </summary>
	public static OkCancelPopupListWindow ShowOkCancelListScreen(string title, string info, string list, Action ok, Action cancel, string btnOkCaption, string btnCancelCaption)
	{
		var popup = (OkCancelPopupListWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_LIST_OK_CANCEL);
		if(popup == null)
		{
			return null;
		}
		popup.SetText(title, info);
		popup.SetButtonCallback(ok, cancel);
		popup.SetButtonText(btnOkCaption, btnCancelCaption);
		popup.SetListText(list);
		return popup;
	}

	public static OkPopupListWindow ShowOkListScreen(string title, string info, string list, Action ok, string btnOkCaption)
	{
		var popup = (OkPopupListWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_LIST_OK);
		if(popup == null)
		{
			return null;
		}
		popup.SetText(title, info);
		popup.SetButtonCallback(ok);
		popup.SetButtonText(btnOkCaption);
		popup.SetListText(list);
		return popup;
	}

	public static TutorialPopupWindow ShowTutorialWindow(string title, string[] info, Action ok)
	{
		var popup = (TutorialPopupWindow)InstantiateScreen(ScreensManager.SCREEN.TUTORIAL_WINDOW);
		if(popup == null)
		{
			return null;
		}
		popup.SetLabel(title);
		popup.SetButtonCallback(ok);
		popup.SetButtonText("UI_LABEL_NEXT");
		popup.SetMessages(info);
		return popup;	
	}

	public static TutorialUsernamePopupWindow ShowTutorialWindowTextField(string title, string info, Action ok)
	{
		var popup = (TutorialUsernamePopupWindow)InstantiateScreen(ScreensManager.SCREEN.TUTORIAL_WINDOW_TEXT_FIELD);
		if(popup == null)
		{
			return null;
		}
		popup.SetLabel(title);
		popup.SetButtonCallback(ok);
		popup.SetButtonText("UI_LABEL_NEXT");
		popup.SetInfo(info);
		return popup;	
	}

	public static void ShowCriticalErrorScreen(string label, string info)
	{
		if(ScreensManager.instance == null)
		{
			BasePopupWindowUgui popup = Main.instance.criticalErrorWindow;
			popup.gameObject.SetActive(true);
			popup.SetLabel(label);
			popup.SetInfo(info);
		}
		else
		{
			// Hides every screen before showing the error, then blocks all screens once it is up.
			ScreensManager.instance.HideAll();
			var popup = (CriticalErrorPopupWindow)InstantiateScreen(ScreensManager.SCREEN.CRITICAL_ERROR);
			if(popup == null)
			{
				return;
			}
			popup.SetText(label, info);
			ScreensManager.instance.BlockAll();
		}
	}

	public static void ShowUpdateScreen(string label, string info)
	{
		if(ScreensManager.instance == null)
		{
			// The fallback reuses the critical error window for update messages.
			BasePopupWindowUgui popup = Main.instance.criticalErrorWindow;
			popup.gameObject.SetActive(true);
			popup.SetLabel(label);
			popup.SetInfo(info);
		}
		else
		{
			ScreensManager.instance.HideAll();
			var popup = (CriticalErrorPopupWindow)InstantiateScreen(ScreensManager.SCREEN.UPDATE_SCREEN);
			if(popup == null)
			{
				return;
			}
			popup.SetText(label, info);
			ScreensManager.instance.BlockAll();
		}
	}

	public static LevelInfoWindow ShowLevelInfo(int level, int totalXP, int nextLevelXP, float progress)
	{
		var popup = (LevelInfoWindow)InstantiateScreen(ScreensManager.SCREEN.LEVEL_INFO);
		if(popup == null)
		{
			return null;
		}

		popup.SetXPLevel(level, totalXP, nextLevelXP, progress);
		return popup;
	}

	public static GasInfoWindow ShowGasInfo(TimeSpan nextRefill, TimeSpan fullRefill, int curValue, int maxValue, string buttonVal, Action callback)
	{
		var popup = (GasInfoWindow)InstantiateScreen(ScreensManager.SCREEN.GAS_INFO);
		if(popup == null)
		{
			return null;
		}

		popup.SetTime(nextRefill, fullRefill, curValue, maxValue);
		popup.SetButtonCallback(callback);
		popup.SetButtonText(buttonVal);

		return popup;
	}

	public static DurabilityWindow ShowDurabilityInfo(string status, TimeSpan timeToRepair, float damagePercent, string buttonVal, Action callback)
	{
		var popup = (DurabilityWindow)InstantiateScreen(ScreensManager.SCREEN.DURABILITY_INFO);
		if(popup == null)
		{
			return null;
		}

		popup.SetRepairInfo(status, timeToRepair, damagePercent);

		popup.SetButtonCallback(callback);
		popup.SetButtonText(buttonVal);

		return popup;
	}

	public static OkPopupGridWindow ShowOkGridScreen(string title, string info, Action ok, string btnOkCaption)
	{
		var popup = (OkPopupGridWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_GRID_OK);
		if(popup == null)
		{
			return null;
		}

		popup.SetText(title, info);
		popup.SetButtonCallback(ok);
		popup.SetButtonText(btnOkCaption);
		return popup;
	}

    public static DeliveryListWindow ShowDeliveryListWindow(string title, string info, Action ok, string btnOkCaption)
    {
        var popup = (DeliveryListWindow)InstantiateScreen(ScreensManager.SCREEN.POPUP_GRID_OK);
        if (popup == null)
        {
            return null;
        }

        popup.SetText(title, info);
        popup.SetButtonCallback(ok);
        popup.SetButtonText(btnOkCaption);
        return popup;
    }

	#region helper

	/// <summary>
	/// Shared path for most factory methods. It shows the screen, finds the popup component and
	/// subscribes it to the animation events.
	/// </summary>
	static BasePopupWindow InstantiateScreen(ScreensManager.SCREEN screen)
	{
		if(ScreensManager.instance == null)
		{
			return null;
		}
		var screenManager = ScreensManager.instance.ShowScreen(screen);
		if(screenManager == null)
		{
			RacingLog.LogError("ShowScreen returned null");
			return null;
		}
		// Takes the first component that matches BasePopupWindow on the screen object.
		var popup = NguiUtils.GetComponentsAs<BasePopupWindow>(screenManager.gameObject)[0];
		if(popup == null)
		{
			RacingLog.LogError("Can't find OkPopupWindow component");
			// Closes the screen so that it does not stay open without a usable popup.
			ScreensManager.instance.HideScreen(screenManager);
			return null;
		}
		// The popup's OnHide and OnShow run when the screen's hide and show animations start.
		screenManager.OnHideAnimStart += popup.OnHide;
		screenManager.OnShowAnimStart += popup.OnShow;

		return popup;
	}

	#endregion

    public static DailyBonusWindow ShowDailyBonusWindow()
    {
        var popup = (DailyBonusWindow)InstantiateScreen(ScreensManager.SCREEN.DAILY_CARD_BONUS);
        if (popup == null)
        {
            return null;
        }

        return popup;
    }
}

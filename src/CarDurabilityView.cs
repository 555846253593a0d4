/*
 * Shows durability as a slider, a percent label and an icon, and opens a popup offering OK, a paid
 * repair or an instant repair according to the model's state. It redraws on model events and,
 * while enabled, every frame, so a running repair's remaining time counts down. The bar colour
 * follows the damage level, and a rise in level posts a notification that can reopen the popup.
 */
using System;
using UnityEngine;

public class CarDurabilityView : MonoBehaviour 
{
	public UISprite durabilityIcon;
	public UISlider progressBar;
	public CarDurabilityModel model;
	public Color warningColor;
	public Color criticalColor;
	public Color iconInProgressColor;
	public UIEventListener button;
	public UILabel durabilityLabel;

	private DurabilityWindow popUpWnd;

	private Color okColor;
	private UISprite foregroundBar;
	private SpriteBlink spriteBlinker;

	void Start()
	{
		foregroundBar = progressBar.foreground.GetComponent<UISprite>();
		okColor = foregroundBar.color;

		model.OnDurabilityChanged += UpdateView;
		model.OnCarBroken += OnCarBroken;
		model.OnDamageLevelChanged += OnDamageLevelChanged;
		model.OnRepairResume += EnableUpdate;
		button.onClick += OnShowDamageInfo;

		// Per-frame updates start off. Opening a popup or resuming a repair turns them on.
		enabled = false;
	}

	void OnDestroy()
	{
		if (button != null)
		{
			button.onClick -= OnShowDamageInfo;
		}
		if (model != null)
		{
			model.OnDurabilityChanged -= UpdateView;
			model.OnCarBroken -= OnCarBroken;
			model.OnDamageLevelChanged -= OnDamageLevelChanged;
			model.OnRepairResume -= EnableUpdate;
		}
	}

	public void ShowDamageInfo()
	{
		ShowRepairInfoWindow();
	}

    void ShowRepairInfoWindow()
    {
        // The branches differ in the button action: no damage closes the popup with zero time, a
        // running repair offers instant repair, and otherwise a paid repair is offered.
        if (model.GetDamagePercent() <= 0)
        {
            popUpWnd = PopupScreenFactory.ShowDurabilityInfo(PopupMessage, TimeSpan.Zero, model.GetDamagePercent(), ButtonCaption, ResetPopupWindow);
        }
        else if (model.IsRepairInProgress())
        {
            popUpWnd = PopupScreenFactory.ShowDurabilityInfo(PopupMessage, model.GetRepairTime(), model.GetDamagePercent(), ButtonCaption, OnInstantRepair);
        }
        else
        {
            popUpWnd = PopupScreenFactory.ShowDurabilityInfo(PopupMessage, model.GetRepairTime(), model.GetDamagePercent(), ButtonCaption, OnStartRepair);
        }
        enabled = true;
    }

	string ButtonCaption
	{
		get
		{
			if (model.GetDamagePercent() <= 0)
			{
			    return UIHelper.GetLocal("UI_LABEL_OK");
			}
            if (model.IsRepairInProgress())
            {
                string instantRepairPrice = UIHelper.GetLocal("UI_LABEL_INSTANT_REPAIR") + " $real" + model.GetInstantRepairPrice().ToString();
                return instantRepairPrice;
            }
            string repairPrice = UIHelper.GetLocal("UI_LABEL_REPAIR_BUTTON") + " $whiteIngame " + model.GetRepairCost();
			return repairPrice;
		}
	}
	
	string PopupCaption
	{
		get { return Localization.instance.Get("UI_LABEL_DURABILITY"); }
	}

	string PopupMessage
	{
		get
		{
			if (model.GetDamagePercent() <= 0)
			{
				return Localization.instance.Get("UI_LABEL_DURABILITY_OK_MESSAGE");
			}
		    if (model.IsRepairInProgress())
		    {
		        return Localization.instance.Get("UI_LABEL_DURABILITY_REPAIR_IN_PROGRESS");
		    }

		    string result = String.Empty;
			// Levels 0 to 3 each select a message. Any other level, such as -1 from a failed
			// lookup, yields an empty string.
			switch (model.GetDamageLevel())
			{
				case 0:
					result = Localization.instance.Get("UI_LABEL_DURABILITY_WEAK_MESSAGE");
					break;
				case 1:
					result = Localization.instance.Get("UI_LABEL_DURABILITY_WARNING_MESSAGE");
					break;
				case 2:
					result = Localization.instance.Get("UI_LABEL_DURABILITY_CRITICAL_MESSAGE");
					break;
                case 3:
					result = Localization.instance.Get("UI_LABEL_DURABILITY_BROKEN_MESSAGE");
					break;
			}

			return result;
		}
	}

	void Update()
	{
		UpdateView();
	}

	void UpdateView()
	{
		float damagePercent = model.GetDamagePercent();
		bool isInRepairProgress = model.IsRepairInProgress();

		// The slider shows remaining durability, e.g. 30% damage gives 0.7, and the label is
		// derived from it.
		progressBar.sliderValue = 1 - damagePercent;
		if (popUpWnd)
		{
		    // Both branches refresh the info; only outside a repair is the button caption
		    // rewritten.
		    if (isInRepairProgress)
		    {
                popUpWnd.SetRepairInfo(PopupMessage, model.GetRepairTime(), damagePercent);
		    }
		    else
		    {
		        popUpWnd.SetRepairInfo(PopupMessage, model.GetRepairTime(), damagePercent);
		        popUpWnd.SetButtonText(ButtonCaption);
		    }
		}
		durabilityLabel.text = (int)(progressBar.sliderValue * 100) + "%";
		// A blink component is added once when a repair begins. When the repair ends it is removed
		// and the icon's white colour is restored. The null checks keep a single blinker.
		if (isInRepairProgress && spriteBlinker == null)
		{
			spriteBlinker = durabilityIcon.gameObject.AddComponent<SpriteBlink>();
			durabilityIcon.color = iconInProgressColor;
		}
		else if (!isInRepairProgress && spriteBlinker != null)
		{
			Destroy(spriteBlinker);
			spriteBlinker = null;
			durabilityIcon.color = new Color(1, 1, 1, 1);
		}
	}

	void OnCarBroken()
	{
		RacingLog.Log("Your car is broken. Haha");
	}

	void OnDamageLevelChanged(int newLevel, int oldLevel)
	{
		// Only levels 0 to 2 set a colour; any other level keeps the current one.
		switch (newLevel)
		{
			case 0:
				foregroundBar.color = okColor;
				break;
			case 1:
				foregroundBar.color = warningColor;
				break;
			case 2:
				foregroundBar.color = criticalColor;
				break;
		}
		// A higher level means more damage, so a level-specific notification is posted with
		// ShowDamageInfo as its callback.
		if (newLevel > oldLevel)
		{
			NotifyOnLevelDecreased(newLevel);
		}
	}

	void NotifyOnLevelDecreased(int level)
	{
		UINotifyManager.Notify("UI_NOTIFY_REPAIR_LABEL", "UI_NOTIFY_REPAIR_INFO_LEVEL_" + level, 5.0f, ShowDamageInfo);
	}

	void OnShowDamageInfo(GameObject go)
	{
		ShowDamageInfo();
	}

	void OnStartRepair()
	{
		model.StartRepair();
		// Updates are forced on after the reset, overriding its choice, so the countdown shows.
		ResetPopupWindow();
		EnableUpdate();
	}

	void OnInstantRepair()
	{
		if (model.CurDamage > 0)
		{
			model.InstantRepair();
			ResetPopupWindow();
		}
	}

	void OnRepairDone()
	{
		if (popUpWnd)
		{
			ScreensManager.instance.HideScreen(popUpWnd.GetComponent<CustomPanelManager>());
			ResetPopupWindow();
		}
	}

	/// <summary>
	/// Per-frame updates stop here unless a repair is still running, whose end they read.
	/// </summary>
	void ResetPopupWindow()
	{
		if (popUpWnd)
		{
			popUpWnd = null;
			// Only acts while a popup is held; the window itself is not hidden here.
			enabled = model.IsRepairInProgress();
		}
	}

	void EnableUpdate()
	{
		enabled = true;
	}
}

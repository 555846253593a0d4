/// <summary>
/// Visual grid manager.
/// </summary>
/// 
using System;
using UnityEngine;
using System.Collections.Generic;
using S;

/// <summary>
/// Describes one visual tuning sub-grid: the id used in its button label key, the screen its button
/// opens, the body slots passed as its filter, and the camera location it focuses.
/// </summary>
[Serializable]
public class VisualGridPreset
{
	public string id;
	public ScreensManager.SCREEN screenID;
	public BodySlotType[] bodySlot;
	public CameraLocation cameraLocation;
}

/// <summary>
/// Top tuning menu that builds a paint button and one button per preset, each preset with its own
/// VisPartGeneratedGridManager instance. Before hiding, it checks the car's demo-installed parts
/// and asks the player to pay for, install or drop them.
/// </summary>
public class VisualGridManager : GeneratedSideSelectManager
{
	public GameObject gridPrefab;
	public VisualGridPreset[] gridPresets;
	List<GeneratedSideSelectManager> grids = new List<GeneratedSideSelectManager>();
	GameObject decalStepper;
	S.Car originalCar;

    /// <summary>
    /// One pending demo part: the part, the level shown in demo, and the currency chosen to pay for
    /// it, which IsCanHide sets after construction.
    /// </summary>
    private class DemoElementInfo
    {
        private SellingTuningElement element;
        private MONEY_TYPE moneyType;
        private int level;

        private DemoElementInfo() { }

        public DemoElementInfo(SellingTuningElement el, int lvl)
        {
            element = el;
            level = lvl;
        }

        public SellingTuningElement Element
        {
            get
            {
                return element;
            }
        }

        public MONEY_TYPE MoneyType
        {
            get
            {
                return moneyType;
            }
            set
            {
                moneyType = value;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }
    }

    /// <summary>
    /// Rebuilt on each IsCanHide call and cleared by both popup callbacks.
    /// </summary>
    List<DemoElementInfo> demoElements;

	public override void OnShow()
	{
		base.OnShow();

		progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.TUNING_LEVEL);
	}
	
	/// <summary>
	/// Returns true only when no demo part needs a decision. Otherwise it opens a popup and returns
	/// false, and hiding goes on once a popup callback calls OnAllowHide. Parts still being
	/// delivered are skipped, and s gathers one line per part with its name and its install, price
	/// or free text.
	/// </summary>
	public override bool IsCanHide() 
	{
		List<SellingTuningElement> parts = car.GetTuningData().GetDemoParts();
        demoElements = new List<DemoElementInfo>();
        if (parts.Count > 0)
		{
			string s = string.Empty;

			foreach(SellingTuningElement part in parts)
			{
                int lvl = part.GetDemoInstalledLevel();

                if (part.IsInDeliver()) continue;
				DemoElementInfo elementinfo = new DemoElementInfo(part, lvl);
                
                s += part.LocalizedName + " ";
                Money price = part.GetPrice(lvl);

                // A level already owned is only installed, so it is labeled for install and keeps
                // its default money type.
                if (lvl <= part.GetOwnedLevel())
                {
                    s += UIHelper.GetLocal("UI_LABEL_INSTALL_PART");
                }
                else if (price.Ingame > 0)
                {
                    elementinfo.MoneyType = MONEY_TYPE.INGAME;                    
                }
                else if (price.Real > 0)
                {
                    elementinfo.MoneyType = MONEY_TYPE.REAL;
                }
                else
                {
                    elementinfo.MoneyType = MONEY_TYPE.NULL;
                }
                demoElements.Add(elementinfo);

                // The sum already includes this part, so the check asks whether every part so far
                // fits the in-game balance. With 500 in-game money and two parts at 300, the
                // second fails and is switched to its real price.
                Money demoPriceSum = GetDemoElementsPriceSum();
                if (elementinfo.MoneyType == MONEY_TYPE.INGAME)
                {
                    if (Global.MoneySystem.IsEnoughIngame(demoPriceSum.Ingame))
                    {
                        s += "$ingame " + price.Ingame;
                        TimeSpan delivery = part.GetTimeToDeliver(lvl);
                        if (delivery > TimeSpan.Zero)
                        {
                            // Delivery is shown as whole hours and the remaining minutes, so 1 day
                            // 3 h 20 min gives 27 and 20.
                            s += " " + String.Format(UIHelper.GetLocal("UI_INFO_BUY_PART_DELIVER_SHORT"), (int)delivery.TotalHours, delivery.Minutes);
                        }
                    }
                    else
                    {
                        elementinfo.MoneyType = MONEY_TYPE.REAL;
                        s += "$real " + price.Real;
                    }
                }
                else if (elementinfo.MoneyType == MONEY_TYPE.REAL)
                {
                    s += "$real " + price.Real;
                }
                else
                {
                    s += UIHelper.GetLocal("UI_LABEL_FOR_FREE");
                }
                s += "\n";
            }
            string s1 = UIHelper.GetLocal("UI_DESC_DEMO_INSTALLED_PARTS");
            string s2 = string.Empty;
            Money demoPitstopSum = GetDemoElementsPriceSum();
            // A zero total in both currencies gets the install wording. Otherwise the buy wording
            // is used, followed by s2, which lists each nonzero total.
            if (demoPitstopSum.Ingame == 0 && demoPitstopSum.Real == 0)
            {
                s1 += UIHelper.GetLocal("UI_DESC_DEMO_INSTALLED_PARTS_INSTALL") + " ";
            }
            else
            {
                s1 += UIHelper.GetLocal("UI_DESC_DEMO_INSTALLED_PARTS_BUY") + " ";
                if (demoPitstopSum.Ingame > 0)
                {
                    s2 = "$ingame " + demoPitstopSum.Ingame.ToString() + " ";
                }
                if (demoPitstopSum.Real > 0)
                {
                    s2 += "$real" + demoPitstopSum.Real.ToString();
                }
                s1 += s2;
            }
            if (demoElements.Count > 0)
            {
                // The full total decides the popup. With enough money the player gets an OK/Cancel
                // list of the parts and the total; otherwise the money warning appears, with
                // OnAttentionWindowCancel as its action.
                if (Global.MoneySystem.IsEnoughMoney(demoPitstopSum))
                {
                    PopupScreenFactory.ShowOkCancelListScreen("UI_LABEL_ATTENTION", s1, s, new Action(OnAttentionWindowOk), new Action(OnAttentionWindowCancel), s2, "UI_LABEL_EXIT");
                }
                else
                {
                    Global.MoneySystem.ShowNotEnoughMoneyBase("UI_DESC_NOT_ENOUGH_MONEY", s1 + "\n\n" + UIHelper.GetLocal("UI_DESC_NO_MONEY_GO_TO_BANK"), new Action(OnAttentionWindowCancel));
                }
            }
        }
        return demoElements.Count == 0;
    }

    /// <summary>
    /// Adds each part's price in its chosen currency only. A part priced 100 in-game and 5 real
    /// chosen as INGAME, plus one priced 0 and 3 chosen as REAL, give 100 in-game and 3 real; a
    /// NULL type adds nothing.
    /// </summary>
    private Money GetDemoElementsPriceSum()
    {
        if (demoElements == null || demoElements.Count == 0)
            return new Money();

        Money res = new Money();

        foreach (DemoElementInfo elInfo in demoElements)
        {
            Money price = elInfo.Element.GetPrice(elInfo.Level);
            switch (elInfo.MoneyType)
            {
                case MONEY_TYPE.INGAME:
                    res.Ingame += price.Ingame;
                    break;
                case MONEY_TYPE.REAL:
                    res.Real += price.Real;
                    break;
            }
        }

        return res;
    }

    void OnAttentionWindowOk()
    {
        Money demoPitstopSum = GetDemoElementsPriceSum();
        // Both balances are checked again before buying. Owned levels are installed and the rest
        // bought with their chosen currency, and in either branch hiding is allowed and the list
        // is cleared.
        if (Global.MoneySystem.IsEnoughIngame(demoPitstopSum.Ingame) && Global.MoneySystem.IsEnoughReal(demoPitstopSum.Real))
        {
            foreach(DemoElementInfo elInfo in demoElements)
            {
                if (elInfo.Element.IsOwned(elInfo.Level))
                    car.InstallPart(elInfo.Element, elInfo.Level);
                else
                    car.BuyPart(elInfo.Element, elInfo.MoneyType, elInfo.Level);
            }
        }
        else
        {
            Global.MoneySystem.ShowNotEnoughMoneyWindow();
        }

        this.GetComponent<CustomPanelManager>().OnAllowHide();
        demoElements.Clear();
    }

    void OnAttentionWindowCancel()
    {
		// Cancel drops all demo parts from the car before allowing the hide.
		car.ResetDemo();
		this.GetComponent<CustomPanelManager>().OnAllowHide();
        demoElements.Clear();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

	/// <summary>
	/// Hands the new car to every sub-grid; this grid itself is not re-inited here.
	/// </summary>
	public override void ReInit(GameObject activeCar)
	{
		foreach (GeneratedSideSelectManager gridmanager in grids) {
			gridmanager.Init(activeCar);
		}
    }

	protected override void SetupGrid()
	{
		base.SetupGrid();

		//------
		// Paint
		//------
		GameObject buttonPaint = gridGenerator.CreateTuningGridButton("paint", "UI_UPGRADE_paint_LABEL", true, trackItem, BaseButton.BUTTON_TYPE.SHOW, S.TuningCat.Paint);
		// Paint goes first, so preset i ends up at button index i + 1.
		buttonPaint.GetComponent<BaseButton>().invokeScreenID = ScreensManager.SCREEN.PAINT;
		buttons.Add(buttonPaint);

		//-------------------
		// Visual tuning grids
		//--------------------
		for (int i = 0; i < gridPresets.Length; ++i)
		{
			GameObject btn = gridGenerator.CreateTuningGridButton(gridPresets[i].id, "UI_UPGRADE_" + gridPresets[i].id + "_LABEL", true, trackItem, BaseButton.BUTTON_TYPE.SHOW, S.TuningCat.Paint);
			btn.GetComponent<BaseButton>().invokeScreenID = gridPresets[i].screenID;
			buttons.Add(btn);

			GameObject grid = Instantiate(gridPrefab) as GameObject;
			// Each sub-grid becomes a sibling of this grid. Assigning parent keeps world scale, so
			// local scale is reset to one. Create runs before Init, so filter, screen id and
			// camera are set before Init gets the car.
			grid.transform.parent = transform.parent;
			grid.transform.localScale = Vector3.one;
			VisPartGeneratedGridManager gridmanager = grid.GetComponent<VisPartGeneratedGridManager>();
			gridmanager.GetComponent<CustomPanelManager>().isAllowToShowInfo = true;
			gridmanager.Create(gridPresets[i].bodySlot, gridPresets[i].screenID, gridPresets[i].cameraLocation);
			grid.GetComponent<GeneratedSideSelectManager>().Init(car.gameObject);
			grids.Add(grid.GetComponent<GeneratedSideSelectManager>());
		}
	}
}

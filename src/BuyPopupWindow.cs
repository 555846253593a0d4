/*
 * Popup that offers one purchase for real money, for in-game currency or for free. Init must run
 * before any click, since it picks which buttons show, fills their localized price labels and
 * stores the callbacks. Start attaches the click handlers and OnDestroy detaches them. Each click
 * first hides the window through ScreensManager and then runs the stored callback.
 */
using UnityEngine;
using System;
using S;

public class BuyPopupWindow : BasePopupWindow {
	public CustomPanelManager window;

	public UIEventListener buyWithRealButton;
	public UIEventListener buyWithIngameButton;
	public UIEventListener buyForFree;
	
	public GameObject realButton;
	public GameObject ingameButton;
	public GameObject freeButton;
	
	public UILabel realLabel;
	public UILabel ingameLabel;
	public UILabel freeLabel;
	
	public UILocalize headerLabel;
	public UILocalize descLabel;
	
	protected override void Start() {
		base.Start();
		
		buyWithRealButton.onClick += onClickReal;
		buyWithIngameButton.onClick += onClickIngame;
		// The free button reuses the in-game handler, so a free purchase runs the callback passed
		// as onBuyWithIngame.
		buyForFree.onClick += onClickIngame;
	}
	
	private Action onBuyWithReal;
	private Action onBuyWithIngame;
	
	protected override void OnDestroy() {
		buyWithRealButton.onClick -= onClickReal;
		buyWithIngameButton.onClick -= onClickIngame;
		buyForFree.onClick -= onClickIngame;
	}
	
	public void Init(string title, string info, 
		string realButtonLabel, int realAmount, Action onBuyWithReal,
		string ingameButtonLabel, int ingameAmount, Action onBuyWithIngame) {
		
		headerLabel.key = title;
		descLabel.key = info;
		
		// A zero amount hides that option, and any non-zero amount also hides the free button.
		// Example: realAmount 0 and ingameAmount 50 show only the in-game button.
		if (realAmount == 0)
		{
			realButton.SetActive(false);
		}
		else
		{
			realButton.SetActive(true);
			freeButton.SetActive(false);
			realLabel.text = string.Format(Localization.instance.Get(realButtonLabel), realAmount.ToString());
			this.onBuyWithReal = onBuyWithReal;
		}
		
		if (ingameAmount == 0)
		{
			ingameButton.SetActive(false);
		}
		else
		{
			ingameButton.SetActive(true);
			freeButton.SetActive(false);
			ingameLabel.text = string.Format(Localization.instance.Get(ingameButtonLabel), ingameAmount.ToString());
			this.onBuyWithIngame = onBuyWithIngame;
		}
		
		// The free button shows only when both amounts are zero, and its click reaches
		// onBuyWithIngame through onClickIngame.
		if(0 == ingameAmount && 0 == realAmount)
		{
			freeButton.SetActive(true);
			freeLabel.text = string.Format(Localization.instance.Get("UI_LABEL_FOR_FREE"));
			this.onBuyWithIngame = onBuyWithIngame;
		}
	}
	
	private void onClickReal(GameObject go) {
		ScreensManager.instance.HideScreen(window);
		onBuyWithReal.TryCall();
	}
	
	private void onClickIngame(GameObject go) {
		ScreensManager.instance.HideScreen(window);
		onBuyWithIngame.TryCall();
	}
}

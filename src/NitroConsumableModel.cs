/*
 * Drives the nitro consumable UI on the main menu. The constructor links itself to the bound
 * context, subscribes to screen changes, shows the current nitro amount and fills the shop with
 * one entry per configured nitro article. Buying takes two steps. TryBuy checks real-currency
 * funds, remembers the article in activeArticle and shows a confirm popup. OnBuyConfirm spends the
 * money, adds the nitro, saves and clears activeArticle, while OnBuyCancel only clears it.
 */
using UnityEngine;

public class NitroConsumableModel : BaseNDataModel
{
    ScreensManager scrManager;
    NitroConsumableContext viewModel;
    /// <summary>
    /// Holds the chosen article between TryBuy and the confirm or cancel callback; it is null when
    /// no purchase is pending.
    /// </summary>
    NitroArticleContext activeArticle;
    
    public NitroConsumableModel()
	{
        this.viewModel = MainMenuViewModel.instance.Context.NitroConsumable;
        // The context keeps a back reference so its commands can call into this model.
        this.viewModel.model = this;
        
        scrManager = ScreensManager.instance;
        scrManager.OnScreenChanged += OnScreenChanged;

        UpdateMainMenuElements();
        BuildView();
	}
    
    public override void OnDestroy()
    {
        if (scrManager != null)
        {
            scrManager.OnScreenChanged -= OnScreenChanged;
        }
    }

    void OnScreenChanged(ScreensManager.SCREEN screenId)
    {
        // The nitro widget is visible only on the main screen, and its amount is refreshed each
        // time that screen appears.
        viewModel.IsVisible = (screenId == ScreensManager.SCREEN.MAIN);
        
        if (screenId == ScreensManager.SCREEN.MAIN)
        {
            UpdateMainMenuElements();
        }
    }

    void BuildView()
    {
        foreach (var a in GameSettings.instance.NitroArticle)
        {
            // The display name joins the amount and the localized name: amount 5 gives "5 "
            // followed by the name. The raw amount is kept separately for crediting the nitro.
            viewModel.NitroArticles.Add(new NitroArticleContext
                                          {
                                              PriceAmount = a.PriceAmount,
                                              PriceCurrency = UIHelper.GetLocal(a.PriceCurrency),
                                              Name = a.amount + " " + UIHelper.GetLocal(a.Name),
                                              ProgressbarBonusDescription = a.ProgressbarBonusDescription,
                                              ProgressbarDescription = UIHelper.GetLocal(a.ProgressbarDescription),
                                              ProgressBarFrontValue = a.ProgressBarFrontValue,
                                              ProgressBarBackValue = a.ProgressBarBackValue,
                                              model = this,
                                              amount = a.amount
                                          });
        }
    }

    void UpdateMainMenuElements()
    {
        // The stored nitro amount is cast to int for display. The button turns red at zero and
        // white otherwise.
        viewModel.Amount = (int)Global.UserProfile.player.nitroAmount;
        viewModel.ButtonColor = (viewModel.Amount == 0) ? Color.red : Color.white;
    }

    public void ShowNitroConsumableShop()
    {
        ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.NITRO_SHOP);
    }

    public void TryBuy(NitroArticleContext article)
    {
        // Funds are checked here but spent only on confirmation, where SpendReal checks them
        // again.
        if (Global.MoneySystem.IsEnoughReal(article.PriceAmount))
        {
            activeArticle = article;

            string txt = string.Format(UIHelper.GetLocal("UI_BUY_NITRO_CONFIRM_INFO"), article.amount);
            // The popup shows the price as real currency and calls OnBuyConfirm when the user
            // confirms.
            PopupScreenFactory.ShowBuyScreen(
                "UI_BUY_NITRO_CONFIRM_LABEL",
                txt,
                new Money(0, article.PriceAmount),
                MONEY_TYPE.REAL,
                OnBuyConfirm);
        }
        else
        {
            Global.MoneySystem.ShowNotEnoughMoneyWindow();
        }
    }

    public void OnBuyCancel()
    {
        activeArticle = null;
    }

    public void OnBuyConfirm()
    {
        // Logs an error and returns if a confirm arrives with no pending article.
        if (activeArticle == null)
        {
            RacingLog.LogError("Active article is null while processing confirm window");
            return;
        }

        // If SpendReal fails, no nitro is credited, but activeArticle is still cleared below.
        if (Global.MoneySystem.SpendReal(activeArticle.PriceAmount))
        {
            RacingLog.Log("TutorialNitro: Buying nitro. " + activeArticle.PriceAmount + " spend. Cur nitro amount = " + Global.UserProfile.player.nitroAmount + " will be increased by " + activeArticle.amount);
            // The nitro is credited and saved before the UI refresh, the shop closing and the
            // tutorial notification.
            Global.UserProfile.player.nitroAmount += activeArticle.amount;
            Global.Server.Save();

            UpdateMainMenuElements();
            ScreensManager.instance.HideScreen(ScreensManager.SCREEN.NITRO_SHOP);
            
            if (Global.TutorialManager.IsTutorialActive())
            {
                Global.TutorialManager.OnBuyNitro();
            }
            
            // Purchase statistics record the amount of nitro, not the price.
            GameStatistics.NitroPurchase(activeArticle.amount);
        }

        // Cleared after both success and failure, so a later confirm without a new TryBuy hits the
        // null guard.
        activeArticle = null;
    }
}

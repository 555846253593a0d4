/*
 * Builds the bank view model from the GameSettings articles and tracks the player's timed special
 * offer. The constructor binds to MainMenuViewModel's Bank context and subscribes to screen
 * changes. Each Update call checks the offer. When the active offer differs from the one shown, it
 * flags a rebuild, which runs on the next switch to the bank screen.
 */
using S;
using System;
using UnityEngine;

public class BankModel : BaseNDataModel
{
	private BankContext     viewModel;
	private ScreensManager	scrManager;
	/// <summary>
	/// Starts true, so the first visit to the bank screen always builds the view.
	/// </summary>
	private bool	        needRebuild = true;
	
	// Initialization

	public BankModel()
	{
		viewModel           = MainMenuViewModel.instance.Context.Bank;
		scrManager			= ScreensManager.instance;
		scrManager.OnScreenChanged += OnScreenChanged;
	}
    
	public override void OnDestroy()
	{
		if (scrManager != null)
		{
			scrManager.OnScreenChanged -= OnScreenChanged;
		}
	}
	
	public override void RebuildView()
	{
		viewModel.BankRealArticles.Clear();
		viewModel.BankIngameArticles.Clear();

		foreach (BankArticle article in GameSettings.instance.BankArticle)
		{
			EZData.Collection<BankArticleContext> modelList;
			// In-game articles are always listed. Real-money ones are listed only when their offer
			// is the active one or Always, and any other article is skipped.
			if (article.type == MONEY_TYPE.INGAME)
			{
				modelList = viewModel.BankIngameArticles;
			}
			else if (article.type == MONEY_TYPE.REAL && (article.offer == ActiveOffer || article.offer == BankSpecialOffers.Always))
			{
				modelList = viewModel.BankRealArticles;
			}
			else
			{
				continue;
			}
			
			modelList.Add(new BankArticleContext {
                Id = article.id,
                Name = article.Money.ToString() + " "+UIHelper.GetLocal(article.Name),
                PriceCurrency = Global.instance.paymentSystem.LocalizedPrice(article),
                ProgressbarDescription = UIHelper.GetLocal(article.ProgressbarDescription),
                ProgressbarBonusDescription = article.ProgressbarBonusDescription,
                ProgressBarFrontValue = article.ProgressBarFrontValue,
                ProgressBarBackValue = article.ProgressBarBackValue,
                MoneyIconSprite = article.MoneyIconSprite,
                MoneyIconColor = ColorUtils.ColorFromUint(article.MoneyIconColor),
                ProgressbarBonusSprite = article.ProgressbarBonusSprite,
                ActiveOfferId = (int)article.offer
			});
		}
		
		// After a rebuild the shown list is the real-money one.
		viewModel.BankArticles.Clear();
		viewModel.BankArticles.AddRange(viewModel.BankRealArticles);
	}
	
	public void Update()
	{
		UpdateOffer();
	}

	/// <summary>
	/// The view is built on the first switch to the bank screen, and again on the next one after
	/// the active offer changed.
	/// </summary>
	void OnScreenChanged(ScreensManager.SCREEN screen)
	{
		if (needRebuild && screen == ScreensManager.SCREEN.BANK)
		{
			RebuildView();
			needRebuild = false;
		}
	}
	
	BankSpecialOffers ActiveOffer
	{
		get
		{
			return Global.UserProfile.player.activeBankOffer;
		}
	}

	TimeSpan TimeTillOfferEnds
	{
		get
		{
			DateTime offerEnd = TimeUtils.ConvertFromUnixTimestamp(Global.UserProfile.player.bankSpecialOfferTimeStamp);
			return offerEnd - Global.Server.ServerTime;
		}
	}

	string TimeOfferActive
	{
		get
		{
			TimeSpan time = TimeTillOfferEnds;

			// With under one minute left the text is minutes:seconds, so 45 seconds gives 0:45;
			// otherwise it is hours:minutes, so 2 h 5 min gives 2:05.
			if (time.TotalMinutes < 1)
			{
				return String.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
			}

			return String.Format("{0:D1}:{1:D2}", time.Hours, time.Minutes);
		}
	}

	void UpdateOffer()
	{
		// Once the offer end has passed, the profile's offer is cleared to Null with a zero
		// timestamp. That changes ActiveOffer, so the check below flags a rebuild.
		if (TimeTillOfferEnds <= TimeSpan.Zero)
		{
			Global.UserProfile.player.bankSpecialOfferTimeStamp = 0;
			Global.UserProfile.player.activeBankOffer			= BankSpecialOffers.Null;
		}

		needRebuild |= viewModel.ActiveOfferId != (int)ActiveOffer;
		viewModel.ActiveOfferId		= (int)ActiveOffer;
		viewModel.TimeOfferActive	= TimeOfferActive;
	}
}

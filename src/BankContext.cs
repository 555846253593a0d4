/*
 * Serves as the bank screen's view model. BankArticles is the list shown, and it is refilled by
 * copying from either the real-money list or the in-game list, both populated by
 * BankModel.RebuildView. ActiveOfferId and TimeOfferActive are written by BankModel.UpdateOffer.
 */
using EZData;
using UnityEngine;

public class BankContext : Context
{
	private readonly Collection<BankArticleContext> _privateBankArticles = new Collection<BankArticleContext>(false);

	public Collection<BankArticleContext> BankArticles
	{
		get { return _privateBankArticles; }
	}
	private readonly Collection<BankArticleContext> _privateBankIngameArticles = new Collection<BankArticleContext>(false);

	public Collection<BankArticleContext> BankIngameArticles
	{
		get { return _privateBankIngameArticles; }
	}
	private readonly Collection<BankArticleContext> _privateBankRealArticles = new Collection<BankArticleContext>(false);

	public Collection<BankArticleContext> BankRealArticles
	{
		get { return _privateBankRealArticles; }
	}

	private readonly Property<int> _privateActiveOfferIdProperty =
		new Property<int>();

	public Property<int> ActiveOfferIdProperty
	{
		get { return _privateActiveOfferIdProperty; }
	}

	public int ActiveOfferId
	{
		get
		{
			return ActiveOfferIdProperty.GetValue();
		}

		set
		{
			ActiveOfferIdProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateTimeOfferActiveProperty =
		new Property<string>();

	public Property<string> TimeOfferActiveProperty
	{
		get { return _privateTimeOfferActiveProperty; }
	}

	public string TimeOfferActive
	{
		get
		{
			return TimeOfferActiveProperty.GetValue();
		}

		set
		{
			TimeOfferActiveProperty.SetValue(value);
		}
	}

	public void SwitchToReal()
	{
		RacingLog.Log("Switch to real");
		// Clearing before AddRange makes the shown list an exact copy of the source list instead
		// of appending to it; the same BankArticleContext objects then sit in both collections.
		BankArticles.Clear();
		BankArticles.AddRange(BankRealArticles);
	}

	public void SwitchToIngame()
	{
		RacingLog.Log("Switch to ingame");
		// Mirrors SwitchToReal, using the in-game list as the source.
		BankArticles.Clear();
		BankArticles.AddRange(BankIngameArticles);
	}
}

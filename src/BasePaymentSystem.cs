using System.Linq;
using UnityEngine;

/// <summary>
/// Payment system without a billing service: every order is answered unpaid. Only a direct call
/// of OnOrderSuccess (a test's own) marks the current order as paid and credits its money.
/// </summary>
public class BasePaymentSystem : MonoBehaviour
{
	public int currentItemId;

	public virtual void TryBuyItem(int item)
	{
		this.currentItemId = item;
		this.Log("try buy item " + item);
		this.OnOrderFail("no billing service");
	}

	/// <summary>
	/// The price as the bank shows it; without a store to localize it, the plain amount.
	/// </summary>
	public string LocalizedPrice(BankArticle article)
	{
		return article.PriceAmount.ToString();
	}

	/// <summary>
	/// The paid path: reports the purchase of the current bank article and credits its money.
	/// </summary>
	public void OnOrderSuccess()
	{
		this.Log("OnOrderSuccess");
		BankArticle article = GameSettings.instance.BankArticle.FirstOrDefault(item => item.id == this.currentItemId);
		if (article == null)
		{
			RacingLog.LogError("No bank article " + this.currentItemId);
			return;
		}
		GameStatistics.ProcessBuyMoneyPack(article.type, this.currentItemId, article.PriceAmount);
		if (article.type == MONEY_TYPE.REAL)
		{
			Global.MoneySystem.AddReal(article.Money);
		}
		else
		{
			Global.MoneySystem.AddIngame(article.Money);
		}
	}

	protected void OnOrderFail(string reason)
	{
		RacingLog.LogWarning("Payment: order " + this.currentItemId + " failed: " + reason);
	}

	protected void OnOrderCancel()
	{
		this.Log("order " + this.currentItemId + " cancelled");
	}

	protected void Log(string message)
	{
		RacingLog.Log("Payment: " + message);
	}
}

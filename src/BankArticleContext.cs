/*
 * Holds one bank article's display values for data binding, plus its Id and a Buy action. Each
 * bindable value lives in a readonly Property<T> field. The matching *Property getter hands out
 * that Property object itself, while the plain property of the same name reads and writes the
 * value through GetValue and SetValue. Code that sets Name and a view bound to NameProperty
 * therefore share one stored value. BankModel.RebuildView fills every value through an object
 * initializer, and Buy passes Id to the payment system.
 */
using EZData;
using UnityEngine;

public class BankArticleContext : Context
{
	/// <summary>
	/// Plain auto-property, not wrapped in a Property, so it carries no binding; BankModel sets it
	/// to the article's id and Buy sends it on.
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// Readonly, so the Property handed out by NameProperty stays the same object for this
	/// context's lifetime; only its stored value changes.
	/// </summary>
	private readonly Property<string> _privateNameProperty =
		new Property<string>();

	public Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}

		set
		{
			NameProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateProgressbarDescriptionProperty =
		new Property<string>();

	public Property<string> ProgressbarDescriptionProperty
	{
		get { return _privateProgressbarDescriptionProperty; }
	}

	public string ProgressbarDescription
	{
		get
		{
			return ProgressbarDescriptionProperty.GetValue();
		}

		set
		{
			ProgressbarDescriptionProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateProgressbarBonusDescriptionProperty =
		new Property<string>();

	public Property<string> ProgressbarBonusDescriptionProperty
	{
		get { return _privateProgressbarBonusDescriptionProperty; }
	}

	public string ProgressbarBonusDescription
	{
		get
		{
			return ProgressbarBonusDescriptionProperty.GetValue();
		}

		set
		{
			ProgressbarBonusDescriptionProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateProgressbarBonusSpriteProperty =
		new Property<string>();

	public Property<string> ProgressbarBonusSpriteProperty
	{
		get { return _privateProgressbarBonusSpriteProperty; }
	}

	public string ProgressbarBonusSprite
	{
		get
		{
			return ProgressbarBonusSpriteProperty.GetValue();
		}

		set
		{
			ProgressbarBonusSpriteProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The back and front progress values are copied unchanged from the article's
	/// ProgressBarBackValue and ProgressBarFrontValue.
	/// </summary>
	private readonly Property<float> _privateProgressBarBackValueProperty =
		new Property<float>();

	public Property<float> ProgressBarBackValueProperty
	{
		get { return _privateProgressBarBackValueProperty; }
	}

	public float ProgressBarBackValue
	{
		get
		{
			return ProgressBarBackValueProperty.GetValue();
		}

		set
		{
			ProgressBarBackValueProperty.SetValue(value);
		}
	}

	private readonly Property<float> _privateProgressBarFrontValueProperty =
		new Property<float>();

	public Property<float> ProgressBarFrontValueProperty
	{
		get { return _privateProgressBarFrontValueProperty; }
	}

	public float ProgressBarFrontValue
	{
		get
		{
			return ProgressBarFrontValueProperty.GetValue();
		}

		set
		{
			ProgressBarFrontValueProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privatePriceCurrencyProperty =
		new Property<string>();

	public Property<string> PriceCurrencyProperty
	{
		get { return _privatePriceCurrencyProperty; }
	}

	public string PriceCurrency
	{
		get
		{
			return PriceCurrencyProperty.GetValue();
		}

		set
		{
			PriceCurrencyProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateMoneyIconSpriteProperty =
		new Property<string>();

	public Property<string> MoneyIconSpriteProperty
	{
		get { return _privateMoneyIconSpriteProperty; }
	}

	public string MoneyIconSprite
	{
		get
		{
			return MoneyIconSpriteProperty.GetValue();
		}

		set
		{
			MoneyIconSpriteProperty.SetValue(value);
		}
	}

	private readonly Property<Color> _privateMoneyIconColorProperty =
		new Property<Color>();

	public Property<Color> MoneyIconColorProperty
	{
		get { return _privateMoneyIconColorProperty; }
	}

	public Color MoneyIconColor
	{
		get
		{
			return MoneyIconColorProperty.GetValue();
		}

		set
		{
			MoneyIconColorProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Holds the article's offer enum cast to int by BankModel, the same encoding
	/// BankModel.UpdateOffer writes into BankContext.ActiveOfferId.
	/// </summary>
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

	public void Buy()
	{
		// Logs the display name first, then hands only Id to the payment system; whether a
		// purchase happens is decided inside TryBuyItem.
		RacingLog.Log("Try buy article: " + Name);
		Global.instance.paymentSystem.TryBuyItem(Id);
	}
}

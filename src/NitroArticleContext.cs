/*
 * Bindable entry for one nitro offer: a name, two progress bar values with their texts, and a
 * price with its currency. Buy hands the entry itself to the model's TryBuy, so model must be
 * assigned before Buy is called; amount is a plain field, not a bound Property.
 */
using EZData;
using UnityEngine;

public class NitroArticleContext : Context
{
    public NitroConsumableModel model;

    public string Name
    {
        get => NameProperty.GetValue();
        set => NameProperty.SetValue(value);
    }

    public Property<string> NameProperty { get; } = new Property<string>();

    public string ProgressbarDescription
    {
        get => ProgressbarDescriptionProperty.GetValue();
        set => ProgressbarDescriptionProperty.SetValue(value);
    }

    public Property<string> ProgressbarDescriptionProperty { get; } = new Property<string>();
    
    public string ProgressbarBonusDescription
    {
        get => ProgressbarBonusDescriptionProperty.GetValue();
        set => ProgressbarBonusDescriptionProperty.SetValue(value);
    }

    public Property<string> ProgressbarBonusDescriptionProperty { get; } = new Property<string>();

    public float ProgressBarBackValue
    {
        get => ProgressBarBackValueProperty.GetValue();
        set => ProgressBarBackValueProperty.SetValue(value);
    }

    public Property<float> ProgressBarBackValueProperty { get; } = new Property<float>();
    
    public float ProgressBarFrontValue
    {
        get => ProgressBarFrontValueProperty.GetValue();
        set => ProgressBarFrontValueProperty.SetValue(value);
    }

    public Property<float> ProgressBarFrontValueProperty { get; } = new Property<float>();

    public int PriceAmount
    {
        get => PriceAmountProperty.GetValue();
        set => PriceAmountProperty.SetValue(value);
    }

    public Property<int> PriceAmountProperty { get; } = new Property<int>();

    public string PriceCurrency
    {
        get => PriceCurrencyProperty.GetValue();
        set => PriceCurrencyProperty.SetValue(value);
    }

    public Property<string> PriceCurrencyProperty { get; } = new Property<string>();

    public int amount;
    
    public void Buy()
    {
        // Passes this entry, with all its fields, to the model.
        model.TryBuy(this);
    }
}

/*
 * Bindable state of the nitro button in the menu: a count, a visibility flag, a button color, the
 * list of offers and one chosen offer. The click handler forwards to the model, which must be set
 * before the button is used.
 */
using EZData;
using UnityEngine;

public class NitroConsumableContext : Context
{
    public NitroConsumableModel model;

    public int Amount
    {
        get => AmountProperty.GetValue();
        set => AmountProperty.SetValue(value);
    }

    public Property<int> AmountProperty { get; } = new Property<int>();
	
    public bool IsVisible
    {
        get => IsVisibleProperty.GetValue();
        set => IsVisibleProperty.SetValue(value);
    }

    public Property<bool> IsVisibleProperty { get; } = new Property<bool>();
    
    public Color ButtonColor
    {
        get => ButtonColorProperty.GetValue();
        set => ButtonColorProperty.SetValue(value);
    }

    public Property<Color> ButtonColorProperty { get; } = new Property<Color>();

    /// <summary>
    /// Holds the offers; NitroArticle is a separate slot that starts null.
    /// </summary>
    public Collection<NitroArticleContext> NitroArticles { get; } = new Collection<NitroArticleContext>(false);
    
    public readonly VariableContext<NitroArticleContext> NitroArticleEzVariableContext = new VariableContext<NitroArticleContext>(null);

    public NitroArticleContext NitroArticle
    {
        get => NitroArticleEzVariableContext.Value;
        set => NitroArticleEzVariableContext.Value = value;
    }
    
    public void OnNitroButtonClick()
    {
        model.ShowNitroConsumableShop();
    }
}

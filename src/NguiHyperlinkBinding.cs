/*
 * Formats the text value found at Path and stores it as the sibling NguiHyperlink's link, raising
 * OnValueChange with the same string first. Bind collects the matching properties through
 * FillTextProperties and subscribes to each; Unbind detaches and clears them, so the two must run
 * in pairs.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

[Serializable]
public class NguiHyperlinkBinding : NguiBinding 
{
	private bool _ignoreChanges;

	private NguiHyperlink _hyperlinkReceiver;
	
	public string Format = "{0}";
	
	/// <summary>
	/// Holds one bound property per value type, filled by Bind and emptied by Unbind.
	/// </summary>
	private readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();
	
	protected virtual string LocalizedFormat
	{
		get { return NguiUtils.LocalizeFormat(Format); }
	}

	[HideInInspector]
    public delegate void OnValueChangeDelegate(string newValue);
	
	[HideInInspector]
    public event OnValueChangeDelegate OnValueChange;

	public override void Awake()
	{
		base.Awake();
		
		_hyperlinkReceiver = this.gameObject.GetComponent<NguiHyperlink>();
	}

    protected override void Unbind()
    {
        base.Unbind();

        foreach (var x in _properties)
            x.Value.OnChange -= OnChange;
        _properties.Clear();
    }

    protected override void Bind()
    {
        base.Bind();

        FillTextProperties(_properties, Path);

        foreach (var x in _properties)
            x.Value.OnChange += OnChange;
    }

	public void SetValue(string newValue)
	{
		// Writes back through the same collected properties that Bind subscribed to.
		SetTextValue(_properties, newValue);
	}

	protected virtual object GetRawValue()
	{
		return GetTextValue(_properties);
	}

	protected virtual string GetValue()
	{
		// The raw value fills the {0} slot: Format "item{0}", unchanged by localization, with raw
		// value 7 gives "item7".
		return string.Format(LocalizedFormat, GetRawValue());
	}

    protected override void OnChange()
    {
        base.OnChange();

        if (_ignoreChanges)
            return;

        var link = GetValue();
        if (OnValueChange != null)
            OnValueChange(link);

        ApplyNewValue(link);
    }

    protected virtual void ApplyNewValue(string newValue)
    {
        // Without a NguiHyperlink on the object the value is still formatted and announced but
        // stored nowhere.
        if (_hyperlinkReceiver != null)
            _hyperlinkReceiver.link = newValue;
    }
}

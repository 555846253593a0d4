/*
 * Base for bindings that show a text value: Bind gathers the text properties at Path and
 * subscribes OnChange to each, and OnChange reads the value as a string and hands it to the
 * subclass's ApplyNewValue. Unbind detaches and clears them.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

[Serializable]
public abstract class NguiStringBinding : NguiBinding
{
    private bool _ignoreChanges;

    protected abstract void ApplyNewValue(string val);

	private Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();
	
	protected NguiStringBinding()
	{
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

	private string GetStringValue()
	{
        return (string) GetTextValue(_properties);
	}

    protected virtual void SetStringValue(string val)
    {
        SetTextValue(_properties, val);
    }

    protected override void OnChange()
    {
        base.OnChange();

        if (_ignoreChanges)
            return;

        // With nothing bound there is no value to read, so the subclass is not called.
        if (_properties.Count == 0)
            return;
        // The flag stays set while the subclass applies the value, so a change raised by writing
        // back through SetStringValue does not re-enter.
        _ignoreChanges = true;
        ApplyNewValue(GetStringValue());
        _ignoreChanges = false;
    }
}

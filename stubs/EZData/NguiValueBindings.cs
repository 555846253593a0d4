// Stand-in for NData (EZData for NGUI): boolean, numeric, polling numeric and command bindings
using System;
using System.Globalization;

public class NguiBooleanBinding : NguiBinding
{
	protected override void Bind()
	{
		base.Bind();
		BindProperty();
	}

	protected override void Unbind()
	{
		base.Unbind();
		UnbindProperty();
	}

	protected override void OnChange()
	{
		base.OnChange();
		if (_property != null)
			ApplyNewValue(Convert.ToBoolean(_property.RawValue, CultureInfo.InvariantCulture));
	}

	protected virtual void ApplyNewValue(bool newValue)
	{
	}
}

public class NguiNumericBinding : NguiBinding
{
	protected override void Bind()
	{
		base.Bind();
		BindProperty();
	}

	protected override void Unbind()
	{
		base.Unbind();
		UnbindProperty();
	}

	protected override void OnChange()
	{
		base.OnChange();
		if (_property != null)
			ApplyNewValue(Convert.ToDouble(_property.RawValue, CultureInfo.InvariantCulture));
	}

	protected virtual void ApplyNewValue(double val)
	{
	}
}

// Shows the model value through SetValue and polls GetValue each frame, writing a changed view value back.
public class NguiPollingCustomBoundsNumericBinding : NguiNumericBinding
{
	private double _shown;

	protected override void ApplyNewValue(double val)
	{
		SetValue(val);
		_shown = GetValue();
	}

	protected void Update()
	{
		if (_property == null)
			return;
		double val = GetValue();
		if (val == _shown)
			return;
		_shown = val;
		_property.RawValue = Convert.ChangeType(val, _property.ValueType, CultureInfo.InvariantCulture);
	}

	protected virtual double GetValue()
	{
		return 0;
	}

	protected virtual void SetValue(double val)
	{
	}
}

// _command calls the context's method named by the last part of Path.
public class NguiCommandBinding : NguiBinding
{
	protected Delegate _command;

	protected override void Bind()
	{
		base.Bind();
		NguiDataContext context = GetContext(Path);
		_command = context == null ? null : context.FindCommand(Path, this);
	}

	protected override void Unbind()
	{
		base.Unbind();
		_command = null;
	}
}

// Stand-in for NData (EZData for NGUI): the binding bases, bound to the value at Path in the nearest NguiDataContext
using System;
using System.Collections.Generic;
using System.Globalization;
using EZData;
using UnityEngine;

public class NguiBaseBinding : MonoBehaviour, IBinding
{
	public string Path;

	private bool _started;
	private readonly List<Action> _unwatch = new List<Action>();

	public IList<string> ReferencedPaths { get { return new[] { Path }; } }

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		_started = true;
		UpdateBinding();
	}

	protected void OnEnable()
	{
		if (_started)
			UpdateBinding();
	}

	protected void OnDisable()
	{
		Unbind();
	}

	protected void OnDestroy()
	{
		Unbind();
	}

	public void OnContextChange()
	{
		if (_started && enabled && gameObject.activeInHierarchy)
			UpdateBinding();
	}

	public void UpdateBinding()
	{
		Unbind();
		Bind();
		OnChange();
	}

	protected virtual void Bind()
	{
	}

	protected virtual void Unbind()
	{
		foreach (Action unwatch in _unwatch)
			unwatch();
		_unwatch.Clear();
	}

	protected virtual void OnChange()
	{
	}

	// Rebinds when a sub-context on the path is replaced or a collection on it selects another item.
	internal void Watch(object pathPart)
	{
		IVariableContext variable = pathPart as IVariableContext;
		Collection collection = pathPart as Collection;
		if (variable != null)
		{
			variable.OnChange += OnContextChange;
			_unwatch.Add(() => variable.OnChange -= OnContextChange);
		}
		else if (collection != null)
		{
			collection.OnSelectionChange += OnContextChange;
			_unwatch.Add(() => collection.OnSelectionChange -= OnContextChange);
		}
	}

	protected NguiDataContext GetContext(string path)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			NguiDataContext context = t.GetComponent<NguiDataContext>();
			if (context != null)
				return context;
		}
		return null;
	}

	protected void FillTextProperties(Dictionary<Type, Property> properties, string path)
	{
		NguiDataContext context = GetContext(path);
		Property property = context == null ? null : context.FindProperty(path, this);
		if (property != null)
			properties[property.ValueType] = property;
	}

	protected static object GetTextValue(Dictionary<Type, Property> properties)
	{
		foreach (Property property in properties.Values)
			return property.RawValue == null ? null : Convert.ToString(property.RawValue, CultureInfo.InvariantCulture);
		return null;
	}

	protected static void SetTextValue(Dictionary<Type, Property> properties, string text)
	{
		foreach (Property property in properties.Values)
			property.RawValue = Convert.ChangeType(text, property.ValueType, CultureInfo.InvariantCulture);
	}
}

public class NguiBinding : NguiBaseBinding
{
	private protected Property _property;

	// For bindings of one value: the property at Path, whose changes reach OnChange.
	private protected void BindProperty()
	{
		NguiDataContext context = GetContext(Path);
		_property = context == null ? null : context.FindProperty(Path, this);
		if (_property != null)
			_property.OnChange += OnChange;
	}

	private protected void UnbindProperty()
	{
		if (_property != null)
			_property.OnChange -= OnChange;
		_property = null;
	}
}

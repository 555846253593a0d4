// Stand-in for NData (EZData for NGUI): data contexts that bindings below them resolve their paths in
using System;
using System.Reflection;
using EZData;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
	internal Context _context;

	public Property<T> FindProperty<T>(string path, NguiBaseBinding binding)
	{
		return FindProperty(path, binding) as Property<T>;
	}

	// "A.B" is B (the BProperty member) of A (the AEzVariableContext value, or member A).
	internal Property FindProperty(string path, NguiBaseBinding binding)
	{
		string name;
		object owner = FindOwner(path, binding, out name);
		return owner == null ? null : (Member(owner, name + "Property") ?? Member(owner, name)) as Property;
	}

	internal Delegate FindCommand(string path, NguiBaseBinding binding)
	{
		string name;
		object owner = FindOwner(path, binding, out name);
		MethodInfo method = owner == null ? null : NDataReflectionUtils.GetMethod(owner.GetType(), name);
		return method == null ? null : NDataReflectionUtils.CreateDelegate(typeof(Command), owner, method);
	}

	// Walks all but the last part of the path; the binding watches each sub-context it passes.
	private object FindOwner(string path, NguiBaseBinding binding, out string name)
	{
		string[] parts = (path ?? string.Empty).Split('.');
		object owner = _context;
		for (int i = 0; i < parts.Length - 1 && owner != null; i++)
		{
			owner = Member(owner, parts[i] + "EzVariableContext") ?? Member(owner, parts[i]);
			binding.Watch(owner);
			IVariableContext variable = owner as IVariableContext;
			if (variable != null)
				owner = variable.Value;
		}
		name = parts[parts.Length - 1];
		return owner;
	}

	private static object Member(object owner, string name)
	{
		Type type = owner.GetType();
		PropertyInfo property = NDataReflectionUtils.GetProperty(type, name);
		if (property != null)
			return property.GetValue(owner, null);
		FieldInfo field = NDataReflectionUtils.GetField(type, name);
		return field == null ? null : field.GetValue(owner);
	}
}

public class NguiRootContext : NguiDataContext
{
	public void SetContext(Context context)
	{
		_context = context;
		foreach (NguiBaseBinding binding in GetComponentsInChildren<NguiBaseBinding>())
			binding.OnContextChange();
	}
}

// Stand-in for EZData (NData's data library): observable values that raise OnChange when set to a new value
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZData
{
	public abstract class Property
	{
		public event NotifyPropertyChanged OnChange;

		internal abstract Type ValueType { get; }

		internal abstract object RawValue { get; set; }

		protected void RaiseChange()
		{
			if (OnChange != null)
				OnChange();
		}
	}

	public class Property<T> : Property
	{
		private T _value;

		public T GetValue()
		{
			return _value;
		}

		public virtual void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;
			_value = value;
			RaiseChange();
		}

		internal override Type ValueType { get { return typeof(T); } }

		internal override object RawValue
		{
			get { return _value; }
			set { SetValue((T)value); }
		}
	}

	// Kept in PlayerPrefs under its key; the default applies while the key is absent.
	public class PersistentProperty<T> : Property<T>
	{
		private readonly string _key;

		public PersistentProperty(string key, T defaultValue)
		{
			_key = key;
			base.SetValue(PlayerPrefs.HasKey(key) ? Load(key) : defaultValue);
		}

		public override void SetValue(T value)
		{
			base.SetValue(value);
			if (value is bool b)
				PlayerPrefs.SetInt(_key, b ? 1 : 0);
			else
				PlayerPrefs.SetFloat(_key, Convert.ToSingle(value));
		}

		// The callers' values are floats and bools.
		private static T Load(string key)
		{
			if (typeof(T) == typeof(bool))
				return (T)(object)(PlayerPrefs.GetInt(key) != 0);
			return (T)(object)PlayerPrefs.GetFloat(key);
		}
	}
}

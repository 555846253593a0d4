// Stand-in for EZData (NData's data library): a replaceable sub-context that tells bindings when it is replaced
using System.Collections.Generic;

namespace EZData
{
	internal interface IVariableContext
	{
		object Value { get; }

		event VariableContextChangeDelegate OnChange;
	}

	public class VariableContext<T> : Context, IVariableContext
	{
		private T _value;

		public event VariableContextChangeDelegate OnChange;

		public VariableContext(T value)
		{
			_value = value;
		}

		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;
				_value = value;
				if (OnChange != null)
					OnChange();
			}
		}

		object IVariableContext.Value { get { return _value; } }
	}
}

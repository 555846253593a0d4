// Stand-in for EZData (NData's data library): lists of contexts with a selected item and change events
using System.Collections.Generic;

namespace EZData
{
	public class Collection : Context
	{
		internal readonly List<Context> _items = new List<Context>();
		private readonly bool _autoSelect;
		private int _selected = -1;

		public event SelectionChangeDelegate OnSelectionChange;
		public event ItemInsertDelegate OnItemInsert;
		public event ItemsClearDelegate OnItemsClear;

		protected Collection(bool autoSelect)
		{
			_autoSelect = autoSelect;
		}

		public int Count { get { return _items.Count; } }

		internal Context Selected { get { return _selected < 0 ? null : _items[_selected]; } }

		// An index outside the list clears the selection.
		public void SelectItem(int index)
		{
			if (index < 0 || index >= _items.Count)
				index = -1;
			if (index == _selected)
				return;
			_selected = index;
			if (OnSelectionChange != null)
				OnSelectionChange();
		}

		public void Clear()
		{
			_items.Clear();
			if (OnItemsClear != null)
				OnItemsClear();
			SelectItem(-1);
		}

		internal void AddItem(Context item)
		{
			_items.Add(item);
			if (OnItemInsert != null)
				OnItemInsert(_items.Count - 1, item);
			if (_autoSelect && _selected < 0)
				SelectItem(_items.Count - 1);
		}
	}

	public class Collection<T> : Collection where T : Context
	{
		public Collection(bool autoSelect) : base(autoSelect)
		{
		}

		public T SelectedItem { get { return (T)Selected; } }

		public void Add(T item)
		{
			AddItem(item);
		}

		public T GetItem(int index)
		{
			return index >= 0 && index < _items.Count ? (T)_items[index] : null;
		}
	}
}

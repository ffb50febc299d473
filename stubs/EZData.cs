// Stand-in for the EZData view-model binding library: contexts, observable properties and
// collections with a selection. The views that would bind to them are not here.
using System.Collections.Generic;

namespace EZData
{
	public delegate void NotifyPropertyChanged();

	public class Context
	{
	}

	public class Property<T>
	{
		private T value;

		public event NotifyPropertyChanged OnChange;

		public T GetValue()
		{
			return value;
		}

		/// <summary>
		/// OnChange is raised only when the value changes.
		/// </summary>
		public void SetValue(T newValue)
		{
			if (EqualityComparer<T>.Default.Equals(value, newValue)) return;
			value = newValue;
			if (OnChange != null) OnChange();
		}
	}

	public class Collection<T> where T : class
	{
		private readonly List<T> items = new List<T>();
		private readonly bool autoSelect;
		private int selectedIndex = -1;

		public event NotifyPropertyChanged OnSelectionChange;

		/// <summary>
		/// With autoSelect, the first item added is selected.
		/// </summary>
		public Collection(bool autoSelect)
		{
			this.autoSelect = autoSelect;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public T GetItem(int index)
		{
			return items[index];
		}

		public void Add(T item)
		{
			items.Add(item);
			if (autoSelect && selectedIndex < 0) SelectItem(0);
		}

		public void Clear()
		{
			items.Clear();
			selectedIndex = -1;
		}

		public void SelectItem(int index)
		{
			if (index < 0 || index >= items.Count) return;
			selectedIndex = index;
			if (OnSelectionChange != null) OnSelectionChange();
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
		}

		public T SelectedItem
		{
			get { return selectedIndex < 0 ? null : items[selectedIndex]; }
		}
	}
}

/// <summary>
/// EZData's view component that tweens a bound number; no view is here, so it does nothing.
/// </summary>
public class NumericTweenBinding : UnityEngine.MonoBehaviour
{
}

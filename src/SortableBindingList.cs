using System.Collections.Generic;
using System.ComponentModel;

namespace Elnovex.PAR
{
	/// <summary>
	/// A BindingList that a bound grid can sort by one property.
	/// </summary>
	internal class SortableBindingList<T> : BindingList<T>
	{
		private bool mIsSorted;
		private PropertyDescriptor mSortProperty;
		private ListSortDirection mSortDirection;

		protected override bool SupportsSortingCore { get { return true; } }
		protected override bool IsSortedCore { get { return mIsSorted; } }
		protected override PropertyDescriptor SortPropertyCore { get { return mSortProperty; } }
		protected override ListSortDirection SortDirectionCore { get { return mSortDirection; } }

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			List<T> items = (List<T>)Items;
			int sign = direction == ListSortDirection.Ascending ? 1 : -1;
			items.Sort((a, b) => sign * Comparer<object>.Default.Compare(prop.GetValue(a), prop.GetValue(b)));
			mSortProperty = prop;
			mSortDirection = direction;
			mIsSorted = true;
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void RemoveSortCore()
		{
			mIsSorted = false;
		}
	}
}

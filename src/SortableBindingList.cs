using System.ComponentModel;

namespace Elnovex.PAR
{
	/// <summary>
	/// The list of output representations bound to the representation grid. That grid is not sortable, so the list
	/// needs nothing beyond a BindingList.
	/// </summary>
	internal class SortableBindingList<T> : BindingList<T>
	{
	}
}

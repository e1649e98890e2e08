// Stand-in for ComponentOne's C1FlexGridBandedView (C1.Win.C1FlexGrid), written for this project: bands over the
// columns of a bound C1FlexGrid. Attached to a grid, it makes a bound grid use two fixed rows: the band captions in
// row 0, each centred over the visible columns it groups, and the column captions in row 1.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.C1FlexGrid
{
	public interface IBand
	{
		string Name { get; }
		string Caption { get; set; }
		BandCollection Children { get; }
		bool Visible { get; set; }
	}

	public class C1FlexGridBandedView : Component, ISupportInitialize
	{
		C1FlexGrid mGrid;

		public C1FlexGridBandedView() { Bands = new BandCollection(this); }

		public BandCollection Bands { get; }

		public C1FlexGrid FlexGrid
		{
			get => mGrid;
			set
			{
				if (mGrid != null) mGrid.mView = null;
				mGrid = value;
				value?.Attach(this);
			}
		}

		public void BeginInit() { }
		public void EndInit() { }

		internal Band BandOf(Column c) => Bands.OfType<Band>().FirstOrDefault(b => b.Columns().Contains(c));
	}

	public class BandCollection : IEnumerable<IBand>
	{
		readonly C1FlexGridBandedView mView;
		readonly List<IBand> mList = new List<IBand>();

		internal BandCollection(C1FlexGridBandedView view) { mView = view; }

		public int Count => mList.Count;
		public IBand this[int index] => mList[index];
		public IBand this[string name] => mList.FirstOrDefault(b => b.Name == name);

		/// <summary>A band named after a grid column stands for that column; any other band groups its Children.</summary>
		public IBand Add(string name)
		{
			Band b = new Band(mView, name);
			mList.Add(b);
			mView.FlexGrid?.Invalidate();
			return b;
		}

		public IEnumerator<IBand> GetEnumerator() => mList.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	class Band : IBand
	{
		readonly C1FlexGridBandedView mView;

		internal Band(C1FlexGridBandedView view, string name)
		{
			mView = view;
			Name = Caption = name;
			Children = new BandCollection(view);
		}

		public string Name { get; }
		public string Caption { get; set; }
		public BandCollection Children { get; }

		public bool Visible
		{
			get => Columns().Any(c => c.Visible);
			set { foreach (Column c in Columns().ToList()) c.Visible = value; }
		}

		internal IEnumerable<Column> Columns()
		{
			Column c = mView.FlexGrid?.Cols[Name];
			return c != null && Children.Count == 0 ? new[] { c } : Children.SelectMany(b => ((Band)b).Columns());
		}
	}
}

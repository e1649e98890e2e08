// Stand-in for ComponentOne's C1DockingTab (C1.Win.C1Command), written for this project: a plain TabControl with
// the C1 properties the project sets. The drawing is the TabControl's own.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
	public enum TabSizeModeEnum
	{
		Fixed
	}

	public enum VisualStyle
	{
		Custom,
		Office2010Blue
	}

	public class C1DockingTab : TabControl, ISupportInitialize
	{
		private int mSelectedIndex = -1;
		private bool mInit;

		public bool Animate { get; set; }
		public bool AutoHiding { get; set; }
		public BorderStyle BorderStyle { get; set; }
		public int Indent { get; set; }
		public bool SelectedTabBold { get; set; }
		public TabSizeModeEnum TabSizeMode { get; set; }
		public bool TabsShowFocusCues { get; set; }
		public int TabsSpacing { get; set; }
		public VisualStyle VisualStyle { get; set; }
		public VisualStyle VisualStyleBase { get; set; }

		// An index set during initialization is applied at EndInit; any index is kept within the pages.
		public new int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set
			{
				mSelectedIndex = value;
				if (!mInit) ApplySelectedIndex();
			}
		}

		public void BeginInit()
		{
			mInit = true;
		}

		public void EndInit()
		{
			mInit = false;
			ApplySelectedIndex();
		}

		private void ApplySelectedIndex()
		{
			int i = Math.Min(mSelectedIndex, TabCount - 1);
			if (i >= 0) base.SelectedIndex = i;
		}
	}

	public class C1DockingTabPage : TabPage
	{
	}
}

// Stand-in for ComponentOne's C1SplitContainer (C1.Win.C1SplitContainer), written for this project: a container
// that stacks its panels by their Dock (Top panels from the top, Bottom panels from the bottom, the Fill panel in
// the rest) with a splitter gap between neighbours that the mouse drags, within each panel's MinHeight.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using C1.Framework;

namespace C1.Win.C1SplitContainer
{
	public enum ToolTipGradient
	{
		Silver
	}

	public class C1SplitContainer : Control, ISupportInitialize
	{
		private static readonly LayoutEngine sEngine = new StackEngine();
		private int mSplitterWidth = 4;
		private C1SplitterPanel mDrag;
		private int mDragY, mDragHeight, mDragMin, mDragFillMin;
		internal bool mLaying;

		public C1SplitContainer()
		{
			Panels = new C1SplitterPanelCollection(this);
			ResizeRedraw = true;
		}

		#region Properties

		public C1SplitterPanelCollection Panels { get; }
		public AutoSizeElement AutoSizeElement { get; set; }
		public bool UseParentVisualStyle { get; set; }
		public ToolTipGradient ToolTipGradient { get; set; }
		public override LayoutEngine LayoutEngine { get { return sEngine; } }

		public int SplitterWidth
		{
			get { return mSplitterWidth; }
			set { mSplitterWidth = Math.Max(0, value); PerformLayout(); }
		}

		#endregion

		public void BeginInit() { }
		public void EndInit() { PerformLayout(); }

		#region Layout

		// The panel that takes the rest of the height: the one docked Fill, else the last one.
		private C1SplitterPanel FillPanel()
		{
			foreach (C1SplitterPanel p in Panels)
			{
				if (p.Dock == DockStyle.Fill) return p;
			}
			return Panels.Count > 0 ? Panels[Panels.Count - 1] : null;
		}

		private void Stack()
		{
			Size size = ClientSize;
			int top = 0, bottom = size.Height;
			C1SplitterPanel fill = FillPanel();
			mLaying = true;
			try
			{
				foreach (C1SplitterPanel p in Panels)
				{
					if (p == fill || !p.Visible) continue;
					int h = p.KeepRelativeSize && p.SizeRatio > 0 ? (int)(size.Height * p.SizeRatio / 100) : p.mHeight;
					h = Math.Max(0, Math.Min(h, bottom - top - mSplitterWidth));
					if (p.Dock == DockStyle.Bottom)
					{
						bottom -= h;
						p.SetBounds(0, bottom, size.Width, h);
						bottom -= mSplitterWidth;
					}
					else
					{
						p.SetBounds(0, top, size.Width, h);
						top += h + mSplitterWidth;
					}
				}
				fill?.SetBounds(0, top, size.Width, Math.Max(0, bottom - top));
			}
			finally
			{
				mLaying = false;
			}
		}

		private sealed class StackEngine : LayoutEngine
		{
			public override bool Layout(object container, LayoutEventArgs e)
			{
				((C1SplitContainer)container).Stack();
				return false;
			}
		}

		#endregion

		#region Splitter dragging

		// The resizable Top/Bottom panel whose splitter gap contains y, if any.
		private C1SplitterPanel PanelAtGap(int y)
		{
			C1SplitterPanel fill = FillPanel();
			foreach (C1SplitterPanel p in Panels)
			{
				if (p == fill || !p.Visible || !p.Resizable) continue;
				int g = p.Dock == DockStyle.Bottom ? p.Top - mSplitterWidth : p.Bottom;
				if (y >= g && y < g + mSplitterWidth) return p;
			}
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			mDrag = e.Button == MouseButtons.Left ? PanelAtGap(e.Y) : null;
			if (mDrag == null) return;
			mDragY = e.Y;
			mDragHeight = mDrag.Height;
			mDragMin = mDrag.MinHeight;
			mDragFillMin = FillPanel().MinHeight;
			Capture = true;
		}

		// MouseMove is raised first: its handlers may change the MinHeights. A drag obeys both the MinHeights in
		// force when it began and the current ones (the tighter of the two).
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mDrag == null)
			{
				Cursor = PanelAtGap(e.Y) != null ? Cursors.HSplit : Cursors.Default;
				return;
			}
			C1SplitterPanel p = mDrag, fill = FillPanel();
			int d = e.Y - mDragY;
			int h = mDragHeight + (p.Dock == DockStyle.Bottom ? -d : d);
			// Growing stops at the fill panel's MinHeight, shrinking at the panel's own; neither forces a jump.
			int max = Math.Max(p.Height, p.Height + fill.Height - Math.Max(fill.MinHeight, mDragFillMin));
			h = Math.Max(Math.Min(p.Height, Math.Max(p.MinHeight, mDragMin)), Math.Min(max, h));
			if (h == p.Height) return;
			p.mHeight = h;
			if (p.KeepRelativeSize && ClientSize.Height > 0) p.SizeRatio = 100.0 * h / ClientSize.Height;
			PerformLayout();
			Update();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mDrag = null;
			Capture = false;
		}

		#endregion
	}

	public class C1SplitterPanelCollection : Collection<C1SplitterPanel>
	{
		private readonly C1SplitContainer mOwner;

		internal C1SplitterPanelCollection(C1SplitContainer owner)
		{
			mOwner = owner;
		}

		protected override void InsertItem(int index, C1SplitterPanel item)
		{
			base.InsertItem(index, item);
			mOwner.Controls.Add(item);
		}

		protected override void RemoveItem(int index)
		{
			mOwner.Controls.Remove(this[index]);
			base.RemoveItem(index);
		}
	}

	public class C1SplitterPanel : Panel
	{
		internal int mHeight;

		public C1SplitterPanel()
		{
			mHeight = Height;
		}

		public bool Collapsible { get; set; }
		public bool KeepRelativeSize { get; set; } = true;
		public bool Resizable { get; set; } = true;
		// Percentage of the container's height kept on resize when KeepRelativeSize is set; 0 = not set.
		public double SizeRatio { get; set; }
		public int MinHeight { get; set; }

		// A height set from outside the container's layout is kept and the container re-laid out.
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			C1SplitContainer owner = Parent as C1SplitContainer;
			bool outside = owner == null || !owner.mLaying;
			if (outside && (specified & BoundsSpecified.Height) != 0) mHeight = height;
			base.SetBoundsCore(x, y, width, height, specified);
			if (outside) owner?.PerformLayout();
		}
	}
}

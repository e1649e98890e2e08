using System;
using System.Windows.Forms;

namespace Elnovex.PAR
{
	/// <summary>
	/// A ToolStrip that, with ClickThrough, acts on a click made while its window is inactive
	/// instead of only activating the window.
	/// </summary>
	public class ToolStripEx : ToolStrip
	{
		private const int WM_MOUSEACTIVATE = 0x21;
		private const int MA_ACTIVATE = 1;
		private const int MA_ACTIVATEANDEAT = 2;

		public bool ClickThrough { get; set; }

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (ClickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
			{
				m.Result = (IntPtr)MA_ACTIVATE;
			}
		}
	}

	/// <summary>
	/// Renders a ToolStrip the system way, without its border.
	/// </summary>
	public class ToolStripRenderer_NoBorder : ToolStripSystemRenderer
	{
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}
	}
}

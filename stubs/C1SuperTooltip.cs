// Stand-in for ComponentOne's C1SuperTooltip (C1.Win.C1SuperTooltip), written for this project: a ToolTip that
// draws its text itself in the given Font. ToolTip's own Hide(control) is used.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
	public enum BackgroundGradient
	{
		None
	}

	public enum StaysOpenMode
	{
		Never
	}

	public class C1SuperTooltip : ToolTip
	{
		private Font mFont = SystemFonts.StatusFont;
		private string mText = "";

		public C1SuperTooltip(IContainer container) : base(container)
		{
			OwnerDraw = true;
			Popup += (s, e) => e.ToolTipSize = TextRenderer.MeasureText(mText, mFont) + new Size(8, 6);
			Draw += OnDrawTip;
		}

		public BackgroundGradient BackgroundGradient { get; set; }
		public Font Font { get { return mFont; } set { mFont = value ?? SystemFonts.StatusFont; } }
		public RightToLeft RightToLeft { get; set; }
		public bool Shadow { get; set; }
		public StaysOpenMode StaysOpenMode { get; set; }

		// Shows text at (x, y) in the control's client coordinates.
		public new void Show(string text, IWin32Window window, int x, int y)
		{
			mText = text ?? "";
			base.Show(mText, window, x, y);
		}

		private void OnDrawTip(object sender, DrawToolTipEventArgs e)
		{
			e.DrawBackground();
			e.DrawBorder();
			TextRenderer.DrawText(e.Graphics, e.ToolTipText, mFont, e.Bounds, SystemColors.InfoText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}

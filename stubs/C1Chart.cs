// Stand-in for ComponentOne's C1Chart (C1.Win.C1Chart), written for this project: series in two groups, colours
// generated on Add, holes, axis ranges from the data, labels, pixel <-> data mapping, X pan through Transform.
// The drawing is a plain stand-in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
	#region Enums, settings and collections

	public enum InteractionAppearance { FillSelectionArea }
	public enum BorderStyleEnum { None, Empty, Solid }
	public enum Chart2DTypeEnum { XYPlot, Bar, Area, Radar }
	public enum TickMarksEnum { None, Cross }
	public enum AnnotationMethodEnum { Values, ValueLabels }
	public enum ColorGeneration { Origin, Custom }
	public enum ValueLabelAppearanceEnum { Standard, TriangleMarker }
	public enum SeriesDisplayEnum { Show, Hide, Exclude }
	public enum SymbolShapeEnum { None, Box }
	public enum FitTypeEnum { Line, Spline }
	public enum AttachMethodEnum { DataIndex }
	public enum LabelCompassEnum { North, South, East, West }
	public enum CoordinateFocusEnum { XCoord, YCoord, XandYCoord }

	public delegate void TransformEventHandler(object sender, TransformEventArgs e);

	// The proposed X range of a pan or zoom; Cancel refuses it.
	public class TransformEventArgs : EventArgs
	{
		public double MinX { get; set; }
		public double MaxX { get; set; }
		public bool Cancel { get; set; }
	}

	public class Rounding { public int All { get; set; } }

	public class Border
	{
		public BorderStyleEnum BorderStyle { get; set; }
		public Color Color { get; set; } = Color.Black;
		public Rounding Rounding { get; } = new Rounding();
		public int Thickness { get; set; } = 1;
	}

	public class Style
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public bool Opaque { get; set; }
		public Border Border { get; } = new Border();
	}

	/// <summary>
	/// Enabled is only stored here and this stub shows no tool tips at all, while C1Chart shows
	/// tool tips when it is enabled.
	/// </summary>
	public class ChartToolTip { public bool Enabled { get; set; } }
	public class BarOptions { public bool MultiRow { get; set; } }
	public class RadarOptions { public bool Filled { get; set; } }
	public class FillStyle { public Color Color1 { get; set; } public int Alpha { get; set; } = 255; }
	public class LineStyle { public Color Color { get; set; } public int Thickness { get; set; } = 1; }
	public class SymbolStyle { public SymbolShapeEnum Shape { get; set; } public Color Color { get; set; } public Color OutlineColor { get; set; } }

	public class Interaction
	{
		public InteractionAppearance Appearance { get; set; }
		public bool Enabled { get; set; }
		public string RotateData { get; set; }
		public string ScaleData { get; set; }
		public string TranslationData { get; set; } = "";
		public string ZoomData { get; set; }

		// "axis;modifier key;mouse button"; only an X-axis pan is carried out.
		internal static bool Matches(string data, MouseButtons button)
		{
			string[] p = (data ?? "").Split(';');
			Keys k;
			return p.Length == 3 && p[0].Contains("AxisX") && p[2] == button.ToString() && Enum.TryParse(p[1], out k) && Control.ModifierKeys == k;
		}
	}

	// A list that repaints its chart when changed.
	public class ChartList<T> : Collection<T>
	{
		internal C1Chart mChart;
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); mChart.Invalidate(); }
		protected override void ClearItems() { base.ClearItems(); mChart.Invalidate(); }
	}

	public class ChartDataSeriesCollection : ChartList<ChartDataSeries>
	{
		private static readonly int[] mOrigin = { 0xFF0000, 0x008000, 0x0000FF, 0x00A0A0, 0xE000E0, 0xB0B000, 0x000080, 0x800080, 0x800000, 0x808000, 0xFF8000, 0x8000FF };
		private static readonly int[] mCustom = { 0x1F77B4, 0xFF7F0E, 0x2CA02C, 0xD62728, 0x9467BD, 0x8C564B, 0xE377C2, 0x7F7F7F, 0xBCBD22, 0x17BECF };

		// Colours come from the chart's palette by the series' index in this list.
		protected override void InsertItem(int index, ChartDataSeries item)
		{
			int[] pal = mChart.ColorGeneration == ColorGeneration.Origin ? mOrigin : mCustom;
			Color c = Color.FromArgb(255, Color.FromArgb(pal[index % pal.Length]));
			item.FillStyle.Color1 = item.LineStyle.Color = item.SymbolStyle.Color = c;
			base.InsertItem(index, item);
		}
	}

	public class ValueLabel
	{
		public string Text { get; set; } = "";
		public double NumericValue { get; set; }
		public ValueLabelAppearanceEnum Appearance { get; set; }
		public int MarkerSize { get; set; } = 5;
	}

	public class LabelsCollection : ChartList<Label>
	{
		public Label AddNewLabel()
		{
			Label l = new Label();
			Add(l);
			return l;
		}
	}

	public class AttachMethodData { public int GroupIndex { get; set; } public int SeriesIndex { get; set; } public int PointIndex { get; set; } }

	public class Label
	{
		public AttachMethodEnum AttachMethod { get; set; }
		public AttachMethodData AttachMethodData { get; } = new AttachMethodData();
		public string Text { get; set; } = "";
		public int Offset { get; set; }
		public LabelCompassEnum Compass { get; set; }
		public bool Visible { get; set; } = true;
	}

	public class ChartLabels
	{
		internal ChartLabels(C1Chart chart) { LabelsCollection = new LabelsCollection { mChart = chart }; }
		public LabelsCollection LabelsCollection { get; }
		public Style DefaultLabelStyle { get; } = new Style { BackColor = Color.Transparent };
	}

	#endregion

	#region Data, groups and axes

	public class ChartDataArray
	{
		internal double[] mData = new double[0];

		// Numbers of any type; a null element becomes NaN.
		public void CopyDataIn(Array data)
		{
			mData = data.Cast<object>().Select(o => o == null ? double.NaN : Convert.ToDouble(o)).ToArray();
		}
	}

	public class ChartDataSeries
	{
		// It belongs to the ChartData it is added to.
		public ChartDataSeries(ChartData owner) { }
		public string Label { get; set; } = "";
		public FillStyle FillStyle { get; } = new FillStyle();
		public SeriesDisplayEnum Display { get; set; }
		/// <summary>
		/// LegendEntry has no effect here because this stub draws no legend, while in C1Chart it
		/// decides whether the series gets an entry in the chart's legend.
		/// </summary>
		public bool LegendEntry { get; set; } = true;
		public ChartDataArray X { get; } = new ChartDataArray();
		public ChartDataArray Y { get; } = new ChartDataArray();
		public LineStyle LineStyle { get; } = new LineStyle();
		public SymbolStyle SymbolStyle { get; } = new SymbolStyle();
		public FitTypeEnum FitType { get; set; }
	}

	public class ChartData
	{
		internal ChartData(C1Chart chart) { SeriesList = new ChartDataSeriesCollection { mChart = chart }; }
		public ChartDataSeriesCollection SeriesList { get; }
		public ChartDataSeries this[int index] => SeriesList[index];
		public double Hole { get; set; } = double.MaxValue;
		public double MaxX => Values(true, false).DefaultIfEmpty().Max();

		// Non-finite values count as holes too.
		internal bool IsHole(double v) => v == Hole || double.IsNaN(v) || double.IsInfinity(v);

		internal IEnumerable<double> Values(bool x, bool shownOnly) => SeriesList
			.Where(s => shownOnly ? s.Display == SeriesDisplayEnum.Show : s.Display != SeriesDisplayEnum.Exclude)
			.SelectMany(s => (x ? s.X : s.Y).mData).Where(v => !IsHole(v));
	}

	internal class Pt { public int Series, Point; public ChartDataSeries S; public PointF At; public float D; public RectangleF Bar; }

	public class ChartGroups
	{
		internal readonly ChartGroup[] mGroups;
		internal ChartGroups(C1Chart chart) { mGroups = new[] { new ChartGroup(chart, 0), new ChartGroup(chart, 1) }; }
		public ChartGroup this[int index] => mGroups[index];
		public ChartGroup Group0 => mGroups[0];
		public ChartGroup Group1 => mGroups[1];
	}

	public class ChartGroup
	{
		private readonly C1Chart mChart;
		internal readonly int mIndex;

		internal ChartGroup(C1Chart chart, int index)
		{
			mChart = chart;
			mIndex = index;
			ChartData = new ChartData(chart);
		}

		public ChartData ChartData { get; }
		public Chart2DTypeEnum ChartType { get; set; }
		public bool Use3D { get; set; }
		public BarOptions Bar { get; } = new BarOptions();
		public RadarOptions Radar { get; } = new RadarOptions();
		internal Axis YAxis => mIndex == 0 ? mChart.ChartArea.AxisY : mChart.ChartArea.AxisY2;

		// Nearest drawn point in pixels: 0 inside a bar, else the distance to the point (a bar's value end); XCoord
		// measures along X only, the others straight. -1 when nothing is drawn.
		public bool CoordToDataIndex(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, ref int pointIndex, ref int distance)
		{
			distance = seriesIndex = pointIndex = -1;
			foreach (Pt p in mChart.Geometry(this, true))
			{
				double dx = x - p.At.X, dy = y - p.At.Y;
				int d = p.Bar.Contains(x, y) ? 0 : (int)Math.Round(focus == CoordinateFocusEnum.XCoord ? Math.Abs(dx) : Math.Sqrt(dx * dx + dy * dy));
				if (distance < 0 || d < distance)
				{
					distance = d;
					seriesIndex = p.Series;
					pointIndex = p.Point;
				}
			}
			return distance >= 0;
		}

		public bool CoordToDataCoord(int x, int y, ref double dx, ref double dy)
		{
			Rectangle r = mChart.PlotRect();
			double[] rx = mChart.ChartArea.AxisX.R, ry = YAxis.R;
			dx = rx[0] + (x - r.Left) * (rx[1] - rx[0]) / r.Width;
			dy = ry[0] + (r.Bottom - y) * (ry[1] - ry[0]) / r.Height;
			return r.Contains(x, y);
		}
	}

	public class Axis
	{
		private readonly C1Chart mChart;
		private readonly int mKind; // 0 X, 1 Y, 2 Y2
		private double mMin, mMax, mUnitMajor = 1;
		private bool mAutoMin = true, mAutoMax = true, mAutoMajor = true;

		internal Axis(C1Chart chart, int kind)
		{
			mChart = chart;
			mKind = kind;
			ValueLabels = new ChartList<ValueLabel> { mChart = chart };
		}

		public StringAlignment Alignment { get; set; } = StringAlignment.Center;
		public TickMarksEnum TickMajor { get; set; } = TickMarksEnum.Cross;
		public AnnotationMethodEnum AnnoMethod { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public ChartList<ValueLabel> ValueLabels { get; }
		public string Text { get; set; } = "";
		public bool OnTop { get; set; }
		public double Origin { get; set; }
		public bool AutoMajor { get => mAutoMajor; set { mAutoMajor = value; mChart.Invalidate(); } }
		public bool AutoMin { get => mAutoMin; set { mAutoMin = value; mChart.Invalidate(); } }
		public bool AutoMax { get => mAutoMax; set { mAutoMax = value; mChart.Invalidate(); } }
		public double UnitMajor { get => mAutoMajor || mUnitMajor <= 0 ? C1Chart.NiceStep(Max - Min) : mUnitMajor; set { mUnitMajor = value; AutoMajor = false; } }
		public double Min { get => mAutoMin ? AutoRange()[0] : mMin; set { mMin = value; AutoMin = false; } }
		public double Max { get => mAutoMax ? AutoRange()[1] : mMax; set { mMax = value; AutoMax = false; } }

		public void SetMinMax(double min, double max) { Min = min; Max = max; }
		internal double[] R => new[] { Min, Max };

		// X: half a unit beyond the X data of both groups. Y: the shown data of the axis' group, rounded outward to a
		// nice step, with 0 unless the group is an XY plot.
		private double[] AutoRange()
		{
			ChartGroup[] groups = mChart.ChartGroups.mGroups;
			if (mKind == 0)
			{
				List<double> xs = groups.SelectMany(g => g.ChartData.Values(true, false)).ToList();
				return xs.Count == 0 ? new double[] { 0, 1 } : new[] { xs.Min() - 0.5, xs.Max() + 0.5 };
			}
			ChartGroup grp = groups[mKind - 1];
			// Only series with Display == Show feed the automatic Y range here, so a Hide series
			// drops out of the Y scaling just as an Exclude series does; in C1Chart a hidden
			// series is not drawn but still counts toward the axis limits, and only Exclude leaves
			// it out of them.
			List<double> ys = grp.ChartData.Values(false, true).ToList();
			if (grp.ChartType != Chart2DTypeEnum.XYPlot || ys.Count == 0) ys.Add(0);
			double min = ys.Min(), max = ys.Max();
			if (max - min < 1e-12) max = min + 1;
			double s = C1Chart.NiceStep(max - min);
			return new[] { Math.Floor(min / s) * s, Math.Ceiling(max / s) * s };
		}
	}

	public class PlotArea
	{
		private readonly C1Chart mChart;
		internal PlotArea(C1Chart chart) { mChart = chart; }
		public Color BackColor { get; set; } = Color.Transparent;
		public Point Location => mChart.PlotRect().Location;
		public Size Size => mChart.PlotRect().Size;
	}

	public class Area
	{
		internal Area(C1Chart chart)
		{
			PlotArea = new PlotArea(chart);
			AxisX = new Axis(chart, 0);
			AxisY = new Axis(chart, 1);
			AxisY2 = new Axis(chart, 2);
		}

		public PlotArea PlotArea { get; }
		public Style Style { get; } = new Style();
		public Axis AxisX { get; }
		public Axis AxisY { get; }
		public Axis AxisY2 { get; }
		// A non-positive dimension fills the control.
		public Size Size { get; set; }
	}

	#endregion

	public class C1Chart : Control, ISupportInitialize
	{
		private bool mPanning;
		private int mDragX;
		private double mDragMin, mDragMax;
		private bool mDragged;

		public C1Chart()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			ChartArea = new Area(this);
			ChartGroups = new ChartGroups(this);
			ChartLabels = new ChartLabels(this);
		}

		public event TransformEventHandler Transform;

		public Area ChartArea { get; }
		public Interaction Interaction { get; } = new Interaction();
		public string PropBag { get; set; }
		public ChartToolTip ToolTip { get; } = new ChartToolTip();
		public ChartGroups ChartGroups { get; }
		public ColorGeneration ColorGeneration { get; set; }
		public ChartLabels ChartLabels { get; }

		public void BeginInit() { }
		public void EndInit() { Invalidate(); }

		// The clipboard takes a bitmap whatever the format; not disposed, as Mono reads it lazily.
		public void SaveImage(ImageFormat format)
		{
			Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
			using (Graphics g = Graphics.FromImage(bmp)) Render(g);
			Clipboard.SetImage(bmp);
		}

		#region Layout and mapping

		internal static double NiceStep(double range)
		{
			if (!(range > 0)) return 1;
			double raw = range / 8, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), n = raw / mag;
			return (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
		}

		// As many decimals as the step needs.
		private static string Format(double v, double step)
		{
			int d = 0;
			while (d < 6 && Math.Abs(step * Math.Pow(10, d) - Math.Round(step * Math.Pow(10, d))) > 1e-6) d++;
			return v.ToString("F" + d);
		}

		private static IEnumerable<double> Ticks(Axis a)
		{
			double min = a.Min, max = a.Max, s = a.UnitMajor;
			if ((max - min) / s > 500) s = NiceStep(max - min);
			for (double k = Math.Ceiling(min / s - 1e-9); k <= max / s + 1e-9; k++) yield return k * s + 0.0;
		}

		private Rectangle AreaRect()
		{
			Size s = ChartArea.Size;
			return new Rectangle(0, 0, (s.Width > 0 ? s.Width : ClientSize.Width) - 1, (s.Height > 0 ? s.Height : ClientSize.Height) - 1);
		}

		// The plot rectangle in control pixels, used for drawing and for every pixel <-> data mapping.
		internal Rectangle PlotRect()
		{
			Rectangle a = AreaRect();
			Axis ay = ChartArea.AxisY;
			int fh = Font.Height, b = ChartArea.Style.Border.Thickness + 4, top = b + fh + 4;
			int left = b + 8 + (ay.Text.Length > 0 ? fh + 4 : 0) + new[] { ay.Min, ay.Max }.Max(v => TextRenderer.MeasureText(Format(v, ay.UnitMajor), Font).Width);
			int bottom = a.Bottom - b - 10 - fh - (ChartArea.AxisX.Text.Length > 0 ? fh + 4 : 0);
			return Rectangle.FromLTRB(left, top, Math.Max(left + 1, a.Right - b - 16), Math.Max(top + 1, bottom));
		}

		// a is an axis range { min, max }, taken once per pass (automatic ranges scan the data).
		private static float Map(double v, double[] a, float length) => (float)(a[1] == a[0] ? 0 : (v - a[0]) / (a[1] - a[0]) * length);
		private static float Py(double v, double[] a, Rectangle r) => r.Bottom - Map(v, a, r.Height);
		private static float Base(double[] a, double origin, Rectangle r) => Py(Math.Max(a[0], Math.Min(a[1], origin)), a, r);
		private static int SpokeCount(ChartGroup g) => g.ChartData.SeriesList.Select(s => s.Display == SeriesDisplayEnum.Exclude ? 0 : s.Y.mData.Length).DefaultIfEmpty().Max();
		private float RadarRadius(Rectangle r) => Math.Max(1, Math.Min(r.Width, r.Height) / 2f - Font.Height - 4);

		private static PointF Spoke(Rectangle r, int i, int n, float radius)
		{
			double a = -Math.PI / 2 + 2 * Math.PI * i / Math.Max(1, n);
			return new PointF((float)(r.Left + r.Width / 2f + radius * Math.Cos(a)), (float)(r.Top + r.Height / 2f + radius * Math.Sin(a)));
		}

		// Pixel geometry of a group's points: shown series, no holes; bars (or all if asked) inside the X range.
		internal List<Pt> Geometry(ChartGroup g, bool inRange)
		{
			List<Pt> list = new List<Pt>();
			Rectangle r = PlotRect();
			Axis ax = ChartArea.AxisX, ay = g.YAxis;
			List<ChartDataSeries> all = g.ChartData.SeriesList.ToList(), shown = all.Where(s => s.Display == SeriesDisplayEnum.Show).ToList();
			int m = shown.Count, n = SpokeCount(g);
			bool rows = g.Bar.MultiRow, radar = g.ChartType == Chart2DTypeEnum.Radar;
			double[] rx = ax.R, ry = ay.R;
			float unit = Map(rx[0] + 1, rx, r.Width), slot = unit * 0.8f, depth = !g.Use3D ? 0 : Math.Min(12, unit * (rows ? 0.4f / m : 0.2f)), rad = RadarRadius(r), origin = Base(ry, ay.Origin, r);
			for (int k = 0; k < m; k++)
			{
				double[] xs = shown[k].X.mData, ys = shown[k].Y.mData;
				int index = all.IndexOf(shown[k]);
				for (int i = 0; i < ys.Length; i++)
				{
					if (g.ChartData.IsHole(ys[i]) || (!radar && i >= xs.Length)) continue;
					float py = Py(ys[i], ry, r), px = radar ? 0 : r.Left + Map(xs[i], rx, r.Width);
					Pt p = new Pt { Series = index, Point = i, D = depth, S = shown[k], At = new PointF(px, py) };
					if (radar) p.At = Spoke(r, i, n, Math.Max(0, Math.Min(rad, Map(ys[i], ry, rad))));
					else if (g.ChartType == Chart2DTypeEnum.Bar)
					{
						float w = rows ? slot * 0.6f : slot / m, left = rows ? px - w / 2 + k * depth : px - slot / 2 + k * w, up = rows ? k * depth : 0;
						p.Bar = RectangleF.FromLTRB(left, Math.Min(py, origin) - up, left + w, Math.Max(py, origin) - up);
						p.At = new PointF(left + w / 2, py - up);
					}
					if (radar || (!inRange && p.Bar.IsEmpty) || (p.At.X >= r.Left && p.At.X <= r.Right)) list.Add(p);
				}
			}
			return list;
		}

		#endregion

		#region Drawing

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Render(e.Graphics);
		}

		private static PointF Back(PointF p, float d) => new PointF(p.X + d, p.Y - d);
		private static Color Shade(Color c, float f) => Color.FromArgb(c.A, (int)(c.R * f), (int)(c.G * f), (int)(c.B * f));

		private void Render(Graphics g)
		{
			Rectangle a = AreaRect(), r = PlotRect();
			Style st = ChartArea.Style;
			Axis ax = ChartArea.AxisX, ay = ChartArea.AxisY;
			ChartGroup g0 = ChartGroups[0];
			bool radar = g0.ChartType == Chart2DTypeEnum.Radar;
			int round = 2 * st.Border.Rounding.All;
			double[] rx = ax.R, ry = ay.R;
			float fh = Font.Height, xAxisY = Base(ry, ay.Origin, r);
			g.Clear(BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath path = new GraphicsPath())
			using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center }, right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
			using (Pen yPen = new Pen(ay.ForeColor), xPen = new Pen(ax.ForeColor), grid = new Pen(Color.LightGray), border = new Pen(st.Border.Color, st.Border.Thickness))
			using (Brush yBrush = new SolidBrush(ay.ForeColor), xBrush = new SolidBrush(ax.ForeColor), back = new SolidBrush(st.BackColor.IsEmpty ? BackColor : st.BackColor), plot = new SolidBrush(ChartArea.PlotArea.BackColor))
			{
				for (int i = 0; i < 4 && round > 0; i++)
					path.AddArc(i == 1 || i == 2 ? a.Right - round : a.Left, i > 1 ? a.Bottom - round : a.Top, round, round, 180 + 90 * i, 90);
				if (round > 0) path.CloseFigure();
				else path.AddRectangle(a);
				g.FillPath(back, path);
				g.FillRectangle(plot, r);
				if (st.Border.BorderStyle == BorderStyleEnum.Solid) g.DrawPath(border, path);
				List<ValueLabel> xLabels = ax.AnnoMethod == AnnotationMethodEnum.ValueLabels || ax.ValueLabels.Count > 0 ? ax.ValueLabels.ToList()
					: Ticks(ax).Select(v => new ValueLabel { NumericValue = v, Text = Format(v, ax.UnitMajor) }).ToList();
				if (radar)
				{
					// Rings at the Y steps; one spoke per point, labelled by its X.
					int n = SpokeCount(g0);
					float rad = RadarRadius(r);
					foreach (double v in Ticks(ay))
					{
						float rr = Map(v, ry, rad);
						if (n >= 3) g.DrawPolygon(grid, Enumerable.Range(0, n).Select(i => Spoke(r, i, n, rr)).ToArray());
						g.DrawString(Format(v, ay.UnitMajor), Font, yBrush, r.Left + r.Width / 2f + 2, r.Top + r.Height / 2f - rr - fh / 2);
					}
					for (int i = 0; i < n; i++)
					{
						PointF end = Spoke(r, i, n, rad), at = Spoke(r, i, n, rad + fh);
						g.DrawLine(grid, Spoke(r, i, n, 0), end);
						double xv = g0.ChartData.SeriesList.Select(s => s.X.mData).FirstOrDefault(x => x.Length > i)?[i] ?? i + 1;
						ValueLabel vl = xLabels.FirstOrDefault(l => l.NumericValue == xv) ?? new ValueLabel { Text = Format(xv, 1) };
						if (vl.Appearance == ValueLabelAppearanceEnum.TriangleMarker) DrawMarker(g, xBrush, end, vl.MarkerSize);
						g.DrawString(vl.Text, Font, xBrush, at.X, at.Y - fh / 2, sf);
					}
				}
				else
				{
					// Y axis: line, ticks, numbers and the rotated title.
					g.DrawLine(yPen, r.Left, r.Top, r.Left, r.Bottom);
					foreach (double v in Ticks(ay))
					{
						float py = Py(v, ry, r);
						if (ay.TickMajor == TickMarksEnum.Cross) g.DrawLine(yPen, r.Left - 4, py, r.Left + 4, py);
						if (ay.AnnoMethod == AnnotationMethodEnum.Values) g.DrawString(Format(v, ay.UnitMajor), Font, yBrush, r.Left - 6, py, right);
					}
					if (ay.Text.Length > 0)
					{
						g.TranslateTransform(st.Border.Thickness + 4, r.Top + r.Height / 2f);
						g.RotateTransform(-90);
						using (StringFormat title = new StringFormat { Alignment = ay.Alignment })
							g.DrawString(ay.Text, Font, yBrush, new RectangleF(-r.Height / 2f, 0, r.Height, fh + 2), title);
						g.ResetTransform();
					}
					// X labels under the plot; overlapping texts are skipped, markers are not.
					float lastRight = float.MinValue;
					foreach (ValueLabel vl in xLabels.Where(l => l.NumericValue >= rx[0] && l.NumericValue <= rx[1]).OrderBy(l => l.NumericValue))
					{
						float px = r.Left + Map(vl.NumericValue, rx, r.Width), w = g.MeasureString(vl.Text, Font).Width;
						g.DrawLine(xPen, px, r.Bottom, px, r.Bottom + 3);
						if (vl.Appearance == ValueLabelAppearanceEnum.TriangleMarker) DrawMarker(g, xBrush, new PointF(px, r.Bottom + 2), vl.MarkerSize);
						if (px - w / 2 < lastRight) continue;
						g.DrawString(vl.Text, Font, xBrush, px, r.Bottom + 10, sf);
						lastRight = px + w / 2 + 2;
					}
					if (ax.Text.Length > 0) g.DrawString(ax.Text, Font, xBrush, r.Left + r.Width / 2f, r.Bottom + 14 + fh, sf);
					if (!ax.OnTop) g.DrawLine(xPen, r.Left, xAxisY, r.Right, xAxisY);
				}
				// Data and labels are clipped to the X range; 3D faces may stick out to the right.
				if (!radar) g.SetClip(RectangleF.FromLTRB(r.Left, a.Top, r.Right + (g0.Use3D ? 40 : 0), r.Bottom + 6));
				foreach (ChartGroup grp in ChartGroups.mGroups) DrawGroup(g, grp, r);
				DrawLabels(g);
				g.ResetClip();
				if (!radar && ax.OnTop) g.DrawLine(xPen, r.Left, xAxisY, r.Right, xAxisY);
			}
		}

		private static void DrawMarker(Graphics g, Brush b, PointF p, int size)
		{
			g.FillPolygon(b, new[] { p, new PointF(p.X - size, p.Y + size), new PointF(p.X + size, p.Y + size) });
		}

		private void DrawGroup(Graphics g, ChartGroup grp, Rectangle r)
		{
			List<Pt> pts = Geometry(grp, false);
			if (pts.Count == 0) return;
			float d = pts[0].D;
			if (grp.ChartType == Chart2DTypeEnum.Bar)
			{
				// Back rows first; a 3D bar gets a darker top and side face.
				foreach (Pt p in pts.OrderByDescending(p => grp.Bar.MultiRow ? p.Series : 0).ThenBy(p => p.Bar.Left))
				{
					Color c = Color.FromArgb(p.S.FillStyle.Alpha, p.S.FillStyle.Color1);
					RectangleF b = p.Bar;
					PointF tl = b.Location, tr = new PointF(b.Right, b.Top), br = new PointF(b.Right, b.Bottom);
					using (Brush top = new SolidBrush(Shade(c, 0.85f)), side = new SolidBrush(Shade(c, 0.65f)), front = new SolidBrush(c))
					{
						if (d > 0)
						{
							g.FillPolygon(top, new[] { tl, Back(tl, d), Back(tr, d), tr });
							g.FillPolygon(side, new[] { tr, Back(tr, d), Back(br, d), br });
						}
						g.FillRectangle(front, b);
					}
				}
				return;
			}
			foreach (IGrouping<int, Pt> series in pts.GroupBy(p => p.Series))
			{
				ChartDataSeries s = series.First().S;
				using (Brush fill = new SolidBrush(Color.FromArgb(s.FillStyle.Alpha, s.FillStyle.Color1)))
				using (Pen pen = new Pen(s.LineStyle.Color, s.LineStyle.Thickness) { LineJoin = LineJoin.Round })
				{
					PointF[] all = series.Select(p => p.At).ToArray();
					if (grp.ChartType == Chart2DTypeEnum.Radar)
					{
						if (all.Length >= 3 && grp.Radar.Filled) g.FillPolygon(fill, all);
						if (all.Length >= 2) g.DrawPolygon(pen, all);
					}
					// Otherwise runs of consecutive points: a hole breaks the line.
					else foreach (PointF[] run in series.Select((p, j) => new { p.At, K = p.Point - j }).GroupBy(q => q.K, q => q.At).Select(q => q.ToArray()))
					{
						if (run.Length > 1 && s.FitType == FitTypeEnum.Spline) g.DrawCurve(pen, run);
						else if (run.Length > 1) g.DrawLines(pen, run);
					}
					DrawSymbols(g, s.SymbolStyle, all);
				}
			}
		}

		private static void DrawSymbols(Graphics g, SymbolStyle sy, IEnumerable<PointF> points)
		{
			using (Brush b = new SolidBrush(sy.Color))
			using (Pen p = new Pen(sy.OutlineColor.IsEmpty ? sy.Color : sy.OutlineColor))
				foreach (PointF c in points.Where(c => sy.Shape == SymbolShapeEnum.Box))
				{
					g.FillRectangle(b, c.X - 4, c.Y - 4, 8, 8);
					g.DrawRectangle(p, c.X - 4, c.Y - 4, 8, 8);
				}
		}

		// Labels attached by data index, placed Offset pixels from their point in the Compass direction.
		private void DrawLabels(Graphics g)
		{
			Style st = ChartLabels.DefaultLabelStyle;
			Dictionary<int, Pt>[] geo = ChartGroups.mGroups.Select(grp => Geometry(grp, true).ToDictionary(q => q.Series << 20 | q.Point)).ToArray();
			using (Brush fore = new SolidBrush(st.ForeColor), back = new SolidBrush(st.BackColor))
			using (Pen border = new Pen(st.Border.Color, st.Border.Thickness))
			{
				foreach (Label l in ChartLabels.LabelsCollection.Where(x => x.Visible && !string.IsNullOrEmpty(x.Text)))
				{
					AttachMethodData m = l.AttachMethodData;
					Pt p;
					if (m.GroupIndex < 0 || m.GroupIndex > 1 || !geo[m.GroupIndex].TryGetValue(m.SeriesIndex << 20 | m.PointIndex, out p)) continue;
					SizeF size = g.MeasureString(l.Text, Font);
					PointF at = p.Bar.IsEmpty ? p.At : new PointF(p.At.X, l.Compass == LabelCompassEnum.South ? p.Bar.Bottom : p.Bar.Top);
					int c = (int)l.Compass; // North, South, East, West
					float x = at.X - size.Width / 2 + new[] { 0, 0, 1, -1 }[c] * (l.Offset + size.Width / 2), y = at.Y - size.Height / 2 + new[] { -1, 1, 0, 0 }[c] * (l.Offset + size.Height / 2);
					if (st.Opaque) g.FillRectangle(back, x, y, size.Width, size.Height);
					if (st.Border.BorderStyle == BorderStyleEnum.Solid) g.DrawRectangle(border, x, y, size.Width, size.Height);
					g.DrawString(l.Text, Font, fore, x, y);
				}
			}
		}

		#endregion

		#region Interaction

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			mDragged = false;
			mPanning = Interaction.Enabled && PlotRect().Contains(e.Location) && Interaction.Matches(Interaction.TranslationData, e.Button);
			mDragX = e.X;
			mDragMin = ChartArea.AxisX.Min;
			mDragMax = ChartArea.AxisX.Max;
		}

		// X in data units of a pixel, by the range the drag started with.
		private double DragX(int x) => mDragMin + (x - PlotRect().Left) * (mDragMax - mDragMin) / PlotRect().Width;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			mDragged |= mPanning && Math.Abs(e.X - mDragX) > 2;
			if (mPanning) TryRange(mDragMin + DragX(mDragX) - DragX(e.X), mDragMax + DragX(mDragX) - DragX(e.X));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			mPanning = false;
			base.OnMouseUp(e);
		}

		// A pan drag is not a click (nor, when quickly repeated, a double click).
		protected override void OnMouseClick(MouseEventArgs e) { if (!mDragged) base.OnMouseClick(e); }
		protected override void OnMouseDoubleClick(MouseEventArgs e) { if (!mDragged) base.OnMouseDoubleClick(e); }

		// Proposes a new X range to the Transform handlers and applies it unless cancelled.
		private void TryRange(double min, double max)
		{
			TransformEventArgs e = new TransformEventArgs { MinX = min, MaxX = max };
			Transform?.Invoke(this, e);
			if (!e.Cancel) ChartArea.AxisX.SetMinMax(e.MinX, e.MaxX);
		}

		#endregion
	}
}

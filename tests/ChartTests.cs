using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;
using CC = C1.Win.C1Chart;

namespace Elnovex.PAR.Tests
{
	public class ChartTests
	{
		static double[] Y(CC.ChartDataSeries series)
		{
			return (double[])series.Y.GetType().GetField("mData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(series.Y);
		}

		static void Raise(Control control, string method, MouseButtons button, int x, int y, int delta = 0)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
		}

		[Fact]
		public void ChartTypeComboSetsGroupTypeAndLocksWhatItMust()
		{
			using (Host h = new Host())
			{
				CC.ChartGroup group = h.Get<CC.C1Chart>("chart").ChartGroups[0];
				Column chartType = h.Get<C1FlexGrid>("representationGrid").Cols["ChartType"];
				ToolStripComboBox combo = h.Get<ToolStripComboBox>("comboChartType");

				combo.SelectedIndex = 1;
				Assert.True(group.Use3D && group.Bar.MultiRow);
				Assert.False(chartType.AllowEditing);

				combo.SelectedIndex = 2;
				Assert.Equal(CC.Chart2DTypeEnum.Radar, group.ChartType);
				ToolStripButton absolute = h.Get<ToolStripButton>("btAbsolute"), normalized = h.Get<ToolStripButton>("btNormalized");
				Assert.True(absolute.Checked && normalized.Checked);
				Assert.False(absolute.Enabled || normalized.Enabled);

				combo.SelectedIndex = 0;
				Assert.Equal(CC.Chart2DTypeEnum.Bar, group.ChartType);
				Assert.True(chartType.AllowEditing && absolute.Enabled);
			}
		}

		[Fact]
		public void AbsoluteAndNormalizedSetValuesAxisRangeAndTitle()
		{
			using (Host h = new Host())
			{
				CC.C1Chart chart = h.Get<CC.C1Chart>("chart");
				var series = chart.ChartGroups[0].ChartData.SeriesList;
				// Normalized by each series' largest absolute value; Y2 has a negative value and a missing one.
				Assert.Equal(new[] { 0.25, 0.75, 0.5, 1 }, Y(series[0]));
				Assert.Equal(new[] { 1, double.NaN, -1, 1 }, Y(series[1]));
				Assert.Equal(-1, chart.ChartArea.AxisY.Min);
				Assert.Equal("Normalized value", chart.ChartArea.AxisY.Text);

				h.Get<ToolStripButton>("btAbsolute").PerformClick();
				Assert.Equal(new[] { 1, double.NaN, 1, 1 }, Y(series[1]));
				Assert.Equal(0, chart.ChartArea.AxisY.Min);
				Assert.Equal(1, chart.ChartArea.AxisY.Max);
				Assert.Equal("Absolute normalized value", chart.ChartArea.AxisY.Text);

				h.Get<ToolStripButton>("btNormalized").PerformClick();
				Assert.Equal(new[] { 10.0, 30, 20, 40 }, Y(series[0]));
				Assert.Equal(0, chart.ChartArea.AxisY.Min);
				Assert.True(chart.ChartArea.AxisY.Max >= 40);

				CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
				h.Control.UpdateChart();
				Thread.CurrentThread.CurrentUICulture = culture;
				Assert.Equal("Valore assoluto", chart.ChartArea.AxisY.Text);
			}
		}

		[Fact]
		public void AllMissingOutputGivesOnlyHoles()
		{
			using (Host h = new Host("2\nID;A;Y1;Y2\nID;A;Y1;Y2\nint;double;double;double\ntrue;true;true;true\n1;1;10;\n2;2;20;\n"))
			{
				CC.C1Chart chart = h.Get<CC.C1Chart>("chart");
				Assert.All(Y(chart.ChartGroups[0].ChartData.SeriesList[1]), v => Assert.True(double.IsNaN(v)));
				Assert.Equal(new[] { 0.5, 1 }, Y(chart.ChartGroups[0].ChartData.SeriesList[0]));
				chart.Refresh();
			}
		}

		[Fact]
		public void RepresentationEditsRedrawTheChart()
		{
			using (Host h = new Host())
			{
				C1FlexGrid grid = h.Get<C1FlexGrid>("representationGrid");
				CC.C1Chart chart = h.Get<CC.C1Chart>("chart");
				grid.Select(2, 0);

				// Y2 drawn as a line: its group-0 series hides and group 1 takes it, with its labels.
				grid.StartEditing(2, grid.Cols["ChartType"].Index);
				grid.Controls.OfType<ComboBox>().Single(c => c.Visible).SelectedIndex = 1;
				grid.FinishEditing();
				grid.StartEditing(2, grid.Cols["ShowLabels"].Index);
				Assert.Equal(CC.SeriesDisplayEnum.Hide, chart.ChartGroups[0].ChartData.SeriesList[1].Display);
				Assert.Equal(new[] { 1.0, double.NaN, -1, 1 }, Y(chart.ChartGroups[1].ChartData.SeriesList[0]));
				var labels = chart.ChartLabels.LabelsCollection.Cast<CC.Label>().ToList();
				Assert.Equal(4, labels.Count);
				Assert.All(labels, l => Assert.True(l.AttachMethodData.GroupIndex == 1 && l.AttachMethodData.SeriesIndex == 0));
				Assert.Equal("-5", labels[2].Text);

				grid.StartEditing(2, grid.Cols["Color"].Index);
				((C1.Win.C1Input.C1ColorPicker)grid.Cols["Color"].Editor).Color = Color.Blue;
				grid.FinishEditing();
				Assert.Equal(Color.Blue, chart.ChartGroups[1].ChartData.SeriesList[0].LineStyle.Color);

				grid.StartEditing(2, grid.Cols["Visible"].Index);
				Assert.Equal(CC.SeriesDisplayEnum.Exclude, chart.ChartGroups[0].ChartData.SeriesList[1].Display);
				Assert.Equal(0, chart.ChartGroups[1].ChartData.SeriesList.Count);
			}
		}

		[Fact]
		public void ChartClickSelectsDoubleClickResetsWheelZoomsAndPanStaysInRange()
		{
			using (Host h = new Host())
			{
				CC.C1Chart chart = h.Get<CC.C1Chart>("chart");
				CC.Axis x = chart.ChartArea.AxisX;
				Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
				int y = plot.Top + plot.Height / 2 - 3;
				int px = Enumerable.Range(plot.Left, plot.Width).First(i =>
				{
					int s = 0, p = 0, d = 0;
					chart.ChartGroups[0].CoordToDataIndex(i, y, CC.CoordinateFocusEnum.YCoord, ref s, ref p, ref d);
					return s == 0 && p == 2 && d == 0;
				});
				Raise(chart, "OnMouseClick", MouseButtons.Left, px, y);
				Assert.Equal(4, h.Grid.RowSel);
				Assert.Equal(h.Grid.Cols["Y1"].Index, h.Grid.Col);

				Raise(chart, "OnMouseWheel", MouseButtons.None, plot.Left + plot.Width / 2, plot.Top + 5, 120);
				Assert.True(x.Min > 0.5 && x.Max < 4.5);

				double proposed = 0;
				chart.Transform += (s, e) => proposed = e.MinX;
				double min = x.Min;
				Raise(chart, "OnMouseDown", MouseButtons.Middle, plot.Left + plot.Width / 2, plot.Top + 5);
				Raise(chart, "OnMouseMove", MouseButtons.Middle, plot.Right - 1, plot.Top + 5);
				Raise(chart, "OnMouseUp", MouseButtons.Middle, plot.Right - 1, plot.Top + 5);
				Assert.True(proposed < 0.5);
				Assert.Equal(min, x.Min);

				Raise(chart, "OnMouseDown", MouseButtons.Left, px, y);
				Raise(chart, "OnMouseDoubleClick", MouseButtons.Left, px, y);
				Assert.Equal(0.5, x.Min);
				Assert.Equal(4.5, x.Max);
			}
		}
	}
}

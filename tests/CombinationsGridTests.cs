/*
 * Drives the combinations grid of a hosted ParametricAnalysisResults through sorting, filtering,
 * column hiding, row selection, mouse moves and painting. Each test then checks what follows in
 * the footers, chart, representation grid, tooltip and selection file. Each test builds its own
 * Host, which loads either the default four-combination results or a results text given inline,
 * and disposes it at the end. Private fields are read through Host.Get and drawn texts and colours
 * through Host.Paint, so these tests depend on the control's field names.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;
using CC = C1.Win.C1Chart;

namespace Elnovex.PAR.Tests
{
	public class CombinationsGridTests
	{
		/// <summary>
		/// Reads the chart's X-axis value labels, which the tests expect to be the IDs of the
		/// visible combinations in grid order.
		/// </summary>
		static string[] XLabels(Host h)
		{
			return h.Get<CC.C1Chart>("chart").ChartArea.AxisX.ValueLabels.Cast<CC.ValueLabel>().Select(v => v.Text).ToArray();
		}

		[Fact]
		public void SensitivityFootersFollowTheCombo()
		{
			using (Host h = new Host())
			{
				// Rows 6 and 7 are the footers of Y1 and Y2; only input A is visible, so it is the largest (red).
				Assert.Equal("all outputs", h.Get<ToolStripComboBox>("comboSensitivity").Text);
				var cells = h.Paint();
				Assert.Equal("Y1", cells["6,1"].Text);
				Assert.Equal("0.400", cells["6,2"].Text);
				Assert.Equal(Color.Red, cells["6,2"].Style.ForeColor);
				Assert.Equal("0.667", cells["7,2"].Text);

				// With the first entry chosen, no footer shows until an output column is sorted;
				// sorting column 5, Y2, brings back a single footer, for Y2.
				h.Get<ToolStripComboBox>("comboSensitivity").SelectedIndex = 0;
				Assert.Equal(0, h.Grid.Footers.Descriptions.Count);
				h.Grid.Sort(SortFlags.Ascending, 5);
				Assert.Equal(1, h.Grid.Footers.Descriptions.Count);
				Assert.Equal("Y2", h.Paint()["6,1"].Text);
			}
		}

		[Fact]
		public void SortingByAnOutputHighlightsItAndReordersChartAndSelection()
		{
			using (Host h = new Host())
			{
				// Column 4 is Y1, whose values 10, 30, 20, 40 for IDs 1 to 4 give the descending
				// order 4, 2, 3, 1 seen in the selection file and in the chart labels.
				h.Grid.Sort(SortFlags.Descending, 4);
				// The selection file holds a leading value, then the visible IDs in grid order.
				Assert.Equal(new[] { "1", "4", "2", "3", "1" }, h.Selection);
				Assert.Equal(new[] { "4", "2", "3", "1" }, XLabels(h));
				// Row 1 is the caption row, and the caption of the sorted output is drawn blue.
				Assert.Equal(Color.Blue, h.Paint()["1,4"].Style.ForeColor);
			}
		}

		[Fact]
		public void FilterHidesRowsAndCancelFiltersShowsThemAgain()
		{
			using (Host h = new Host())
			{
				// IDs 1 and 2 both have A equal to 1, so only IDs 3 and 4 stay visible; rows are
				// hidden, not removed, so the count stays at two fixed, four data and two footer
				// rows. With A reduced to the single value 2, its delta becomes null.
				h.Grid.FilterDefinition = "A<>1";
				Assert.Equal(8, h.Grid.Rows.Count);
				Assert.False(h.Grid.Rows[2].Visible);
				Assert.Equal(new[] { "1", "3", "4" }, h.Selection);
				Assert.Equal(new[] { "3", "4" }, XLabels(h));
				Assert.Null(h.Get<double?[,,]>("mDelta1")[0, 0, 0]);

				// Cancelling shows every row again, so the file holds five lines once more.
				h.Get<ToolStripButton>("btCancelFilters").PerformClick();
				Assert.True(h.Grid.Rows[2].Visible);
				Assert.Equal(5, h.Selection.Length);
			}
		}

		[Fact]
		public void HidingAnOutputColumnDisablesItsRepresentationAndSeries()
		{
			using (Host h = new Host())
			{
				// Y2 is the second output, so its representation row is 2, below the caption row,
				// and its chart series has index 1; its footer goes, leaving one.
				h.Grid.Cols["Y2"].Visible = false;
				Assert.False(h.Get<C1FlexGrid>("representationGrid").Rows[2].Visible);
				Assert.Equal(CC.SeriesDisplayEnum.Exclude, h.Get<CC.C1Chart>("chart").ChartGroups[0].ChartData.SeriesList[1].Display);
				Assert.Equal(1, h.Grid.Footers.Descriptions.Count);
			}
		}

		[Fact]
		public void SelectingARowMarksItAndWritesTheSelection()
		{
			using (Host h = new Host())
			{
				// Row 4 is ID 3, the third data row, so the third X label, index 2, gets the
				// marker and the file's first line becomes 3.
				h.Grid.Select(4, 1);
				Assert.Equal(new[] { "3", "1", "2", "3", "4" }, h.Selection);
				Assert.Equal(CC.ValueLabelAppearanceEnum.TriangleMarker, h.Get<CC.C1Chart>("chart").ChartArea.AxisX.ValueLabels[2].Appearance);
				Assert.Equal(3, h.Control.GetSelectedCombination());
				int id;
				object[] values;
				// The out overload also returns the combination's input values, including the
				// hidden B: for ID 3, A is 2.0 and B is "x".
				h.Control.GetSelectedCombination(out id, out values);
				Assert.Equal(new object[] { 2.0, "x" }, values);

				// A footer row cannot be selected.
				h.Grid.Select(6, 1);
				Assert.Equal(4, h.Grid.RowSel);
			}
		}

		[Fact]
		public void MouseOverACaptionShowsItsFullCaption()
		{
			using (Host h = new Host())
			{
				// OnMouseMove is protected, so it is invoked through reflection at a point five
				// pixels inside the caption cell of column 2, Input A.
				MethodInfo move = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
				move.Invoke(h.Grid, new object[] { new MouseEventArgs(MouseButtons.None, 0, h.Grid.Cols[2].Left + 5, h.Grid.Rows[1].Top + 5, 0) });
				object tooltip = h.Get<object>("c1SuperTooltip1");
				// The tooltip's text is read from its private mText field.
				Assert.Equal("Input A", tooltip.GetType().GetField("mText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tooltip));
			}
		}

		[Theory]
		[InlineData("2", "10", "30", 1.0)]
		[InlineData("2", "-5", "5", 2.0)]
		[InlineData("2", "10", "10", 0.0)]
		[InlineData("1", "10", "30", null)]
		public void DeltaOfInputA(string a2, string y1, string y2, double? expected)
		{
			// Builds a one-output file with two combinations: ID 1 with A 1 and Y y1, and ID 2
			// with A a2 and Y y2. In the last case both A values are 1, so the delta stays null.
			using (Host h = new Host(string.Format("1\nID;A;Y\nID;A;Y\nint;double;double\ntrue;true;true\n1;1;{0}\n2;{1};{2}\n", y1, a2, y2)))
			{
				Assert.Equal(expected, h.Get<double?[,,]>("mDelta1")[0, 0, 0]);
			}
		}

		[Fact]
		public void LargestDeltaIsRedSmallestGreenAmongVisibleInputs()
		{
			// Δ' of A 0.8, B 0.4, C 0.667; the hidden D would be the largest but takes no part.
			using (Host h = new Host("1\nID;A;B;C;D;Y\nID;A;B;C;D;Y\nint;double;double;double;double;double\ntrue;true;true;true;false;true\n"
				+ "1;1;1;1;1;10\n2;1;2;1;2;20\n3;2;1;1;3;30\n4;2;2;2;4;40\n"))
			{
				// Row 6 is the single footer; columns 2, 3 and 4 are A, B and C.
				var cells = h.Paint();
				Assert.Equal(Color.Red, cells["6,2"].Style.ForeColor);
				Assert.Equal(Color.Green, cells["6,3"].Style.ForeColor);
				// C's 0.667 lies between A's and B's values, so it gets neither colour.
				Assert.Equal("0.667", cells["6,4"].Text);
				Assert.NotEqual(Color.Red, cells["6,4"].Style.ForeColor);
				Assert.NotEqual(Color.Green, cells["6,4"].Style.ForeColor);
				// The mDelta1 entry checked for D stays null, since D's visibility flag is false.
				Assert.Null(h.Get<double?[,,]>("mDelta1")[0, 3, 1]);
			}
		}
	}
}

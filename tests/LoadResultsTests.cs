/*
 * Host puts a ParametricAnalysisResults on a shown form, backed by a fresh temp folder that holds
 * the results file. It gives the tests reflection access to private fields, the combinations grid,
 * the selection file and the painted cells. A results text starts with a single number line (2
 * here, 1 in the one-output tests), then lines of names, captions, types and visibility flags,
 * then one line per combination. In Results, B is hidden and ID 2 has no Y2. LoadResultsTests
 * checks what Initialize builds, the splitter limits, the chart type converter and reading a file
 * that ends before its data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elnovex.PAR.Tests
{
	/// <summary>
	/// Hosts the control as the example does: a form, the control docked, Initialize, then shown.
	/// </summary>
	public class Host : IDisposable
	{
		public const string Results = "2\nID;A;B;Y1;Y2\nID;Input A;Input B;Output 1;Output 2\nint;double;string;double;double\ntrue;true;false;true;true\n"
			+ "1;1;x;10;5\n2;1;y;30;\n3;2;x;20;-5\n4;2;y;40;5\n";

		public readonly Form Form = new Form();
		public readonly ParametricAnalysisResults Control = new ParametricAnalysisResults();
		/// <summary>
		/// Each host gets a new folder, which keeps the results and selection files of different
		/// tests apart; Dispose deletes it.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "par-" + Guid.NewGuid().ToString("N"));

		public Host(string results = Results)
		{
			Directory.CreateDirectory(Dir);
			File.WriteAllText(Path.Combine(Dir, "results.txt"), results);
			Form.Size = new System.Drawing.Size(900, 700);
			Control.Dock = DockStyle.Fill;
			Form.Controls.Add(Control);
			// Initialize gets a name, the title that the export test finds as the sheet name, and
			// the results, selection and export paths.
			Control.Initialize("Test", "Title", Path.Combine(Dir, "results.txt"), Path.Combine(Dir, "selection.txt"), Path.Combine(Dir, "export"));
			Form.Show();
			// Processes pending messages, so that layout and the first paint are done before any
			// assertion.
			Application.DoEvents();
		}

		public T Get<T>(string field)
		{
			// A wrong field name makes GetField return null, and this line then throws.
			return (T)typeof(ParametricAnalysisResults).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Control);
		}

		public C1FlexGrid Grid { get { return Get<C1FlexGrid>("combinationsGrid"); } }

		public string[] Selection { get { return File.ReadAllLines(Path.Combine(Dir, "selection.txt")); } }

		/// <summary>Paints the grid and returns each cell's arguments as the project's OwnerDrawCell handler left them.</summary>
		public System.Collections.Generic.Dictionary<string, OwnerDrawCellEventArgs> Paint()
		{
			var cells = new System.Collections.Generic.Dictionary<string, OwnerDrawCellEventArgs>();
			// A cell painted twice keeps the arguments of its last paint.
			OwnerDrawCellEventHandler handler = (s, e) => cells[e.Row + "," + e.Col] = e;
			Grid.OwnerDrawCell += handler;
			// Refresh paints at once, raising OwnerDrawCell for each drawn cell while the handler
			// is attached.
			Grid.Refresh();
			Grid.OwnerDrawCell -= handler;
			return cells;
		}

		public void Dispose()
		{
			Form.Dispose();
			// Removes the folder together with every file written into it.
			Directory.Delete(Dir, true);
		}
	}

	public class LoadResultsTests
	{
		[Fact]
		public void InitializeLoadsGridBandsRepresentationAndChart()
		{
			using (Host h = new Host())
			{
				C1FlexGrid grid = h.Grid;
				// Row 0 holds the bands and row 1 the captions; data starts at row 2, so row 4 is
				// ID 3, and row 3 is ID 2, whose empty Y2 is read as DBNull.
				Assert.Equal(2, grid.Rows.Fixed);
				Assert.Equal("ID", grid.Cols[1].Name);
				Assert.Equal(3, grid.GetData(4, 1));
				Assert.Equal(20.0, grid.GetData(4, 4));
				Assert.Equal(DBNull.Value, grid.GetData(3, 5));
				Assert.Equal("Input A", grid.GetData(1, 2));
				Assert.Equal("ID", grid.GetData(0, 1));
				Assert.Equal("Variable parameters", grid.GetData(0, 2));
				Assert.Equal("Monitored results", grid.GetData(0, 5));
				Assert.False(grid.Cols["B"].Visible);
				Assert.True(grid.Cols["Y1"].Visible);
				// Two fixed rows, four data rows and one footer row per output.
				Assert.Equal(2 + 4 + 2, grid.Rows.Count);
				Assert.Equal("Combinations (4)", h.Get<C1.Win.C1Command.C1DockingTabPage>("dtpParametricSettings").Text);

				C1FlexGrid representation = h.Get<C1FlexGrid>("representationGrid");
				// A caption row, plus one row for each output: Y1, then Y2.
				Assert.Equal(1 + 2, representation.Rows.Count);
				Assert.Equal("Y2", representation[2, representation.Cols["Name"].Index]);
				Assert.Equal("Chart type", representation.GetData(0, representation.Cols["ChartType"].Index));

				C1.Win.C1Chart.C1Chart chart = h.Get<C1.Win.C1Chart.C1Chart>("chart");
				Assert.Equal(2, chart.ChartGroups[0].ChartData.SeriesList.Count);
				// Once read, the results file is closed: the host can write it again.
				File.WriteAllText(Path.Combine(h.Dir, "results.txt"), Host.Results);
			}
		}

		[Fact]
		public void PanelsStackAndSplitterDragsKeepTheirLimits()
		{
			using (Host h = new Host())
			{
				Control container = h.Get<Control>("c1SplitContainer1");
				Control top = h.Get<Control>("panelCombinations"), chart = h.Get<Control>("panelChart"), bottom = h.Get<Control>("panelRepresentation");
				Assert.Equal(0, top.Top);
				Assert.True(top.Bottom < chart.Top && chart.Bottom < bottom.Top);
				Assert.Equal(container.ClientSize.Height, bottom.Bottom);
				Assert.Equal(3 * 19 + 2 + 11, bottom.Height);

				// Calls the container's protected mouse handlers through reflection, at x 100 and
				// the given y.
				Action<string, int> mouse = (name, y) => typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(container, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 100, y, 0) });
				// The representation panel cannot grow past its rows; the combinations panel can.
				mouse("OnMouseMove", bottom.Top - 2);
				mouse("OnMouseDown", bottom.Top - 2);
				mouse("OnMouseMove", bottom.Top - 100);
				mouse("OnMouseUp", bottom.Top - 100);
				Assert.Equal(3 * 19 + 2 + 11, bottom.Height);
				int height = top.Height;
				// Two pixels below the combinations panel lies the splitter above the chart panel,
				// and a 50-pixel drag down grows the top panel by exactly 50.
				mouse("OnMouseDown", top.Bottom + 2);
				mouse("OnMouseMove", top.Bottom + 52);
				mouse("OnMouseUp", top.Bottom + 52);
				Assert.Equal(height + 50, top.Height);
			}
		}

		[Fact]
		public void ChartTypeConvertsToItsLocalizedTextAndBack()
		{
			Assembly assembly = typeof(ParametricAnalysisResults).Assembly;
			// The enum is nested in DataSeriesRepresentation, hence the + in its name.
			Type chartType = assembly.GetType("Elnovex.PAR.DataSeriesRepresentation+ChartTypeEnum");
			System.Resources.ResourceManager local = new System.Resources.ResourceManager("Elnovex.PAR.Localization.Local", assembly);
			System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(chartType);
			foreach (object value in Enum.GetValues(chartType))
			{
				string text = converter.ConvertToString(value);
				// Each value's text is the Local resource named after that value, and converting
				// the text back gives the value again.
				Assert.Equal(local.GetString("DataSeriesRepresentation_ChartTypeEnum_" + value), text);
				Assert.Equal(value, converter.ConvertFromString(text));
			}
			// A text that matches no value is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => converter.ConvertFromString("Pie"));
		}

		[Fact]
		public void ReadResultsStopsOnFileEndingBeforeData()
		{
			ParametricAnalysisResults control = new ParametricAnalysisResults();
			string file = Path.GetTempFileName();
			// The number line and two header lines, but no types, flags or data.
			File.WriteAllText(file, "2\nID;A;Y1;Y2\nID;A;Y1;Y2\n");
			control.ReadResults(file);
			Assert.Null(typeof(ParametricAnalysisResults).GetField("mResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control));
			// Updating the grid while no results are loaded must not throw.
			control.UpdateCombinationsGrid();
			File.WriteAllText(file, "");
			File.Delete(file);
		}
	}
}

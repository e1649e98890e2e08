/*
 * Loads a semicolon-separated results file of parameter combinations into a DataTable and shows it
 * in a banded, filterable and sortable grid, a per-output display-settings grid and a chart with
 * one series per output. Each visible grid row becomes one X position on the chart, so sorting,
 * filtering, selecting or hiding columns in the combinations grid re-runs the sensitivity pass,
 * rebuilds the chart and rewrites the selection file. The sensitivity pass stores, for each output
 * and input, a relative spread of the output's group averages; it is shown in footer rows appended
 * below the data. Initialize must run after the control is built: it reads the file first, binds
 * the grids, and only then computes the sensitivities and the chart from the bound rows. The
 * LoadForm flag keeps event handlers quiet while these setup steps change the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1SplitContainer;

using CFG = C1.Win.C1FlexGrid;
using CC = C1.Win.C1Chart;


namespace Elnovex.PAR
{
	public partial class ParametricAnalysisResults : UserControl
	{
		#region Members

		/// <summary>
		/// Number of input columns, derived in ReadResults as total columns minus the ID column
		/// minus the outputs.
		/// </summary>
		private int mInputCount = 1;
		private int mOutputCount = 1;
		/// <summary>
		/// Index of the output whose sensitivity footer is shown when not all are shown, and whose
		/// header is drawn blue; -1 means none, and it only changes when an output column is
		/// sorted.
		/// </summary>
		private int mHighlightedOutput = -1;
		private string mApp = "";
		private string mTitle = "";
		private string mSelectionFile = null;
		private string mExportFile = "";
		/// <summary>
		/// True while Initialize or the Load handler is running; GridChanged and the combo handlers
		/// return early while it is set.
		/// </summary>
		private bool LoadForm = false;
		private DataTable mResults;
		/// <summary>
		/// Last known visibility of each input column, compared in combinationsGrid_GridChanged to
		/// detect a real change.
		/// </summary>
		private bool[] mInputColumnVisible;
		private SortableBindingList<DataSeriesRepresentation> mDataSeriesRepresentations = null;
		private Color[] mColors;
		/// <summary>
		/// Indexed [output, input, slot]: slot 0 holds the rounded sensitivity or null when it
		/// cannot be computed, slot 1 holds 1 for the largest and -1 for the smallest value among
		/// visible inputs of that output.
		/// </summary>
		private Double?[,,] mDelta1;
		/// <summary>
		/// True shows one footer row per visible output; false shows only the footer of the
		/// highlighted output.
		/// </summary>
		private bool mShowAllDelta = true;

		#endregion

		public ParametricAnalysisResults()
		{
			InitializeComponent();

			// Click-through and the border-less renderer override the values InitializeComponent
			// set on both tool strips.
			toolStrip1.ClickThrough = true;
			toolStrip2.ClickThrough = true;
			toolStrip1.Renderer = new ToolStripRenderer_NoBorder();
			toolStrip2.Renderer = new ToolStripRenderer_NoBorder();

			chart.ChartArea.PlotArea.BackColor = SystemColors.Window;

			chart.ChartArea.Style.BackColor = SystemColors.Window;
			chart.ChartArea.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Solid;
			chart.ChartArea.Style.Border.Color = SystemColors.ControlDark;
			chart.ChartArea.Style.Border.Rounding.All = 0;
			chart.ChartArea.Style.Border.Thickness = 1;

			chart.Interaction.Enabled = true;

			// Starts with no series, so nothing is drawn before UpdateChart fills the groups.
			chart.ChartGroups[0].ChartData.SeriesList.Clear();

			chart.MouseWheel += Chart_MouseWheel;
		}

		private void ParametricAnalysisResults_Load(object sender, EventArgs e)
		{
			LoadForm = true;

			// Sizes here run after the designer layout; the combinations panel starts 180 px high
			// and cannot shrink below 59 px.
			panelCombinations.SizeRatio = 100;
			panelChart.SizeRatio = 100;

			panelCombinations.MinHeight = 59;
			panelCombinations.Height = 180;

			RidimensionaChart();
			UpdateChart();

			// The chart gets focus before the first tab is selected, with LoadForm still set so
			// handlers stay quiet.
			chart.Focus();

			topDockingTab.SelectedIndex = 0;

			LoadForm = false;
		}

		/// <summary>
		/// Callers supply an application name for message boxes, a title for the Excel sheet, the
		/// results file to read, and optional paths for the selection and export files.
		/// </summary>
		public void Initialize(string app, string title, string resultsFile, string selectionFile, string exportFile)
		{
			LoadForm = true;

			mApp = app;
			mTitle = title;

			ReadResults(resultsFile);

			mSelectionFile = selectionFile;
			mExportFile = exportFile;

			// Order matters: the sensitivity pass reads values from the bound grid, and the chart
			// reads both the grid and the representation list built by ReadResults.
			UpdateCombinationsGrid();
			UpdateSensitivityParameters();
			UpdateRepresentationGrid();
			UpdateChart();
			UpdatePanelRepresentationSize();

			// Both combos are set while LoadForm is true, so their SelectedIndexChanged handlers
			// do not trigger a second refresh; index 1 of comboSensitivity means all outputs.
			comboChartType.SelectedIndex = 0;
			comboSensitivity.SelectedIndex = mShowAllDelta ? 1 : 0;

			LoadForm = false;
		}

		/// <summary>
		/// Fits the representation panel to its visible rows, counted including the header row and
		/// clamped to 3–9; for example 5 visible rows of 19 px give 5 × 19 + 2 = 97, so the panel
		/// becomes 108 px high.
		/// </summary>
		private void UpdatePanelRepresentationSize()
		{
			panelRepresentation.MinHeight = 68;

			int n = 0;
			foreach (Row r in representationGrid.Rows)
			{
				if (r.IsVisible) n++;
			}
			n = Math.Max(n, 3);
			n = Math.Min(n, 9);

			int h = n * representationGrid.Rows[0].HeightDisplay + 2;
			// Clears the minimum height that LimitRepresentationPanelSize may have put on the
			// chart panel, so the new height can take effect.
			panelChart.MinHeight = 0;
			panelRepresentation.Height = h + 11;
		}

		/// <summary>
		/// Expects five header lines (output count, column names, captions, data types, visibility
		/// flags) followed by one line per combination; the first column is the ID, then the
		/// inputs, then the outputs.
		/// </summary>
		public void ReadResults(string path)
		{
			mResults = null;

			using StreamReader reader = new StreamReader(path);
			string dataRow;
			string[] tokens;

			// NumOf

			dataRow = reader.ReadLine();
			// A missing header line ends the read with mResults still null, which makes
			// UpdateCombinationsGrid return without binding.
			if (dataRow == null) return;
			tokens = dataRow.Split(';');
			mOutputCount = int.Parse(tokens[0]);

			// Captions

			dataRow = reader.ReadLine();
			if (dataRow == null) return;
			tokens = dataRow.Split(';');
			// Example: 2 outputs and 6 names (ID, three inputs, two outputs) give 6 − 1 − 2 = 3
			// inputs.
			mInputCount = tokens.Length - 1 - mOutputCount;

			mInputColumnVisible = new bool[mInputCount];
			for (int k = 0; k < mInputCount; k++)
			{
				mInputColumnVisible[k] = true;
			}

			mDelta1 = new Double?[mOutputCount, mInputCount, 2];

			DataTable resultsTable = new DataTable("Results");
			for (int k = 0; k < tokens.Length; k++)
			{
				resultsTable.Columns.Add(tokens[k]);
			}

			// Headers

			dataRow = reader.ReadLine();
			if (dataRow == null) return;
			tokens = dataRow.Split(';');
			for (int n = 0; n < tokens.Length; n++)
			{
				resultsTable.Columns[n].Caption = tokens[n];
			}

			// DataTypes

			dataRow = reader.ReadLine();
			if (dataRow == null) return;
			tokens = dataRow.Split(';');
			for (int n = 0; n < tokens.Length; n++)
			{
				// Any type name other than int, double or bool falls back to a string column;
				// every column accepts DBNull.
				if (tokens[n] == "int")
					resultsTable.Columns[n].DataType = typeof(Int32);
				else if (tokens[n] == "double")
					resultsTable.Columns[n].DataType = typeof(Double);
				else if (tokens[n] == "bool")
					resultsTable.Columns[n].DataType = typeof(bool);
				else if (tokens[n] == "string")
					resultsTable.Columns[n].DataType = typeof(String);
				else
					resultsTable.Columns[n].DataType = typeof(String);
				resultsTable.Columns[n].AllowDBNull = true;
			}

			// Visibility

			dataRow = reader.ReadLine();
			if (dataRow == null) return;
			tokens = dataRow.Split(';');
			for (int n = 0; n < tokens.Length; n++)
			{
				// Only the exact text "true" makes a column visible; every other token stores
				// false in the Visible extended property.
				if (tokens[n] == "true")
					resultsTable.Columns[n].ExtendedProperties.Add("Visible", true);
				else
					resultsTable.Columns[n].ExtendedProperties.Add("Visible", false);
			}

			// DataRows

			while ((dataRow = reader.ReadLine()) != null)
			{
				tokens = dataRow.Split(';');
				object[] items = new object[tokens.Length];
				for (int n = 0; n < tokens.Length; n++)
				{
					// An empty token becomes DBNull; other tokens are left as text for DataTable
					// to convert to the column type, so a value that does not parse makes Rows.Add
					// throw.
					if (tokens[n] == "")
						items[n] = DBNull.Value;
					else
						items[n] = tokens[n];
				}
				resultsTable.Rows.Add(items);
			}

			mResults = resultsTable;

			// DataSeriesRepresentations

			mDataSeriesRepresentations = new SortableBindingList<DataSeriesRepresentation>();
			// One representation entry per output, in column order, so entry n pairs with table
			// column 1 + mInputCount + n and grid column 2 + mInputCount + n.
			for (int n = 0; n < mOutputCount; n++)
			{
				string columnName = mResults.Columns[1 + mInputCount + n].ColumnName;
				string caption = mResults.Columns[1 + mInputCount + n].Caption;
				bool visible = (bool)mResults.Columns[1 + mInputCount + n].ExtendedProperties["Visible"];
				DataSeriesRepresentation dataSeriesRepresentation = new DataSeriesRepresentation(columnName, caption, visible);
				mDataSeriesRepresentations.Add(dataSeriesRepresentation);
			}

			// Colors

			mColors = new Color[mOutputCount];
			// Each output gets a colour with random red, green and blue components in 0–255.
			Random rnd = new Random();
			for (int k = 0; k < mOutputCount; k++)
			{
				int r = rnd.Next(256);
				int g = rnd.Next(256);
				int b = rnd.Next(256);
				mColors[k] = Color.FromArgb(r, g, b);
			}
		}

		public int GetSelectedCombination()
		{
			// Column 1 of the combinations grid holds the ID, because grid column k shows table
			// column k − 1 behind the fixed column 0.
			return (int)combinationsGrid[combinationsGrid.RowSel, 1];
		}

		public void GetSelectedCombination(out int ID, out object[] values)
		{
			ID = (int)combinationsGrid[combinationsGrid.RowSel, 1];
			values = new object[mInputCount];
			for (int k = 0; k < mInputCount; k++)
			{
				// Takes the input values from table row ID − 1, so it expects IDs numbered from 1
				// in file order; sorting and filtering change only the grid view, not the table.
				values[k] = mResults.Rows[ID - 1][k + 1];
			}
		}

		#region Grids

		public void UpdateCombinationsGrid()
		{
			if (mResults == null) return;

			// DataSource
			combinationsGrid.DataSource = mResults;
			// The tab caption shows the total row count of the table, not the number left after
			// filtering.
			dtpParametricSettings.Text = String.Format("{0} ({1})", Localization.Local.Combinations, mResults.Rows.Count);

			// General properties
			combinationsGrid.DrawMode = DrawModeEnum.OwnerDraw;
			combinationsGrid.FocusRect = FocusRectEnum.Light;

			combinationsGrid.SelectionMode = SelectionModeEnum.Row;

			combinationsGrid.AllowEditing = false;
			combinationsGrid.AllowAddNew = false;
			combinationsGrid.AllowDelete = false;
			combinationsGrid.AllowResizing = AllowResizingEnum.Columns;

			combinationsGrid.ShowCursor = true;

			// Column 0 is the fixed row-header column; freezing one column keeps the ID column in
			// place while scrolling.
			combinationsGrid.Cols.Fixed = 1;
			combinationsGrid.Cols.Frozen = 1;

			// Footers
			combinationsGrid.Footers.Fixed = true;
			CellStyle fs = combinationsGrid.Styles.Footer;
			fs.Border.Direction = BorderDirEnum.Horizontal;
			fs.TextAlign = TextAlignEnum.CenterCenter;
			fs.Font = combinationsGrid.Styles.Normal.Font;

			combinationsGrid.Styles.Fixed.Font = new Font(combinationsGrid.Styles.Fixed.Font.FontFamily, 6.25f, FontStyle.Bold);
			combinationsGrid.Styles.Frozen.Font = new Font(combinationsGrid.Styles.Fixed.Font.FontFamily, 8.0f, FontStyle.Regular);
			combinationsGrid.Styles["FixedInput"].Font = new Font(combinationsGrid.Styles.Normal.Font.FontFamily, 6.25f, FontStyle.Bold);
			combinationsGrid.Styles["FixedOutput"].Font = new Font(combinationsGrid.Styles.Normal.Font.FontFamily, 6.25f, FontStyle.Bold);

			// Bands
			combinationsGridBandedView.Bands.Add(combinationsGrid.Cols[1].Name);
			IBand inputBands = combinationsGridBandedView.Bands.Add(Localization.Local.VariableParameters);
			IBand outputBands = combinationsGridBandedView.Bands.Add(Localization.Local.MonitoredResults);

			// Columns
			CFG.Column col;

			col = combinationsGrid.Cols[0];
			col.Width = 22;

			combinationsGrid.ColumnPickerInfo.ShowToolButton = true;
			for (int k = 1; k < combinationsGrid.Cols.Count; k++)
			{
				col = combinationsGrid.Cols[k];

				// The ID column keeps a fixed 50 px width, while the other columns share the free
				// space equally.
				if (k == 1)
					col.Width = 50;
				else
					col.StarWidth = "*";

				col.MinWidth = 50;

				if (k != 1)
				{
					// Grid columns 2 to mInputCount + 1 are inputs and go under the input band;
					// the rest are outputs.
					if (k <= mInputCount + 1)
					{
						inputBands.Children.Add(col.Name);
						col.StyleFixed = combinationsGrid.Styles["FixedInput"];
					}
					else
					{
						outputBands.Children.Add(col.Name);
						col.StyleFixed = combinationsGrid.Styles["FixedOutput"];
					}
				}

				col.TextAlign = TextAlignEnum.CenterCenter;
				col.TextAlignFixed = TextAlignEnum.CenterCenter;

				col.AllowSorting = true;

				// The full caption is stored on the column so combinationsGrid_MouseEnterCell can
				// show it as a tooltip over the header.
				col.UserData = mResults.Columns[k - 1].Caption;
			}

			// Column visibility from the file is applied through the band children, not on the
			// columns directly.
			for (int k = 2; k < combinationsGrid.Cols.Count; k++)
			{
				col = combinationsGrid.Cols[k];
				bool visible = (bool)mResults.Columns[k - 1].ExtendedProperties["Visible"];
				if (k <= mInputCount + 1)
				{
					inputBands.Children[col.Name].Visible = visible;
				}
				else
				{
					outputBands.Children[col.Name].Visible = visible;
				}
			}

			// Sort feature
			combinationsGrid.AllowSorting = AllowSortingEnum.SingleColumn;
			combinationsGrid.ShowSortPosition = ShowSortPositionEnum.Show;

			// AutoSize rows
			CombinationsGrid_AutoSizeRow(1);
		}

		/// <summary>
		/// Sensitivity of each output to each input: visible rows are grouped by the input's value
		/// and the output is averaged per group; the spread is 2 × (max − min) / (max + min) of
		/// those averages.
		/// </summary>
		private void UpdateSensitivityParameters()
		{
			const int SENSITIVITY_DIGITS = 3;

			mDelta1 = new Double?[mOutputCount, mInputCount, 2];

			for (int yi = 0; yi < mOutputCount; yi++)
			{
				for (int xi = 0; xi < mInputCount; xi++)
				{
					// Footer rows left by the previous call are excluded from the data row count;
					// the footer list is rebuilt only at the end of this method.
					int i0 = combinationsGrid.Rows.Fixed;
					int i1 = combinationsGrid.Footers.Descriptions.Count;
					int rowCount = combinationsGrid.Rows.Count - i0 - i1;

					Dictionary<string, double[]> sum = new Dictionary<string, double[]>();
					double data0 = double.PositiveInfinity;
					for (int k = 0; k < rowCount; k++)
					{
						if (combinationsGrid.Rows[k + i0].IsVisible)
						{
							// Grouping uses the input cell's text, so equal numbers with different
							// text would form separate groups, and a DBNull input gives an empty
							// key that groups all missing values.
							string key = combinationsGrid.GetData(k + i0, 2 + xi).ToString();
							object o = combinationsGrid.GetData(k + i0, 2 + mInputCount + yi);
							// Missing outputs are skipped; present values are cast to double, so
							// output columns must be typed double.
							if (!(o is DBNull))
							{
								double data = (double)o;
								KeyValuePair<string, double[]> val = sum.FirstOrDefault(x => x.Key == key);
								if (val.Key == key)
								{
									val.Value[0] += data;
									val.Value[1] += 1;
								}
								else
								{
									sum.Add(key, new double[] { data, 1 });
								}
								// data0 tracks the smallest single output over all visible rows,
								// used below to shift the averages.
								data0 = Math.Min(data0, data);
							}
						}
					}

					// With fewer than two groups (input constant after filtering, or no data)
					// there is nothing to compare and the result is null.
					if (sum.Count > 1)
					{
						double d0 = double.NegativeInfinity;
						double d1 = double.PositiveInfinity;
						foreach (KeyValuePair<string, double[]> v in sum)
						{
							v.Value[0] = v.Value[0] / v.Value[1];
							// A negative minimum shifts all averages up by its size. Example:
							// averages 0 and 10 with a minimum of −5 become 5 and 15, giving 2 ×
							// 10 / 20 = 1.000.
							if (data0 < 0) v.Value[0] -= data0;
							d0 = Math.Max(d0, v.Value[0]);
							d1 = Math.Min(d1, v.Value[0]);
						}

						// Spreads that round to zero at nine decimals are reported as exactly 0
						// instead of a tiny ratio.
						if (Math.Round(d0 - d1, 3 * SENSITIVITY_DIGITS) == 0)
						{
							mDelta1[yi, xi, 0] = 0;
						}
						else
						{
							// A sum that rounds to zero would make the ratio divide by zero, so
							// the result is null there.
							if (Math.Round(d0 + d1, 3 * SENSITIVITY_DIGITS) == 0)
							{
								mDelta1[yi, xi, 0] = null;
							}
							else
							{
								double delta1 = 2 * (d0 - d1) / (d0 + d1);
								mDelta1[yi, xi, 0] = Math.Round(delta1, SENSITIVITY_DIGITS);
							}
						}
					}
					else
					{
						mDelta1[yi, xi, 0] = null;
					}
				}
			}

			// Marks, per output, which visible inputs have the highest and lowest sensitivity;
			// when all are equal the later check wins and every one is marked 1.
			for (int yi = 0; yi < mOutputCount; yi++)
			{
				double dMax = double.NegativeInfinity;
				double dMin = double.PositiveInfinity;
				for (int xi = 0; xi < mInputCount; xi++)
				{
					// Hidden input columns take no part in the min/max, so hiding one can move the
					// red and green markers to other inputs.
					if (combinationsGrid.Cols[xi + 2].Visible && mDelta1[yi, xi, 0].HasValue)
					{
						dMax = Math.Max(dMax, mDelta1[yi, xi, 0].Value);
						dMin = Math.Min(dMin, mDelta1[yi, xi, 0].Value);
					}
				}

				for (int xi = 0; xi < mInputCount; xi++)
				{
					if (combinationsGrid.Cols[xi + 2].Visible && mDelta1[yi, xi, 0].HasValue)
					{
						if (Math.Round(mDelta1[yi, xi, 0].Value, SENSITIVITY_DIGITS) == Math.Round(dMin, SENSITIVITY_DIGITS))
						{
							mDelta1[yi, xi, 1] = -1;
						}
						if (Math.Round(mDelta1[yi, xi, 0].Value, SENSITIVITY_DIGITS) == Math.Round(dMax, SENSITIVITY_DIGITS))
						{
							mDelta1[yi, xi, 1] = 1;
						}
					}
				}
			}

			// The footer rows are rebuilt from scratch; combinationsGrid_OwnerDrawCell maps each
			// footer row back to its output in the same order used here.
			combinationsGrid.Footers.Descriptions.Clear();
			if (mShowAllDelta)
			{
				for (int yi = 0; yi < mOutputCount; yi++)
				{
					if (combinationsGrid.Cols[yi + mInputCount + 2].Visible)
					{
						FooterDescription fd = new FooterDescription();
						fd.Caption = "Δ'";
						combinationsGrid.Footers.Descriptions.Add(fd);
					}
				}
			}
			else
			{
				if (mHighlightedOutput >= 0)
				{
					FooterDescription fd = new FooterDescription();
					fd.Caption = "Δ'";
					combinationsGrid.Footers.Descriptions.Add(fd);
				}
			}

			combinationsGrid.ScrollBars = ScrollBars.None;
			combinationsGrid.ScrollBars = ScrollBars.Both;
		}

		/// <summary>
		/// Binds the per-output display settings; the Description, Color and ChartType columns come
		/// from DataSeriesRepresentation properties bound as the grid's columns.
		/// </summary>
		public void UpdateRepresentationGrid()
		{
			if (mDataSeriesRepresentations == null) return;

			// DataSource
			representationGrid.DataSource = mDataSeriesRepresentations;

			// General properties
			representationGrid.DrawMode = DrawModeEnum.OwnerDraw;
			representationGrid.FocusRect = FocusRectEnum.Light;

			representationGrid.SelectionMode = SelectionModeEnum.Row;

			representationGrid.AllowAddNew = false;
			representationGrid.AllowResizing = AllowResizingEnum.None;
			representationGrid.AllowDelete = false;
			representationGrid.ShowCursor = false;

			representationGrid.Cols.Fixed = 0;
			representationGrid.Cols.Frozen = 0;

			representationGrid.AllowSorting = AllowSortingEnum.None;

			representationGrid.Styles.Fixed.Font = new Font(combinationsGrid.Styles.Fixed.Font.FontFamily, 7.0f, FontStyle.Bold);

			// Columns
			for (int k = 0; k < representationGrid.Cols.Count; k++)
			{
				CFG.Column column = representationGrid.Cols[k];
				column.StarWidth = "*";
				column.MinWidth = 50;
				column.TextAlign = TextAlignEnum.CenterCenter;
				column.TextAlignFixed = TextAlignEnum.CenterCenter;
			}

			CFG.Column descricolumn = representationGrid.Cols["Description"];
			descricolumn.StarWidth = "2*";
			descricolumn.TextAlign = TextAlignEnum.LeftCenter;
			descricolumn.TextAlignFixed = TextAlignEnum.LeftCenter;

			// The colour column edits through a colour picker whose ValueChanged redraws the chart
			// at once, before the edit is committed.
			C1ColorPicker cp = new C1ColorPicker();
			cp.ShowCustomButton = false;
			cp.ShowModalButton = false;
			cp.ValueChanged += ColorPicker_ValueChanged;

			CFG.Column colorCol = representationGrid.Cols["Color"];
			colorCol.Editor = cp;
			colorCol.TextAlign = TextAlignEnum.LeftCenter;
			colorCol.TextAlignFixed = TextAlignEnum.LeftCenter;

			CFG.Column chartTypeCol = representationGrid.Cols["ChartType"];
			// The ChartType column shares the named ReadOnlyNormal style, so its fore colour
			// change applies to every cell using that style; comboChartType_SelectedIndexChanged
			// later turns it grey or black.
			chartTypeCol.Style = representationGrid.Styles["ReadOnlyNormal"];
			chartTypeCol.Style.ForeColor = Color.Black;
			Dictionary<DataSeriesRepresentation.ChartTypeEnum, string> chartTypeMap = new Dictionary<DataSeriesRepresentation.ChartTypeEnum, string>()
			{
				{ DataSeriesRepresentation.ChartTypeEnum.Bar, Localization.Local.DataSeriesRepresentation_ChartTypeEnum_Bar },
				{ DataSeriesRepresentation.ChartTypeEnum.Line, Localization.Local.DataSeriesRepresentation_ChartTypeEnum_Line },
				{ DataSeriesRepresentation.ChartTypeEnum.Spline, Localization.Local.DataSeriesRepresentation_ChartTypeEnum_Spline }
			};
			// The data map shows localised names for the Bar, Line and Spline values stored in the
			// list.
			chartTypeCol.DataMap = chartTypeMap;
			chartTypeCol.TextAlign = TextAlignEnum.CenterCenter;
			chartTypeCol.TextAlignFixed = TextAlignEnum.CenterCenter;

			// Rows

			for (int k = 1; k < representationGrid.Rows.Count; k++)
			{
				// Row 0 is the header, so grid row k shows list entry k − 1; outputs whose column
				// is hidden in the combinations grid have Enabled false and are hidden here.
				C1.Win.C1FlexGrid.Row row = representationGrid.Rows[k];
				DataSeriesRepresentation dsr = mDataSeriesRepresentations[k - 1];
				row.Visible = dsr.Enabled;
			}
		}

		private void ColorPicker_ValueChanged(object sender, EventArgs e)
		{
			// RowSel is the row being edited; subtracting the header row gives the list index.
			int rindex = representationGrid.RowSel - 1;
			C1ColorPicker colorPicker = sender as C1ColorPicker;
			DataSeriesRepresentation dsr = mDataSeriesRepresentations[rindex];
			if (dsr != null)
			{
				dsr.Color = colorPicker.Color;
			}
			UpdateChart();
		}

		#endregion

		#region Charts

		/// <summary>
		/// Rebuilds the chart from the visible rows of the combinations grid in their displayed
		/// order: group 0 holds one series per output so series indexes follow output order, and
		/// group 1 holds line or spline overlays in bar mode.
		/// </summary>
		public void UpdateChart()
		{
			chart.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Custom;
			chart.ChartGroups[0].ChartData.SeriesList.Clear();
			chart.ChartGroups[1].ChartData.SeriesList.Clear();
			// A NaN hole value makes the NaN stored for missing outputs appear as gaps.
			chart.ChartGroups[0].ChartData.Hole = double.NaN;
			chart.ChartGroups[1].ChartData.Hole = double.NaN;

			chart.ChartArea.AxisY.Alignment = StringAlignment.Center;

			// Index 0 is a flat bar chart, 1 a 3D multi-row bar chart, 2 an outline radar;
			// comboChartType has three items, so the last branch is reached when nothing is
			// selected (−1).
			if (comboChartType.SelectedIndex == 0)
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
				chart.ChartGroups[0].Use3D = false;
				chart.ChartGroups[0].Bar.MultiRow = false;
				chart.ChartArea.AxisY.TickMajor = C1.Win.C1Chart.TickMarksEnum.Cross;
				chart.ChartArea.AxisY.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.Values;
				chart.ChartArea.AxisY.ForeColor = Color.Black;
			}
			else if (comboChartType.SelectedIndex == 1)
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
				chart.ChartGroups[0].Use3D = true;
				chart.ChartGroups[0].Bar.MultiRow = true;
				chart.ChartArea.AxisY.TickMajor = C1.Win.C1Chart.TickMarksEnum.Cross;
				chart.ChartArea.AxisY.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.Values;
				chart.ChartArea.AxisY.ForeColor = Color.Black;
			}
			else if (comboChartType.SelectedIndex == 2)
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Radar;
				chart.ChartGroups[0].Radar.Filled = false;
				chart.ChartArea.AxisY.TickMajor = C1.Win.C1Chart.TickMarksEnum.None;
				chart.ChartArea.AxisY.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.Values;
				chart.ChartArea.AxisY.ForeColor = Color.Gray;
			}
			else if (comboChartType.SelectedIndex == 3)
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Area;
				chart.ChartGroups[0].Use3D = false;
				chart.ChartGroups[0].Bar.MultiRow = false;
				chart.ChartArea.AxisY.TickMajor = C1.Win.C1Chart.TickMarksEnum.Cross;
				chart.ChartArea.AxisY.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.Values;
				chart.ChartArea.AxisY.ForeColor = Color.Black;
			}
			else
			{
				chart.ChartGroups[0].ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Radar;
				chart.ChartGroups[0].Radar.Filled = true;
				chart.ChartArea.AxisY.TickMajor = C1.Win.C1Chart.TickMarksEnum.None;
				chart.ChartArea.AxisY.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.Values;
				chart.ChartArea.AxisY.ForeColor = Color.Gray;
			}

			chart.ChartLabels.LabelsCollection.Clear();
			chart.ChartLabels.DefaultLabelStyle.BackColor = Color.Transparent;
			chart.ChartLabels.DefaultLabelStyle.ForeColor = Color.Black;
			chart.ChartLabels.DefaultLabelStyle.Opaque = false;
			chart.ChartLabels.DefaultLabelStyle.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Empty;

			chart.ColorGeneration = C1.Win.C1Chart.ColorGeneration.Origin;

			chart.ChartArea.AxisX.ValueLabels.Clear();

			// Two header rows are assumed; dataRow is the selected row converted to the same
			// 0-based index as k below.
			int fixedRows = 2;
			int rowCount = combinationsGrid.Rows.Count - fixedRows - combinationsGrid.Footers.Descriptions.Count;
			int dataRow = combinationsGrid.RowSel - fixedRows;
			int[] ids = new int[rowCount];
			int[] xvalues = new int[rowCount];
			int n = -1;
			for (int k = 0; k < rowCount; k++)
			{
				if (combinationsGrid.Rows[k + fixedRows].IsVisible)
				{
					n++;
					ids[n] = (int)combinationsGrid.GetData(k + fixedRows, 1);
					// X positions are 1, 2, 3… in display order, and each value label shows the
					// combination ID; for example visible IDs 7, 3, 12 are drawn at x = 1, 2, 3
					// labelled "7", "3", "12".
					xvalues[n] = n + 1;

					C1.Win.C1Chart.ValueLabel valueLabel = new C1.Win.C1Chart.ValueLabel();
					valueLabel.Text = ids[n].ToString();
					valueLabel.NumericValue = xvalues[n];
					if (k == dataRow)
						valueLabel.Appearance = C1.Win.C1Chart.ValueLabelAppearanceEnum.TriangleMarker;
					else
						valueLabel.Appearance = C1.Win.C1Chart.ValueLabelAppearanceEnum.Standard;

					valueLabel.MarkerSize = 6;

					chart.ChartArea.AxisX.ValueLabels.Add(valueLabel);
				}
			}
			// Trims the arrays to the n + 1 visible rows found.
			Array.Resize(ref xvalues, n + 1);
			Array.Resize(ref ids, n + 1);

			bool isYNegative = false;

			for (int k = 0; k < mOutputCount; k++)
			{
				bool isYNegativeSeries = false;
				double[] values = new double[xvalues.Length];
				Double?[] values_fix = new Double?[xvalues.Length];
				double yMax = 0;
				n = -1;
				for (int j = 0; j < rowCount; j++)
				{
					if (combinationsGrid.Rows[j + fixedRows].IsVisible)
					{
						n++;
						object o = combinationsGrid.GetData(j + fixedRows, 2 + mInputCount + k);
						if (!(o is DBNull))
						{
							values_fix[n] = (double)o;
							// Absolute mode plots magnitudes, so a series counts as having
							// negatives only when absolute mode is off.
							if (btAbsolute.Checked)
							{
								values[n] = Math.Abs(values_fix[n].Value);
							}
							else
							{
								values[n] = values_fix[n].Value;
								if (values[n] < 0) isYNegativeSeries = true;
							}

							// yMax is the largest magnitude, used to normalise; values −2 and 4
							// give yMax 4 and become −0.5 and 1.0.
							yMax = Math.Max(yMax, Math.Abs(values[n]));
						}
						else
						{
							values_fix[n] = null;
							values[n] = double.NaN;
						}
					}
				}

				if (btNormalized.Checked)
				{
					for (int i = 0; i < values.Length; i++)
					{
						values[i] /= yMax;
					}
				}

				DataSeriesRepresentation dsr = mDataSeriesRepresentations[k];

				int groupIndex = 0;
				int ySeriesindex = 0;

				CC.ChartDataSeries series = new CC.ChartDataSeries(chart.ChartGroups[0].ChartData);
				series.Label = combinationsGrid.Cols[2 + mInputCount + k].Name;
				chart.ChartGroups[0].ChartData.SeriesList.Add(series);
				ySeriesindex = chart.ChartGroups[0].ChartData.SeriesList.Count - 1;
				// An empty stored colour takes the chart's generated colour and keeps it, so later
				// rebuilds reuse the same colour.
				if (dsr.Color.IsEmpty)
				{
					dsr.Color = series.FillStyle.Color1;
				}
				else
				{
					series.FillStyle.Color1 = dsr.Color;
				}

				if (chart.ChartGroups[0].ChartType == CC.Chart2DTypeEnum.Area || chart.ChartGroups[0].ChartType == CC.Chart2DTypeEnum.Radar)
				{
					series.FillStyle.Alpha = 150;
				}

				// Excluded series stay in the list, which keeps group 0 series indexes aligned
				// with the output index.
				if (!dsr.Visible)
				{
					series.Display = C1.Win.C1Chart.SeriesDisplayEnum.Exclude;
				}
				else
				{
					if (isYNegativeSeries)
					{
						isYNegative = true;
					}
					series.X.CopyDataIn(xvalues);
					series.Y.CopyDataIn(values);

					// In flat bar mode, outputs set to Line or Spline keep a hidden placeholder in
					// group 0 and are drawn as a new series in group 1; labels then attach to
					// group 1 with that series' index.
					if (comboChartType.SelectedIndex == 0 && dsr.ChartType != DataSeriesRepresentation.ChartTypeEnum.Bar)
					{
						series.Display = C1.Win.C1Chart.SeriesDisplayEnum.Hide;
						series.LegendEntry = false;
						groupIndex = 1;
						series = new CC.ChartDataSeries(chart.ChartGroups[1].ChartData);
						series.X.CopyDataIn(xvalues);
						series.Y.CopyDataIn(values);
						chart.ChartGroups[1].ChartData.SeriesList.Add(series);
						ySeriesindex = chart.ChartGroups[1].ChartData.SeriesList.Count - 1;
					}
					else
					{
						series.Display = C1.Win.C1Chart.SeriesDisplayEnum.Show;
					}

					series.LineStyle.Thickness = 3;
					series.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.Box;
					series.FitType = C1.Win.C1Chart.FitTypeEnum.Line;
					// Spline fitting applies only when group 0 is a bar chart; otherwise lines are
					// straight.
					if (dsr.ChartType == DataSeriesRepresentation.ChartTypeEnum.Spline && chart.ChartGroups[0].ChartType == CC.Chart2DTypeEnum.Bar)
					{
						series.FitType = C1.Win.C1Chart.FitTypeEnum.Spline;
					}
					// The label is the grid column name; chart_MouseClick looks the column up by
					// this label.
					series.Label = combinationsGrid.Cols[2 + mInputCount + k].Name;

					if (dsr.Color.IsEmpty)
					{
						dsr.Color = series.LineStyle.Color;
					}
					else
					{
						series.LineStyle.Color = dsr.Color;
						series.SymbolStyle.Color = dsr.Color;
					}
					series.SymbolStyle.OutlineColor = Color.Black;

					if (dsr.ShowLabels)
					{
						for (int i = 0; i < values_fix.Length; i++)
						{
							C1.Win.C1Chart.Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
							label.AttachMethod = C1.Win.C1Chart.AttachMethodEnum.DataIndex;
							label.AttachMethodData.GroupIndex = groupIndex;
							label.AttachMethodData.SeriesIndex = ySeriesindex;
							label.AttachMethodData.PointIndex = i;
							// Labels show the raw value before absolute or normalised scaling; a
							// missing value gives an empty label.
							label.Text = values_fix[i].ToString();
							label.Offset = 3;
							label.Compass = C1.Win.C1Chart.LabelCompassEnum.North;
							label.Visible = true;
						}
					}
				}
			}

			bool isAnySeriesShown = false;
			foreach (CC.ChartDataSeries ds in chart.ChartGroups[0].ChartData.SeriesList)
			{
				if (ds.Display == CC.SeriesDisplayEnum.Show)
				{
					isAnySeriesShown = true;
					break;
				}
			}
			// If group 0 shows nothing, its first series is hidden and removed from the legend as
			// well.
			if (!isAnySeriesShown && chart.ChartGroups[0].ChartData.SeriesList.Count > 0)
			{
				CC.ChartDataSeries ds = chart.ChartGroups[0].ChartData.SeriesList[0];
				ds.Display = CC.SeriesDisplayEnum.Hide;
				ds.LegendEntry = false;
			}

			// Normalised values lie in [−1, 1], so both Y axes are fixed to 0…1, or −1…1 when any
			// shown series has negatives, with ticks every 0.1.
			if (btNormalized.Checked)
			{
				chart.ChartArea.AxisY.UnitMajor = 0.1;
				chart.ChartArea.AxisY2.UnitMajor = 0.1;
				if (isYNegative)
				{
					chart.ChartArea.AxisY.SetMinMax(-1, 1);
					chart.ChartArea.AxisY2.SetMinMax(-1, 1);
				}
				else
				{
					chart.ChartArea.AxisY.SetMinMax(0, 1);
					chart.ChartArea.AxisY2.SetMinMax(0, 1);
				}
			}
			else
			{
				chart.ChartArea.AxisY.AutoMajor = true;
				chart.ChartArea.AxisY2.AutoMajor = true;
				chart.ChartArea.AxisY.AutoMin = true;
				chart.ChartArea.AxisY.AutoMax = true;
				chart.ChartArea.AxisY2.AutoMin = true;
				chart.ChartArea.AxisY2.AutoMax = true;

				// Reads the range the chart computed automatically, merging the secondary axis
				// when group 1 has series, then pins the minimum at 0 unless negatives are shown.
				double _min = chart.ChartArea.AxisY.Min;
				double _max = chart.ChartArea.AxisY.Max;

				if (chart.ChartGroups[1].ChartData.SeriesList.Count > 0)
				{
					_min = Math.Min(chart.ChartArea.AxisY.Min, chart.ChartArea.AxisY2.Min);
					_max = Math.Max(chart.ChartArea.AxisY.Max, chart.ChartArea.AxisY2.Max);
				}

				if (isYNegative)
				{
					chart.ChartArea.AxisY.SetMinMax(_min, _max);
					chart.ChartArea.AxisY2.SetMinMax(_min, _max);
				}
				else
				{
					chart.ChartArea.AxisY.SetMinMax(0, _max);
					chart.ChartArea.AxisY2.SetMinMax(0, _max);
				}
			}

			if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "it")
			{
				string txt = String.Format("Valore{0}{1}", btAbsolute.Checked ? " assoluto" : "", btNormalized.Checked ? " normalizzato" : "");
				chart.ChartArea.AxisY.Text = txt;
			}
			else
			{
				// Builds the English title; for example absolute and normalised both on give
				// "absolute normalized value", capitalised to "Absolute normalized value".
				string txt = String.Format("{0}{1}value", btAbsolute.Checked ? "absolute " : "", btNormalized.Checked ? "normalized " : "");
				txt = txt.Substring(0, 1).ToUpperInvariant() + txt.Substring(1);
				chart.ChartArea.AxisY.Text = txt;
			}
			chart.ChartArea.AxisX.OnTop = true;
			chart.ChartArea.AxisY.Origin = 0.0;
		}

		/// <summary>
		/// Makes the chart area follow the control's current width; it runs on load and on every
		/// resize of the chart panel.
		/// </summary>
		private void RidimensionaChart()
		{
			Size ns = new Size();
			ns.Width = chart.Width;
			ns.Height = -1;

			chart.ChartArea.Size = ns;
		}

		#endregion

		#region Selection

		/// <summary>
		/// Writes the selected ID on the first line, then the ID of every visible data row in the
		/// current display order, so another process can see both the choice and the filtered,
		/// sorted set.
		/// </summary>
		private void WriteSelection()
		{
			if (mSelectionFile == null || mSelectionFile == "") return;
			// With nothing selected the existing file is left as it is.
			if (combinationsGrid.RowSel < 1) return;

			StreamWriter sw = new StreamWriter(mSelectionFile);

			int selectedId = (int)combinationsGrid[combinationsGrid.RowSel, 1];

			{
				int footerCount = combinationsGrid.Footers.Descriptions.Count;
				sw.WriteLine(selectedId);
				// Starts after the two header rows and stops before the footer rows.
				for (int i = 2; i < combinationsGrid.Rows.Count - footerCount; i++)
				{
					CFG.Row row = combinationsGrid.Rows[i];
					if (row.Visible)
					{
						int id = (int)row[1];
						sw.WriteLine(id);
					}
				}
			}
			sw.Close();
		}

		#endregion

		private bool ExportToExcel(IWin32Window owner)
		{
			SaveFileDialog d = new SaveFileDialog();
			d.InitialDirectory = Path.GetDirectoryName(mExportFile);
			d.FileName = Path.GetFileNameWithoutExtension(mExportFile);
			string types = "";
			types += "XLS (*.xls)|*.xls|";
			types += "|";
			d.Filter = types;
			d.FilterIndex = 1;
			d.RestoreDirectory = true;

			// Both thread cultures are saved before the dialog and put back after it.
			CultureInfo culture1 = Thread.CurrentThread.CurrentCulture;
			CultureInfo culture2 = Thread.CurrentThread.CurrentUICulture;
			DialogResult dr = d.ShowDialog(owner);
			Thread.CurrentThread.CurrentUICulture = culture2;
			Thread.CurrentThread.CurrentCulture = culture1;
			// Cancelling the dialog returns false without exporting.
			if (dr != DialogResult.OK) return false;

			string file = d.FileName;
			d.Dispose();

			Color colorFixed = combinationsGrid.Styles.Fixed.BackColor;
			Color colorFixedInput = combinationsGrid.Styles["FixedInput"].BackColor;
			Color colorFixedOutput = combinationsGrid.Styles["FixedOutput"].BackColor;
			try
			{
				// For the export, row 0 and the fixed column 0 are hidden and the header colours
				// changed. They are put back after SaveExcel, also when it fails.
				combinationsGrid.Cols[0].Visible = false;
				combinationsGrid.Rows[0].Visible = false;

				combinationsGrid.Styles.Fixed.BackColor = Color.LightGray;
				combinationsGrid.Styles["FixedInput"].BackColor = Color.DarkGray;
				combinationsGrid.Styles["FixedOutput"].BackColor = Color.LightGray;

				// With VisibleOnly and AsDisplayed, filtered-out rows and hidden columns are left
				// out and cells are written as formatted on screen.
				combinationsGrid.SaveExcel(file, mTitle, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells
							| C1.Win.C1FlexGrid.FileFlags.ExcludeEmptyRows
							| C1.Win.C1FlexGrid.FileFlags.AsDisplayed
							| C1.Win.C1FlexGrid.FileFlags.VisibleOnly
							| C1.Win.C1FlexGrid.FileFlags.SaveMergedRanges
							| C1.Win.C1FlexGrid.FileFlags.IncludeMergedRanges);
			}
			catch
			{
				MessageBox.Show("Non è stato possibile esportare la tabella", mApp, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returns false after the message; the finally block still restores the grid
				// before the method exits.
				return false;
			}
			finally
			{
				combinationsGrid.Rows[0].Visible = true;
				combinationsGrid.Cols[0].Visible = true;

				combinationsGrid.Styles.Fixed.BackColor = colorFixed;
				combinationsGrid.Styles["FixedInput"].BackColor = colorFixedInput;
				combinationsGrid.Styles["FixedOutput"].BackColor = colorFixedOutput;
			}
			MessageBox.Show(
				String.Format("La tabella è stata esportata nel seguente file: \r\n{0}", file),
				mApp,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
			try
			{
				// Tries to open the saved file with its associated program; a failure here is
				// ignored, and true is returned because the export itself succeeded.
				System.Diagnostics.Process.Start(file);
			}
			catch { }

			return true;
		}

		#region Events

		private void panelChart_Resize(object sender, EventArgs e)
		{
			RidimensionaChart();
		}

		private void flexGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			UpdateChart();
		}

		private void flexGrid_Leave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// While the splitter between chart and representation panel is dragged, raises the chart's
		/// minimum height so the representation panel cannot grow past its visible rows; e.g.
		/// bottom 541, h 78, splitter 5, chart top 118 give 541 − 78 − 5 − 118 − 10 = 330.
		/// </summary>
		private void LimitRepresentationPanelSize(bool doLimit)
		{
			if (doLimit)
			{
				int n = 0;
				foreach (Row r in representationGrid.Rows)
				{
					if (r.IsVisible) n++;
				}

				int h = n * representationGrid.Rows[0].HeightDisplay + 2;

				panelChart.MinHeight = (panelRepresentation.Bottom - h) - c1SplitContainer1.SplitterWidth - panelChart.Top - 10;
			}
			else
			{
				panelChart.MinHeight = 0;
			}
		}

		private void c1SplitContainer1_MouseMove(object sender, MouseEventArgs e)
		{
			// The limit applies only while the mouse is in the gap between the chart panel and the
			// representation panel, that is on their splitter.
			LimitRepresentationPanelSize(e.Y >= panelChart.Bottom && !(e.Y > panelRepresentation.Top));
		}

		private void btExtend_Click(object sender, EventArgs e)
		{
			UpdateChart();
		}

		private void btCopy_Click(object sender, EventArgs e)
		{
			chart.SaveImage(ImageFormat.Bmp);
		}

		#endregion

		#region CombinationsGrid

		#region EventHandlers

		/// <summary>
		/// Auto-sizes only the given row across all columns; callers pass row 1, the column caption
		/// row.
		/// </summary>
		private void CombinationsGrid_AutoSizeRow(int row)
		{
			combinationsGrid.AutoSizeRows(row, 0, row, combinationsGrid.Cols.Count - 1, 13, 0);
		}

		private void combinationsGrid_Resize(object sender, EventArgs e)
		{
			CombinationsGrid_AutoSizeRow(1);
		}

		private void combinationsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
		}

		private void combinationsGrid_AfterSort(object sender, SortColEventArgs e)
		{
			// Sorting an output column makes it the highlighted output; sorting the ID or an input
			// column keeps the previous one.
			int i = e.Col - 2 - mInputCount;
			if (i >= 0)
			{
				mHighlightedOutput = i;
			}
			// Sensitivities are recomputed because the footer set depends on the highlighted
			// output; the chart and selection file follow the new row order.
			UpdateSensitivityParameters();
			UpdateChart();
			WriteSelection();
		}

		private void combinationsGrid_SelChange(object sender, EventArgs e)
		{
			UpdateChart();
			WriteSelection();
		}

		/// <summary>
		/// Filtering changes which rows are visible, so sensitivities and chart are recomputed over
		/// the remaining rows and the X axis zoom is reset to show all of them.
		/// </summary>
		private void combinationsGrid_AfterFilter(object sender, EventArgs e)
		{
			UpdateSensitivityParameters();
			UpdateChart();
			ChartZoomExt();
			WriteSelection();
		}

		#endregion

		#endregion

		#region RepresentationGrid

		private void representationGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			UpdateChart();
		}

		private void representationGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			// Draws a 16 × 12 colour swatch at the left of each Color cell, below the header, with
			// the text 25 px in.
			if (representationGrid.Cols[e.Col].Name == "Color" && e.Row > 0)
			{
				Font drawFont = e.Style.Font;
				Color color = (Color)representationGrid[e.Row, e.Col];
				Color colorFore = e.Style.ForeColor;

				Brush brush = new SolidBrush(color);
				e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
				e.Graphics.FillRectangle(brush, new Rectangle(e.Bounds.X + 3, e.Bounds.Y + 3, 16, 12));
				brush.Dispose();
				using (Brush brushFore = new SolidBrush(colorFore))
					e.Graphics.DrawString(e.Text, drawFont, brushFore, e.Bounds.X + 25, e.Bounds.Y + 2);
				e.Handled = true;
			}
		}
		#endregion

		#region ToolStrip1

		private void combinationsGrid_MouseEnterCell(object sender, RowColEventArgs e)
		{
			// Only cells in caption row 1, apart from the fixed column, show the full caption
			// stored in UserData, 23 px above that row.
			if (e.Row == 1 && e.Col > 0)
			{
				CFG.Column column = combinationsGrid.Cols[e.Col];

				string columnName = (string)column.UserData;

				int x = combinationsGrid.Left + column.Left;
				int y = combinationsGrid.Rows[1].Top - 23;

				c1SuperTooltip1.Show(columnName, combinationsGrid, x, y);
			}
		}

		private void combinationsGrid_MouseLeaveCell(object sender, RowColEventArgs e)
		{
			c1SuperTooltip1.Hide(combinationsGrid);
		}

		private void representationGrid_Leave(object sender, EventArgs e)
		{
			// On leaving, the selection collapses to column 0 of the current row.
			representationGrid.Select(representationGrid.RowSel, 0);
		}

		#endregion

		#region Chart

		private void chart_MouseClick(object sender, MouseEventArgs e)
		{
			int barSeriesIndex = 0;
			int lineSeriesIndex = 0;
			int barPointIndex = 0;
			int linePointIndex = 0;
			int barDistance = 0;
			int lineDistance = 0;

			// Both groups are hit-tested; a distance of −1 from both means no point is near, and
			// otherwise the nearer group wins.
			chart.ChartGroups.Group0.CoordToDataIndex(e.X, e.Y, C1.Win.C1Chart.CoordinateFocusEnum.YCoord, ref barSeriesIndex, ref barPointIndex, ref barDistance);
			chart.ChartGroups.Group1.CoordToDataIndex(e.X, e.Y, C1.Win.C1Chart.CoordinateFocusEnum.YCoord, ref lineSeriesIndex, ref linePointIndex, ref lineDistance);
			string name = "";
			int id = 0;
			if (barDistance == -1 && lineDistance == -1) return;
			if (barDistance >= 0 && (lineDistance == -1 || barDistance < lineDistance))
			{
				name = chart.ChartGroups.Group0.ChartData[barSeriesIndex].Label;
				// Adding 2 lets the loop below, which also counts visible header row 1, stop on
				// the matching data row: point index 2 gives id 4, which counts row 1 and then
				// reaches the third visible data row.
				id = barPointIndex + 2;
			}
			else
			{
				name = chart.ChartGroups.Group1.ChartData[lineSeriesIndex].Label;
				id = linePointIndex + 2;
			}

			for (int i = 1; i < combinationsGrid.Rows.Count; i++)
			{
				if (combinationsGrid.Rows[i].Visible)
				{
					id--;
					if (id == 0)
					{
						// Selects that row in the column of the clicked series, found by the label
						// UpdateChart set.
						combinationsGrid.Select(i, combinationsGrid.Cols[name].Index, true);
						combinationsGrid.Focus();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Cancels any zoom or pan whose X range leaves 0.5 … MaxX + 0.5; with 10 visible
		/// combinations the range stays within 0.5 … 10.5.
		/// </summary>
		private void chart_Transform(object sender, C1.Win.C1Chart.TransformEventArgs e)
		{
			double minData = 0.5;
			double maxData = 0.0;
			if (chart.ChartGroups[0].ChartData.SeriesList.Count > 0)
			{
				maxData = Math.Max(maxData, chart.ChartGroups[0].ChartData.MaxX);
			}
			if (chart.ChartGroups[1].ChartData.SeriesList.Count > 0)
			{
				maxData = Math.Max(maxData, chart.ChartGroups[1].ChartData.MaxX);
			}
			maxData = maxData + 0.5;
			if (e.MinX < minData) e.Cancel = true;
			if (e.MaxX > maxData) e.Cancel = true;
		}

		private void chart_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ChartZoomExt();
		}

		private void Chart_MouseWheel(object sender, MouseEventArgs e)
		{
			Rectangle r1 = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
			if (r1.Contains(e.X, e.Y))
			{
				double x = 0;
				double y = 0;
				// Converts the wheel position to data coordinates through group 0, so zooming
				// centres on the X value under the mouse.
				chart.ChartGroups[0].CoordToDataCoord(e.X, e.Y, ref x, ref y);

				ChartZoomInOut(chart, x, y, e.Delta > 0);
			}
		}

		#endregion

		#region Grid

		#region Other events
		private void combinationsGrid_GridChanged(object sender, GridChangedEventArgs e)
		{
			if (LoadForm || mDataSeriesRepresentations == null) return;

			// Only column visibility changes, for example from the column picker, are handled
			// here.
			if (e.GridChangedType == GridChangedTypeEnum.ColumnVisible)
			{
				// Row 0, the band row, is made visible again.
				combinationsGrid.Rows[0].Visible = true;
				bool doLoad = false;
				for (int n = 0; n < mInputCount; n++)
				{
					bool visible = combinationsGrid.Cols[n + 2].Visible;
					if (mInputColumnVisible[n] != visible)
					{
						mInputColumnVisible[n] = visible;
						doLoad = true;
					}
				}
				for (int n = 0; n < mDataSeriesRepresentations.Count; n++)
				{
					// Output columns map to representation entries by index; hiding one disables
					// that entry, which hides its row in the representation grid.
					bool visible = combinationsGrid.Cols[n + mInputCount + 2].Visible;
					DataSeriesRepresentation dataSeriesRep = mDataSeriesRepresentations[n];
					if (dataSeriesRep.Enabled != visible)
					{
						dataSeriesRep.Enabled = visible;
						doLoad = true;
					}
				}

				// The full refresh runs only when an input or output visibility really changed.
				if (doLoad)
				{
					UpdateSensitivityParameters();
					UpdateRepresentationGrid();
					UpdateChart();
					UpdatePanelRepresentationSize();
				}
			}
		}
		#endregion

		#endregion

		#region Chart zoom

		private void ChartZoomExt()
		{
			chart.ChartArea.AxisX.AutoMin = true;
			chart.ChartArea.AxisX.AutoMax = true;
		}

		/// <summary>
		/// Moves each X bound 10% of its distance toward x when zooming in, or away when zooming
		/// out, clamped to the data range; with 0.5 … 10.5 and x = 5.5, zooming in gives 1.0 … 10.0
		/// and zooming out stays at 0.5 … 10.5.
		/// </summary>
		private void ChartZoomInOut(C1.Win.C1Chart.C1Chart chart, double x, double y, bool zoomIn)
		{
			double minData = 0.5;
			double maxData = 0.0;
			if (chart.ChartGroups[0].ChartData.SeriesList.Count > 0)
			{
				maxData = Math.Max(maxData, chart.ChartGroups[0].ChartData.MaxX);
			}
			if (chart.ChartGroups[1].ChartData.SeriesList.Count > 0)
			{
				maxData = Math.Max(maxData, chart.ChartGroups[1].ChartData.MaxX);
			}
			maxData = maxData + 0.5;

			double min = chart.ChartArea.AxisX.Min;
			double max = chart.ChartArea.AxisX.Max;

			double mind = (x - min) * 0.1;
			double maxd = (max - x) * 0.1;
			int dir = zoomIn ? 1 : -1;

			chart.ChartArea.AxisX.Min = Math.Max(minData, min + mind * dir);
			chart.ChartArea.AxisX.Max = Math.Min(maxData, max - maxd * dir);
		}

		#endregion

		private void btValidate_Click(object sender, EventArgs e)
		{
		}

		private void btCancelFilters_Click(object sender, EventArgs e)
		{
			// Clearing the filter definition removes the filters on every column at once.
			combinationsGrid.FilterDefinition = null;
		}

		private void btAbsolute_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateChart();
		}

		private void btNormalized_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateChart();
		}

		private void btExportXLS_Click(object sender, System.EventArgs e)
		{
			ExportToExcel(this);
		}

		private void bt3D_CheckedChanged(object sender, EventArgs e)
		{
			UpdateChart();
		}

		private void btMultiRow_Click(object sender, EventArgs e)
		{
			UpdateChart();
		}

		private void btRadar_CheckedChanged(object sender, EventArgs e)
		{
			UpdateChart();
		}

		private void comboChartType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadForm) return;

			if (comboChartType.SelectedIndex == 0)
			{
				btNormalized.Enabled = true;
				btAbsolute.Enabled = true;
				CFG.Column chartTypeCol = representationGrid.Cols["ChartType"];
				chartTypeCol.AllowEditing = true;
				chartTypeCol.Style.ForeColor = Color.Black;
			}
			else if (comboChartType.SelectedIndex == 1)
			{
				btNormalized.Enabled = true;
				btAbsolute.Enabled = true;
				CFG.Column chartTypeCol = representationGrid.Cols["ChartType"];
				chartTypeCol.AllowEditing = false;
				chartTypeCol.Style.ForeColor = Color.Gray;
			}

			// Radar mode checks both Normalised and Absolute and disables them, each Checked
			// change firing its own chart refresh; they stay disabled until index 0 or 1 is
			// chosen.
			if (comboChartType.SelectedIndex == 2)
			{
				btNormalized.Checked = true;
				btNormalized.Enabled = false;
				btAbsolute.Checked = true;
				btAbsolute.Enabled = false;
				CFG.Column chartTypeCol = representationGrid.Cols["ChartType"];
				chartTypeCol.AllowEditing = false;
				chartTypeCol.Style.ForeColor = Color.Gray;
			}

			UpdateChart();
		}

		/// <summary>
		/// Draws the highlighted output's caption in blue and fills the footer rows, which sit
		/// after all table rows, with the sensitivity values of their output.
		/// </summary>
		private void combinationsGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if (e.Row == 1 && mHighlightedOutput >= 0 && e.Col == 2 + mInputCount + mHighlightedOutput)
			{
				CellStyle cs = e.Style.Clone();
				cs.ForeColor = Color.Blue;
				e.Style = cs;
			}

			int fixedRows = combinationsGrid.Rows.Fixed;
			if (mResults != null && e.Row >= fixedRows + mResults.Rows.Count)
			{
				CFG.Column column = null;
				if (mShowAllDelta)
				{
					// The n-th footer row belongs to the n-th visible output column, in the order
					// UpdateSensitivityParameters added them.
					int n = e.Row - (fixedRows + mResults.Rows.Count);
					for (int yi = 0; yi < mOutputCount; yi++)
					{
						CFG.Column col = combinationsGrid.Cols[yi + 2 + mInputCount];
						if (col.Visible)
						{
							if (n == 0)
							{
								column = col;
								break;
							}
							else
							{
								n--;
							}
						}
					}
				}
				else
				{
					if (mHighlightedOutput >= 0)
					{
						column = combinationsGrid.Cols[2 + mInputCount + mHighlightedOutput];
					}
				}

				if (column != null)
				{
					e.Style = combinationsGrid.Styles.Footer;
					if (e.Col == 0)
					{
						CellStyle cs = e.Style.Clone();
						cs.Font = new Font(cs.Font, FontStyle.Bold);
						e.Style = cs;
					}
					else if (e.Col == 1)
					{
						e.Text = column.Name;
						CellStyle cs = e.Style.Clone();
						cs.Font = new Font(cs.Font, FontStyle.Bold);
						e.Style = cs;
					}
					else
					{
						// Only input columns get a value; the ID and output columns of a footer
						// row stay empty.
						int yi = column.Index - mInputCount - 2;
						int xi = e.Col - 2;
						if (yi >= 0 && xi >= 0 && xi < mInputCount)
						{
							if (mDelta1[yi, xi, 0].HasValue)
							{
								e.Text = String.Format("{0:0.000}", mDelta1[yi, xi, 0]);
								// Red marks the input with the highest sensitivity for this
								// output, green the lowest.
								if (mDelta1[yi, xi, 1] == 1)
								{
									CellStyle cs = e.Style.Clone();
									cs.ForeColor = Color.Red;
									e.Style = cs;
								}
								if (mDelta1[yi, xi, 1] == -1)
								{
									CellStyle cs = e.Style.Clone();
									cs.ForeColor = Color.Green;
									e.Style = cs;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stops selections from starting in the footer rows; with 15 rows and 3 footers, rows 12
		/// to 14 cannot be selected.
		/// </summary>
		private void combinationsGrid_BeforeSelChange(object sender, RangeEventArgs e)
		{
			int n = combinationsGrid.Footers.Descriptions.Count;
			if (n > 0)
			{
				if (e.NewRange.TopRow > combinationsGrid.Rows.Count - 1 - n)
				{
					e.Cancel = true;
				}
			}
		}

		private void comboSensitivity_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (LoadForm) return;
			// Index 1 shows a footer for every visible output, index 0 only for the highlighted
			// one; only the footers are rebuilt, the chart is not redrawn.
			mShowAllDelta = comboSensitivity.SelectedIndex == 1;
			UpdateSensitivityParameters();

		}
	}
}

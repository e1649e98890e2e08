namespace Elnovex.PAR
{
	partial class ParametricAnalysisResults
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametricAnalysisResults));
			this.c1SplitContainer1 = new C1.Win.C1SplitContainer.C1SplitContainer();
			this.panelCombinations = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.toolStrip1 = new ToolStripEx();
			this.btExportXLS = new System.Windows.Forms.ToolStripButton();
			this.btCancelFilters = new System.Windows.Forms.ToolStripButton();
			this.comboSensitivity = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			this.topDockingTab = new C1.Win.C1Command.C1DockingTab();
			this.dtpParametricSettings = new C1.Win.C1Command.C1DockingTabPage();
			this.c1SplitContainer5 = new C1.Win.C1SplitContainer.C1SplitContainer();
			this.c1SplitterPanel4 = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.c1SplitterPanel5 = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.combinationsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panelRepresentation = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.representationGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panelChart = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.c1SplitContainer2 = new C1.Win.C1SplitContainer.C1SplitContainer();
			this.c1SplitterPanel1 = new C1.Win.C1SplitContainer.C1SplitterPanel();
			this.chart = new C1.Win.C1Chart.C1Chart();
			this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
			this.combinationsGridBandedView = new C1.Win.C1FlexGrid.C1FlexGridBandedView();
			this.toolStrip2 = new ToolStripEx();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.comboChartType = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.btAbsolute = new System.Windows.Forms.ToolStripButton();
			this.btNormalized = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer1)).BeginInit();
			this.c1SplitContainer1.SuspendLayout();
			this.panelCombinations.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.topDockingTab)).BeginInit();
			this.topDockingTab.SuspendLayout();
			this.dtpParametricSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer5)).BeginInit();
			this.c1SplitContainer5.SuspendLayout();
			this.c1SplitterPanel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.combinationsGrid)).BeginInit();
			this.panelRepresentation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.representationGrid)).BeginInit();
			this.panelChart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer2)).BeginInit();
			this.c1SplitContainer2.SuspendLayout();
			this.c1SplitterPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.combinationsGridBandedView)).BeginInit();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// c1SplitContainer1
			// 
			this.c1SplitContainer1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.c1SplitContainer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			resources.ApplyResources(this.c1SplitContainer1, "c1SplitContainer1");
			this.c1SplitContainer1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.c1SplitContainer1.Name = "c1SplitContainer1";
			this.c1SplitContainer1.Panels.Add(this.panelCombinations);
			this.c1SplitContainer1.Panels.Add(this.panelRepresentation);
			this.c1SplitContainer1.Panels.Add(this.panelChart);
			this.c1SplitContainer1.UseParentVisualStyle = false;
			this.c1SplitContainer1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.c1SplitContainer1_MouseMove);
			// 
			// panelCombinations
			// 
			resources.ApplyResources(this.panelCombinations, "panelCombinations");
			this.panelCombinations.Collapsible = true;
			this.panelCombinations.Controls.Add(this.toolStrip1);
			this.panelCombinations.Controls.Add(this.topDockingTab);
			this.panelCombinations.KeepRelativeSize = false;
			this.panelCombinations.Location = new System.Drawing.Point(0, 0);
			this.panelCombinations.Name = "panelCombinations";
			this.panelCombinations.Size = new System.Drawing.Size(665, 103);
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			this.toolStrip1.ClickThrough = false;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btExportXLS,
			this.btCancelFilters,
			this.comboSensitivity,
			this.toolStripLabel3});
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Stretch = true;
			// 
			// btExportXLS
			// 
			this.btExportXLS.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			resources.ApplyResources(this.btExportXLS, "btExportXLS");
			this.btExportXLS.Name = "btExportXLS";
			this.btExportXLS.Click += new System.EventHandler(this.btExportXLS_Click);
			// 
			// btCancelFilters
			// 
			this.btCancelFilters.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btCancelFilters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			this.btCancelFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.btCancelFilters, "btCancelFilters");
			this.btCancelFilters.Name = "btCancelFilters";
			this.btCancelFilters.Click += new System.EventHandler(this.btCancelFilters_Click);
			// 
			// comboSensitivity
			// 
			this.comboSensitivity.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.comboSensitivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboSensitivity, "comboSensitivity");
			this.comboSensitivity.Items.AddRange(new object[] {
			resources.GetString("comboSensitivity.Items"),
			resources.GetString("comboSensitivity.Items1")});
			this.comboSensitivity.Name = "comboSensitivity";
			this.comboSensitivity.Tag = "";
			this.comboSensitivity.SelectedIndexChanged += new System.EventHandler(this.comboSensitivity_SelectedIndexChanged);
			// 
			// toolStripLabel3
			// 
			this.toolStripLabel3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripLabel3.Name = "toolStripLabel3";
			resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
			// 
			// topDockingTab
			// 
			this.topDockingTab.Animate = false;
			this.topDockingTab.AutoHiding = true;
			this.topDockingTab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.topDockingTab.Controls.Add(this.dtpParametricSettings);
			resources.ApplyResources(this.topDockingTab, "topDockingTab");
			this.topDockingTab.HotTrack = true;
			this.topDockingTab.Indent = 0;
			this.topDockingTab.Name = "topDockingTab";
			this.topDockingTab.SelectedIndex = 1;
			this.topDockingTab.SelectedTabBold = true;
			this.topDockingTab.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fixed;
			this.topDockingTab.TabsShowFocusCues = false;
			this.topDockingTab.TabsSpacing = 0;
			this.topDockingTab.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
			this.topDockingTab.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
			// 
			// dtpParametricSettings
			// 
			this.dtpParametricSettings.Controls.Add(this.c1SplitContainer5);
			resources.ApplyResources(this.dtpParametricSettings, "dtpParametricSettings");
			this.dtpParametricSettings.Name = "dtpParametricSettings";
			// 
			// c1SplitContainer5
			// 
			this.c1SplitContainer5.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.c1SplitContainer5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(237)))), ((int)(((byte)(241)))));
			resources.ApplyResources(this.c1SplitContainer5, "c1SplitContainer5");
			this.c1SplitContainer5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(59)))), ((int)(((byte)(59)))));
			this.c1SplitContainer5.Name = "c1SplitContainer5";
			this.c1SplitContainer5.Panels.Add(this.c1SplitterPanel4);
			this.c1SplitContainer5.Panels.Add(this.c1SplitterPanel5);
			this.c1SplitContainer5.ToolTipGradient = C1.Win.C1SplitContainer.ToolTipGradient.Silver;
			this.c1SplitContainer5.UseParentVisualStyle = false;
			// 
			// c1SplitterPanel4
			// 
			this.c1SplitterPanel4.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.c1SplitterPanel4, "c1SplitterPanel4");
			this.c1SplitterPanel4.KeepRelativeSize = false;
			this.c1SplitterPanel4.Location = new System.Drawing.Point(0, 0);
			this.c1SplitterPanel4.Name = "c1SplitterPanel4";
			this.c1SplitterPanel4.Resizable = false;
			this.c1SplitterPanel4.Size = new System.Drawing.Size(663, 3);
			// 
			// c1SplitterPanel5
			// 
			this.c1SplitterPanel5.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.c1SplitterPanel5, "c1SplitterPanel5");
			this.c1SplitterPanel5.Controls.Add(this.combinationsGrid);
			this.c1SplitterPanel5.KeepRelativeSize = false;
			this.c1SplitterPanel5.Location = new System.Drawing.Point(0, 4);
			this.c1SplitterPanel5.Name = "c1SplitterPanel5";
			this.c1SplitterPanel5.Size = new System.Drawing.Size(663, 75);
			// 
			// combinationsGrid
			// 
			this.combinationsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.combinationsGrid.AllowFiltering = true;
			this.combinationsGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
			this.combinationsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.combinationsGrid.CellLabelDelay = 500;
			resources.ApplyResources(this.combinationsGrid, "combinationsGrid");
			this.combinationsGrid.ColumnPickerInfo.SearchMode = C1.Win.C1FlexGrid.ColumnPickerSearchMode.None;
			this.combinationsGrid.ColumnPickerInfo.ShowColumnMenuItem = false;
			this.combinationsGrid.ColumnPickerInfo.ShowToolButton = false;
			this.combinationsGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.combinationsGrid.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((((((C1.Win.C1FlexGrid.EditFlags.AutoSearch | C1.Win.C1FlexGrid.EditFlags.CycleOnDoubleClick)
			| C1.Win.C1FlexGrid.EditFlags.MultiCheck)
			| C1.Win.C1FlexGrid.EditFlags.ExitOnLeftRightKeys)
			| C1.Win.C1FlexGrid.EditFlags.DelayedCommit)
			| C1.Win.C1FlexGrid.EditFlags.UseNumericEditor)));
			this.combinationsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
			this.combinationsGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.combinationsGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.combinationsGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this.combinationsGrid.Name = "combinationsGrid";
			this.combinationsGrid.NewRowWatermark = "Aggiungi riga";
			this.combinationsGrid.Rows.Count = 3;
			this.combinationsGrid.Rows.DefaultSize = 19;
			this.combinationsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.combinationsGrid.ShowCellLabels = true;
			this.combinationsGrid.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Show;
			this.combinationsGrid.StyleInfo = resources.GetString("combinationsGrid.StyleInfo");
			this.combinationsGrid.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.combinationsGrid_GridChanged);
			this.combinationsGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.combinationsGrid_AfterSort);
			this.combinationsGrid.MouseEnterCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.combinationsGrid_MouseEnterCell);
			this.combinationsGrid.MouseLeaveCell += new C1.Win.C1FlexGrid.RowColEventHandler(this.combinationsGrid_MouseLeaveCell);
			this.combinationsGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.combinationsGrid_BeforeSelChange);
			this.combinationsGrid.SelChange += new System.EventHandler(this.combinationsGrid_SelChange);
			this.combinationsGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.combinationsGrid_OwnerDrawCell);
			this.combinationsGrid.AfterFilter += new System.EventHandler(this.combinationsGrid_AfterFilter);
			this.combinationsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.combinationsGrid_MouseDoubleClick);
			this.combinationsGrid.Resize += new System.EventHandler(this.combinationsGrid_Resize);
			// 
			// panelRepresentation
			// 
			resources.ApplyResources(this.panelRepresentation, "panelRepresentation");
			this.panelRepresentation.Collapsible = true;
			this.panelRepresentation.Controls.Add(this.representationGrid);
			this.panelRepresentation.KeepRelativeSize = false;
			this.panelRepresentation.Location = new System.Drawing.Point(1, 449);
			this.panelRepresentation.Name = "panelRepresentation";
			this.panelRepresentation.Size = new System.Drawing.Size(663, 92);
			// 
			// representationGrid
			// 
			this.representationGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.representationGrid.AllowFiltering = true;
			this.representationGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
			this.representationGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.representationGrid.CellLabelDelay = 500;
			resources.ApplyResources(this.representationGrid, "representationGrid");
			this.representationGrid.ColumnPickerInfo.SearchMode = C1.Win.C1FlexGrid.ColumnPickerSearchMode.None;
			this.representationGrid.ColumnPickerInfo.ShowColumnMenuItem = false;
			this.representationGrid.ColumnPickerInfo.ShowToolButton = false;
			this.representationGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.representationGrid.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((((((C1.Win.C1FlexGrid.EditFlags.AutoSearch | C1.Win.C1FlexGrid.EditFlags.CycleOnDoubleClick)
			| C1.Win.C1FlexGrid.EditFlags.MultiCheck)
			| C1.Win.C1FlexGrid.EditFlags.ExitOnLeftRightKeys)
			| C1.Win.C1FlexGrid.EditFlags.DelayedCommit)
			| C1.Win.C1FlexGrid.EditFlags.UseNumericEditor)));
			this.representationGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
			this.representationGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.representationGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.representationGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this.representationGrid.Name = "representationGrid";
			this.representationGrid.NewRowWatermark = "Aggiungi riga";
			this.representationGrid.Rows.Count = 3;
			this.representationGrid.Rows.DefaultSize = 19;
			this.representationGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.representationGrid.ShowCellLabels = true;
			this.representationGrid.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Show;
			this.representationGrid.StyleInfo = resources.GetString("representationGrid.StyleInfo");
			this.representationGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.representationGrid_AfterEdit);
			this.representationGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.representationGrid_OwnerDrawCell);
			this.representationGrid.Leave += new System.EventHandler(this.representationGrid_Leave);
			// 
			// panelChart
			// 
			resources.ApplyResources(this.panelChart, "panelChart");
			this.panelChart.Controls.Add(this.c1SplitContainer2);
			this.panelChart.KeepRelativeSize = false;
			this.panelChart.Location = new System.Drawing.Point(0, 118);
			this.panelChart.Name = "panelChart";
			this.panelChart.Size = new System.Drawing.Size(665, 315);
			this.panelChart.Resize += new System.EventHandler(this.panelChart_Resize);
			// 
			// c1SplitContainer2
			// 
			this.c1SplitContainer2.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			resources.ApplyResources(this.c1SplitContainer2, "c1SplitContainer2");
			this.c1SplitContainer2.Name = "c1SplitContainer2";
			this.c1SplitContainer2.Panels.Add(this.c1SplitterPanel1);
			this.c1SplitContainer2.UseParentVisualStyle = false;
			// 
			// c1SplitterPanel1
			// 
			resources.ApplyResources(this.c1SplitterPanel1, "c1SplitterPanel1");
			this.c1SplitterPanel1.Controls.Add(this.chart);
			this.c1SplitterPanel1.Location = new System.Drawing.Point(1, 1);
			this.c1SplitterPanel1.Name = "c1SplitterPanel1";
			this.c1SplitterPanel1.Size = new System.Drawing.Size(663, 313);
			// 
			// chart
			// 
			resources.ApplyResources(this.chart, "chart");
			this.chart.BackColor = System.Drawing.SystemColors.Window;
			this.chart.ForeColor = System.Drawing.Color.Black;
			this.chart.Interaction.Appearance = C1.Win.C1Chart.InteractionAppearance.FillSelectionArea;
			this.chart.Interaction.Enabled = true;
			this.chart.Interaction.RotateData = "AxisX;None;None";
			this.chart.Interaction.ScaleData = "AxisX;None;None";
			this.chart.Interaction.TranslationData = "AxisX;None;Middle";
			this.chart.Interaction.ZoomData = "AxisX;Control;Left";
			this.chart.Name = "chart";
			this.chart.PropBag = resources.GetString("chart.PropBag");
			this.chart.ToolTip.Enabled = true;
			this.chart.Transform += new C1.Win.C1Chart.TransformEventHandler(this.chart_Transform);
			this.chart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chart_MouseClick);
			this.chart.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.chart_MouseDoubleClick);
			// 
			// c1SuperTooltip1
			// 
			this.c1SuperTooltip1.BackgroundGradient = C1.Win.C1SuperTooltip.BackgroundGradient.None;
			this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
			this.c1SuperTooltip1.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
			this.c1SuperTooltip1.Shadow = false;
			this.c1SuperTooltip1.ShowAlways = true;
			this.c1SuperTooltip1.StaysOpenMode = C1.Win.C1SuperTooltip.StaysOpenMode.Never;
			// 
			// combinationsGridBandedView
			// 
			this.combinationsGridBandedView.FlexGrid = this.combinationsGrid;
			// 
			// toolStrip2
			// 
			this.toolStrip2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
			this.toolStrip2.ClickThrough = false;
			resources.ApplyResources(this.toolStrip2, "toolStrip2");
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabel2,
			this.comboChartType,
			this.toolStripLabel1,
			this.btAbsolute,
			this.btNormalized});
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
			// 
			// comboChartType
			// 
			this.comboChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboChartType, "comboChartType");
			this.comboChartType.Items.AddRange(new object[] {
			resources.GetString("comboChartType.Items"),
			resources.GetString("comboChartType.Items1"),
			resources.GetString("comboChartType.Items2")});
			this.comboChartType.Name = "comboChartType";
			this.comboChartType.SelectedIndexChanged += new System.EventHandler(this.comboChartType_SelectedIndexChanged);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
			resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
			// 
			// btAbsolute
			// 
			this.btAbsolute.AutoToolTip = false;
			this.btAbsolute.CheckOnClick = true;
			this.btAbsolute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.btAbsolute, "btAbsolute");
			this.btAbsolute.Name = "btAbsolute";
			this.btAbsolute.CheckedChanged += new System.EventHandler(this.btAbsolute_CheckedChanged);
			// 
			// btNormalized
			// 
			this.btNormalized.AutoToolTip = false;
			this.btNormalized.Checked = true;
			this.btNormalized.CheckOnClick = true;
			this.btNormalized.CheckState = System.Windows.Forms.CheckState.Checked;
			this.btNormalized.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.btNormalized, "btNormalized");
			this.btNormalized.Name = "btNormalized";
			this.btNormalized.CheckedChanged += new System.EventHandler(this.btNormalized_CheckedChanged);
			// 
			// ParametricAnalysisResults
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.c1SplitContainer1);
			this.Controls.Add(this.toolStrip2);
			this.Name = "ParametricAnalysisResults";
			this.Load += new System.EventHandler(this.ParametricAnalysisResults_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer1)).EndInit();
			this.c1SplitContainer1.ResumeLayout(false);
			this.panelCombinations.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.topDockingTab)).EndInit();
			this.topDockingTab.ResumeLayout(false);
			this.dtpParametricSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer5)).EndInit();
			this.c1SplitContainer5.ResumeLayout(false);
			this.c1SplitterPanel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.combinationsGrid)).EndInit();
			this.panelRepresentation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.representationGrid)).EndInit();
			this.panelChart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1SplitContainer2)).EndInit();
			this.c1SplitContainer2.ResumeLayout(false);
			this.c1SplitterPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.combinationsGridBandedView)).EndInit();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private C1.Win.C1SplitContainer.C1SplitContainer c1SplitContainer1;
		private C1.Win.C1SplitContainer.C1SplitterPanel panelChart;
		private C1.Win.C1Chart.C1Chart chart;
		private C1.Win.C1SuperTooltip.C1SuperTooltip c1SuperTooltip1;
		private C1.Win.C1SplitContainer.C1SplitterPanel panelCombinations;
		private C1.Win.C1SplitContainer.C1SplitContainer c1SplitContainer2;
		private C1.Win.C1SplitContainer.C1SplitterPanel c1SplitterPanel1;
		private C1.Win.C1FlexGrid.C1FlexGridBandedView combinationsGridBandedView;
		private C1.Win.C1Command.C1DockingTab topDockingTab;
		private C1.Win.C1Command.C1DockingTabPage dtpParametricSettings;
		private C1.Win.C1SplitContainer.C1SplitContainer c1SplitContainer5;
		private C1.Win.C1SplitContainer.C1SplitterPanel c1SplitterPanel4;
		private C1.Win.C1SplitContainer.C1SplitterPanel c1SplitterPanel5;
		private C1.Win.C1FlexGrid.C1FlexGrid combinationsGrid;
		private C1.Win.C1SplitContainer.C1SplitterPanel panelRepresentation;
		private C1.Win.C1FlexGrid.C1FlexGrid representationGrid;
		private ToolStripEx toolStrip1;
		private System.Windows.Forms.ToolStripButton btCancelFilters;
		private ToolStripEx toolStrip2;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripButton btAbsolute;
		private System.Windows.Forms.ToolStripButton btNormalized;
		private System.Windows.Forms.ToolStripButton btExportXLS;
		private System.Windows.Forms.ToolStripComboBox comboChartType;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripComboBox comboSensitivity;
		private System.Windows.Forms.ToolStripLabel toolStripLabel3;
	}
}

/*
 * Runs the OSNR analysis view. An AnalysisController_OSNR turns the model's OSNR result into a
 * seven-column table, and AnalysisPanel_OSNR shows that table beside a peak-track options panel. A
 * unit change converts the stored result in place and redraws at once. A trace change starts an
 * asynchronous recalculation, and the completion callback registered in DoInitialSetup applies the
 * current units and asks the view to refresh. The panel's UpdateResult first moves to the UI
 * thread and then calls UpdateTable, which rebuilds the rows from the OSNRData arrays with offsets
 * taken from the first peak. The list view prints itself by computing one rectangle per cell first
 * and then drawing the header and items into those rectangles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Reuses the peak-track controller and shows one table row per detected peak, with position,
    /// level, noise and OSNR. All data comes from the OSNRData entry in the model's result
    /// collection.
    /// </summary>
    internal class AnalysisController_OSNR : AnalysisController_PeakTrack
    {
        /// <summary>
        /// Column indices in the order created in DoInitialSetup and filled in UpdateTable.
        /// </summary>
        private static uint COLUMN_PEAKIDX = 0u;
        private static uint COLUMN_POSITION = 1u;
        private static uint COLUMN_OFFSETPOSITION = 2u;
        private static uint COLUMN_LEVEL = 3u;
        private static uint COLUMN_OFFSETLEVEL = 4u;
        private static uint COLUMN_NOISE = 5u;
        private static uint COLUMN_OSNR = 6u;

        public AnalysisController_OSNR(AnalysisView view, AnalysisManager model)
            : base(view, model)
        {
        }
        
        /// <summary>
        /// Sizes the column array in DoInitialSetup, so it must equal the number of columns created
        /// there (indices 0 to 6).
        /// </summary>
        public override uint MaxColumnNum()
        {
            return 7u;
        }
        
        /// <summary>
        /// Converts the existing result in place rather than recomputing it. The new unit is
        /// applied using the atmospheric environment from the device manager, the stored result is
        /// replaced, the model's OSNR data is updated, and then the table and options are redrawn.
        /// Nothing happens when OSNR analysis is off or no OSNR result exists yet.
        /// </summary>
        public void OnXAxisUnitChange(Unit newUnit)
        {
            if (!this.m_model.IsEnabled_OSNR())
                return;
            OSNRData osnrData = this.GetOSNRData();
            if (null == osnrData)
                return;
            osnrData.SetXAxisUnit(newUnit, new AtmosphericEnvironment(GlobalData.DeviceManager()));
            this.m_model.m_result.Update((AnalysisResult)osnrData);
            this.m_model.Update_OSNR();
            this.m_view.UpdateResult();
            this.m_view.UpdateOptions();
        }
        
        /// <summary>
        /// Same sequence as the x-axis handler, but a level unit needs no atmospheric environment.
        /// </summary>
        public void OnYAxisUnitChange(Unit newUnit)
        {
            if (!this.m_model.IsEnabled_OSNR())
                return;
            OSNRData osnrData = this.GetOSNRData();
            if (null == osnrData)
                return;
            osnrData.SetYAxisUnit(newUnit);
            this.m_model.m_result.Update((AnalysisResult)osnrData);
            this.m_model.Update_OSNR();
            this.m_view.UpdateResult();
            this.m_view.UpdateOptions();
        }
        
        /// <summary>
        /// The analyzed trace is always the model's active spectrum trace.
        /// </summary>
        public override ushort AnalyzedTraceIdx
        {
            get
            {
                return this.m_model.GetIndexOfActiveSpectrumTrace();
            }
        }
        
        /// <summary>
        /// Only starts the asynchronous recalculation. The table is refreshed later from
        /// OnAsynchOSNRDone, not here.
        /// </summary>
        public override void OnTraceChange()
        {
            if (!this.m_model.IsEnabled_OSNR())
                return;
            this.Recalculate();
        }
        
        /// <summary>
        /// Redraws the table only; the result data itself is left unchanged.
        /// </summary>
        public override void OnPlotAxisChange()
        {
            if (!this.m_model.IsEnabled(typeof(OSNRAnalysis)))
                return;
            this.m_view.UpdateResult();
        }
        
        /// <summary>
        /// Writes one row per peak, with offsets taken relative to peak 0. For example, with
        /// positions 1550.0 and 1550.8 and levels -10 and -25 dBm, row 1 shows an offset position
        /// of 0.8 and an offset level of -15.
        /// </summary>
        public override void UpdateTable(ThorlabsGridView dataTable)
        {
            // Even when the table is emptied, listeners are still told that the data changed.
            if (this.HasNoDataToShow())
            {
                this.ClearDataTable(dataTable);
                this.raise_OnDataChange();
            }
            else
            {
                // Every path below that follows this SuspendDrawing also calls ResumeDrawing, so
                // the grid is not left frozen.
                dataTable.SuspendDrawing();
                this.SetupColumns(dataTable);
                OSNRData osnrData = this.GetOSNRData();
                if (null == osnrData)
                {
                    dataTable.ResumeDrawing();
                }
                else
                {
                    // Reference values for the offset columns. Index 0 exists because
                    // HasNoDataToShow has just reported a result with more than zero peaks.
                    double num1 = ((ExtremePointAnalysisResult)osnrData).Position[0];
                    double num2 = osnrData.Power_dBm[0];
                    int number = ((ExtremePointAnalysisResult)osnrData).Number;
                    // The row count is reset only when it differs, so an unchanged peak count
                    // reuses the existing rows.
                    if (dataTable.Contents.Rows.Count != number)
                        this.SetDataTableRowNum(dataTable, number);
                    for (int index = 0; index < ((ExtremePointAnalysisResult)osnrData).Number; ++index)
                    {
                        System.Data.DataRow row = this.m_dataTableController.GetRow(dataTable, index, false);
                        row[0] = (object)index;
                        row[1] = (object)((ExtremePointAnalysisResult)osnrData).Position[index];
                        row[2] = (object)(((ExtremePointAnalysisResult)osnrData).Position[index] - num1);
                        row[3] = (object)osnrData.Power_dBm[index];
                        row[4] = (object)(osnrData.Power_dBm[index] - num2);
                        row[5] = (object)osnrData.Noise_dBm[index];
                        row[6] = (object)osnrData.OSNR_dB[index];
                    }
                    this.m_dataTableController.ShowHideColumns(dataTable);
                    this.raise_OnDataChange();
                    dataTable.ResumeDrawing();
                }
            }
        }
        
        /// <summary>
        /// This analysis has a fixed column set that users cannot reconfigure.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool AllowConfigurableColumns()
        {
            return false;
        }
        
        /// <summary>
        /// Headings follow the current units. With an x unit whose text is nm, the position
        /// headings end in [nm]. If the first y-axis unit is normalized, the level, offset level
        /// and noise headings read dBm per x unit (for example dBm/nm); otherwise they read plain
        /// dBm. The headings are set before SetupDataTableContents is called.
        /// </summary>
        public override void SetupColumns(ThorlabsGridView dataTable)
        {
            string unitText = this.uSettings.xAxisUnit.ToString();
            this.SetColumnHeading(1U, this.uSettings.xAxisUnit.ToString_Description() + " [" + unitText + "]");
            this.SetColumnHeading(2U, "Offset " + this.uSettings.xAxisUnit.ToString_Description() + " [" + unitText + "]");
            string levelUnit = this.uSettings.get_yAxisUnit((byte)0).IsNormalized() ? "dBm/" + this.uSettings.xAxisUnit.ToString() : "dBm";
            this.SetColumnHeading(3U, "Level [" + levelUnit + "]");
            this.SetColumnHeading(4U, "Offset Level [" + levelUnit + "]");
            this.SetColumnHeading(5U, "Noise [" + levelUnit + "]");
            this.SetupDataTableContents(dataTable);
        }
        
        /// <summary>
        /// Returns true when the collection has no OSNRData, when the model's m_osnrData field is
        /// null, or when the result holds zero peaks. UpdateTable relies on a false answer before
        /// it reads peak 0.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HasNoDataToShow()
        {
            OSNRData osnrData = this.GetOSNRData();
            if (null == osnrData)
                return true;
            return this.m_model.m_osnrData == null || ((ExtremePointAnalysisResult)osnrData).Number == 0;
        }
        
        /// <summary>
        /// Subscribes to the model's completion delegate, then defines the seven columns: an
        /// unsigned peak number formatted D, and six doubles formatted F7 (seven decimals).
        /// SetupColumns later replaces the headings of columns 1 to 5 with unit-bearing ones.
        /// </summary>
        protected override void DoInitialSetup()
        {
            // Delegate.Combine appends to any handlers already attached, so running this setup
            // twice would make OnAsynchOSNRDone fire twice for each completion.
            this.m_model.OnAsynchOSNRDone = (OnAsynchDone)Delegate.Combine((Delegate)this.m_model.OnAsynchOSNRDone, (Delegate)new OnAsynchDone(this.OnAsynchOSNRDone));
            this.m_dataTableController = new DataTableController();
            this.m_dataTableController.columnCollection.Columns = new DataTableColumn[(int)this.MaxColumnNum()];
            this.m_dataTableController.columnCollection.Columns[0] = new DataTableColumn("Number", Type.GetType("System.UInt32"), "D", true);
            this.m_dataTableController.columnCollection.Columns[1] = new DataTableColumn("Position", Type.GetType("System.Double"), "F7", true);
            this.m_dataTableController.columnCollection.Columns[2] = new DataTableColumn("Offset Position", Type.GetType("System.Double"), "F7", true);
            this.m_dataTableController.columnCollection.Columns[3] = new DataTableColumn("Level [dBm]", Type.GetType("System.Double"), "F7", true);
            this.m_dataTableController.columnCollection.Columns[4] = new DataTableColumn("Offset Level [dBm]", Type.GetType("System.Double"), "F7", true);
            this.m_dataTableController.columnCollection.Columns[5] = new DataTableColumn("Noise [dBm]", Type.GetType("System.Double"), "F7", true);
            this.m_dataTableController.columnCollection.Columns[6] = new DataTableColumn("OSNR [dB]", Type.GetType("System.Double"), "F7", true);
        }
        
        /// <summary>
        /// Called when the model's asynchronous OSNR calculation finishes. It converts the new
        /// result to the current x unit and the first y-axis unit before it replaces the stored
        /// result. AnalysisPanel_OSNR's UpdateResult and UpdateOptions check InvokeRequired and
        /// move to the UI thread themselves.
        /// </summary>
        protected void OnAsynchOSNRDone()
        {
            OSNRData osnrData = this.GetOSNRData();
            if (null == osnrData)
                return;
            osnrData.SetXAxisUnit(this.uSettings.xAxisUnit, new AtmosphericEnvironment());
            osnrData.SetYAxisUnit(this.uSettings.get_yAxisUnit((byte)0));
            this.m_model.m_result.Update((AnalysisResult)osnrData);
            this.m_view.UpdateResult();
            this.m_view.UpdateOptions();
        }
        
        /// <summary>
        /// Returns at once; the results arrive through OnAsynchOSNRDone.
        /// </summary>
        protected override void Recalculate()
        {
            this.m_model.Update_OSNR_Asynch();
        }
        
        /// <summary>
        /// Returns null when the collection has no OSNRData entry, because the as cast yields null
        /// instead of throwing.
        /// </summary>
        protected OSNRData GetOSNRData()
        {
            return this.m_model.m_result.GetResult(typeof(OSNRData)) as OSNRData;
        }
    }
}

namespace FTSGUI
{
    /// <summary>
    /// Panel for OSNR analysis: a data table beside a peak-track options panel, filled by the
    /// AnalysisController_OSNR passed to AddController.
    /// </summary>
    internal class AnalysisPanel_OSNR : AnalysisPanel_DataTable
    {
        /// <summary>
        /// Backing delegates for the three events below; each stays null until a handler is added.
        /// </summary>
        private ValueChangedNotification m_thresholdChanged;
        private ValueChangedNotification m_minPeakHeightChanged;
        private ValueChangedNotification m_xAxisRangeChanged;
        protected OptionsPanel_PeakTrack optionsPanel;
        private Container components;
        /// <summary>
        /// Set by AddController. UpdateResult and the menu handlers use it, so AddController must
        /// run before any of them.
        /// </summary>
        private AnalysisController_OSNR m_controller;
        
        public AnalysisPanel_OSNR()
        {
            this.InitializeComponent();
            this.Title = "OSNR";
        }
        
        /// <summary>
        /// Gives the panel and its options panel the same controller.
        /// </summary>
        public void AddController(AnalysisController_OSNR controller)
        {
            this.m_controller = controller;
            this.optionsPanel.AddController(controller);
        }
        
        [Category("Action")]
        public event ValueChangedNotification OnThresholdChanged
        {
            // Synchronized locks the panel instance, so concurrent add and remove calls cannot
            // lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_thresholdChanged = (ValueChangedNotification)Delegate.Combine((Delegate)this.m_thresholdChanged, (Delegate)value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_thresholdChanged = (ValueChangedNotification)Delegate.Remove((Delegate)this.m_thresholdChanged, (Delegate)value);
            }
        }
        
        [SpecialName]
        protected void raise_OnThresholdChanged(float value0)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot lead to a null invocation.
            ValueChangedNotification handler = this.m_thresholdChanged;
            if (handler == null)
                return;
            handler(value0);
        }
        
        public event ValueChangedNotification OnMinPeakHeightChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_minPeakHeightChanged = (ValueChangedNotification)Delegate.Combine((Delegate)this.m_minPeakHeightChanged, (Delegate)value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_minPeakHeightChanged = (ValueChangedNotification)Delegate.Remove((Delegate)this.m_minPeakHeightChanged, (Delegate)value);
            }
        }
        
        [SpecialName]
        protected void raise_OnMinPeakHeightChanged(float value0)
        {
            ValueChangedNotification handler = this.m_minPeakHeightChanged;
            if (handler == null)
                return;
            handler(value0);
        }
        
        public event ValueChangedNotification OnXAxisRangeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_xAxisRangeChanged = (ValueChangedNotification)Delegate.Combine((Delegate)this.m_xAxisRangeChanged, (Delegate)value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_xAxisRangeChanged = (ValueChangedNotification)Delegate.Remove((Delegate)this.m_xAxisRangeChanged, (Delegate)value);
            }
        }
        
        [SpecialName]
        protected void raise_OnXAxisRangeChanged(float value0)
        {
            ValueChangedNotification handler = this.m_xAxisRangeChanged;
            if (handler == null)
                return;
            handler(value0);
        }
        
        /// <summary>
        /// Off the UI thread, this method re-invokes itself through Invoke, which blocks until the
        /// UI thread has rebuilt the table. Any exception from that call, including one thrown
        /// inside UpdateTable, is swallowed.
        /// </summary>
        public override void UpdateResult()
        {
            if (this.dataTable.InvokeRequired)
            {
                try
                {
                    this.Invoke((Delegate)new MethodInvoker(this.UpdateResult));
                }
                catch (Exception)
                {
                }
            }
            else
                this.m_controller.UpdateTable(this.dataTable);
        }
        
        /// <summary>
        /// Follows the same thread rule as UpdateResult, but it only repaints the options panel
        /// through Control.Update, and it checks the options panel's InvokeRequired.
        /// </summary>
        public override void UpdateOptions()
        {
            if (this.optionsPanel.InvokeRequired)
            {
                try
                {
                    this.Invoke((Delegate)new MethodInvoker(((Control)this.optionsPanel).Update));
                }
                catch (Exception)
                {
                }
            }
            else
                this.optionsPanel.Update();
        }
        
        public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            base.PrintDisplay(g, plotWidth, plotHeight);
        }
        
        /// <summary>
        /// Null-checked because the components container may never have been created.
        /// </summary>
        private void DisposeComponents()
        {
            Container container = this.components;
            if (container != null)
                ((IDisposable)container).Dispose();
        }
        
        /// <summary>
        /// Puts the options panel in the first column of the inherited side-bar layout, which is
        /// fixed at 200 wide. It then fills the inherited context menu with font-size, copy and
        /// save items while that menu's layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            this.optionsPanel = new OptionsPanel_PeakTrack();
            this.dataTableContextMenu.SuspendLayout();
            this.optionsPanel.Dock = DockStyle.Fill;
            this.optionsPanel.Location = new Point(0, 0);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.Size = new Size(200, 300);
            this.optionsPanel.TabIndex = 5;
            this.tableSideBarLayout.ColumnStyles[0].Width = 200f;
            this.tableSideBarLayout.Controls.Add((Control)this.optionsPanel, 0, 0);
            this.dataTableContextMenu.Items.AddRange(new ToolStripItem[]
            {
                this.dtcm_IncreaseFontSize,
                this.dtcm_DecreaseFontSize,
                this.dtcm_CopyToClipBoard,
                this.dtcm_SaveToFile
            });
            this.dataTableContextMenu.ResumeLayout(false);
        }
        
        private void DisplayColumnSelectionDialog()
        {
            this.DisplayColumnSelectionDialog(this.m_controller);
        }
        
        /// <summary>
        /// Reports the analysis type so the receiver knows which analysis to quit.
        /// </summary>
        protected override void btn_Close_Click(object sender, EventArgs e)
        {
            this.raise_OnQuitAnalysis(typeof(OSNRAnalysis));
        }
        
        protected override void dtcm_SaveToFile_Click(object sender, EventArgs e)
        {
            this.SaveToFile(this.m_controller);
        }
        
        protected override void dtcm_CopyToClipBoard_Click(object sender, EventArgs e)
        {
            // A tab separates the cells in the copied text.
            this.CopyToClipboard(this.m_controller, "\t");
        }
        
        /// <summary>
        /// The finally block makes base disposal run even if disposing the components throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
    }
}

namespace FTSGUI
{
    /// <summary>
    /// Peak-track panel built on the extreme-point analysis panel. Its title names the analyzed
    /// trace, and its table comes from the controller given to AddController.
    /// </summary>
    internal class AnalysisPanel_PeakTrack : AnalysisPanel_ExtremePointAnalysis
    {
        private Container components;
        private AnalysisController_PeakTrack m_controller;
        
        public AnalysisPanel_PeakTrack()
        {
            this.InitializeComponent();
            this.Title = "Peak Track";
        }
        
        public void AddController(AnalysisController_PeakTrack controller)
        {
            this.m_controller = controller;
            this.optionsPanel.AddController(controller);
        }
        
        private void DisposeComponents()
        {
            Container container = this.components;
            if (container != null)
                ((IDisposable)container).Dispose();
        }
        
        /// <summary>
        /// Reads the trace index from the controller, so AddController must have run first.
        /// </summary>
        protected override void UpdateTitle()
        {
            this.Title = "Peak Track of Trace " + Trace.GetLetterStringFromIndex((uint)this.m_controller.AnalyzedTraceIdx);
        }
        
        protected override void btn_Close_Click(object sender, EventArgs e)
        {
            this.raise_OnQuitAnalysis(typeof(PeakTrackAnalysis));
        }
        
        /// <summary>
        /// Hooks the two inherited context-menu items, add a fixed marker and move the movable
        /// markers, to their click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtcm_AddFixedMarkereHere.Click += dtcm_AddFixedMarkerHere_Click;
            this.dtcm_MoveMovableMarkersHere.Click += new EventHandler(this.dtcm_MoveMovableMarkersHere_Click);
        }
        
        /// <summary>
        /// Gives the base class the controller set by AddController; this is null before that call.
        /// </summary>
        protected override AnalysisController_DataTable GetController()
        {
            return (AnalysisController_DataTable)this.m_controller;
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
    }
}

namespace FTSGUI
{
    /// <summary>
    /// List view that can print its items and copy them as text.
    /// </summary>
    public class ThorlabsListView : ListView, IPrintableUserControl
    {
        /// <summary>
        /// Margin values that PrintDisplay_CalculateLayout multiplies directly by the plot width
        /// and height.
        /// </summary>
        public ThorlabsUCPrintingProperties PrintProperties;
        public ContextMenuStrip listViewContextMenu;
        public ToolStripMenuItem lv_CopyToClipBoard;
        private Container components;
        
        /// <summary>
        /// Double buffering reduces flicker when the list redraws.
        /// </summary>
        public ThorlabsListView()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
            this.PrintProperties = new ThorlabsUCPrintingProperties();
        }
        
        /// <summary>
        /// Does nothing for an empty list, leaving the target untouched. Otherwise it paints the
        /// background in the list's back colour, computes the layout, draws the header row and then
        /// the items. That order matters because both drawing steps read rectangles produced by the
        /// layout step. A fresh properties object is used for each call, so nothing carries over
        /// between prints.
        /// </summary>
        public virtual void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            if (this.Items.Count == 0)
                return;
            ThorlabsListView.ThorlabsListView_PrintProperties printProperties = new ThorlabsListView.ThorlabsListView_PrintProperties();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            Color backColor = this.BackColor;
            g.FillRectangle((Brush)new SolidBrush(backColor), 0.0f, 0.0f, (float)plotWidth, (float)plotHeight);
            this.PrintDisplay_CalculateLayout(g, plotWidth, plotHeight, printProperties);
            this.PrintDisplay_DrawHeader(g, printProperties);
            this.PrintDisplay_DrawElements(g, printProperties);
        }
        
        public void lvcm_CopyToClipBoard_Click(object sender, EventArgs e)
        {
            this.CopyToClipBoard("\t");
        }
        
        /// <summary>
        /// Puts the same text on the clipboard in two forms: as plain text and as a UTF-8 stream
        /// under the CSV format, so a target asking for either one gets it. The true flag keeps the
        /// data on the clipboard after the application exits.
        /// </summary>
        public void CopyToClipBoard(string separator)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetText(this.GetListViewText(separator));
            dataObject.SetData(DataFormats.CommaSeparatedValue, (object)new MemoryStream(Encoding.UTF8.GetBytes(this.GetListViewText(separator))));
            Clipboard.SetDataObject((object)dataObject, true);
        }
        
        private void DisposeComponents()
        {
            Container container = this.components;
            if (container != null)
                ((IDisposable)container).Dispose();
        }
        
        /// <summary>
        /// Creates the context menu inside the components container, so DisposeComponents disposes
        /// it. The menu has one copy item wired to lvcm_CopyToClipBoard_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ContextMenuStrip = this.listViewContextMenu;
            this.listViewContextMenu = new ContextMenuStrip((IContainer)this.components);
            this.lv_CopyToClipBoard = new ToolStripMenuItem();
            this.listViewContextMenu.SuspendLayout();
            this.ContextMenuStrip = this.listViewContextMenu;
            this.listViewContextMenu.Name = "listViewContextMenu";
            this.listViewContextMenu.Size = new Size(153, 70);
            this.lv_CopyToClipBoard.Name = "lv_CopyToClipBoard";
            this.lv_CopyToClipBoard.Size = new Size(152, 22);
            this.lv_CopyToClipBoard.Text = "Copy To Clipboard";
            this.lv_CopyToClipBoard.Click += new EventHandler(this.lvcm_CopyToClipBoard_Click);
            this.listViewContextMenu.Items.AddRange(new ToolStripItem[] { this.lv_CopyToClipBoard });
            this.listViewContextMenu.ResumeLayout(false);
        }
        
        /// <summary>
        /// Every cell, including the last, is followed by the separator, and each line ends with
        /// CRLF. For example, with a tab separator and columns A and B, the header line is A, tab,
        /// B, tab, CRLF. Item lines write every subitem an item has, not one per column. An empty
        /// list gives only the header line.
        /// </summary>
        private string GetListViewText(string separator)
        {
            StringBuilder stringBuilder = new StringBuilder(1024);
            string str = "\r\n";
            for (int index = 0; index < this.Columns.Count; ++index)
            {
                stringBuilder.Append(this.Columns[index].Text);
                stringBuilder.Append(separator);
            }
            stringBuilder.Append(str);
            for (int index1 = 0; index1 < this.Items.Count; ++index1)
            {
                for (int index2 = 0; index2 < this.Items[index1].SubItems.Count; ++index2)
                {
                    stringBuilder.Append(this.Items[index1].SubItems[index2].Text);
                    stringBuilder.Append(separator);
                }
                stringBuilder.Append(str);
            }
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// There is one row for the header plus one per item. The font height is a fortieth of the
        /// plot height, so a 400-unit plot gets a font of 10. The columns share the plot width
        /// equally, starting at the left margin, so with any left margin above zero the last
        /// column runs past the right edge. Row height is the measured height of sample text.
        /// </summary>
        private void PrintDisplay_CalculateLayout(Graphics g, uint plotWidth, uint plotHeight, ThorlabsListView.ThorlabsListView_PrintProperties printProperties)
        {
            int rowCount = this.Items.Count + 1;
            float height = (float)plotHeight;
            Font font = new Font(Control.DefaultFont.FontFamily, height / 40f);
            printProperties.dataFont = font;
            printProperties.headerFont = font;
            float width = (float)plotWidth;
            float columnWidth = width / this.Columns.Count;
            SizeF textSize = g.MeasureString("Test", font);
            printProperties.elementRect = new RectangleF[rowCount, this.Columns.Count];
            // The top margin is applied once, before the header row, while each row's x position
            // restarts at the left margin.
            float y = (float)(this.PrintProperties.TopMargin_percent * height);
            for (int row = 0; row < rowCount; ++row)
            {
                float x = (float)(this.PrintProperties.LeftMargin_percent * width);
                for (int column = 0; column < this.Columns.Count; ++column)
                {
                    printProperties.elementRect[row, column] = new RectangleF(x, y, columnWidth, textSize.Height);
                    x += columnWidth;
                }
                y += textSize.Height;
            }
        }
        
        /// <summary>
        /// Layout row 0 holds the header, so item i is drawn into layout row i + 1; the counter
        /// starts at 1 and reads item index1 - 1. Each cell is filled with the item's back colour,
        /// written in its fore colour with the data font, and outlined in the control-dark pen.
        /// </summary>
        private void PrintDisplay_DrawElements(Graphics g, ThorlabsListView.ThorlabsListView_PrintProperties printProperties)
        {
            Pen pen = new Pen(SystemColors.ControlDark, 1f);
            if (this.Items.Count <= 0)
                return;
            int index1 = 1;
            do
            {
                ListViewItem listViewItem = this.Items[index1 - 1];
                SolidBrush solidBrush1 = new SolidBrush(listViewItem.ForeColor);
                SolidBrush solidBrush2 = new SolidBrush(listViewItem.BackColor);
                int index2 = 0;
                // One subitem per layout column; an item with fewer subitems would fail here.
                do
                {
                    g.FillRectangle((Brush)solidBrush2, printProperties.elementRect[index1, index2]);
                    g.DrawString(listViewItem.SubItems[index2].Text, printProperties.dataFont, (Brush)solidBrush1, printProperties.elementRect[index1, index2]);
                    Rectangle rectangle = new Rectangle((int)printProperties.elementRect[index1, index2].X, (int)printProperties.elementRect[index1, index2].Y, (int)printProperties.elementRect[index1, index2].Width, (int)printProperties.elementRect[index1, index2].Height);
                    g.DrawRectangle(pen, rectangle);
                    ++index2;
                }
                while (index2 < this.Columns.Count);
                ++index1;
            }
            while (index1 - 1 < this.Items.Count);
        }
        
        /// <summary>
        /// Header cells use fixed black-on-light-grey rather than the list's colours. They are
        /// drawn with dataFont, which the layout step sets to the same font as headerFont.
        /// </summary>
        private void PrintDisplay_DrawHeader(Graphics g, ThorlabsListView.ThorlabsListView_PrintProperties printProperties)
        {
            Pen pen = new Pen(SystemColors.ControlDark, 1f);
            SolidBrush textBrush = new SolidBrush(Color.Black);
            SolidBrush backBrush = new SolidBrush(Color.LightGray);
            for (int index = 0; index < this.Columns.Count; ++index)
            {
                g.FillRectangle((Brush)backBrush, printProperties.elementRect[0, index]);
                g.DrawString(this.Columns[index].Text, printProperties.dataFont, (Brush)textBrush, printProperties.elementRect[0, index]);
                Rectangle rectangle = new Rectangle((int)printProperties.elementRect[0, index].X, (int)printProperties.elementRect[0, index].Y, (int)printProperties.elementRect[0, index].Width, (int)printProperties.elementRect[0, index].Height);
                g.DrawRectangle(pen, rectangle);
            }
        }
        
        /// <summary>
        /// The finally block makes base disposal run even if disposing the components throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }
        
        /// <summary>
        /// Layout for one print: a rectangle per row and column, with row 0 as the header, plus the
        /// two fonts. PrintDisplay_CalculateLayout fills it before either drawing step reads it.
        /// </summary>
        private class ThorlabsListView_PrintProperties
        {
            public RectangleF[,] elementRect;
            public Font headerFont;
            public Font dataFont;
            
            public ThorlabsListView_PrintProperties()
            {
                this.elementRect = (RectangleF[,])null;
            }
        }
    }
}

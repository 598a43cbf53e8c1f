/*
 * Shows a long term measurement as a stack of collapsible plots, one per parameter, below a status
 * panel, and lets the user stop, continue, clear, save to CSV, print or save an image of it.
 * m_longTermTest and m_longTermController must be assigned before the form loads, because Load
 * reads the parameter count from the test to build the panels. CalculateLayout sizes the panels on
 * load, on every resize and on every collapse or expand. UpdateGraphs pushes the current series
 * into the plots, while StopCollection and RestartCollection flip the test's Running flag and swap
 * which toolbar buttons are enabled. Window size and position round-trip through the Configuration
 * XML, and a one-second timer refreshes the status panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml.Linq;

namespace FTSGUI
{
    using DortaTo;
    using FTSTimeSeries;

    

    /// <summary>
    /// Overrides the screenshot renderer of its printable base form so that printing and saving
    /// images produce one stacked image of every plot.
    /// </summary>
    internal class TimeSeriesWindow : ThorlabsPrintableForm
    {
        #region Consts

        /// <summary>The minimum width for a single plot.</summary>
        public static int MIN_PLOT_WIDTH = 100;

        /// <summary>The minimum height for a single plot.</summary>
        public static int MIN_PLOT_HEIGHT = 100;

        #endregion

        #region Protected Members

        /// <summary>
        /// The preferred width of the window. Only used when one parameter plot.
        /// </summary>
        protected int m_preferredWindowWidth;

        /// <summary>
        /// The preferred height of the window. Only used when one parameter plot.
        /// </summary>
        protected int m_preferredWindowHeight;

        /// <summary>
        /// The preferred X location of the window. Only used when one parameter plot.
        /// </summary>
        protected int m_preferredWindowLocationX;

        /// <summary>
        /// The preferred Y location of the window. Only used when one parameter plot.
        /// </summary>
        protected int m_preferredWindowLocationY;

        #endregion

        /// <summary>
        /// Default constructor. Initializes all fields to default values.
        /// </summary>
        public TimeSeriesWindow()
        {
            InitializeComponent();

            // The colors are only stored here, because the plots do not exist until Load, which
            // copies these values into each display it creates.
            m_plotColor = Color.Black;
            m_plotBackColor = Color.White;

            xAxisUnit = 0;
            xAxisUnitStr = "seconds";
            m_columnNum = 1;
            m_rowNum = 1;
        }

        /// <summary>
        /// Called when the long term test finishes.
        /// </summary>
        public void OnLongTermTestFinished()
        {
            // StopCollection is thread-safe and does not depend on anything other than time server
            StopCollection();
        }

        #region Configuration For Serialization

        /// <summary>
        /// Property configuration.
        /// </summary>
        public virtual XElement Configuration
        {
            // The element is named CurveFitDialogConfiguration, and its child names must match the
            // ones the setter reads back.
            get
            {
                XElement curveFitDialogConfig = new XElement("CurveFitDialogConfiguration");
                curveFitDialogConfig.Add(new XElement("WindowHeight", Height));
                curveFitDialogConfig.Add(new XElement("WindowWidth", Width));
                curveFitDialogConfig.Add(new XElement("LocationX", Location.X));
                curveFitDialogConfig.Add(new XElement("LocationY", Location.Y));
                return curveFitDialogConfig;
            }
            set
            {
                // A null value is ignored. Each child is read on its own, so a missing or
                // non-integer child leaves that preferred value unchanged. Nothing is applied to
                // the window here; Load applies the stored values.
                if (null != value)
                {
                    int prefHeight, prefWidth, locationX, locationY;

                    XElement valueHeight = value.Element("WindowHeight");
                    if (null != valueHeight && int.TryParse(valueHeight.Value, out prefHeight))
                    {
                        m_preferredWindowHeight = prefHeight;
                    }

                    XElement valueWidth = value.Element("WindowWidth");
                    if (null != valueWidth && int.TryParse(valueWidth.Value, out prefWidth))
                    {
                        m_preferredWindowWidth = prefWidth;
                    }

                    XElement valueLocX = value.Element("LocationX");
                    if (null != valueLocX && int.TryParse(valueLocX.Value, out locationX))
                    {
                        m_preferredWindowLocationX = locationX;
                    }

                    XElement valueLocY = value.Element("LocationY");
                    if (null != valueLocY && int.TryParse(valueLocY.Value, out locationY))
                    {
                        m_preferredWindowLocationY = locationY;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void Dispose_Generated()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Handles our close callback event.
        /// </summary>
        [System.ComponentModel.Category("Action")]
        public event WindowClosingCallback CloseCallback;

        /// <summary>
        /// The null check lets the form close without error when nobody has subscribed.
        /// </summary>
        protected void raise_CloseCallback()
        {
            if (CloseCallback != null)
            {
                CloseCallback();
            }
        }

        /// <summary>
        /// Updates all displayed plots for every parameter with current long term test data.
        /// </summary>
        public void UpdateGraphs()
        {
            // The test is read into a local for the null check, so the loop does nothing after
            // FormClosing has cleared m_longTermTest.
            FTSTimeSeries.LongTermTest test = m_longTermTest;
            if (null != test)
            {
                UInt32 end = test.ParameterNum;
                ITimeSeries series;
                double maxOffset = 0;

                Int32 n = 0;
                while (n < end)
                {
                    series = m_longTermTest.GetParameter((uint)n);

                    // Time offset is guaranteed to be monotonically increasing.
                    if (series.Length > 0)
                    {
                        maxOffset = Math.Max(maxOffset, series.get_TimeOffset(series.Length - 1));
                    }

                    // displays and cPanel are indexed by parameter number, so Load must already
                    // have built them for the same parameter count. The title is refreshed because
                    // it is taken from the display after its values change.
                    displays[n].UpdateValues(series);
                    cPanel[n].PanelTitle = displays[n].GetTitle();
                    ++n;
                }
            }
        }

        /// <summary>
        /// Stop collection. This is thread safe and does not need to happen
        /// on the window thread. It will cause a change in the displayed control states.
        /// </summary>
        public void StopCollection()
        {
            // The resource manager is needed to load the start icon that the button shows while
            // collection is stopped.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesWindow));
            if (null != m_longTermTest)
            {
                // The toolbar changes below are made even when no test is attached.
                m_longTermTest.Running = false;
            }
            tsbSave.Enabled = true;
            tsbClear.Enabled = true;
            tsbPrintImage.Enabled = true;
            tsbSaveImage.Enabled = true;

            // Once the test has reached its duration limit, the start/stop button stays disabled
            // until tsbClear_Click clears the data and enables it again.
            if (null != m_longTermTest && m_longTermTest.HasReachedDurationLimit)
            {
                tsbStartStop.Enabled = false;
            }

            // The button now offers Continue; RestartCollection puts back the stop icon and text.
            tsbStartStop.Image = (System.Drawing.Image)(resources.GetObject("start.Image"));
            tsbStartStop.Text = "Continue";
            tsbStartStop.ToolTipText = "Continue the Long Term Measurement";
        }

        /// <summary>
        /// Restarts the Collection. This is thread safe and does not
        /// need to happen on the window thread.
        /// </summary>
        public void RestartCollection()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesWindow));
            // There is no null check here, unlike StopCollection, so a test must be attached.
            m_longTermTest.Running = true;
            // While collection runs, saving, clearing and the image actions are disabled;
            // StopCollection enables them again.
            tsbSave.Enabled = false;
            tsbClear.Enabled = false;
            tsbPrintImage.Enabled = false;
            tsbSaveImage.Enabled = false;

            tsbStartStop.Image = (System.Drawing.Image)(resources.GetObject("tsbStartStop.Image"));
            tsbStartStop.Text = "Stop";
            tsbStartStop.ToolTipText = "Stop the Currently Running Measurement";

            // Ensure the the device has started its collection
            m_longTermController.OnRestartLongTermExperiment();
        }

        /// <summary>
        /// Set/Returns the color to use in drawing Long Term plots.
        /// </summary>
        public System.Drawing.Color PlotColor
        {
            get
            {
                return m_plotColor;
            }

            set
            {
                m_plotColor = value;
                // Setting the color repaints existing plots at once through UpdatePlotColors.
                // Before Load, it only stores the value.
                UpdatePlotColors();
            }
        }

        /// <summary>
        /// Set/Returns the color to use in drawing Long Term plots.
        /// </summary>
        public System.Drawing.Color PlotBackColor
        {
            get
            {
                return m_plotBackColor;
            }

            set
            {
                m_plotBackColor = value;
                UpdatePlotColors();
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesWindow));
            this.toolStripMenu = new System.Windows.Forms.ToolStrip();
            this.tsbStartStop = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.statusPanel = new FTSGUI.LongTermStatusPanel();
            this.scrollPanel = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tsbPrintImage = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveImage = new System.Windows.Forms.ToolStripButton();
            this.tsbShowHideStat = new System.Windows.Forms.ToolStripButton();
            this.statusUpdateTimer = new System.Windows.Forms.Timer();
            this.toolStripMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMenu
            // 
            this.toolStripMenu.AutoSize = false;
            this.toolStripMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbStartStop,
            this.tsbSave,
            this.tsbSaveImage,
            this.tsbPrintImage,
            this.tsbClear,
            this.tsbShowHideStat});
            this.toolStripMenu.Location = new System.Drawing.Point(0, 0);
            this.toolStripMenu.Name = "toolStripMenu";
            this.toolStripMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripMenu.Size = new System.Drawing.Size(576, 63);
            this.toolStripMenu.TabIndex = 0;
            this.toolStripMenu.Text = "tsMain";
            // 
            // tsbStartStop
            // 
            this.tsbStartStop.AutoSize = false;
            this.tsbStartStop.Image = ((System.Drawing.Image)(resources.GetObject("tsbStartStop.Image")));
            this.tsbStartStop.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbStartStop.Name = "tsbStartStop";
            this.tsbStartStop.Size = new System.Drawing.Size(60, 60);
            this.tsbStartStop.Text = "Stop";
            this.tsbStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbStartStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbStartStop.ToolTipText = "Stop the Currently Running Measurement";
            this.tsbStartStop.Click += new System.EventHandler(this.tsbStartStop_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.AutoSize = false;
            this.tsbSave.Enabled = false;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(60, 60);
            this.tsbSave.Text = "Save";
            this.tsbSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSave.ToolTipText = "Save the Collected Data to File";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbClear
            // 
            this.tsbClear.AutoSize = false;
            this.tsbClear.Enabled = false;
            this.tsbClear.Image = ((System.Drawing.Image)(resources.GetObject("tsbClear.Image")));
            this.tsbClear.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Size = new System.Drawing.Size(60, 60);
            this.tsbClear.Text = "Clear Data";
            this.tsbClear.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbClear.ToolTipText = "Clear All Collected Data";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // scrollPanel
            // 
            
            this.scrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollPanel.Location = new System.Drawing.Point(3, 218);
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Size = new System.Drawing.Size(89, 24);
            this.scrollPanel.TabIndex = 12;
            this.scrollPanel.AutoScroll = true;
            // 
            // statusPanel
            // 
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusPanel.Location = new System.Drawing.Point(3, 218);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(89, 24);
            this.statusPanel.TabIndex = 12;

            // 
            // statusUpdateTimer
            //
            this.statusUpdateTimer.Interval = 1000;
            this.statusUpdateTimer.Enabled = true;
            this.statusUpdateTimer.Tick += new EventHandler(this.StatusUpdateTick);

            // 
            // tsbPrintImage
            // 
            this.tsbPrintImage.AutoSize = false;
            this.tsbPrintImage.Enabled = false;
            this.tsbPrintImage.Image = ((System.Drawing.Image)(resources.GetObject("tsbPrintImage.Image")));
            this.tsbPrintImage.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbPrintImage.Name = "tsbPrintImage";
            this.tsbPrintImage.Size = new System.Drawing.Size(60, 60);
            this.tsbPrintImage.Text = "Print\r\nImage";
            this.tsbPrintImage.ToolTipText = "Print the result of the long term experiment";
            this.tsbPrintImage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbPrintImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbPrintImage.Click += new System.EventHandler(this.OnUserClicked_PrintForm);
            // 
            // tsbShowHideStat
            // 
            this.tsbShowHideStat.AutoSize = false;
            this.tsbShowHideStat.Enabled = true;
            this.tsbShowHideStat.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowHideStat.Image")));
            this.tsbShowHideStat.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbShowHideStat.Name = "tsbShowHideStat";
            this.tsbShowHideStat.Size = new System.Drawing.Size(60, 60);
            this.tsbShowHideStat.Text = "Show\r\nStatistics";
            this.tsbShowHideStat.ToolTipText = "Show or hide the statistics about the current long term experiment.";
            this.tsbShowHideStat.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbShowHideStat.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbShowHideStat.Click += new System.EventHandler(this.tsbShowHideStat_Clicked);
            // 
            // tsbSaveImage
            // 
            this.tsbSaveImage.AutoSize = false;
            this.tsbSaveImage.Enabled = false;
            this.tsbSaveImage.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveImage.Image")));
            this.tsbSaveImage.ImageTransparentColor = System.Drawing.Color.Silver;
            this.tsbSaveImage.Name = "tsbSaveImage";
            this.tsbSaveImage.Size = new System.Drawing.Size(60, 60);
            this.tsbSaveImage.Text = "Save\r\nImage";
            this.tsbSaveImage.ToolTipText = "Save an image with the result of the long term experiment to file.";
            this.tsbSaveImage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbSaveImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSaveImage.Click += new System.EventHandler(this.OnUserClicked_SaveScreenshot);
            // 
            // TimeSeriesWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 600);
            this.Controls.Add(this.scrollPanel);
            this.Controls.Add(this.toolStripMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TimeSeriesWindow";
            this.Text = "Long Term Measurement";
            this.Load += new System.EventHandler(this.TimeSeriesWindow_Load);
            this.Resize += new System.EventHandler(this.TimeSeriesWindow_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimeSeriesWindow_FormClosing);
            this.toolStripMenu.ResumeLayout(false);
            this.toolStripMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// called when stop/start button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbStartStop_Click(object sender, EventArgs e)
        {
            // The test's Running flag alone decides the action, so the button text and icon do not
            // take part in it.
            if (m_longTermTest.Running)
            {
                StopCollection();
            }
            else
            {
                RestartCollection();
            }

        }

        /// <summary>
        /// Save data to file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            // The filter is set on each click and offers CSV first, with all files as a fallback.
            saveFileDialog.Filter = "Comma Separated Values|*.csv|All files|*.*";

            /* prompt the user to choose save location and save format */
            QueryCSVExportOptionsDialog queryCSVExportOptionsDialog = new QueryCSVExportOptionsDialog();

            LongTermFileStreamOptions options = new LongTermFileStreamOptions();
            // Both the file dialog and the separator dialog must return OK. Cancelling either one
            // writes nothing.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The full file name chosen by the user is stored in Directory and passed to
                // WriteToDisk as is.
                options.Directory = saveFileDialog.FileName;

                if (queryCSVExportOptionsDialog.ShowDialog() == DialogResult.OK)
                {
                    char columnSeparator = queryCSVExportOptionsDialog.ColumnSeparator;
                    options.ColumnSeparator = columnSeparator;

                    // Write this sucker to disk. The test can continue running while
                    // this operation is in process.
                    try
                    {
                        // Any exception from the write is shown in a message box, so a failed save
                        // does not escape the click handler.
                        m_longTermTest.WriteToDisk(options.Directory, columnSeparator);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }


        private void tsbClear_Click(object sender, EventArgs e)
        {
            // Data is cleared only on an explicit Yes.
            if (DialogResult.Yes == MessageBox.Show("This will clear all collected data. Proceed?", "Delete Data?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                m_longTermTest.ClearData();
                UpdateGraphs();

                // The button is enabled again because StopCollection may have disabled it when the
                // duration limit was reached.
                tsbStartStop.Enabled = true;
            }
        }
        
 
        private void tsbShowHideStat_Clicked(object sender, EventArgs e)
        {
            // The new state is the inverse of the first plot's state and is applied to every plot,
            // so all plots show or hide statistics together. At least one display must exist.
            bool show = !displays[0].ShowStatistics;
            foreach (TimeSeriesPanel t in displays)
            {
                t.ShowStatistics = show;
            }
            tsbShowHideStat.Checked = show;

        }

        /// <summary>
        /// The icon resource is loaded again here so the button starts with the stop icon, since
        /// collection begins in the running state.
        /// </summary>
        private void TimeSeriesWindow_Load(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesWindow));
            tsbStartStop.Image = (System.Drawing.Image)(resources.GetObject("tsbStartStop.Image"));

            // one more for the status panel
            allCollapsiblePanels = new CollapsiblePanel[m_longTermTest.ParameterNum + 1];

            // cPanel holds the same panel objects as allCollapsiblePanels from index 1 onward, so
            // one panel per parameter.
            cPanel = new CollapsiblePanel[m_longTermTest.ParameterNum];

            // The starting height of each plot is an equal share of the window height less 100 for
            // the status panel, but at least 100. With zero parameters there is no plot to share it.
            int expHeight = Math.Max(100, (Height - 100) / (int)Math.Max(1u, m_longTermTest.ParameterNum));
            
            // For example, with Height 600 and 2 parameters, expHeight is max(100, 500 / 2) = 250,
            // and 3 panels are created at y = 0, 250 and 500. Those positions are provisional,
            // because the status panel and the plots are placed again below and by
            // CalculateLayout.
            uint i = 0;
            uint numCPanels = m_longTermTest.ParameterNum + 1;

            int cHeight = 0;
            while (i < numCPanels)
            {
                allCollapsiblePanels[i] = new CollapsiblePanel();
                allCollapsiblePanels[i].SuspendLayout();
                
                allCollapsiblePanels[i].Anchor =
                    AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                allCollapsiblePanels[i].ExpandedHeight = expHeight;
                allCollapsiblePanels[i].Location = new System.Drawing.Point(0, cHeight);
                allCollapsiblePanels[i].Name = "collapsiblePanel" + i;
                allCollapsiblePanels[i].TabIndex = 0;
                allCollapsiblePanels[i].Parent = this;
                // Every panel raises StateChanged into CalculateLayout, so collapsing or expanding
                // any panel, the status panel included, re-flows the whole stack.
                allCollapsiblePanels[i].FitToParent = true;

                allCollapsiblePanels[i].StateChanged += new FTSGUI.DelegateStateChanged(this.CalculateLayout);

                i++;
                cHeight += expHeight;
            }

            // The status panel receives the controller that it reports on.
            statusPanel.m_longTermController = m_longTermController;
            //Status panel is the first one.
            cStatusPanel = allCollapsiblePanels[0];

            cStatusPanel.ContentPanel.Controls.Add(statusPanel);
            cStatusPanel.PanelTitle = "Measurement Status";
            cStatusPanel.Location = new System.Drawing.Point(0, 0);
            // The status panel keeps a fixed expanded height of 100, which is the same 100 that
            // expHeight sets aside and that k starts from below.
            cStatusPanel.ExpandedHeight = 100;

            cStatusPanel.Size = new Size(Width, 100);
            scrollPanel.Controls.Add(cStatusPanel);

            // With zero parameters, only the status panel is added. Layout is not run, and the
            // preferred window size is not applied.
            if (m_longTermTest.ParameterNum != 0)
            {
                // for determining data type
                FTSCommon.TypeInformation typeInformation = new FTSCommon.TypeInformation();

                displays = new FTSGUI.TimeSeriesPanel[m_longTermTest.ParameterNum];
                // k stacks the plots directly under the 100-pixel status panel, each one expHeight
                // tall.
                for (int n = 0, k = 100; n < (int)m_longTermTest.ParameterNum; ++n)
                {
                    // Only the final plot is built with true. CalculateLayout and the screenshot
                    // also give the last plot extra height.
                    bool lastOne = n == m_longTermTest.ParameterNum - 1;
                    displays[n] = new FTSGUI.TimeSeriesPanel(lastOne);

                    ITimeSeries series = m_longTermTest.GetParameter((uint)n);

                    displays[n].BackgroundColor = m_plotBackColor;
                    displays[n].ForegroundColor = m_plotColor;
                    displays[n].ParameterName = series.Name;
                    displays[n].YAxisUnit = series.Unit;
                    // A series is flagged as integer or as boolean from its original data type.
                    // Any other type sets neither flag.
                    if(typeInformation.IsIntegerType(series.OriginalDataType()))
                    {
                        displays[n].IsIntegerValues = true;
                    }
                    else if (typeInformation.IsBooleanType(series.OriginalDataType()))
                    {
                        displays[n].IsBooleanValues = true;
                    }
                    displays[n].Dock = System.Windows.Forms.DockStyle.Fill;
                    // A change to one plot's horizontal range is sent to every other plot through
                    // OnHorizontalScaleChanged.
                    displays[n].HorizontalChanged
                        += new FTSGUI.LongTermPanelHorizontalScaleChange(this.OnHorizontalScaleChanged);

                    // The offset is one because index 0 holds the status panel.
                    cPanel[n] = allCollapsiblePanels[n + 1];
                    cPanel[n].ContentPanel.Controls.Add(displays[n]);
                    cPanel[n].PanelTitle = displays[n].GetTitle();
                    cPanel[n].ExpandedHeight = expHeight;
                    cPanel[n].Location = new System.Drawing.Point(0, k);
                    cPanel[n].Size = new Size(Width, expHeight);

                    scrollPanel.Controls.Add(cPanel[n]);
                    cPanel[n].ResumeLayout();
                    k += expHeight;
                }
                
                cStatusPanel.ResumeLayout();

                // Layout runs once all panels exist, so the provisional positions above are
                // replaced.
                CalculateLayout();

                // The stored size and location are applied only when both the preferred height and
                // width are non-zero, which means Configuration supplied them. Changing the size
                // raises Resize, which lays the panels out again.
                if (0 != m_preferredWindowHeight)
                {
                    int prefWidth = m_preferredWindowWidth;

                    if (0 != prefWidth)
                    {
                        Width = prefWidth;
                        Height = m_preferredWindowHeight;
                        Location = new System.Drawing.Point(m_preferredWindowLocationX, m_preferredWindowLocationY);
                    }
                }
            }
        }

        private void TimeSeriesWindow_Resize(object sender, EventArgs e)
        {
            // Each resize re-flows the plots to fill the new scroll area.
            CalculateLayout();
        }

        private void TimeSeriesWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Collection is stopped first. The test reference is then dropped, so later
            // UpdateGraphs calls do nothing, and only after that are subscribers notified.
            StopCollection();
            m_longTermTest = null;

            raise_CloseCallback();
        }

        /// <summary>
        /// Updates the line colors of all the plots with current colors.
        /// </summary>
        private void UpdatePlotColors()
        {
            // Before Load there are no plots yet; Load gives each new plot the stored colors.
            if (displays == null) return;
            // Every existing plot receives both colors, even when only one of them changed.
            foreach (TimeSeriesPanel panel in displays)
            {
                panel.BackgroundColor = m_plotBackColor;
                panel.ForegroundColor = m_plotColor;
            }
        }
        
        /// <summary>
        /// Calculates the layout of subplots based on the size of the form.
        /// </summary>
        private void CalculateLayout()
        {
            // Minimizing can report a zero size; layout is skipped then so the heights are not
            // computed from it. So is a resize before Load made the panels (Mono scales the form
            // to its font within InitializeComponent).
            if (Height == 0 || Width == 0 || cPanel == null) return;
            int subPosition;
            float height;
            const int pad = 30;

            // A 30-pixel margin is kept from the form width for every panel.
            int maxWidth = Width - pad;

            int statusHeight;
            // A collapsed status panel only takes its collapsed height, which leaves more room for
            // the plots.
            if (cStatusPanel.PanelState == PanelStateOptions.Collapsed)
            {
                statusHeight = cStatusPanel.CollapsedHeight;
            }
            else
            {
                statusHeight = cStatusPanel.ExpandedHeight;
            }

            int numExp = 0;
            CollapsiblePanel lastPanel = cPanel[cPanel.Length - 1];
            int numCol = 0;

            // determine the number of expanded and collapsed panels
            int CollapsedHeight = cStatusPanel.CollapsedHeight;
            foreach (CollapsiblePanel col in cPanel)
            {
                if (col.PanelState == PanelStateOptions.Expanded)
                {
                    ++numExp;
                }
                else
                {
                    ++numCol;
                }
            }
            // When every plot is collapsed, nothing is laid out and the panels keep their previous
            // bounds.
            if (numExp != 0)
            {
                SuspendAllLayout();

                // When expanded, the last plot gets 35 extra pixels, so that space is taken away
                // before sharing.
                int extra = (lastPanel.PanelState == PanelStateOptions.Expanded) ? 35 : 0;

                // For example, with a scroll panel 600 high, the status panel expanded at 100 and
                // 3 plots all expanded: space = 600 - 0 - 35 - 100 = 465 and height = 155. The
                // plots go to y = 100, 255 and 410, and the last one is 190 high.
                int space = (scrollPanel.Height - numCol*CollapsedHeight - extra - (statusHeight));

                height = (float)(space / (float)(numExp));

                // Each expanded plot is at least 100 high. If that overflows the scroll panel, its
                // AutoScroll lets the user scroll.
                if (height < 100) height = 100;

                // Positions are offset by the scroll panel's AutoScrollPosition (negative once
                // scrolled) so the layout stays correct while the panel is scrolled.
                cStatusPanel.SetBounds(scrollPanel.AutoScrollPosition.X, scrollPanel.AutoScrollPosition.Y, maxWidth,
                 statusHeight);


                subPosition = statusHeight;

                int i = 0;
                foreach (CollapsiblePanel panel in cPanel)
                {
                    // The last plot is skipped here and sized separately below, with its extra 35
                    // pixels.
                    if (i == cPanel.Length - 1) break;

                    if (panel.PanelState == PanelStateOptions.Expanded)
                    {
                        panel.SetBounds(scrollPanel.AutoScrollPosition.X,
                                        subPosition + scrollPanel.AutoScrollPosition.Y, maxWidth, (int)height);
                        // The position is truncated to an int at each step, so fractional heights
                        // can lose a pixel per plot.
                        subPosition = (int)((float)subPosition + height + 0);
                    }
                    else
                    {
                        panel.SetBounds(scrollPanel.AutoScrollPosition.X,
                                        subPosition + scrollPanel.AutoScrollPosition.Y, maxWidth, CollapsedHeight);
                        subPosition = subPosition + CollapsedHeight;
                    }
                    ++i;
                }

                // resize the last plot
                if (lastPanel.PanelState == PanelStateOptions.Expanded)
                {
                    // 155 + 35 = 190 in the example above. A collapsed last plot is still given
                    // the shared height, not the collapsed height.
                    lastPanel.SetBounds(scrollPanel.AutoScrollPosition.X, subPosition + scrollPanel.AutoScrollPosition.Y, maxWidth, (int)(height + 35));
                }
                else
                {
                    lastPanel.SetBounds(scrollPanel.AutoScrollPosition.X, subPosition + scrollPanel.AutoScrollPosition.Y,
                     maxWidth, (int)(height));
                }
                ResumeAllLayout();
            }
        }

        private void OnHorizontalScaleChanged(FTSGUI.TimeSeriesPanel changedPanel)
        {
            // The range is read from the plot the user changed and is applied to all the others.
            // The changed plot is skipped because it already shows that range.
            double mn = changedPanel.DisplayedXMin();
            double mx = changedPanel.DisplayedXMax();
 
            foreach (TimeSeriesPanel p in displays)
            {
                if (changedPanel != p)
                {
                    p.SetDisplayedXRange(mn, mx);
                }
            }
        }

        void StatusUpdateTick(object sender, EventArgs e)
        {
            // Runs every 1000 ms, because statusUpdateTimer is enabled in InitializeComponent.
            statusPanel.Update();
        }

        #region Protected Members

        /// <summary>
        /// Renders the runtime graphs to graphics with the given width and height.
        /// </summary>
        /// <param name="width">The width of the picture in pixels to render.</param>
        /// <param name="height">The height of the picture in pixels to render.</param>
        /// <returns>A bitmap image of the current long term plot.</returns>
        protected override Bitmap RenderScreenShotToGraphics(UInt32 width, UInt32 height)
        {

            // e is the running top edge of the next plot and i is the plot width. buffer sets
            // aside 20 pixels of gap between each pair of plots.
            int e = 0, i;
            int buffer = Math.Max(0, (int)m_longTermTest.ParameterNum * 20 - 20);
            // The requested height is raised so that each plot gets at least 600 pixels plus the
            // gaps and the last plot's 120 extra pixels.
            height = Math.Max(height, m_longTermTest.ParameterNum * 600 + (UInt32) buffer + 120);
            Bitmap emptyScreenshot = CreateBitmap(width, height);
            Graphics graphics = Graphics.FromImage(emptyScreenshot);
            FillWithWhite(graphics, width, height);
            

            // For example, with 2 parameters and a requested height of 800: buffer = 20, height =
            // max(800, 1200 + 20 + 120) = 1340, and b = (1340 - 20 - 120) / 2 = 600. The plots are
            // drawn at y = 0 (600 high) and y = 620 (720 high), ending at 1340. Math.Max avoids a
            // division by zero when there are no parameters.
            int b = (int)((height - buffer - 120)/Math.Max(1u, m_longTermTest.ParameterNum));
            // Each plot is rendered 40 pixels narrower than the image.
            i = (int)width - 40;
            Pen p = new Pen(System.Drawing.Color.Black, 1.0f);

            UInt32 j = 0;
            while (j < m_longTermTest.ParameterNum)
            {
                int h;
                // Stepping by b + 20 leaves the 20-pixel gap counted in buffer.
                int k = b + 20;
                if (j == m_longTermTest.ParameterNum - 1)
                {
                    // The last plot is 120 pixels taller, which matches the 120 added to the image
                    // height.
                    h = b + 120;
                }
                else
                {
                    h = b;
                }
                Bitmap bitmap = CreateBitmap((uint)i, (uint)h);
                Graphics graphics2 = Graphics.FromImage(bitmap);
                FillWithWhite(graphics2, (uint)i, (uint) h);

                // Each plot draws itself into its own white bitmap, which is then copied into the
                // stacked image.
                displays[(int)j].PrintDisplay(graphics2, (uint)i, (uint)h);

                graphics.DrawImage(bitmap, 0, e);
                // A separator line is drawn at the top edge of every plot after the first, 20
                // pixels past the plot width.
                if (j > 0)
                {
                    graphics.DrawLine(p, 0, e, i + 20 , e);
                }
                j++;
                e += k;
            }

            return emptyScreenshot;
        }

        protected void SuspendAllLayout()
        {
            // allCollapsiblePanels must already exist, so this is only valid after Load.
            toolStripMenu.SuspendLayout();
            this.SuspendLayout();

            foreach(CollapsiblePanel pan in allCollapsiblePanels)
            {
                pan.SuspendLayout();
            }

            scrollPanel.SuspendLayout();
        }

        protected void ResumeAllLayout()
        {
            // The panels are resumed before the scroll panel and the form, so the outer layout
            // runs after their sizes are settled.
            toolStripMenu.ResumeLayout(true);

            foreach (CollapsiblePanel pan in allCollapsiblePanels)
            {
                pan.ResumeLayout(true);
            }

            scrollPanel.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        #endregion

        #region IDisposable Members
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block ensures the base form is disposed even if disposing the
                // designer components throws.
                try
                {
                     Dispose_Generated();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion

        /// <summary>
        /// The tool strip.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripMenu;

        /// <summary>
        /// The stop/start/continue button.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbStartStop;
        
        /// <summary>
        /// The save data button.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbSave;

        /// <summary>
        /// The clear data button.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbClear;

        private System.Windows.Forms.ToolStripButton tsbSaveImage;

        private System.Windows.Forms.ToolStripButton tsbPrintImage;

        private System.Windows.Forms.ToolStripButton tsbShowHideStat;
        /// <summary>
        /// Hosted inside cStatusPanel's content area by Load.
        /// </summary>
        private LongTermStatusPanel statusPanel;
        /// <summary>
        /// The same object as allCollapsiblePanels[0]; it is null until Load.
        /// </summary>
        private CollapsiblePanel cStatusPanel;
        /// <summary>
        /// Fills the form below the tool strip and scrolls when the stacked plots are taller than
        /// it.
        /// </summary>
        private Panel scrollPanel;

        /// <summary>
        /// Started in InitializeComponent with a 1000 ms interval, and drives StatusUpdateTick.
        /// </summary>
        private Timer statusUpdateTimer;

        /// <summary>
        /// All Collapsible Display Panels.
        /// </summary>
        CollapsiblePanel[] allCollapsiblePanels;
        /// <summary>
        /// The CollapsiblePanels for each display.
        /// </summary>
        private CollapsiblePanel[] cPanel;
        /// <summary>
        /// The displays themselves.
        /// </summary>
        private TimeSeriesPanel[] displays;
        
        /// <summary>
        /// The color to use for all plots on the long term controller.
        /// </summary>
        private System.Drawing.Color m_plotColor;

        /// <summary>
        /// The background color to use for all plots on the long term controller.
        /// </summary>
        private System.Drawing.Color m_plotBackColor;

        /// <summary>
        /// The save dialogue.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog;

        /// <summary>
        /// The number of columns.
        /// </summary>
        private uint m_columnNum;
        /// <summary>
        /// The number of rows.
        /// </summary>
        private uint m_rowNum;

        /// <summary>
        /// The horizontal axis unit scale to use. 0 = seconds, 1 = minutes, 2 = Hours...
        /// The increments must always be uniform. i.e. 1 minute is 60 seconds.
        /// </summary>
        private uint xAxisUnit;
        /// <summary>
        /// String description of the unit.
        /// </summary>
        private string xAxisUnitStr;

        /// <summary>
        /// The long term test being displayed.
        /// </summary>
        public FTSTimeSeries.LongTermTest m_longTermTest;

        /// <summary>
        /// The controller in charge of this test.
        /// </summary>
        public TimeSeriesController m_longTermController;

        /// <summary>
        /// Required by the WinForms Designer.
        /// </summary>
        private System.ComponentModel.Container components = null;
    }
}

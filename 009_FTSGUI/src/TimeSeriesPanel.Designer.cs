namespace FTSGUI 
{ 

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using DataPlot;
    using LinePlot;
    using FTSCommon;
    using GraphAxes;
    using FTSTimeSeries;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public class TimeSeriesPanel : UserControl, IPrintableUserControl
    {
        // Handlers to let parent control know when a horizontal bar is being dragged.
        public LongTermPanelHorizontalScaleChange HorizontalChanged;

        // Handlers to let parent control know when vertical changed.
        public VerticalScaleChangeHandle VerticalChanged;

        private LinePlot.LinePlotControl graphCtrl;
        private GraphAxes.GraphAxesControl yAxisCtrl;
        private GraphAxes.GraphAxesControl xAxisCtrl;

        private TableLayoutPanel tableLayoutPanel2;

        // Label area that indicated how many points are collected and the standard deviation of the points collected.
        private Label label_Stat;

        #region Variables
        [MarshalAs(UnmanagedType.U1)]
        private bool m_showStatistics;

        [MarshalAs(UnmanagedType.U1)]
        private bool m_showXAxis;

        [MarshalAs(UnmanagedType.U1)]
        private bool m_isShowingFullDisplay;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// This object performs all calculations for this control.
        /// </summary>
        protected TimeSeriesPanel_Controller m_controller;

        /// <summary>
        /// This variable is set to true for making this control smaller (useful 
        /// when more than 3 time series graphs are going to be displayed on 
        /// the long term panel.)
        /// </summary>
        protected bool m_collapsedDisplay;

        /// <summary>
        /// Storage for the text in this control's label control.
        /// </summary>
        protected string m_paramName;
        #endregion

        #region Constructor
        public TimeSeriesPanel([MarshalAs(UnmanagedType.U1)] bool ShowX)
        {
            bool constructed = false;
            try
            {
                this.m_showXAxis = ShowX;
                this.InitializeComponent();
                this.m_controller = new TimeSeriesPanel_Controller();
                this.m_collapsedDisplay = false;
                this.m_showStatistics = false;
                this.m_isShowingFullDisplay = true;
                constructed = true;

            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves the title string for the current parameter (the parameter name
        /// and the unit of measure for the Y-axis.)
        /// </summary>
        /// <returns></returns>
        public string GetTitle()
        {
            System.Text.StringBuilder title = new System.Text.StringBuilder(40);

            if (null != this.m_paramName) { title.Append(this.m_paramName); }

            if (null != this.m_controller.YAxisUnit)
            {
                if (this.yAxisCtrl.DoesUsePrefix())
                {
                    title.Append("[" + Unit.GetSIPrefix(this.yAxisCtrl.GetCurrentPrefixOrder())
                        + this.m_controller.YAxisUnit.ToString_NoPrefix() + "]");
                }
                else
                {
                    title.Append("[" + this.m_controller.YAxisUnit + "]");
                }
            }

            return title.ToString();
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Gets or sets the string in this control's label control.
        /// </summary>
        [Category("Properties"), Description("Name of the parameter")]
        public string ParameterName
        {
            get { return this.m_paramName; }
            set { this.m_paramName = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the display.
        /// </summary>
        [Category("Properties"), Description("Background Color")]
        public Color BackgroundColor
        {
            get { return this.graphCtrl.BackgroundColor; }
            set { this.graphCtrl.BackgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [Category("Properties"), Description("Foreground Color")]
        public Color ForegroundColor
        {
            get { return this.m_controller.ForegroundColor; }
            set { this.m_controller.ForegroundColor = value; }
        }

        /// <summary>
        /// This returns the unit for the Y-axis.
        /// </summary>
        public Unit YAxisUnit
        {
            get { return this.m_controller.YAxisUnit; }
            set
            {
                this.m_controller.YAxisUnit = value;

                this.yAxisCtrl.SetAxisUnit(value.ToString_NoPrefix(), null
                                      , value.CanUseSIPrefix(), value.PrefixOrder());
            }
        }

        /// <summary>
        /// If set to true, this indicates that the values are integers.
        /// </summary>
        public bool IsIntegerValues
        {
            set
            {
                this.graphCtrl.IntegerDivision = value;
                this.yAxisCtrl.IntegerDivision = value;
            }
        }

        /// <summary>
        /// If set to true, the values become Boolean.  All non-zero values become true
        /// and zero values become false.
        /// </summary>
        public bool IsBooleanValues
        {
            set
            {
                this.graphCtrl.BooleanDivision = value;
                this.yAxisCtrl.BooleanDivision = value;
            }
        }
        
        /// <summary>
        /// Gets or sets as to whether or not to show the standard deviation and the mean.
        /// </summary>
        public bool ShowStatistics
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_showStatistics; }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bool shown = true;
                if (this.m_showStatistics != value)
                {
                    this.m_showStatistics = value;

                    if (shown == value)
                    {
                        this.tableLayoutPanel2.ColumnStyles[2] = new ColumnStyle(SizeType.Percent, 15);
                        this.UpdateStatisticsDisplay();
                    }
                    else { this.tableLayoutPanel2.ColumnStyles[2] = new ColumnStyle(SizeType.Percent, 0); }
                }
            }
        }

        /// <summary> 
        /// Gets the horizontal position of the graph control.
        /// </summary>
        public int DisplayX
        {
            get
            {
                Point location = this.graphCtrl.Location;
                return location.X;
            }
        }

        /// <summary>
        /// Gets the width of the graph control.
        /// </summary>
        public int DisplayWidth
        {
            get
            {
                Size size = this.graphCtrl.Size;
                return size.Width;
            }
        }
        #endregion

        #region Display Methods

        public  double DisplayedXMin()
        {
            return this.graphCtrl.MinX();
        }

        
        public  double DisplayedXMax()
        {
            return this.graphCtrl.MaxX();
        }

        /// <summary>
        /// Sets the range of values on the X-axis to be displayed.
        /// </summary>
        /// <param name="xMin"></param>
        /// <param name="xMax"></param>
        public  void SetDisplayedXRange(double xMin, double xMax)
        {
            if ((Math.Abs((double)(xMax - this.graphCtrl.MaxX())) > float.Epsilon)
              || (Math.Abs((double)(xMin - this.graphCtrl.MinX())) > float.Epsilon))
            {
                this.graphCtrl.SetBottomAxis(xMin, xMax, true);

                if ((Math.Abs((double)(xMin - this.graphCtrl.FullPlotMinX)) < float.Epsilon)
                  && (Math.Abs((double)(xMax - this.graphCtrl.FullPlotMaxX)) < float.Epsilon))
                {
                    this.m_isShowingFullDisplay = true;
                }
                else { this.m_isShowingFullDisplay = false; }

                if (this.m_showXAxis)
                {
                    this.xAxisCtrl.UpdateGridPoints((double)xMin, (double)xMax
                                    , (this.xAxisCtrl.GridDivisions + 1));
                }
            }
        }

        /// <summary>
        /// Prints the graph, the statistics and the axes so that they fits into the given width and height.
        /// </summary>
        public virtual void  PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            int titleHeight;
            int graphHeight;
            int yAxisWidth;
            int graphWidth;
            int xAxisHeight;
            
            //find axes parameters
            graphWidth = (int)((double)plotWidth * 0.88);
            yAxisWidth = (int)((double)plotWidth * 0.12);

            if (this.m_showXAxis)
            {
                graphHeight = (int)((double)plotHeight * 0.75);
                xAxisHeight = (int)((double)plotHeight * 0.1667);
                titleHeight = (int)plotHeight - xAxisHeight - graphHeight;
            }
            else
            {
                titleHeight = (int)((double)plotHeight * 0.1);
                graphHeight = (int)((double)plotHeight * 0.9);
                xAxisHeight = 0;
            }

            //set up image
            Bitmap graphImage = new Bitmap(graphWidth, graphHeight, PixelFormat.Format24bppRgb);
            Bitmap yAxisImage = new Bitmap(yAxisWidth, graphHeight, PixelFormat.Format24bppRgb);

            Graphics graphGraphics = Graphics.FromImage(graphImage);
            Graphics yAxisGraphics = Graphics.FromImage(yAxisImage);

            Color graphBackColor = Color.White;
            graphGraphics.FillRectangle(new SolidBrush(graphBackColor), 0, 0, graphWidth, graphHeight);

            Color yAxisBackColor = Color.White;
            yAxisGraphics.FillRectangle(new SolidBrush(yAxisBackColor), 0, 0, yAxisWidth, graphHeight);

            //get graphs
            this.graphCtrl.PrintDisplay(graphGraphics, (uint)graphWidth, (uint)graphHeight);
            this.yAxisCtrl.PrintDisplay(yAxisGraphics, (int)yAxisWidth, (int)graphHeight);

            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            Color pageBackColor = Color.White;
            g.FillRectangle(new SolidBrush(pageBackColor), 0, 0, (int)plotWidth, (int)plotHeight);

            //output image
            g.DrawImage(yAxisImage, 0, titleHeight);
            g.DrawImage(graphImage, yAxisWidth, titleHeight);

            if (this.m_showXAxis)
            {
                //find parameters
                //set image
                Bitmap xAxisImage = new Bitmap(graphWidth, xAxisHeight, PixelFormat.Format24bppRgb);
                Graphics xAxisGraphics = Graphics.FromImage(xAxisImage);

                Color xAxisBackColor = Color.White;
                xAxisGraphics.FillRectangle(new SolidBrush(xAxisBackColor), 0, 0, graphWidth, xAxisHeight);

                //get graphs
                this.xAxisCtrl.PrintDisplay(xAxisGraphics, (int)graphWidth, (int)xAxisHeight);

                //output image
                g.DrawImage(xAxisImage, yAxisWidth, titleHeight + graphHeight);
            }

            // Draw the graph name and the border.
            Font titleFont = new Font("MS Reference Sans Serif", ((float)titleHeight * 0.5f)
                             , FontStyle.Bold, GraphicsUnit.Pixel, 0);

            StringFormat titleFormat = new StringFormat(StringFormatFlags.NoClip);
            titleFormat.Alignment = StringAlignment.Center;

            Color titleColor = Color.Black;
            g.DrawString(this.m_paramName, titleFont, new SolidBrush(titleColor)
                        , ((float)(graphWidth >> 1) + xAxisHeight), (float)(titleHeight >> 2), titleFormat);

            Color leftBorderColor = Color.Black;
            g.DrawLine(new Pen(leftBorderColor, 2), yAxisWidth, titleHeight, yAxisWidth, titleHeight + graphHeight);

            Color bottomBorderColor = Color.Black;
            g.DrawLine(new Pen(bottomBorderColor, 2), yAxisWidth, titleHeight + graphHeight, yAxisWidth + graphWidth, titleHeight + graphHeight);

            Color rightBorderColor = Color.Black;
            g.DrawLine(new Pen(rightBorderColor, 2), yAxisWidth + graphWidth, titleHeight, yAxisWidth + graphWidth, titleHeight + graphHeight);

            Color topBorderColor = Color.Black;
            g.DrawLine(new Pen(topBorderColor, 2), yAxisWidth, titleHeight, yAxisWidth + graphWidth, titleHeight);
        }

        /// <summary>
        /// Copies the values in the time series to this display object
        /// and updates the points displayed. 
        /// </summary>
        public  void UpdateValues(FTSTimeSeries.ITimeSeries data)
        {
            this.m_controller.CopyData(data);

            // Clear the graph.
            if (0 == data.Length) { this.graphCtrl.ClearGraph(); }
            else
            {
                this.m_controller.RegisterDataWithGraph(this.graphCtrl, this.m_isShowingFullDisplay);

                // Expands the graph vertically if it's drifted out of the range.
                if (this.IsZoomedOutFully(this.graphCtrl))
                {
                    this.graphCtrl.SetLeftAxis(this.graphCtrl.get_FullPlotMinY(0), this.graphCtrl.get_FullPlotMaxY(0), true);
                }
            }

            //update y-axis
            this.yAxisCtrl.UpdateGridPoints(this.graphCtrl.MinY(0), this.graphCtrl.MaxY(0), this.yAxisCtrl.GridDivisions + 1);

            //update x-axis
            if (this.m_showXAxis)
            { 
                this.xAxisCtrl.UpdateGridPoints(this.graphCtrl.MinX(), this.graphCtrl.MaxX(), this.xAxisCtrl.GridDivisions + 1);
            }

            this.UpdateStatisticsDisplay();
        }

        /// <summary>
        /// Clears points and all that's on the graph.
        /// </summary>
        public  void ClearGraph()
        {
            this.m_controller.Clear();
            this.graphCtrl.ClearGraph();
        }
        #endregion

        #region Designer Methods
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesPanel));
            this.yAxisCtrl = new GraphAxesControl();
            if (this.m_showXAxis)
            {
                this.xAxisCtrl = new GraphAxesControl();
            }
            this.graphCtrl = new LinePlotControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label_Stat = new System.Windows.Forms.Label();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // yAxisCtrl
            // 
            this.yAxisCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.yAxisCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.yAxisCtrl.GridDivisions = 5;
            this.yAxisCtrl.IsHorizontal = false;
            this.yAxisCtrl.IsRightAligned = true;
            this.yAxisCtrl.Location = new System.Drawing.Point(3, 32);
            this.yAxisCtrl.MaxFontSize = 72;
            this.yAxisCtrl.Name = "yAxisCtrl";
            this.yAxisCtrl.Size = new System.Drawing.Size(89, 180);
            this.yAxisCtrl.TabIndex = 1;
            this.yAxisCtrl.CompactLayout = true;
            
            if (this.m_showXAxis)
            {
                // 
                // xAxisCtrl
                // 
                this.xAxisCtrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.xAxisCtrl.BackColor = System.Drawing.SystemColors.Control;
                this.xAxisCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.xAxisCtrl.GridDivisions = 0;
                this.xAxisCtrl.IsHorizontal = true;
                this.xAxisCtrl.IsRightAligned = true;
                this.xAxisCtrl.Location = new System.Drawing.Point(98, 218);
                this.xAxisCtrl.MaxFontSize = 72;
                this.xAxisCtrl.Name = "xAxisCtrl";
                this.xAxisCtrl.Size = new System.Drawing.Size(532, 24);
                this.xAxisCtrl.TabIndex = 1;
                this.xAxisCtrl.SetAxisUnitToTime();
            }

            // 
            // graphCtrl
            // 
            this.graphCtrl.BackColor = Color.Black;
            this.graphCtrl.BackgroundColor = Color.Black;
            this.graphCtrl.Dock = DockStyle.Fill;
            this.graphCtrl.Fixed = false;
            this.graphCtrl.FixedMarkerColor = Color.White;
            this.graphCtrl.GridColor = Color.DarkCyan;
            this.graphCtrl.Location = new Point(98, 32);
            this.graphCtrl.GridDensity = new Point(9, 4);
            this.graphCtrl.HBarColor = Color.OrangeRed;
            this.graphCtrl.LineWidth = 1;
            this.graphCtrl.Name = "graphCtrl";
            this.graphCtrl.Size = new Size(532, 180);
            this.graphCtrl.TabIndex = 4;
            this.graphCtrl.VBarColor = Color.Lime;
            this.graphCtrl.Zoomable = true;
            this.graphCtrl.LineWidth = 2;
            this.graphCtrl.HorizontalDrag += new HorizontalDragHandler(OnGraph_HorizontalDrag);
            this.graphCtrl.VerticalBarChanged += new BarDragHandler(this.OnGraph_VBarChanged);
            this.graphCtrl.VerticalChanged += new VerticalChangedHandler(OnGraph_VerticalChanged);
            this.graphCtrl.HorizontalBarChanged += new BarDragHandler(this.OnGraph_HBarChanged);

            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F));
            
            if (this.m_showXAxis)
            {
                this.tableLayoutPanel2.RowCount = 2;
                this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 63.36634F));
                this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));

                Panel bottomPanel = new Panel();
                bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                bottomPanel.Location = new System.Drawing.Point(3, 218);
                bottomPanel.Name = "panel2";
                bottomPanel.Size = new System.Drawing.Size(89, 24);
                bottomPanel.TabIndex = 12;

                this.tableLayoutPanel2.Controls.Add(bottomPanel, 0, 1);
                this.tableLayoutPanel2.Controls.Add(this.xAxisCtrl, 1, 1);
            }
            else
            {
                this.tableLayoutPanel2.RowCount = 1;
                this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            }

            this.tableLayoutPanel2.Controls.Add(this.yAxisCtrl, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.graphCtrl, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Stat, 2, 0);

            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Size = new System.Drawing.Size(633, 293);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // label_Stat
            // 
            this.label_Stat.AutoSize = true;
            this.label_Stat.BackColor = System.Drawing.SystemColors.Control;
            this.label_Stat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Stat.Location = new System.Drawing.Point(82, 0);
            this.label_Stat.Name = "label_Stat";
            this.label_Stat.Size = new System.Drawing.Size(394, 25);
            this.label_Stat.TabIndex = 12;
            this.label_Stat.Text = ".";
            this.label_Stat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TimeSeriesPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "TimeSeriesPanel";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(633, 293);
            this.Resize += new EventHandler(this.TimeSeriesPanel_Resize);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion


        #region Custom Events
        protected void TimeSeriesPanel_Resize(object sender, EventArgs e)
        {
            // adjust table layout column width
            if (0.15164829790592194 * (float)this.Width < 75.0)
            {
                this.tableLayoutPanel2.ColumnStyles[0] = new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F);
            }
            else if (0.15164829790592194 * (float)this.Width > 150.0)
            {
                this.tableLayoutPanel2.ColumnStyles[0] = new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F);
            }
            else
            {
                this.tableLayoutPanel2.ColumnStyles[0] = new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.16483F);
            }
        }
        #endregion

        #region Statistics
        /// <summary>
        /// Updates the statistical analysis of the collected values (standard deviation and mean.)
        /// </summary>
        protected  void UpdateStatisticsDisplay()
        {
            if (this.ShowStatistics)
            {
                String stdDeviation;
                String mean;
                
                String valueCount = m_controller.FormatValueNum();
                mean = m_controller.FormatMeanValue();
                stdDeviation = m_controller.FormatStandardDeviation();
                this.label_Stat.Text = "Length: " + valueCount + "\n Mean: " + mean + "\n Std: " + stdDeviation;
            }
        }
        #endregion


        #region Misc. Events

        /// <summary>
        /// Handler for when the horizontal range has changed.
        /// </summary>
        protected void OnGraph_HorizontalDrag()
        {
            if ((Math.Abs((double)(this.graphCtrl.MinX() - this.graphCtrl.FullPlotMinX)) < float.Epsilon)
              && (Math.Abs((double)(this.graphCtrl.MaxX() - this.graphCtrl.FullPlotMaxX)) < float.Epsilon))
            {
                this.m_isShowingFullDisplay = true;
            }
            else { this.m_isShowingFullDisplay = false; }

            if (null != this.HorizontalChanged)
            {
                this.HorizontalChanged(this);
            }
        }

        protected void OnGraph_VerticalChanged()
        {

        }

        protected void OnGraph_VBarChanged(int barNum, double xPos, double value1, double value2)
        {

        }

        protected void OnGraph_HBarChanged(int barNum, double xPos, double value1, double value2)
        {

        }

        #endregion

        #region Misc.
        /// <summary>
        /// Returns true if the displayed range on the X-axis is identical to
        /// the data set's max and min X values.
        /// </summary>
        /// <param name="plot"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool IsZoomedOutFully(LinePlotControl plot)
        {
            if ((Math.Abs((double)(plot.MinX() - plot.FullPlotMinX)) < float.Epsilon)
              && (Math.Abs((double)(plot.MaxX() - plot.FullPlotMaxX)) < float.Epsilon))
            {
                return true;
            }
            else { return false; }
        }
        #endregion

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    IContainer container = this.components;
                    if (container != null)
                    {
                        container.Dispose();
                        this.components = null;
                    }
                    TimeSeriesPanel_Controller timeSeriesDisplay = this.m_controller;
                    if (timeSeriesDisplay != null)
                    {
                        timeSeriesDisplay.Dispose();
                        this.m_controller = null;
                    }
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
    }
}

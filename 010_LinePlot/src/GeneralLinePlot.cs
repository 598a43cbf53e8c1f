using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LinePlot
{
    /// <summary>
    /// Base of the plot control: owns the plot properties, legend, marker bars, highlighted region
    /// and the buffered bitmaps, turns mouse input into zoom, pan, bar and legend moves, and
    /// offers the axis, colour and marker settings to the owner. The derived control holds the
    /// data and does the drawing of data, curves and symbols.
    /// </summary>
    public abstract class GeneralLinePlot : UserControl
    {
        #region Member variables
        protected PlotProperties m_properties;
        protected Legend m_legend;
        protected UserEventHandler m_userEventHandler;
        protected IExtentsCalculator m_extentsCalculator;
        protected VerticalBarCollection m_vBar;
        protected HorizontalBarCollection m_hBar;

        // bmpGrid holds the grid, bmpPlot grid plus data, bmpDsp what is shown (bmpPlot plus overlays)
        protected Bitmap bmpGrid, bmpDsp, bmpPlot;
        protected Graphics mdcPlot, mdcDsp;
        // set when data, curves and symbols must be drawn again into bmpPlot
        protected bool m_bRecalc;
        protected uint m_lineWidth;

        private MovableMarkerRenderer m_markerRenderer;
        private HighLightedRegion m_highLight;
        private AutoScroll m_autoScroll;
        private Timer m_scrollTimer;
        private Color m_gridColor;
        private bool m_fixedDisplay;
        private bool m_focusStealing;

        private enum DragMode { None, Graph, VBar, HBar, Legend }
        private DragMode m_dragMode;
        private int m_dragBar;
        // pixels within which a press grabs a bar
        private const int GrabDistance = 5;
        #endregion

        #region Events
        [Category("Action")] public event HorizontalDragHandler HorizontalDrag;
        [Category("Action")] public event VerticalChangedHandler VerticalChanged;
        [Category("Action"), Description("called when one of the vertical bars has moved")]
        public event BarDragHandler VerticalBarChanged;
        [Category("Action"), Description("called when one of the horizontal bars has moved")]
        public event BarDragHandler HorizontalBarChanged;
        #endregion

        #region Abstract interface of the derived control
        public abstract void ClearGraph();
        public abstract void ClearHistory();
        public abstract void PrintDisplay(Graphics g, int width, int height);
        public abstract double GetActiveChannelValueAt(double position);
        protected abstract void CreateExtentsCalculator();
        protected abstract void ResizeComponents();
        protected abstract void TriggerRepaint();
        protected abstract bool NoDataDisplayed();
        protected abstract bool NoXAxisData();
        protected abstract void OnPaint(object sender, PaintEventArgs e);
        #endregion

        protected GeneralLinePlot()
        {
            m_properties = new PlotProperties();
            m_properties.m_backgroundColor = Color.Black;
            m_legend = new Legend();
            m_vBar = new VerticalBarCollection();
            m_hBar = new HorizontalBarCollection();
            m_vBar.color = Color.Lime;
            m_hBar.color = Color.OrangeRed;
            m_vBar.BarPositionChange = NotifyVBarValueChange;
            m_hBar.BarPositionChange = NotifyHBarValueChange;

            m_userEventHandler = new UserEventHandler(this);
            m_userEventHandler.SetPlotProperties(m_properties);
            m_userEventHandler.OnHorizontalAxisChanged = OnHorizontalAxisChanged;
            m_userEventHandler.OnVerticalAxisChanged = OnVerticalAxisChanged;
            m_userEventHandler.OnBothAxisChanged = OnBothAxisChanged;

            m_markerRenderer = new MovableMarkerRenderer();
            m_markerRenderer.RegisterBars(m_vBar, m_hBar);
            m_highLight = new HighLightedRegion();
            m_autoScroll = new AutoScroll();
            m_gridColor = Color.DarkGray;
            m_lineWidth = 1;
        }

        /// <summary>
        /// Hooks the painting, sizing and mouse events and builds the bitmaps for the first size.
        /// The derived constructor calls it once everything it draws with exists.
        /// </summary>
        protected void InitializeComponent()
        {
            SuspendLayout();
            Name = "LinePlot";
            Paint += OnPaint;
            Resize += delegate { ResizeBuffers(); };
            MouseDown += Plot_MouseDown;
            MouseMove += Plot_MouseMove;
            MouseUp += Plot_MouseUp;
            MouseWheel += delegate(object s, MouseEventArgs e) { m_userEventHandler.WheelEvent(e, (ModifierKeys & Keys.Control) != 0); };
            MouseEnter += delegate { if (m_focusStealing) Focus(); };
            ResumeLayout(false);
            ResizeBuffers();
        }

        #region Ranges and zoom
        public double MinX() { return m_properties.zoomRange[2, 0]; }
        public double MaxX() { return m_properties.zoomRange[2, 1]; }
        public double MinY(uint axis) { return m_properties.zoomRange[axis, 0]; }
        public double MaxY(uint axis) { return m_properties.zoomRange[axis, 1]; }

        [Browsable(false)]
        public double FullPlotMinX { get { return m_properties.fullPlotRange[2, 0]; } }
        [Browsable(false)]
        public double FullPlotMaxX { get { return m_properties.fullPlotRange[2, 1]; } }
        public double get_FullPlotMinY(byte axis) { return m_properties.fullPlotRange[axis, 0]; }
        public void set_FullPlotMinY(byte axis, double value) { m_properties.fullPlotRange[axis, 0] = value; }
        public double get_FullPlotMaxY(byte axis) { return m_properties.fullPlotRange[axis, 1]; }
        public void set_FullPlotMaxY(byte axis, double value) { m_properties.fullPlotRange[axis, 1] = value; }

        [Category("Properties"), Description("All axes may be zoomed and panned")]
        public bool Zoomable
        {
            get { return m_properties.Zoomable; }
            set { m_properties.Zoomable = value; }
        }

        [Category("Properties"), Description("The x axis may be zoomed and panned")]
        public bool Zoomable_X
        {
            get { return m_properties.Zoomable_X; }
            set { m_properties.Zoomable_X = value; }
        }
        public bool get_Zoomable_Y(byte axis) { return m_properties[axis]; }
        public void set_Zoomable_Y(byte axis, bool value) { m_properties[axis] = value; }

        /// <summary>
        /// A fixed display is not painted: no data bitmap, legend or fixed markers.
        /// </summary>
        [Category("Properties"), Description("Freezes the display")]
        public bool Fixed
        {
            get { return m_fixedDisplay; }
            set { m_fixedDisplay = value; UpdateDisplay(true); }
        }

        /// <summary>
        /// The update flag redraws at once; otherwise the new range shows with the next update.
        /// </summary>
        public void SetLeftAxis(double min, double max, bool update)
        {
            m_properties.SetLeftAxis(min, max);
            OnRangeSet(update);
        }

        public void SetRightAxis(double min, double max, bool update)
        {
            m_properties.SetRightAxis(min, max);
            OnRangeSet(update);
        }

        public void SetBottomAxis(double min, double max, bool update)
        {
            m_properties.SetBottomAxis(min, max);
            OnRangeSet(update);
        }

        public void SetExtents(double lmin, double lmax, double rmin, double rmax, double bmin, double bmax, bool update)
        {
            m_properties.SetExtents(lmin, lmax, rmin, rmax, bmin, bmax);
            OnRangeSet(update);
        }

        /// <summary>
        /// Factor below 1 zooms in around the centre of the x range, above 1 zooms out.
        /// </summary>
        public void Zoom_X(float factor)
        {
            m_userEventHandler.Zoom_X(factor);
        }
        #endregion

        #region Appearance
        [Category("Properties"), Description("Background Color")]
        public Color BackgroundColor
        {
            get { return m_properties.m_backgroundColor; }
            set { m_properties.m_backgroundColor = value; ForceUpdate(); }
        }

        [Category("Properties"), Description("Grid Color")]
        public Color GridColor
        {
            get { return m_gridColor; }
            set { m_gridColor = value; ForceUpdate(); }
        }

        /// <summary>
        /// Number of grid lines inside the plot on the x (X) and y (Y) axis.
        /// </summary>
        [Category("Layout"), Description("Number of inner grid lines")]
        public Point GridDensity
        {
            get { return m_properties.m_ptGridDensity; }
            set { m_properties.SetGridDensity(value); ForceUpdate(); }
        }

        [Category("Properties"), Description("Color of the vertical markers")]
        public Color VBarColor
        {
            get { return m_vBar.color; }
            set { m_vBar.color = value; UpdateDisplay(false); }
        }

        [Category("Properties"), Description("Color of the horizontal markers")]
        public Color HBarColor
        {
            get { return m_hBar.color; }
            set { m_hBar.color = value; UpdateDisplay(false); }
        }

        [Category("Properties"), Description("Plot line width")]
        public int LineWidth
        {
            get { return (int)m_lineWidth; }
            set { m_lineWidth = (uint)value; UpdateDisplay(true); }
        }

        [Category("Display"), Description("Shows the legend")]
        public bool ShowLegend
        {
            get { return m_legend.Enabled; }
            set { m_legend.Enabled = value; UpdateDisplay(false); }
        }

        [Category("Display"), Description("Turns on and off the display of crosses for the individual data points")]
        public bool ShowDataCrosses
        {
            get { return m_properties.ShowDataCrosses; }
            set { m_properties.ShowDataCrosses = value; UpdateDisplay(true); }
        }

        [Category("Properties"), Description("Allow the graph to steal focus")]
        public bool FocusStealing
        {
            get { return m_focusStealing; }
            set { m_focusStealing = value; }
        }

        [Category("Display"), Description("Shows the previous arrays of data fading out")]
        public bool EnablePersistence
        {
            get { return m_properties.FadeOutEnabled; }
            set
            {
                m_properties.FadeOutEnabled = value;
                if (!value) ClearHistory();
                UpdateDisplay(true);
            }
        }

        /// <summary>
        /// 0 fades slowest (FadeOutSlowestSpeed kept per frame), 100 fastest (FadeOutFastestSpeed).
        /// </summary>
        [Category("Display"), Description("Speed percentage of the persistence/fade out")]
        public uint DisplayPersistenceSpeedPercent
        {
            get
            {
                return (uint)Math.Round((PlotProperties.FadeOutSlowestSpeed - m_properties.FadeOutSpeed) * 100.0 /
                                        (PlotProperties.FadeOutSlowestSpeed - PlotProperties.FadeOutFastestSpeed));
            }
            set
            {
                m_properties.FadeOutSpeed = PlotProperties.FadeOutSlowestSpeed -
                    (PlotProperties.FadeOutSlowestSpeed - PlotProperties.FadeOutFastestSpeed) * Math.Min(100u, value) / 100.0;
            }
        }

        /// <summary>
        /// Margins below and above the data when the y axes are fitted, in percent of the data range.
        /// </summary>
        [Category("Properties"), Description("Margin space below the graph, in percent of data set range")]
        public double BottomMarginSpace
        {
            get { return m_properties.marginSpaceY[0] * 100.0; }
            set { m_properties.marginSpaceY[0] = value / 100.0; }
        }

        [Category("Properties"), Description("Margin space above the graph, in percent of data set range")]
        public double TopMarginSpace
        {
            get { return m_properties.marginSpaceY[1] * 100.0; }
            set { m_properties.marginSpaceY[1] = value / 100.0; }
        }

        public double get_DefaultMinY(byte axis) { return m_properties.get_DefaultMinY(axis); }
        public void set_DefaultMinY(byte axis, double value) { m_properties.set_DefaultMinY(axis, value); }

        [Category("Properties"), Description("Fitted y ranges divide into whole numbers")]
        public bool IntegerDivision
        {
            get { return m_properties.IntegerDivisionY; }
            set { m_properties.IntegerDivisionY = value; }
        }

        [Category("Properties"), Description("Fitted y ranges show 0 and 1 only")]
        public bool BooleanDivision
        {
            get { return m_properties.BooleanDivisionY; }
            set { m_properties.BooleanDivisionY = value; }
        }

        [Category("Display"), Description("Shades the x region between HighLightRegionStart and HighLightRegionStop")]
        public bool ShowHighLightedRegion
        {
            get { return m_highLight.IsOn(); }
            set { m_highLight.ShowStart = m_highLight.ShowStop = value; UpdateDisplay(false); }
        }

        [Browsable(false)]
        public float HighLightRegionStart
        {
            get { return m_highLight.Start; }
            set { m_highLight.Start = value; }
        }

        [Browsable(false)]
        public float HighLightRegionStop
        {
            get { return m_highLight.Stop; }
            set { m_highLight.Stop = value; }
        }

        public void RegisterLegendLabels(Color[] colors, string[] labels, uint nLabels)
        {
            m_legend.RegisterData(colors, labels, nLabels);
            UpdateDisplay(false);
        }
        #endregion

        #region Marker bars
        /// <summary>
        /// Shows the enabled bars at the given positions (up to 4 of each kind); bars without a
        /// position start in the middle of the zoom range.
        /// </summary>
        public void RegisterBars(bool[] vBarShow, bool[] hBarShow, double[] vBarPos, double[] hBarPos)
        {
            double[,] zr = m_properties.zoomRange;
            m_vBar.Register(vBarShow, vBarPos, (zr[2, 0] + zr[2, 1]) * 0.5);
            m_hBar.Register(hBarShow, hBarPos, (zr[0, 0] + zr[0, 1]) * 0.5);
            UpdateSecondaryValuesOfLevelMarkers();
            UpdateDisplay(false);
        }

        public void MoveVBar(int bar, double position)
        {
            m_vBar.Move(bar, position);
            UpdateDisplay(false);
        }

        /// <summary>
        /// value1 is the level on the left axis, value2 on the right axis.
        /// </summary>
        public void MoveHBar(int bar, double value1, double value2)
        {
            m_hBar.Move(bar, value1, value2);
            UpdateDisplay(false);
        }

        /// <summary>
        /// Locked bars move together. Returns 0.
        /// </summary>
        public uint LockVBars(byte bar1, byte bar2, bool on)
        {
            m_vBar.Lock(bar1, bar2, on);
            return 0;
        }

        public uint LockHBars(byte bar1, byte bar2, bool on)
        {
            m_hBar.Lock(bar1, bar2, on);
            return 0;
        }

        /// <summary>
        /// Reports a vertical bar: its x position and the active channel's value there.
        /// </summary>
        protected void NotifyVBarValueChange(int bar)
        {
            double x = m_vBar[bar].value;
            VerticalBarChanged?.Invoke(bar, x, GetActiveChannelValueAt(x), m_vBar[bar].value2);
        }

        /// <summary>
        /// Reports a horizontal bar: its level on the left (value1) and right (value2) axis.
        /// </summary>
        protected void NotifyHBarValueChange(int bar)
        {
            HorizontalBarChanged?.Invoke(bar, 0.0, m_hBar[bar].value, m_hBar[bar].value2);
        }

        /// <summary>
        /// Recomputes the right-axis level of every horizontal bar from its left-axis level.
        /// </summary>
        protected void UpdateSecondaryValuesOfLevelMarkers()
        {
            m_hBar.UpdateSecondaryValue(m_properties.zoomRange);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws again on the next repaint tick; recalc also redraws data, curves and symbols.
        /// </summary>
        public void UpdateDisplay(bool recalc)
        {
            m_bRecalc |= recalc;
            TriggerRepaint();
        }

        /// <summary>
        /// Redraws the grid and everything on it.
        /// </summary>
        public void ForceUpdate()
        {
            if (null != bmpGrid)
            {
                using (Graphics g = Graphics.FromImage(bmpGrid))
                    DrawGrid(g, BackgroundColor, m_gridColor, bmpGrid.Width, bmpGrid.Height);
            }
            UpdateDisplay(true);
        }

        public void PrintDisplay(Graphics g, uint width, uint height)
        {
            PrintDisplay(g, (int)width, (int)height);
        }

        /// <summary>
        /// Fills the background and draws a frame with GridDensity inner lines per axis, spaced
        /// evenly (density + 1 divisions).
        /// </summary>
        protected void DrawGrid(Graphics g, Color backColor, Color gridColor, int width, int height)
        {
            using (SolidBrush b = new SolidBrush(backColor))
                g.FillRectangle(b, 0, 0, width, height);
            using (Pen p = new Pen(gridColor, 1f))
            {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                int nx = m_properties.m_ptGridDensity.X + 1, ny = m_properties.m_ptGridDensity.Y + 1;
                for (int i = 1; i < nx; i++)
                {
                    int x = (int)Math.Round(i * (width - 1.0) / nx);
                    g.DrawLine(p, x, 0, x, height - 1);
                }
                for (int i = 1; i < ny; i++)
                {
                    int y = (int)Math.Round(i * (height - 1.0) / ny);
                    g.DrawLine(p, 0, y, width - 1, y);
                }
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                g.DrawRectangle(p, 0, 0, width - 1, height - 1);
            }
        }

        protected void UpdatePlot_Cursors(Graphics g, uint plotWidth, uint plotHeight)
        {
            m_markerRenderer.SetZoomRangeArray(m_properties.zoomRange);
            m_markerRenderer.SetDisplaySize(plotWidth, plotHeight);
            m_markerRenderer.SetBackgroundColor(BackgroundColor);
            m_markerRenderer.Draw(g);
        }

        /// <summary>
        /// Shades the highlighted x region in the grid colour; a region with only a start or only
        /// a stop reaches to the plot edge.
        /// </summary>
        protected void UpdatePlot_HighLight(Graphics g, uint plotWidth, uint plotHeight)
        {
            if (!m_highLight.IsOn())
                return;
            m_markerRenderer.SetZoomRangeArray(m_properties.zoomRange);
            m_markerRenderer.SetDisplaySize(plotWidth, plotHeight);
            m_markerRenderer.UpdateScalingFactors(0);
            int x0 = m_highLight.ShowStart ? Math.Max(0, m_markerRenderer.XValueToScreen(m_highLight.Start)) : 0;
            int x1 = m_highLight.ShowStop ? Math.Min((int)plotWidth, m_markerRenderer.XValueToScreen(m_highLight.Stop)) : (int)plotWidth;
            if (x1 > x0)
            {
                using (SolidBrush b = new SolidBrush(Color.FromArgb(96, m_gridColor)))
                    g.FillRectangle(b, x0, 0, x1 - x0, plotHeight);
            }
        }

        protected bool DisplaySizeIsZero()
        {
            return Width <= 0 || Height <= 0 || null == bmpDsp;
        }

        protected bool DisplayIsFixed()
        {
            return m_fixedDisplay;
        }

        /// <summary>
        /// New bitmaps for the new size, the grid drawn into bmpGrid and the scales updated.
        /// </summary>
        private void ResizeBuffers()
        {
            m_properties.Width = Width;
            m_properties.Height = Height;
            if (Width > 0 && Height > 0)
            {
                mdcPlot?.Dispose(); mdcDsp?.Dispose();
                bmpGrid?.Dispose(); bmpPlot?.Dispose(); bmpDsp?.Dispose();
                bmpGrid = new Bitmap(Width, Height);
                bmpPlot = new Bitmap(Width, Height);
                bmpDsp = new Bitmap(Width, Height);
                mdcPlot = Graphics.FromImage(bmpPlot);
                mdcDsp = Graphics.FromImage(bmpDsp);
            }
            ResizeComponents();
            ForceUpdate();
        }
        #endregion

        #region User input
        private void OnHorizontalAxisChanged()
        {
            UpdateDisplay(true);
            HorizontalDrag?.Invoke();
        }

        private void OnVerticalAxisChanged()
        {
            UpdateSecondaryValuesOfLevelMarkers();
            UpdateDisplay(true);
            VerticalChanged?.Invoke();
        }

        private void OnBothAxisChanged()
        {
            OnVerticalAxisChanged();
            HorizontalDrag?.Invoke();
        }

        private void OnRangeSet(bool update)
        {
            m_bRecalc = true;
            if (update)
                UpdateDisplay(true);
        }

        /// <summary>
        /// Left press grabs the legend, else a vertical bar, else a horizontal bar, else the graph
        /// for panning; right press fits the unlocked y axes to the data in the x window.
        /// </summary>
        private void Plot_MouseDown(object sender, MouseEventArgs e)
        {
            m_scrollTimer?.Stop();
            if (e.Button == MouseButtons.Right)
            {
                if (!NoDataDisplayed())
                    m_userEventHandler.OnMouseButtonDown_Right(e);
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;
            m_userEventHandler.OnMouseButtonDown_Left(e);
            if (m_legend.Enabled && !m_legend.IsEmpty() && m_legend.GetScreenRect((uint)Width, (uint)Height).Contains(e.Location))
                m_dragMode = DragMode.Legend;
            else if ((m_dragBar = m_vBar.GetClosestEnabledBar(e.X, GrabDistance)) >= 0)
                m_dragMode = DragMode.VBar;
            else if ((m_dragBar = m_hBar.GetClosestEnabledBar(e.Y, GrabDistance)) >= 0)
                m_dragMode = DragMode.HBar;
            else
                m_dragMode = DragMode.Graph;
        }

        private void Plot_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            switch (m_dragMode)
            {
                case DragMode.Legend:
                    m_userEventHandler.MoveLegend(e, m_legend);
                    UpdateDisplay(false);
                    break;
                case DragMode.VBar:
                    m_userEventHandler.DragVBar(e, m_vBar, m_dragBar);
                    NotifyVBarValueChange(m_dragBar);
                    if (m_vBar[m_dragBar].lockedTo >= 0) NotifyVBarValueChange(m_vBar[m_dragBar].lockedTo);
                    UpdateDisplay(false);
                    break;
                case DragMode.HBar:
                    m_userEventHandler.DragHBar(e, m_hBar, m_dragBar);
                    NotifyHBarValueChange(m_dragBar);
                    if (m_hBar[m_dragBar].lockedTo >= 0) NotifyHBarValueChange(m_hBar[m_dragBar].lockedTo);
                    UpdateDisplay(false);
                    break;
                case DragMode.Graph:
                    if (m_userEventHandler.DragGraph(e))
                        m_autoScroll.OnDragGraph(m_userEventHandler.GetDragDistance_X());
                    break;
            }
        }

        /// <summary>
        /// A quick pan continues as a scroll of AutoScroll's step every 40 ms until the x range
        /// reaches an end of the full range or the next press.
        /// </summary>
        private void Plot_MouseUp(object sender, MouseEventArgs e)
        {
            bool panned = m_dragMode == DragMode.Graph;
            m_dragMode = DragMode.None;
            if (!panned || !m_autoScroll.DoStartScroll(m_userEventHandler.GetDragDistance_X()))
                return;
            m_autoScroll.SetXScale(m_properties.m_scaleX);
            if (null == m_scrollTimer)
            {
                m_scrollTimer = new Timer();
                m_scrollTimer.Interval = 40;
                m_scrollTimer.Tick += delegate
                {
                    double step = m_autoScroll.ScrollIncrement();
                    if (0 == step || MinX() + step < FullPlotMinX || MaxX() + step > FullPlotMaxX)
                    {
                        m_scrollTimer.Stop();
                        return;
                    }
                    m_properties.SetBottomAxis(MinX() + step, MaxX() + step);
                    OnHorizontalAxisChanged();
                };
            }
            m_scrollTimer.Start();
        }
        #endregion
    }
}

/*
 * Draws one or more chart areas with a title row, gridded axes and series as polylines, and zooms
 * by a left-button drag; the comments below mark where it draws or handles input differently from
 * MS Chart.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

// Stand-in for the part of System.Windows.Forms.DataVisualization.Charting (MS Chart) that WavelengthCalibrationView
// uses: one chart area with two linear axes (title, dashed major grid, labels, interval), line series, titles, zoom by
// dragging a selection with the left mouse button (AxisScaleView), and value <-> pixel conversion. Mono's assembly of
// that name holds these members only as NotImplementedException (BeginInit, Points.AddXY/Clear, ScaleView.Zoom,
// ValueToPixelPosition, ...), so the plug-in brings its own.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum IntervalAutoMode { FixedCount, VariableCount }
    public enum DateTimeIntervalType { Auto, Number }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum SeriesChartType { Point, Line }

    public class Grid { public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid; }
    /// <summary>
    /// Enabled is never read, so no scroll bar is ever drawn, unlike MS Chart, which shows one on a
    /// zoomed axis while Enabled is true.
    /// </summary>
    public class AxisScrollBar { public bool Enabled { get; set; } = true; }
    public class Title { public string Name { get; set; } public string Text { get; set; } = ""; }
    /// <summary>
    /// Interval is never read, so a selection zooms to the exact dragged values, unlike MS Chart,
    /// which rounds the selection to multiples of the cursor interval.
    /// </summary>
    public class Cursor { public bool IsUserSelectionEnabled { get; set; } public double Interval { get; set; } = 1; }

    public class AxisScaleView
    {
        private readonly Axis m_axis;
        private readonly Stack<double[]> m_views = new Stack<double[]>();
        private double m_start = double.NaN, m_end = double.NaN;

        internal AxisScaleView(Axis axis) { m_axis = axis; }

        public bool Zoomable { get; set; } = true;
        public double MinSize { get; set; } = double.NaN;
        public bool IsZoomed { get { return !double.IsNaN(m_start); } }
        public double ViewMinimum { get { return IsZoomed ? m_start : m_axis.Minimum; } }
        public double ViewMaximum { get { return IsZoomed ? m_end : m_axis.Maximum; } }

        public void Zoom(double viewStart, double viewEnd)
        {
            m_views.Push(new[] { m_start, m_end });
            m_start = Math.Min(viewStart, viewEnd);
            m_end = Math.Max(viewStart, viewEnd);
            m_axis.Invalidate();
        }

        /// <summary>Goes back numberOfViews zoom steps; 0 goes back to the whole axis.</summary>
        public void ZoomReset(int numberOfViews)
        {
            for (int i = 0; m_views.Count > 0 && (0 == numberOfViews || i < numberOfViews); i++)
            {
                double[] view = m_views.Pop();
                m_start = view[0];
                m_end = view[1];
            }
            m_axis.Invalidate();
        }
    }

    public class Axis
    {
        internal ChartArea m_area;
        internal readonly bool m_isX;
        private double m_minimum = double.NaN, m_maximum = double.NaN;

        internal Axis(bool isX) { m_isX = isX; ScaleView = new AxisScaleView(this); }

        public IntervalAutoMode IntervalAutoMode { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public string Title { get; set; } = "";
        public AxisScaleView ScaleView { get; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        /// <summary>Distance of grid lines and labels; 0 picks a 1-2-5 step giving about 5 intervals.</summary>
        public double Interval { get; set; }

        /// <summary>Not set (NaN), the limits follow the data of the area's series.</summary>
        public double Minimum
        {
            get { return double.IsNaN(m_minimum) ? DataRange()[0] : m_minimum; }
            set { m_minimum = value; Invalidate(); }
        }

        public double Maximum
        {
            get { return double.IsNaN(m_maximum) ? DataRange()[1] : m_maximum; }
            set { m_maximum = value; Invalidate(); }
        }

        public double ValueToPixelPosition(double axisValue)
        {
            Rectangle plot = m_area.PlotRectangle;
            double f = (axisValue - ScaleView.ViewMinimum) / (ScaleView.ViewMaximum - ScaleView.ViewMinimum);
            return m_isX ? plot.Left + f * plot.Width : plot.Bottom - f * plot.Height;
        }

        public double PixelPositionToValue(double position)
        {
            Rectangle plot = m_area.PlotRectangle;
            double f = m_isX ? (position - plot.Left) / plot.Width : (plot.Bottom - position) / plot.Height;
            return ScaleView.ViewMinimum + f * (ScaleView.ViewMaximum - ScaleView.ViewMinimum);
        }

        internal double CurrentInterval()
        {
            if (Interval > 0)
                return Interval;
            double raw = (ScaleView.ViewMaximum - ScaleView.ViewMinimum) / 5;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double mantissa = raw / magnitude;
            return magnitude * (mantissa < 1.5 ? 1 : mantissa < 3.5 ? 2 : mantissa < 7.5 ? 5 : 10);
        }

        private double[] DataRange()
        {
            double low = double.MaxValue, high = double.MinValue;
            if (null != m_area && null != m_area.m_chart)
            {
                foreach (Series series in m_area.m_chart.Series)
                {
                    List<double> values = m_isX ? series.Points.m_x : series.Points.m_y;
                    foreach (double v in values)
                    {
                        low = Math.Min(low, v);
                        high = Math.Max(high, v);
                    }
                }
            }
            if (low > high)
                return new[] { 0.0, 1.0 };
            if (low == high)
                return new[] { low - 1, high + 1 };
            return new[] { low, high };
        }

        internal void Invalidate()
        {
            if (null != m_area && null != m_area.m_chart)
                m_area.m_chart.Invalidate();
        }
    }

    public class ChartArea
    {
        internal Chart m_chart;

        public ChartArea()
        {
            AxisX = new Axis(true) { m_area = this };
            AxisY = new Axis(false) { m_area = this };
        }

        public string Name { get; set; }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();

        /// <summary>The inner plot rectangle: room for titles above and for labels and axis titles left and below.</summary>
        internal Rectangle PlotRectangle
        {
            get
            {
                Size size = m_chart.ClientSize;
                int top = 10 + m_chart.Titles.Count * m_chart.Font.Height;
                // The margins are fixed (70 pixels left, 15 right, 45 below), unlike MS Chart,
                // whose default automatic layout sizes the plot area from its labels and titles;
                // long labels can therefore be clipped.
                return new Rectangle(70, top, Math.Max(1, size.Width - 85), Math.Max(1, size.Height - top - 45));
            }
        }
    }

    public class DataPointCollection
    {
        internal readonly List<double> m_x = new List<double>();
        internal readonly List<double> m_y = new List<double>();
        internal Series m_series;

        public int Count { get { return m_x.Count; } }

        public int AddXY(double xValue, double yValue)
        {
            m_x.Add(xValue);
            m_y.Add(yValue);
            return m_x.Count - 1;
        }

        public void Clear()
        {
            m_x.Clear();
            m_y.Clear();
        }
    }

    public class Series
    {
        public Series() { Points = new DataPointCollection { m_series = this }; }

        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Blue;
        public DataPointCollection Points { get; }
    }

    public class ChartElementCollection<T> : Collection<T>
    {
        private readonly Chart m_chart;
        internal ChartElementCollection(Chart chart) { m_chart = chart; }

        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                    if (name == (string)typeof(T).GetProperty("Name").GetValue(item))
                        return item;
                throw new ArgumentException("No element named " + name);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            ChartArea area = item as ChartArea;
            if (null != area)
                area.m_chart = m_chart;
            m_chart.Invalidate();
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        private Point m_selectionStart;
        private Point m_selectionEnd;
        private bool m_isSelecting;

        public Chart()
        {
            ChartAreas = new ChartElementCollection<ChartArea>(this);
            Series = new ChartElementCollection<Series>(this);
            Titles = new ChartElementCollection<Title>(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public ChartElementCollection<ChartArea> ChartAreas { get; }
        public ChartElementCollection<Series> Series { get; }
        public ChartElementCollection<Title> Titles { get; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            for (int i = 0; i < Titles.Count; i++)
                g.DrawString(Titles[i].Text, Font, Brushes.Black, ClientSize.Width / 2f - g.MeasureString(Titles[i].Text, Font).Width / 2, 5 + i * Font.Height);
            foreach (ChartArea area in ChartAreas)
            {
                Rectangle plot = area.PlotRectangle;
                DrawAxis(g, area.AxisX, plot);
                DrawAxis(g, area.AxisY, plot);
                g.DrawRectangle(Pens.Black, plot);
                GraphicsState state = g.Save();
                g.SetClip(plot);
                foreach (Series series in Series)
                {
                    // ChartType is never read, so a Point series is drawn as a connected line,
                    // unlike MS Chart, which draws markers; a series with fewer than two points is
                    // not drawn at all.
                    if (series.ChartArea != area.Name || series.Points.Count < 2)
                        continue;
                    PointF[] points = new PointF[series.Points.Count];
                    for (int i = 0; i < points.Length; i++)
                        points[i] = new PointF((float)area.AxisX.ValueToPixelPosition(series.Points.m_x[i]), (float)area.AxisY.ValueToPixelPosition(series.Points.m_y[i]));
                    using (Pen pen = new Pen(series.Color))
                        g.DrawLines(pen, points);
                }
                g.Restore(state);
            }
            if (m_isSelecting)
            {
                Rectangle selection = Rectangle.FromLTRB(Math.Min(m_selectionStart.X, m_selectionEnd.X), Math.Min(m_selectionStart.Y, m_selectionEnd.Y),
                    Math.Max(m_selectionStart.X, m_selectionEnd.X), Math.Max(m_selectionStart.Y, m_selectionEnd.Y));
                using (Brush brush = new SolidBrush(Color.FromArgb(60, Color.Gray)))
                    g.FillRectangle(brush, selection);
            }
            base.OnPaint(e);
        }

        private void DrawAxis(Graphics g, Axis axis, Rectangle plot)
        {
            double interval = axis.CurrentInterval();
            double low = axis.ScaleView.ViewMinimum, high = axis.ScaleView.ViewMaximum;
            // Only Dash gives a dashed grid; Dot, DashDot and DashDotDot are drawn solid here,
            // unlike MS Chart, which draws each of these styles.
            using (Pen grid = new Pen(Color.Gray) { DashStyle = ChartDashStyle.Dash == axis.MajorGrid.LineDashStyle ? DashStyle.Dash : DashStyle.Solid })
            {
                for (double v = Math.Ceiling(low / interval) * interval; v <= high + interval * 1e-9; v += interval)
                {
                    float p = (float)axis.ValueToPixelPosition(v);
                    string label = (Math.Abs(v) < interval * 1e-9 ? 0 : v).ToString("G6");
                    SizeF size = g.MeasureString(label, Font);
                    if (axis.m_isX)
                    {
                        g.DrawLine(grid, p, plot.Top, p, plot.Bottom);
                        g.DrawString(label, Font, Brushes.Black, p - size.Width / 2, plot.Bottom + 3);
                    }
                    else
                    {
                        g.DrawLine(grid, plot.Left, p, plot.Right, p);
                        g.DrawString(label, Font, Brushes.Black, plot.Left - size.Width - 3, p - size.Height / 2);
                    }
                }
            }
            SizeF titleSize = g.MeasureString(axis.Title, Font);
            if (axis.m_isX)
            {
                g.DrawString(axis.Title, Font, Brushes.Black, plot.Left + plot.Width / 2f - titleSize.Width / 2, plot.Bottom + 5 + Font.Height);
            }
            else
            {
                GraphicsState state = g.Save();
                g.TranslateTransform(5, plot.Top + plot.Height / 2f + titleSize.Width / 2);
                g.RotateTransform(-90);
                g.DrawString(axis.Title, Font, Brushes.Black, 0, 0);
                g.Restore(state);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the first chart area is checked and zoomed, wherever the mouse is, unlike MS
            // Chart, which selects in the area under the cursor.
            if (MouseButtons.Left == e.Button && ChartAreas.Count > 0 && (ChartAreas[0].CursorX.IsUserSelectionEnabled || ChartAreas[0].CursorY.IsUserSelectionEnabled))
            {
                m_isSelecting = true;
                m_selectionStart = m_selectionEnd = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_isSelecting)
            {
                m_selectionEnd = e.Location;
                Invalidate();
            }
        }

        /// <summary>A selection wider (higher) than a few pixels zooms the axes whose selection is enabled.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_isSelecting && MouseButtons.Left == e.Button)
            {
                m_isSelecting = false;
                ChartArea area = ChartAreas[0];
                ZoomToSelection(area.AxisX, area.CursorX, m_selectionStart.X, e.X);
                ZoomToSelection(area.AxisY, area.CursorY, m_selectionStart.Y, e.Y);
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        private static void ZoomToSelection(Axis axis, Cursor cursor, int from, int to)
        {
            if (!cursor.IsUserSelectionEnabled || !axis.ScaleView.Zoomable || Math.Abs(to - from) < 4)
                return;
            double a = axis.PixelPositionToValue(from), b = axis.PixelPositionToValue(to);
            if (double.IsNaN(axis.ScaleView.MinSize) || Math.Abs(b - a) >= axis.ScaleView.MinSize)
                axis.ScaleView.Zoom(a, b);
        }
    }
}

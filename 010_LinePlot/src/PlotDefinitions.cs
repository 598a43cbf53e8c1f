namespace LinePlot
{
    // Callbacks of the bar collections and of the user event handler to the plot control.
    public delegate void OnBarPositionChanged(int bar);
    public delegate void HorizontalAxisChanged();
    public delegate void VerticalAxisChanged();

    // Events of the plot control to its owner.
    public delegate void HorizontalDragHandler();
    public delegate void VerticalChangedHandler();
    public delegate void BarDragHandler(int bar, double x, double value1, double value2);

    /// <summary>
    /// Extents and index ranges the renderers and the user event handler ask for; the results are
    /// written into the shared PlotProperties.
    /// </summary>
    public interface IExtentsCalculator
    {
        void CalculateXIndexRange(DortaTo.DataSet xAxisData, uint channelIndex);
        void GetCurrentExtentsH(int axis);
        void GetFullExtentsH();
        void GetFullExtentsW();
    }

    enum FixedMarkerShape
    {
        VerticalLine, HorizontalLine, Box, Circle, Cross, Plus, TriangleUpwards, TriangleDownwards
    }

    /// <summary>
    /// Watches the rate of the repaints: keeps the mean and variance of the time between ticks in
    /// milliseconds.
    /// </summary>
    class IntervalTimer
    {
        System.Diagnostics.Stopwatch m_watch = System.Diagnostics.Stopwatch.StartNew();
        public DortaTo.IncrementalMeanAndVariance Intervals = new DortaTo.IncrementalMeanAndVariance();

        public void Tick()
        {
            Intervals.UpdateMeanAndVariance(m_watch.Elapsed.TotalMilliseconds);
            m_watch.Restart();
        }
    }
}

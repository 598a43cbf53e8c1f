/*
 * Computes the axis ranges of a plot and writes them into the shared PlotProperties arrays. In
 * those arrays row 2 holds the horizontal axis and rows 0 and 1 the two vertical axes, with column
 * 0 the minimum and column 1 the maximum. Callers inject the properties, data sets, curves and
 * fixed markers through the setters before asking for extents. The full horizontal extent is the
 * union over every curve and array channel. Vertical extents widen the chosen range for fixed
 * markers, add margins, snap to division spacing and repair empty or inverted spans.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LinePlot
{
    partial class ExtentsCalculator : IExtentsCalculator
    {
        /// <summary>
        /// Must be set through SetPlotProperties before any extents method runs, since those
        /// methods read and write it directly.
        /// </summary>
        protected PlotProperties m_plotProperties;

        private ArrayData        m_arrayData;
        private CurveData        m_curveData;
        private FixedMarkerData  m_fixedMarkers;
        /// <summary>
        /// Starts as a default instance and can be replaced through SetPlotScaleCalculator; it is
        /// used only to snap vertical ranges to division spacing.
        /// </summary>
        private PlotScaleCalculator m_plotScaler;

        public ExtentsCalculator()
        {
            m_plotProperties = null;
            m_arrayData      = null;
            m_curveData      = null;
            m_fixedMarkers   = null;
            m_plotScaler     = new PlotScaleCalculator();
        }
        public virtual void SetPlotScaleCalculator(PlotScaleCalculator p) { m_plotScaler = p; }
        public virtual void SetPlotProperties(PlotProperties p) { m_plotProperties = p; }

        public virtual void SetData(ArrayData a)                { m_arrayData      = a; }
        public virtual void SetCurves(CurveData c)              { m_curveData      = c; }
        public virtual void SetFixedMarkers(FixedMarkerData f)  { m_fixedMarkers   = f; }

        private void GetFullExtentsH(Int32 axis)
        {
            GetExtents_Height(axis, true);
        }
        public virtual void GetFullExtentsH()
        {
            // With neither arrays nor curves shown, both vertical ranges keep their current
            // values.
            if (NoArraysShown() && NoCurvesShown())
            {
                return;
            }
            else
            {
                GetExtents_Height(0, true);
                GetExtents_Height(1, true);
            }
        }
        public virtual void GetFullExtentsW()
        {
            if (NoArraysShown() && NoCurvesShown())
            {
                // x is not defined. Make it artificially
                // 0.0 to 10.0
                m_plotProperties.fullPlotRange[2, 0] = 0.0d;
                m_plotProperties.fullPlotRange[2, 1] = 10.0d;
                return;
            }
            else if (NoCurvesShown())
            {
                // Seeds the range from the first channel so the Min and Max loops below start from
                // real data rather than from zero.
                m_plotProperties.fullPlotRange[2, 0] = m_arrayData.m_displayedData[0].m_xAxisData.GetMinValue();
                m_plotProperties.fullPlotRange[2, 1] = m_arrayData.m_displayedData[0].m_xAxisData.GetMaxValue();
            }
            else
            {
                m_plotProperties.fullPlotRange[2, 0] = m_curveData.m_curves[0].data.xMin;
                m_plotProperties.fullPlotRange[2, 1] = m_curveData.m_curves[0].data.xMax;
            }

            double minVal, maxVal;

            // flatten x axis to cover curves
            for (UInt16 ii = 0; m_curveData != null && ii < m_curveData.numChannels; ii++)
            {
                 // Widens the seeded range; for example, a seed of 0..10 and a curve spanning
                 // -2..8 give -2..10.
                 minVal = m_curveData.m_curves[ii].data.xMin;
                 maxVal = m_curveData.m_curves[ii].data.xMax;

                 m_plotProperties.fullPlotRange[2, 0] = Math.Min(m_plotProperties.fullPlotRange[2, 0], minVal);
                 m_plotProperties.fullPlotRange[2, 1] = Math.Max(m_plotProperties.fullPlotRange[2, 1], maxVal);
            }

            // flatten x axis to cover arrays
            for (UInt16 ii = 0; !NoArraysShown() && ii < m_arrayData.numChannels; ii++)
            {
                 minVal = m_arrayData.m_displayedData[ii].m_xAxisData.GetMinValue();
                 maxVal = m_arrayData.m_displayedData[ii].m_xAxisData.GetMaxValue();

                 m_plotProperties.fullPlotRange[2, 0] = Math.Min(m_plotProperties.fullPlotRange[2, 0], minVal); //set to the lowest min
                 m_plotProperties.fullPlotRange[2, 1] = Math.Max(m_plotProperties.fullPlotRange[2, 1], maxVal); //set to the greatest max
            }
        }
        public virtual void GetCurrentExtentsH(Int32 axis)
        {
            GetExtents_Height(axis, false);
        }
        /// <summary>
        /// Writes the start and end sample indices of one channel's visible region into
        /// indexZoomRange. The end index is clamped to Length()-1, so a lookup landing on the last
        /// sample, for example 99 of 100, stays at 99 instead of becoming 100.
        /// </summary>
        public virtual void CalculateXIndexRange(DortaTo.DataSet xAxisData, UInt32 channelIndex)
        {
            // A channel whose data lies wholly outside the zoom, including one that only touches
            // an edge, gets the empty index range 0..0.
            if (xAxisData.GetMinValue() >= m_plotProperties.zoomRange[2, 1] || xAxisData.GetMaxValue() <= m_plotProperties.zoomRange[2, 0])
            {
                m_plotProperties.indexZoomRange[channelIndex, 0] = 0;
                m_plotProperties.indexZoomRange[channelIndex, 1] = 0;
                return;
            }
            //Find the closest index with a starting value <= the zoom start 
            m_plotProperties.indexZoomRange[channelIndex, 0] = (UInt32) xAxisData.TryGetIndexAtValue(m_plotProperties.zoomRange[2, 0]);
            // +1 is added to find one last element at the end of an array after the "visible" region to interpolated from.
            m_plotProperties.indexZoomRange[channelIndex, 1] = Math.Min(xAxisData.Length()-1, ((UInt32)xAxisData.TryGetIndexAtValue(m_plotProperties.zoomRange[2, 1]))+1);
        }

        private Boolean NoArraysShown() {
            // True when there are no channels or no displayed data list; m_arrayData itself must
            // already be set.
            return (m_arrayData.numChannels == 0) || (m_arrayData.m_displayedData == null);
        }

        private Boolean NoCurvesShown() {
            return (m_curveData == null) || (m_curveData.numChannels == 0);
        }

        private void GetExtents_Height(Int32 axis, Boolean fullRange)
        {
            // GetViewRange returns the properties' own array rather than a copy, so every change
            // below edits fullPlotRange or zoomRange directly; the clone keeps the values from
            // before this call.
            Double[,] plotRange = GetViewRange(fullRange);
            Double[,] plotRange_base = (Double[,])plotRange.Clone();

            if (m_plotProperties.BooleanDivisionY == true)
            {
                // Uses a fixed range for two-state data: 0 and 1 with 0.05 of headroom on each
                // side.
                plotRange[axis, 0] = -0.05;
                plotRange[axis, 1] = 1.05;
            }
            else
            {
                GetDataSetExtentsH(axis, fullRange);
                // Captures the range before fixed markers are merged in, for the full-range
                // comparison further down.
                Double curMin = plotRange[axis, 0];
                Double curMax = plotRange[axis, 1];
                // Markers are folded only into the first vertical axis, and only those whose
                // position falls inside the current horizontal range count.
                if (axis == 0) { GetFixedMarkerExtentsH(plotRange, 0); }

                // A false result means the span is usable or was only widened from zero width; an
                // inverted span is reset to 0..10 and skips the margins and snapping.
                if (AssertRangeIsAcceptable(plotRange, axis) == false)
                {
                    AddMarginSpaceH(plotRange, axis);
                    SetReasonableDivisionSpacing(plotRange, axis);

                    if (fullRange == true)
                    {
                        Double newScale = (plotRange_base[axis, 1] - plotRange_base[axis, 0]);
                        Double curScale = (plotRange[axis, 1] - plotRange[axis, 0]);
                        // Reverts to the snapshot when the range before markers fits inside it and
                        // the adjusted span exceeds a tenth of the snapshot width. For example, a
                        // snapshot of 0..100 and an adjusted range of 10..60 give 50 > 10, so
                        // 0..100 is restored.
                        if (curMin >= plotRange_base[axis, 0] && curMax <= plotRange_base[axis, 1] && curScale > (newScale * 0.1)) { 
                            plotRange[axis, 0] = plotRange_base[axis, 0];
                            plotRange[axis, 1] = plotRange_base[axis, 1];
                            return;
                        }
                    }

                    // Repeats the span check after margins and snapping; its result is not used.
                    AssertRangeIsAcceptable(plotRange, axis);
                }
            }
        }
        private Double[,] GetViewRange(Boolean fullRange)
        {
            if (fullRange == true)
            {
                // Returns the stored array itself, so callers change PlotProperties in place.
                return m_plotProperties.fullPlotRange;
            }
            else
            {
                return m_plotProperties.zoomRange;
            }
        }
        private void GetFixedMarkerExtentsH(Double[,] plotRange, Int32 axis)
        {
            if (m_fixedMarkers == null) return;

            UInt32 numMarkers = m_fixedMarkers.Count;

            if(numMarkers == 0) return;

            Double min = 1.0E+9; // An arbirary large number.
            Double max = -1.0E+9; // An arbirary smallish number.

            for (UInt32 ii = 0; ii < m_fixedMarkers.Count; ++ii)
            {
                Double MarkerX = m_fixedMarkers.position[ii];

                if (MarkerX < plotRange[2, 0] || MarkerX > plotRange[2, 1]) continue;

                min = Math.Min(min, m_fixedMarkers.level[ii]);
                max = Math.Max(max, m_fixedMarkers.level[ii]);
            }

            // No visible markers leave the sentinels inverted, so the range stays unchanged; a
            // single visible marker still widens it.
            if (max >= min)
            {
                plotRange[axis, 0] = Math.Min(plotRange[axis, 0], min);
                plotRange[axis, 1] = Math.Max(plotRange[axis, 1], max);
            }
        }
        private void AddMarginSpaceH(Double[,] plotRange, Int32 axis)
        {
            // For example, a span of 10 with marginSpaceY {0.05, 0.1} moves the minimum down by
            // 0.5 and the maximum up by 1.0; both margins use the span from before either change.
            Double scale = plotRange[axis, 1] - plotRange[axis, 0];

            plotRange[axis, 0] = plotRange[axis, 0] - m_plotProperties.marginSpaceY[0] * scale;
            Double newScale    = m_plotProperties.marginSpaceY[1] * scale;
            plotRange[axis, 1] = plotRange[axis, 1] + newScale;
        }
        private void SetReasonableDivisionSpacing(Double[,] plotRange, Int32 axis)
        {
            PlotProperties pP = m_plotProperties;
            // Integer spacing applies only to the two vertical axes and only when IntegerDivisionY
            // is set; otherwise the scaler chooses its own spacing.
            if (pP.IntegerDivisionY == true && (axis == 0 || axis == 1))
            {
                m_plotScaler.MakeIntegerDivisionSpacing(plotRange, axis, pP.m_ptGridDensity);
            }
            else
            {
                m_plotScaler.MakeReasonableDivisionSpacing(plotRange, axis, pP.m_ptGridDensity);
            }
        }
        private static Boolean AssertRangeIsAcceptable(Double[,] plotRange, Int32 axis)
        {
            // A zero-width span such as 5..5 becomes about 4.9..5.1; the 0.1 passes through float,
            // so the offset is not exactly 0.1.
            if (Math.Abs(plotRange[axis, 1] - plotRange[axis, 0]) < Double.Epsilon)
            {
                plotRange[axis, 0] = plotRange[axis, 0] - (Double)0.1f;
                plotRange[axis, 1] = plotRange[axis, 1] + (Double)0.1f;
            }
            else if (plotRange[axis, 1] < plotRange[axis, 0])
            {
                // setup default scales
                plotRange[axis, 1] = 10.0d;
                plotRange[axis, 0] = 0.0d;
                return true;
            }
            return false;
        }
        private static Boolean IsWithinRange(Double[,] plotRange, Double Value)
        {
            // Inclusive test against the horizontal range in row 2.
            return (Value >= plotRange[2, 0] && Value <= plotRange[2, 1]);
        }
    }
}

using System;

namespace LinePlot
{
    partial class ExtentsCalculator
    {
        /// <summary>
        /// Writes the smallest and largest shown value of the arrays and curves on the axis into
        /// row axis of the full range, or of the zoom range where only the points inside its x
        /// window count. Arrays are taken as drawn, (value - offset) * scale; curves are sampled
        /// at 1001 points. Without any value on the axis the range stays as it is.
        /// </summary>
        private unsafe void GetDataSetExtentsH(Int32 axis, Boolean fullRange)
        {
            Double[,] plotRange = GetViewRange(fullRange);
            Double min = Double.PositiveInfinity, max = Double.NegativeInfinity;

            for (UInt32 ii = 0; !NoArraysShown() && ii < m_arrayData.numChannels; ii++)
            {
                NativeDisplayData d = m_arrayData.m_displayedData[ii];
                if (d.m_axis != axis || !d.HasDataToDraw()) continue;
                Int32 start = 0, stop = (Int32)d.m_numPoints - 1;
                if (!fullRange)
                {
                    if (d.m_xAxisData.GetMinValue() > plotRange[2, 1] || d.m_xAxisData.GetMaxValue() < plotRange[2, 0]) continue;
                    start = (Int32)Math.Ceiling(d.m_xAxisData.TryGetIndexAtValue(plotRange[2, 0]));
                    stop = (Int32)Math.Floor(d.m_xAxisData.TryGetIndexAtValue(plotRange[2, 1]));
                    if (start > stop) continue;
                }
                Single lo, hi;
                DortaTo.Statistics.CalculateMinMax(d.m_yAxisData, start, stop, &lo, &hi);
                Double a = (lo - d.m_yOffset) * d.m_yScaleFactor, b = (hi - d.m_yOffset) * d.m_yScaleFactor;
                // NaN marks a missing value (a long-term array entry holds fewer values than another).
                if (Double.IsNaN(a) || Double.IsNaN(b)) continue;
                min = Math.Min(min, Math.Min(a, b));
                max = Math.Max(max, Math.Max(a, b));
            }

            for (UInt16 ii = 0; !NoCurvesShown() && ii < m_curveData.numChannels; ii++)
            {
                CurveData.curve c = m_curveData.m_curves[ii];
                if (c.axis != axis) continue;
                Double x0 = Math.Max(c.data.xMin, plotRange[2, 0]), x1 = Math.Min(c.data.xMax, plotRange[2, 1]);
                for (Int32 k = 0; x0 <= x1 && k <= 1000; k++)
                {
                    Double y = c.data.GetValueAt(x0 + (x1 - x0) * k / 1000.0);
                    if (Double.IsNaN(y) || Double.IsInfinity(y)) continue;
                    min = Math.Min(min, y);
                    max = Math.Max(max, y);
                }
            }

            if (min <= max)
            {
                plotRange[axis, 0] = min;
                plotRange[axis, 1] = max;
            }
        }
    }
}

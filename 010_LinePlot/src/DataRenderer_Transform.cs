#region Using directives

using System;

#endregion

namespace LinePlot
{
    partial class DataRenderer
    {
        /// <summary>
        /// Fills m_scrY and m_scrV for the indices start..end (slot 0 = start). Non-finite values
        /// are marked invisible; finite ones are kept within a few plot heights of the plot so
        /// that the int pixels cannot overflow.
        /// </summary>
        protected unsafe void CalculateYTransform(NativeDisplayData dataSet, float ky, float my,
                                                  int start, int end, int plotHeight)
        {
            float* y = dataSet.m_yAxisData;
            for (int i = start; i <= end; i++)
            {
                double screenY = y[i] * (double)ky + my;
                this.m_scrV[i - start] = !(Double.IsNaN(screenY) || Double.IsInfinity(screenY));
                this.m_scrY[i - start] = this.m_scrV[i - start]
                    ? (int)Math.Max(-4.0 * plotHeight, Math.Min(5.0 * plotHeight, screenY)) : 0;
            }
        }

        /// <summary>
        /// Reduces the points start..end to one pair per pixel column: (x, top) and (x, bottom) of
        /// the values falling into the column, widened to the last value of the previous column
        /// so that neighbouring columns join. Columns are clipped to one pixel outside the plot.
        /// Returns the number of entries written to x and y.
        /// </summary>
        protected unsafe uint CalcDisplay_Compact_Sub(NativeDisplayData dataSet, uint start, uint end,
                                                      int[] x, int[] y)
        {
            float* data = dataSet.m_yAxisData;
            uint n = 0;
            int column = int.MinValue, top = 0, bottom = 0, last = 0;
            bool haveLast = false;
            for (uint i = start; i <= end; i++)
            {
                double screenY = data[i] * this.m_ky + this.m_my;
                if (Double.IsNaN(screenY) || Double.IsInfinity(screenY))
                    continue;
                int sy = (int)Math.Max(-4.0 * m_plotHeight, Math.Min(5.0 * m_plotHeight, screenY));
                int sx = (int)Math.Max(-1.0, Math.Min(m_plotWidth + 1.0,
                                       dataSet.m_xAxisData.GetAt(i) * this.m_kx + this.m_mx));
                if (sx != column)
                {
                    if (column != int.MinValue)
                    {
                        x[n] = column; y[n++] = top;
                        x[n] = column; y[n++] = bottom;
                    }
                    column = sx;
                    top = bottom = haveLast ? last : sy;
                }
                top = Math.Min(top, sy);
                bottom = Math.Max(bottom, sy);
                last = sy;
                haveLast = true;
            }
            if (column != int.MinValue)
            {
                x[n] = column; y[n++] = top;
                x[n] = column; y[n++] = bottom;
            }
            return n;
        }
    }
}

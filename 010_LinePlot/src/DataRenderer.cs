#define TRACE
#region Using directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics ;

#endregion

namespace LinePlot
{
    partial class DataRenderer : ToScreenMapping
    {
        #region Member variables
        // the main data set to render
        protected ArrayData m_data;

        // the main plot properties
        protected PlotProperties m_plotProperties;

        // calculates the index range of the data inside the zoom range
        protected IExtentsCalculator m_extentsCalculator;

        // These are the array of pre-transformed points. Due to the graphics import 
        // routines the resulting transform is integer. Another advantage is that the
        // x axis is always integer so there is little reason to consume precision on 
        // that coordinate.
        private int[] m_scrX;                 // array of screen x-axis compatable data points
        private int[] m_scrY;                 // array of screen y-axis compatable data points
        private bool[] m_scrV;                // array of points visibility true=visible, false=not-visible
        private uint m_allocatedArrayLength;      // length of allocated array, indicates buffer size
        #endregion

        #region Public solver interface

        public void SetPlotProperties(PlotProperties p)
        {
            this.m_plotProperties = p;
        }

        public void SetExtentsCalculator(IExtentsCalculator e)
        {
            this.m_extentsCalculator = e;
        }
        ///<summary>
        ///main registration function attaches data set to renderer
        /// </summary>
        /// <param name="dataSet">ArrayData object to connect</param>
        public void RegisterData(ArrayData dataSet)
        {
            this.m_data = dataSet;
        }

        /// <summary>
        /// Simple function that draws a data line
        /// </summary>
        /// <param name="dataSet">NativeDisplayData object</param>
        /// <param name="chn">channel you'd like to draw</param>
        /// <param name="gd">drawing surface</param>
        /// <param name="dpen">pen to draw with</param>
        protected void Draw(NativeDisplayData dataSet, ushort chn,
                            Graphics gd, Pen dpen)
        {
            // CalcDisplay returns the number of screen points filled, or 0 when the zoomed index
            // range lies outside the data.
            uint newPts = this.CalcDisplay(dataSet, chn); // fill display arrays with data
            Stopwatch sw = new Stopwatch();
            sw.Start();
            uint i, j;
            // fill display array with real points
            if (1u < newPts)
            {
                int[] xPoints, yPoints;
                bool[] visiblePoints;
                xPoints = this.m_scrX;
                yPoints = this.m_scrY;
                visiblePoints = this.m_scrV;
                // A segment is drawn only when both ends are marked visible.
                for (i = 1u; i < newPts; ++i)
                    if (visiblePoints[i - 1] == true && visiblePoints[i] == true)
                        gd.DrawLine(dpen, xPoints[i - 1], yPoints[i - 1],
                                    xPoints[i], yPoints[i]);
            }
            // check if the crosses are wanted and the point density per pixel
            // is low enough that the crosses still look decent
            if (m_plotProperties.ShowDataCrosses && newPts < 300)
            {
                Pen xpen = new Pen(Color.Black, 1);
                for (j = 0; j < newPts; ++j)
                    if (m_scrV[j] == true)
                    {
                        int x = this.m_scrX[j], y = this.m_scrY[j];
                        gd.DrawLine(xpen, x - 4, y, x + 4, y);
                        gd.DrawLine(xpen, x, y - 4, x, y + 4);
                    }
            }
            sw.Stop();
            // The timing goes to the trace output because TRACE is defined at the top of this
            // file.
            Trace.WriteLine(String.Format("Drawing took: {0:D} ms ", sw.ElapsedMilliseconds));
        }

        public void Draw(System.Drawing.Graphics gd, uint lineWidth)
        {
            // Nothing is drawn when the x zoom range is empty or reversed.
            if (false == this.EmptyZoomRange_X())
            {
                int chn;

                // draw all the faded out data
                if (m_plotProperties.FadeOutEnabled)
                {
                    // Faded data is drawn first so the current data is painted on top of it.
                    LinkedList<NativeDisplayData[]> fadedData = m_data.m_fadeOutData;

                    if (null != fadedData)
                    {
                        foreach (NativeDisplayData[] dataList in fadedData)
                        {
                            for (chn = 0; chn < dataList.Length; ++chn)
                            {
                                if (dataList[chn].HasDataToDraw() && false == EmptyZoomRange_Y(dataList[chn].m_axis))
                                {
                                    // The index range for this channel is computed first, because
                                    // the emptiness and density checks read it.
                                    this.m_extentsCalculator.CalculateXIndexRange(dataList[chn].m_xAxisData, 
                                                                                  (uint)chn);
                                    if (NoDataPointsToDraw(chn) == false)
                                    {
                                        // With more than two points per pixel the compact
                                        // per-pixel drawing is used instead of one line per point.
                                        if (DataPointsPerPixel(chn) > 2)
                                            DrawCompact(dataList[chn], (ushort)chn, gd,
                                                        new System.Drawing.SolidBrush(
                                                            dataList[chn].m_color),
                                                        lineWidth);
                                        else
                                            Draw(dataList[chn], (ushort)chn, gd,  
                                                 new Pen(dataList[chn].m_color, lineWidth));
                                    }
                                }
                            }
                        }
                    }
                }// eof if fade out enabled

                // draw the regular data
                for (chn = 0; chn < m_data.numChannels; ++chn)
                {
                    if (m_data.m_displayedData[chn].HasDataToDraw() && 
                        false == EmptyZoomRange_Y(m_data.m_displayedData[chn].m_axis))
                    {
                        // Index ranges are stored per channel, so faded and current data of one
                        // channel overwrite the same slot.
                        this.m_extentsCalculator.CalculateXIndexRange(m_data.m_displayedData[chn].m_xAxisData, 
                                                                      (uint)chn);
                        if (NoDataPointsToDraw(chn) == false)
                        {
                            if (DataPointsPerPixel(chn) > 2)
                                DrawCompact(m_data.m_displayedData[chn], (ushort)chn, gd,
                                            new System.Drawing.SolidBrush(
                                                m_data.m_displayedData[chn].m_color),
                                            lineWidth);
                            else
                                Draw(m_data.m_displayedData[chn], (ushort)chn, gd, 
                                     new Pen(m_data.m_displayedData[chn].m_color, lineWidth));
                        }
                    }
                }
            }
        }
        #endregion

        #region Private data clamping and culling

        /// <summary>
        /// Clips the zoomed index range to the data set, allocates the screen point
        /// arrays if they are too small and transforms the points in the range to
        /// screen coordinates.
        /// </summary>
        /// <param name="dataSet">
        /// primary data set to use
        /// </param>
        /// <param name="chn">
        /// channel
        /// </param>
        /// <returns>
        /// returns count of points to display
        /// </returns>
        protected uint CalcDisplay(NativeDisplayData dataSet, ushort chn)
        {
            // Scaling is set for the data set's own y axis before the per-set offset and scale are
            // applied.
            this.UpdateScalingFactors(dataSet.m_axis);
            uint range_start = m_plotProperties.indexZoomRange[chn, 0],
                 range_end = m_plotProperties.indexZoomRange[chn, 1];
            uint pure_data_count = dataSet.m_numPoints;
            // Both ends must be valid indices into the data; otherwise no points are produced.
            if (range_start < pure_data_count && range_end < pure_data_count)
            {
                // test if the we've been handed the right direction around the curve
                // if we have turn it around!
                if (range_end < range_start)
                {
                    uint temp = range_end;
                    range_end = range_start;
                    range_start = temp;
                }
                // number of pts to draw
                uint nPts = range_end - range_start;
                // allocate a few more than necessary.
                // allocate the array so we have two points for every x-coordinate, assuming 
                // the plotting window is a lot taller than wide.
                this.SetupScreenPointArrays(nPts * 2);
                // update the tranform to take into account the offset and scale of the data set
                this.UpdateScalingFactorsWithDataScaling(dataSet);
                // find the transformations        
                CalculateYTransform(dataSet, (float)m_ky, (float)m_my, (int)range_start,
                                               (int)range_end, (int)m_plotHeight);
                // calculate the x-coordinate transformation
                for (int i = (int)range_start; i <= range_end; i++)
                    this.m_scrX[i - (int)range_start] = (int)
                        (dataSet.m_xAxisData.GetAt((uint)i) * this.m_kx + this.m_mx);

                return nPts + 1u;
            }
            return 0u;
        }

        /// <summary>
        /// smarter calcdisplay function
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="chn"></param>
        /// <returns></returns>
        protected uint CalcDisplay_Compact(NativeDisplayData dataSet, ushort chn)
        {
            // Unlike CalcDisplay, the data scaling is applied before the range is checked, so the
            // factors change even when 0 is returned.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            this.UpdateScalingFactors(dataSet.m_axis);
            this.UpdateScalingFactorsWithDataScaling(dataSet);
            uint range_start = m_plotProperties.indexZoomRange[chn, 0],
                 range_end = m_plotProperties.indexZoomRange[chn, 1];
            uint pure_data_count = dataSet.m_numPoints;
            if (range_start < pure_data_count && range_end < pure_data_count)
            {
                // test if the we've been handed the right direction around the curve
                // if we have turn it around!
                if (range_end < range_start)
                {
                    uint temp = range_end;
                    range_end = range_start;
                    range_start = temp;
                }

                // Buffer size follows the plot width, four slots per pixel column, not the number
                // of data points.
                SetupScreenPointArrays((uint)m_plotWidth * 4);
                sw.Stop();
                long ms = sw.ElapsedMilliseconds;
                sw.Reset(); sw.Start();
                uint pts = CalcDisplay_Compact_Sub(dataSet, range_start, range_end,
                                                   m_scrX, m_scrY);
                // The compacted points must stay inside the allocated arrays; overrunning them is
                // reported as an exception.
                if (pts >= m_allocatedArrayLength)
                    throw new IndexOutOfRangeException("LinePlot::CalcDisplay_Compact rendered data points outside of allocated array!");
                sw.Stop();
                long ms2 = sw.ElapsedMilliseconds;
                return pts;
            }
            return 0u;
        }
        #endregion

        #region Internal: Array allocation for the screen points computation

        /// <summary>
        /// sets up the work arrays for screen points depending on what's 
        /// needed
        /// </summary>
        /// <param name="nNecessaryPoints"> 
        /// minimum number of spaces in the array. 
        /// the function adds extra to be sure
        /// </param>
        protected void SetupScreenPointArrays(uint nNecessaryPoints)
        {
            // Equality also triggers growth, so the arrays always end up strictly larger than the
            // request.
            if (this.m_allocatedArrayLength <= nNecessaryPoints)
            {
                uint newSize = nNecessaryPoints * 2;
                this.m_allocatedArrayLength = newSize;
                this.m_scrX = new int[newSize];
                this.m_scrY = new int[newSize];
                this.m_scrV = new bool[newSize];
            }
        }
        #endregion

        #region Private drawing functions using System.Drawing
        /// <summary>
        /// new drawline function that doesnt have to parse each data point. uses 
        /// a smart approach to efficiently compute the average min max values
        /// per pixel. it adds a bit of overhead but results in a much nicer
        /// look of dense plots.
        /// </summary>
        /// <param name="dataSet">the data set</param>
        /// <param name="chn">channel index to plot</param>
        /// <param name="gd">graphics device</param>
        /// <param name="dbrush">brush to draw with</param>
        /// <param name="lineWidth">diameter for each rectangle making up 
        /// the compacted, smart plot</param>
        protected void DrawCompact(NativeDisplayData dataSet, ushort chn,
                                   System.Drawing.Graphics gd,
                                   System.Drawing.SolidBrush dbrush, uint lineWidth)
        {
            uint i;
            uint newPts = CalcDisplay_Compact(dataSet, chn); // fill display arrays with data
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The rectangle extent is lineWidth - 1 wider than the span between a point pair, and
            // f centres it on the pixel.
            int iLineWidth = (int)lineWidth - 1;
            // For lineWidth 3: iLineWidth 2, Ceiling(1.0) = 1, so f = 1 and each rectangle starts
            // one pixel up and left.
            int f = iLineWidth - 
                ((int)Math.Ceiling((lineWidth - 1.0) * .5));
            // Points are consumed in pairs that give the corners of one filled rectangle.
            if (newPts >= 2)
            {
                // The loop stops before the final pair, so with newPts 6 only pairs starting at 0
                // and 2 are drawn.
                for (i = 0u; i < newPts - 2; i += 2)
                    gd.FillRectangle(dbrush,
                                     m_scrX[i] - f,
                                     m_scrY[i] - f,
                                     Math.Max(1, iLineWidth + m_scrX[i + 1] - m_scrX[i]),
                                     Math.Max(1, iLineWidth + m_scrY[i + 1] - m_scrY[i]));
            }
            sw.Stop();
        }

        /// <summary>
        /// Folds the data set's scale and offset into the screen transform: screen = (value -
        /// yOffset) * yScale * ky + my.
        /// </summary>
        protected void UpdateScalingFactorsWithDataScaling(NativeDisplayData dataSet)
        {
            double kyNow = dataSet.m_yScaleFactor * m_ky;
            double kyTemp = kyNow;
            // The offset shift uses the combined factor, so it is applied in data units, before
            // scaling.
            this.m_my -= dataSet.m_yOffset * kyNow;
            this.m_ky = kyTemp;
        }
        #endregion

        #region Private helpers
        private bool EmptyZoomRange_X()
        {
            // A zero-width or reversed x range counts as empty.
            if (m_zoomRange[2, 1] - m_zoomRange[2, 0] <= 0)
                return true;
            return false;
        }

        private bool NoDataPointsToDraw(int chn)
        {
            // A range whose start is not below its end counts as empty, so a reversed index range
            // is skipped here.
            if (m_plotProperties.indexZoomRange[chn, 0] < m_plotProperties.indexZoomRange[chn, 1])
                return false;
            return true;
        }

        private bool EmptyZoomRange_Y(short axis)
        {
            if (m_zoomRange[axis, 1] - m_zoomRange[axis, 0] <= 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines the points per pixel count
        /// </summary>
        /// <param name="chn"></param>
        /// <returns></returns>
        private double DataPointsPerPixel(int chn)
        {
            // Index span divided by plot width, e.g. 4000 indices on 1000 pixels gives 4.
            return (m_plotProperties.indexZoomRange[chn, 1] -
                    m_plotProperties.indexZoomRange[chn, 0]) / this.m_plotWidthD;
        }
        #endregion
    }
}

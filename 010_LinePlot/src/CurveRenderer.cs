#region Using directives

using System;
using System.Drawing;

#endregion

namespace LinePlot
{
    /// <summary>
    /// Draws math curves by sampling them at fixed pixel steps across the visible part of the x
    /// range.
    /// </summary>
    class CurveRenderer : ToScreenMapping
    {

        #region Member variables
        
        // the curve data set
        protected CurveData m_data;

        #endregion

        #region Public solver interface

        public uint NumCurves { get { return m_data.numChannels; } }

        /// <summary>
        /// register the curve data set with the renderer
        /// </summary>
        /// <param name="curveData">
        /// curve set to use
        /// </param>
        public void RegisterCurves(CurveData curveData)
        {
            m_data = curveData;
        }

        /// <summary>
        /// Main rendering function for using System.Drawing toolkit
        /// </summary>
        /// <param name="curveIdx"></param>
        /// <param name="g"></param>
        public void Draw(ushort curveIdx, Graphics g, int lineWidth)
        {
            int screenX;
            DortaTo.MathFunction curveData = this.m_data.m_curves[curveIdx].data;
            // A curve lying wholly outside the horizontal zoom range is skipped.
            if (m_zoomRange[2, 0] > curveData.xMax || m_zoomRange[2, 1] < curveData.xMin)
            {
                // the curve is not visible within the horizontal zoom range
                // so we don't need to draw anything
            }
            else
            {
                this.UpdateScalingFactors(this.m_data.m_curves[curveIdx].axis);
                
                // x values are always uniformly distibuted from minimum value
                // to maximum value of the x-axis
                double xValue, minXValue, maxXValue;
                int screenY;
                // Sampling is limited to the overlap of the curve's domain and the zoom range.
                minXValue = Math.Max(curveData.xMin, m_zoomRange[2, 0]);
                maxXValue = Math.Min(curveData.xMax, m_zoomRange[2, 1]);
                int minPixel = XValueToScreen(minXValue);
                int maxPixel = XValueToScreen(maxXValue);
                screenY = YValueToScreen(curveData.GetValueAt(minXValue));
                Pen drawPen = new Pen(m_data.m_curves[curveIdx].color, lineWidth);  
                
                // One sample every 4 pixels; the last partial step before maxPixel is not drawn.
                int step = 4;
                // pixel increment = 1, point density will be to high
                for (int j = minPixel + step; j < maxPixel; j += step)
                {
                    // Inverts the x mapping to get the data x for pixel j.
                    xValue = ((double)j - this.m_mx) / this.m_kx;
                    // Despite its name, screenX holds the y pixel of the new sample and becomes
                    // the start of the next segment.
                    screenX = YValueToScreen(curveData.GetValueAt(xValue));
                    g.DrawLine(drawPen, j - step, screenY, j, screenX);
                    screenY = screenX;
                }
            }// end if curve is visible
        }

        /// <summary>
        /// draws all curves
        /// </summary>
        /// <param name="gd"></param>
        public void Draw(Graphics gd, int lineWidth)
        {
            for (ushort i = 0; i < m_data.numChannels; ++i)
                Draw(i, gd, lineWidth);
        }

        /// <summary>
        /// clear all data and curves
        /// </summary>
        public void Clear()
        {
            this.m_data.Clear();
        }

        public double GetValueAtX(int chn, double XPosition)
        {
            if (this.m_data != null && this.m_data.m_curves != null)
            {
                CurveData.curve chnCurve = this.m_data.m_curves[chn];
                
                if (chnCurve != null && chnCurve.data != null)
                {
                    return chnCurve.data.GetValueAt(XPosition);
                };
            }
            // Returns 0 when no curve data is registered or the channel entry is null, so 0 is
            // also a valid-looking result.
            return 0;
        }
        #endregion
    }
}

#region Using directives

using System.Drawing;

#endregion

namespace LinePlot
{
    /// <summary>
    /// Base of the renderers: maps data values of the zoom range onto the pixels of the plot
    /// area. The minimum of an axis lands on the first pixel, the maximum on the last one.
    /// </summary>
    class ToScreenMapping
    {
        #region Member variables
        // zoom range rows: 0 left axis, 1 right axis, 2 x axis; columns: 0 min, 1 max
        protected double[,] m_zoomRange;
        // screen = value * k + m
        protected double m_kx, m_mx, m_ky, m_my;
        protected uint m_plotWidth, m_plotHeight;
        protected double m_plotWidthD;
        protected Color m_backgroundColor;
        #endregion

        #region Public solver interface
        public void SetZoomRangeArray(double[,] zoomRange)
        {
            m_zoomRange = zoomRange;
        }

        /// <summary>
        /// OnDisplaySizeChange runs only when the size really changes.
        /// </summary>
        public void SetDisplaySize(uint plotWidth, uint plotHeight)
        {
            if (plotWidth == m_plotWidth && plotHeight == m_plotHeight)
                return;
            m_plotWidth = plotWidth;
            m_plotHeight = plotHeight;
            m_plotWidthD = plotWidth;
            OnDisplaySizeChange();
        }

        public void SetBackgroundColor(Color c)
        {
            m_backgroundColor = c;
        }

        /// <summary>
        /// Sets the x transform and the y transform of the given axis (0 left, 1 right). The y
        /// pixels grow downwards, so the maximum maps to row 0.
        /// </summary>
        public void UpdateScalingFactors(int axis)
        {
            m_kx = (m_plotWidth - 1.0) / (m_zoomRange[2, 1] - m_zoomRange[2, 0]);
            m_mx = -m_zoomRange[2, 0] * m_kx;
            m_ky = -(m_plotHeight - 1.0) / (m_zoomRange[axis, 1] - m_zoomRange[axis, 0]);
            m_my = (m_plotHeight - 1.0) - m_zoomRange[axis, 0] * m_ky;
        }

        public int XValueToScreen(double x)
        {
            return (int)(x * m_kx + m_mx);
        }

        public int YValueToScreen(double y)
        {
            return (int)(y * m_ky + m_my);
        }
        #endregion

        protected virtual void OnDisplaySizeChange()
        {
        }
    }
}

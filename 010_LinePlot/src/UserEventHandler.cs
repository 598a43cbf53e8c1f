using System;
using System.Windows.Forms;
using System.Drawing;

namespace LinePlot
{
    /// <summary>
    /// Turns mouse input into zoom, pan, bar-drag and legend edits on the shared PlotProperties,
    /// then raises the matching axis-changed callback.
    /// </summary>
    public class UserEventHandler
    {
        private PlotProperties      m_plotProperties;
        private IExtentsCalculator  m_extentCalculator;
        private UserControl         m_owner;
        private Boolean             m_noDataDisplayed;
        public HorizontalAxisChanged OnHorizontalAxisChanged;
        public VerticalAxisChanged   OnVerticalAxisChanged;
        public HorizontalAxisChanged OnBothAxisChanged;
        // Dragging stuff
        private Point               m_ptBase;
        private Point               m_ptMove;
        private Point               m_ptPrevMove;

        public UserEventHandler(UserControl owner)
        {
            m_owner             = owner;
            m_plotProperties    = null;
            m_noDataDisplayed   = true;
            m_extentCalculator  = null;
        }

        public void SetPlotProperties(PlotProperties p) { m_plotProperties = p; }
        public void SetExtentCalculator(IExtentsCalculator e) { m_extentCalculator = e; }
        public void IsDataDisplayed(Boolean containsData) { m_noDataDisplayed = !containsData; }

        public Int32 GetDragDistance_X()
        {
            // Positive when the pointer moved left between the last two accepted drag samples.
            return (m_ptPrevMove.X - m_ptMove.X);
        }

        // Events coming from the handling of the mouse
        public void OnMouseButtonDown_Left(MouseEventArgs e)
        {
            // Resets all three points so the first drag measures from the press position and no
            // stale motion is carried over.
            m_ptBase     = new Point(e.X, e.Y);
            m_ptPrevMove = m_ptBase;
            m_ptMove     = m_ptBase;
        }
        public void OnMouseButtonDown_Right(MouseEventArgs e)
        {
            Boolean needToResetYScale = false;
            // m_fixed[0] and m_fixed[1] lock the two vertical axes. An unlocked axis is rescaled
            // to fit the data in the current x window.
            if (m_plotProperties.m_fixed[0] == false)
            {
                m_extentCalculator.GetCurrentExtentsH(0);
                PlotProperties p = m_plotProperties;
                Double[,] plotRange = p.zoomRange;
                p.SetLeftZoomRange(plotRange);
                p.SetRightZoomRange(plotRange);
                needToResetYScale = true;
            }
            if (m_plotProperties.m_fixed[1] == false)
            {
                m_extentCalculator.GetCurrentExtentsH(1);
                PlotProperties p = m_plotProperties;
                Double[,] plotRange = p.zoomRange;
                p.SetLeftZoomRange(plotRange);
                p.SetRightZoomRange(plotRange);
            }
            else if (needToResetYScale == false)
            {
                return;
            }
            m_plotProperties.UpdateYScale();
            OnVerticalAxisChanged();
        }
        public Boolean WheelEvent(MouseEventArgs e, Boolean rapid)
        {
            Boolean zoomIn = (e.Delta > 0) ? true : false;
            if (CanZoom(zoomIn) == false) return false;   
            Double x0,
                   x1,
                   scaledX;
             
            Double curScaleX = 0.8; // Doubling the defaultScaleX for super zoom allows user to achieve the same range of zooms using
            if (rapid) curScaleX = 0.4;//fewer key presses.
            // Wheel up divides the visible span by 0.8 (zoom in, span times 1.25 in pixel scale),
            // and wheel down multiplies by 0.8. Rapid mode uses 0.4 for larger steps.
            Double scaleInc = (e.Delta < 0) ? curScaleX : (1.0 / curScaleX);

            scaledX  = m_plotProperties.m_scaleX * scaleInc;
            // Clamp the pointer to the control so a wheel event just outside the control still
            // anchors inside it.
            Double mouseX = (m_owner != null) ? Math.Min(m_owner.Width, Math.Max((Int32)0, e.X)) : e.X;

             // The data x value under the pointer. x0 is then chosen so this same value stays
             // under the pointer at the new scale.
             x0 = m_plotProperties.zoomRange[2, 0] + (Double)mouseX / (Double)m_plotProperties.m_scaleX;
             x0 = Math.Min(x0, m_plotProperties.zoomRange[2, 1]);
             x0 = Math.Max(m_plotProperties.fullPlotRange[2,0], x0 - (Double)mouseX / scaledX);
             x1 = Math.Min(m_plotProperties.fullPlotRange[2, 1], m_plotProperties.Width / scaledX + x0);
             return ZoomXRange(x0, x1, zoomIn);
        }
        public Boolean WheelEvent(MouseEventArgs e)
        {
            return WheelEvent(e, false);
        }
        public Boolean Zoom_X(float factor)
        {
            Boolean zoomIn = (factor<1) ? true : false;
            if (CanZoom(zoomIn) == false) return false;

            Double centerX = (m_plotProperties.zoomRange[2, 1] + m_plotProperties.zoomRange[2, 0]) * (Double)0.5f;
            // Half the new width. A factor of 0.5 on a span of 10 gives 2.5 each side of the
            // centre, for a span of 5.
            Double widthX  = (m_plotProperties.zoomRange[2, 1] - m_plotProperties.zoomRange[2, 0]) * (Double)(factor * 0.5f);

            Double x0 = Math.Max(m_plotProperties.fullPlotRange[2, 0], centerX - widthX);
            Double x1 = Math.Min(m_plotProperties.fullPlotRange[2, 1], widthX + centerX);
            return ZoomXRange(x0, x1, zoomIn);
        }

        public void DragHBar(MouseEventArgs e, BarCollection m_Bars, Int32 idx)
        {
            Double yHV = m_Bars[idx].value;
            Double yVV = m_Bars[idx].value2;
            Console.WriteLine(String.Format("DragHBar called with a difference of {0:D}", (e.Y - m_ptBase.Y)));
            // Pixels grow downward, so a downward drag lowers the value. Each value is scaled by
            // its own axis's pixels-per-unit.
            m_Bars[idx].value  -= ((e.Y - m_ptBase.Y) / ((Double)m_plotProperties.m_scaleY[0]));
            m_Bars[idx].value2 -= ((e.Y - m_ptBase.Y) / ((Double)m_plotProperties.m_scaleY[1]));
            // The base is advanced on every call, so each drag step is incremental rather than
            // measured from the press point.
            m_ptBase.Y   	   = e.Y;
            Console.WriteLine(String.Format("bar value was: {0:F} and is now {1:F}", yHV, m_Bars[idx].value));
            m_Bars[idx].value  = Math.Min(m_Bars[idx].value, m_plotProperties.zoomRange[0,1]);
            m_Bars[idx].value  = Math.Max(m_Bars[idx].value, m_plotProperties.zoomRange[0, 0]);
            m_Bars[idx].value2 = Math.Min(m_Bars[idx].value2, m_plotProperties.zoomRange[1, 1]);
            m_Bars[idx].value2 = Math.Max(m_Bars[idx].value2, m_plotProperties.zoomRange[1, 0]);
    
            // The linked bar keeps its offset from this bar. The offset is measured against this
            // bar's values before the move, so both bars shift by the same amount.
            if(m_Bars[idx].lockedTo >= 0) // Link the bars together while they are dragged.
			{
				Double delV, delH;
				delV = m_Bars[m_Bars[idx].lockedTo].value - yHV;
				delH = m_Bars[m_Bars[idx].lockedTo].value2 - yVV;
				Double newH = m_Bars[idx].value2 + delH;
                m_Bars[m_Bars[idx].lockedTo].value2 = newH;
				Double newV = m_Bars[idx].value + delV;
				m_Bars[m_Bars[idx].lockedTo].value  = newV;
            }
        }

        public void DragVBar(MouseEventArgs e, BarCollection m_Bars, Int32 idx)
        {
            Double yV = m_Bars[idx].value;
            Double xVal, scale, pWidth;
            pWidth = m_plotProperties.Width - 1;
            // The usable width is one pixel less than the plot width, so the rightmost pixel maps
            // to the end of the zoom range.
            scale  = pWidth / (m_plotProperties.zoomRange[2, 1] - m_plotProperties.zoomRange[2, 0]);
            xVal   = (Double)e.X / (Double)scale + m_plotProperties.zoomRange[2,0];
            m_Bars[idx].value = xVal;
            m_Bars[idx].value = Math.Min(m_Bars[idx].value, m_plotProperties.zoomRange[2, 1]);
            m_Bars[idx].value = Math.Max(m_Bars[idx].value, m_plotProperties.zoomRange[2, 0]);
            
            if(m_Bars[idx].lockedTo >= 0)
            {
                Double delV = m_Bars[m_Bars[idx].lockedTo].value - yV;
				Double newV = m_Bars[idx].value + delV;
                m_Bars[m_Bars[idx].lockedTo].value = newV;
            }
            m_ptBase.X = e.X;
        }

        public void MoveLegend(MouseEventArgs e, Legend m_legend)
        {
            Double xDiff = e.X - m_ptBase.X;
            Double xLocNormShift = xDiff / (Double)m_plotProperties.Width;
            Single xLNew = (Single)(m_legend.CurLocation.X + xLocNormShift);
            Double yDiff = e.Y - m_ptBase.Y;
            Double yLocNormShift = yDiff / (Double)m_plotProperties.Height;
            Single yLNew = (Single)(m_legend.CurLocation.Y + yLocNormShift);

            // Limit x to be a fraction in (0, 0.99) so that the legend contributes to the d(w,h) == 0 as well.
            xLNew = Math.Max(0.0f, Math.Min(xLNew, 0.99f));
            yLNew = Math.Max(0.0f, Math.Min(yLNew, 0.99f));
            m_legend.CurLocation = new PointF(xLNew, yLNew);

            m_ptBase.X = e.X;
            m_ptBase.Y = e.Y;
        }

        public void ResizeLegend_Right(MouseEventArgs e, Legend m_legend)
        {
            Double xDiff = e.X - m_ptBase.X;
            Double xSizeNormShift = xDiff / (Double)m_plotProperties.Width;
            Single xSNew = (Single)(m_legend.CurSize.Width + xSizeNormShift);
            // Limit x to be a fraction in (0, 0.99) so that the legend contributes to the d(w,h) == 0 as well.
            xSNew = Math.Max(0.0f, Math.Min(xSNew, 0.99f));
            SizeF newSize = new SizeF(xSNew, m_legend.CurSize.Height);
            m_legend.CurSize = newSize;

            m_ptBase.X = e.X;
        }

        public void ResizeLegend_Bottom(MouseEventArgs e, Legend m_legend)
        {
            Double yDiff = e.Y - m_ptBase.Y;
            Double ySizeNormShift = yDiff / (Double)m_plotProperties.Height;
            Single ySNew = (Single)(m_legend.CurSize.Height + ySizeNormShift); // remember that sizes go from the TOP LEFT DOWNWARDS AND TO THE RIGHT. (not the CurLocation.)
            // Limit x to be a fraction in (0, 0.99) so that the legend contributes to the d(w,h) == 0 as well.
            ySNew = Math.Max(0.0f, Math.Min(ySNew, 0.99f));
            SizeF newSize = new SizeF(m_legend.CurSize.Width, ySNew);
            m_legend.CurSize = newSize;

            m_ptBase.Y = e.Y;
        }

        public void ResizeLegend_Free(MouseEventArgs e, Legend m_legend)
        {
            Double xDiff = e.X - m_ptBase.X;
            Double xSizeNormShift = xDiff / (Double)m_plotProperties.Width;
            Single xSNew = (Single)(m_legend.CurSize.Width + xSizeNormShift);
            Double yDiff = e.Y - m_ptBase.Y;
            Double ySizeNormShift = yDiff / (Double)m_plotProperties.Height;
            Single ySNew = (Single)(m_legend.CurSize.Height + ySizeNormShift); // remember that sizes go from the TOP LEFT DOWNWARDS AND TO THE RIGHT. (not the CurLocation.)

            // Limit x to be a fraction in (0, 0.99) so that the legend contributes to the d(w,h) == 0 as well.
            xSNew = Math.Max(0.0f, Math.Min(xSNew, 0.99f));
            ySNew = Math.Max(0.0f, Math.Min(ySNew, 0.99f));
            SizeF newSize = new SizeF(xSNew, ySNew);
            m_legend.CurSize = newSize;

            m_ptBase.X = e.X;
            m_ptBase.Y = e.Y;
        }

        public Boolean DragGraph(MouseEventArgs e)
        {
            Int32 sendSignal = 0;
            // Pixel jitter of one pixel or less does not pan, which avoids redrawing on every tiny
            // movement.
            Int32 delta = (Math.Abs(m_ptBase.X - e.X) / 1);
            if (m_plotProperties.m_fixed[2] == false && delta > 1)
            {
                CalculateGraphDrag_Horizontal(e);
                sendSignal = 1;
            }
            Boolean[] fixAxis = m_plotProperties.m_fixed;
            // Vertical panning needs both vertical axes unfixed, because both are shifted
            // together.
            if(fixAxis[0] == false && fixAxis[1] == false && (delta = (Math.Abs(m_ptBase.Y - e.Y) / 1)) > 1)
            { 
                CalculateGraphDrag_Vertical(e);
                sendSignal |= 2;
            }
            if (sendSignal == 3)
            {
                OnBothAxisChanged();
            }
            else if (sendSignal == 2)
            {
                OnVerticalAxisChanged();
            }
            else if (sendSignal == 1)
            {
                OnHorizontalAxisChanged();
            }
            else
            {
                return false;
            }
            // Drag history is updated only when something moved. AutoScroll uses it through
            // GetDragDistance_X.
            m_ptPrevMove = m_ptMove;
            Point thisMove = new Point(e.X, e.Y);
            m_ptMove       = thisMove;
            return true;
        }

        private Boolean CanZoom(Boolean zoomIn)
        {
            Boolean[] fAxis = m_plotProperties.m_fixed;
            if (fAxis[2] == true || m_noDataDisplayed == true)
            {
                return false;
            }
      
            // About 1e-6, stored as the double nearest the float 1e-6. Zooming in stops once the x
            // span reaches this width.
            const Double maxXZoom = (Double)9.999999974752427E-07f;
            // This checks if the distance between the Zoom bounds in x are < max and the zoom is meant to be In.
            if ((m_plotProperties.zoomRange[2, 1] - m_plotProperties.zoomRange[2, 0]) <= maxXZoom && zoomIn) 
            {                                                                                          
                return false;
            }
            return true;
        }
        private Boolean ZoomXRange(Double desiredXMin, Double desiredXMax, Boolean zoomIn)
        {
            const Double maxXZoom = (Double)9.999999974752427E-07f;
            // Enforces the minimum span by extending the right edge.
            if ((desiredXMax - desiredXMin) <= maxXZoom && zoomIn) {
                 desiredXMax = desiredXMin + maxXZoom;
            }
            m_plotProperties.zoomRange[2, 0] = desiredXMin;
            m_plotProperties.zoomRange[2, 1] = desiredXMax;

            // Round zoom ranges to 'nice' values. Basically, you will think the plot is wonky if you zoom
            // in and the min and max int he zoom are like (0.4000000000073410, 2.7455447319) because they dont look familiar or cleanish
            // So we round them to cleaner values like (0.4, 2.75). However, doing so is expensive!! and consequently a second unwarranted
            // silent 'redo' while in the zoom mode - but only the movement of the mouse so you won't feel lag. So you need to check if the 
            // value of the boundary of the x axis zoom range is not the same as the max boundaries in full range.
            if (m_plotProperties.zoomRange[2, 0] > m_plotProperties.fullPlotRange[2, 0] && m_plotProperties.zoomRange[2, 1] < m_plotProperties.fullPlotRange[2, 1]) {
                PlotScaleCalculator plotScaler = new PlotScaleCalculator();
                PlotProperties pP = m_plotProperties;
                plotScaler.MakeRoundDivisionSpacing(pP.zoomRange, 2, pP.m_ptGridDensity);
            }
            m_plotProperties.UpdateXScale();
            OnHorizontalAxisChanged();
            
            return true;
        }

        private void CalculateGraphDrag_Horizontal(MouseEventArgs e)
        {
            m_plotProperties.zoomRange[2, 0] = m_plotProperties.zoomRange[2, 0] + (m_ptBase.X - e.X) / m_plotProperties.m_scaleX;
            m_plotProperties.zoomRange[2, 1] = m_plotProperties.zoomRange[2, 1] + (m_ptBase.X - e.X) / m_plotProperties.m_scaleX;
            m_ptBase.X = e.X;
            
            LimitZoomRange(2);
        }

        private void CalculateGraphDrag_Vertical(MouseEventArgs e)
        {
            m_plotProperties.zoomRange[0, 0] = m_plotProperties.zoomRange[0, 0] - (m_ptBase.Y - e.Y) / m_plotProperties.m_scaleY[0];
            m_plotProperties.zoomRange[0, 1] = m_plotProperties.zoomRange[0, 1] - (m_ptBase.Y - e.Y) / m_plotProperties.m_scaleY[0];
            // Each vertical axis is offset by its own scale, so both move by the same number of
            // pixels and follow the pointer.
            m_plotProperties.zoomRange[1, 0] = m_plotProperties.zoomRange[1, 0] - (m_ptBase.Y - e.Y) / m_plotProperties.m_scaleY[1];
            m_plotProperties.zoomRange[1, 1] = m_plotProperties.zoomRange[1, 1] - (m_ptBase.Y - e.Y) / m_plotProperties.m_scaleY[1];
            m_ptBase.Y = e.Y;

            LimitZoomRange(0);
            LimitZoomRange(1);
        }

        // Stop the graph from scrolling out of bounds by restoring them if they do
        private void LimitZoomRange(Int32 axis)
        {
            if (m_plotProperties.zoomRange[axis, 0] < m_plotProperties.fullPlotRange[axis, 0])
            {
                // Shifts the window back rather than clipping it, which keeps the span unchanged.
                // If the span exceeds the full range, the second check can still push the left
                // edge below the minimum.
                Double diff = m_plotProperties.fullPlotRange[axis, 0] - m_plotProperties.zoomRange[axis, 0];
                m_plotProperties.zoomRange[axis, 1] = m_plotProperties.zoomRange[axis, 1] + diff;
                m_plotProperties.zoomRange[axis, 0] = m_plotProperties.fullPlotRange[axis, 0];
            }
            if (m_plotProperties.zoomRange[axis, 1] > m_plotProperties.fullPlotRange[axis, 1])
            {
                m_plotProperties.zoomRange[axis, 0] = m_plotProperties.zoomRange[axis, 0] - (m_plotProperties.zoomRange[axis, 1] - m_plotProperties.fullPlotRange[axis, 1]);
                m_plotProperties.zoomRange[axis, 1] = m_plotProperties.fullPlotRange[axis, 1];
            }
        }
    }
}

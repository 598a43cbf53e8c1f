/*
 * Draws user lines, point symbols, fixed markers and the legend on top of a plot, mapping values
 * to pixels through the axis scaling of its ToScreenMapping base. Data comes in through the
 * Register calls, which must run before the matching draw call. DrawSymbols runs one pass for axis
 * 0 and one for axis 1, refreshing the scaling before drawing dashed lines, clipped by
 * Cohen–Sutherland, and then filled squares. DrawFixedMarkers draws one shape per marker and
 * records in shown whether it was drawn. One pen, two string formats and a marker font are kept
 * between calls and released by Dispose.
 */
#region Using directives

using System;
using System.Drawing;
using System.Runtime.InteropServices ;

#endregion

namespace LinePlot
{
    class SymbolRenderer : ToScreenMapping , IDisposable
    {
        #region Member variables

        private PlotSymbols m_plotSymbols;
        private FixedMarkerData m_markers;
        private float[] m_linePattern;
        private Legend m_legend;

        // These objects are used quite often and it would be wise to keep 
        // them available and not have to create new copies all the time 
        private Pen m_linePen;
        private Font m_fixedMarkerFont;
        private StringFormat m_fixedMarkerStringFormat;
        private StringFormat m_legendStringFormat;

        #endregion

        public SymbolRenderer()
        {
            // Dashes of 2 units on and 1 off, measured in pen widths, used by DrawLines;
            // DrawCircles reads only the first entry, as a pen width.
            m_linePattern = new float[] { 2f, 1f };
            // Shared pen for user lines; DrawLines resets its width, dash pattern and caps on
            // every call, and the clipping routine always draws with it.
            m_linePen = new Pen(Color.White, 1f);
            m_fixedMarkerFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
            m_fixedMarkerStringFormat = new StringFormat();
            // NoWrap keeps each legend name on one line, which is also how GetNecessaryLegendWidth
            // measures it.
            m_legendStringFormat = new StringFormat(StringFormatFlags.NoWrap);
        }

        #region IDisposable Members

        /// <summary>
        /// Only a true argument releases the cached drawing objects; a false call does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
        {
            if (Disposing == true)
                this.ReleaseGraphicsObjects();
        }
        /// <summary>
        /// Each object is disposed and set to null, so a second call skips it.
        /// </summary>
        private void ReleaseGraphicsObjects()
        {
            if ( this.m_linePen != null )
            {
                this.m_linePen.Dispose();
                this.m_linePen = null;
            }
            if (this.m_fixedMarkerFont != null)
            {
                this.m_fixedMarkerFont.Dispose();
                this.m_fixedMarkerFont = null;
            }
            if (this.m_fixedMarkerStringFormat != null)
            {
                this.m_fixedMarkerStringFormat.Dispose();
                this.m_fixedMarkerStringFormat = null;
            }
            if (this.m_legendStringFormat != null)
            {
                this.m_legendStringFormat.Dispose();
                this.m_legendStringFormat = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run finalization for this object once it has been disposed
            // explicitly.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public solver interface

        /// <summary>
        /// registers a PlotSymbols structure with the renderer
        /// </summary>
        /// <param name="symbols"></param>
        public void RegisterSymbols(PlotSymbols symbols)
        {
            m_plotSymbols = symbols;
        }

        /// <summary>
        /// registers a FixedMarkerData structure with the renderer
        /// </summary>
        /// <param name="markers"></param>
        public void RegisterFixedMarkers(FixedMarkerData markers)
        {
            m_markers = markers;
        }

        /// <summary>
        /// registers the legend to be drawn
        /// </summary>
        /// <param name="legend">legend object that contains the 
        /// necessary information</param>
        public void RegisterLegend(Legend legend)
        {
            m_legend = legend;
        }

        /// <summary>
        /// Main rendering function for using System.Drawing toolkit
        /// </summary>
        /// <param name="gd"></param>
        public void DrawSymbols(Graphics gd, uint plotLineWidth)
        {
            uint symbolW;
            int axis;

            // Symbol width scales with the larger plot side above 2000 pixels, e.g. 3000 pixels
            // and line width 2 give 3000 * 2 * 2 / 1000 = 12; otherwise it is twice the line
            // width, e.g. 4.
            if (Math.Max(m_plotWidth, m_plotHeight) > 2000)
                symbolW = ((uint)Math.Max(m_plotWidth, this.m_plotHeight) * plotLineWidth * 2) / 1000;
            else
                symbolW = plotLineWidth * 2;

            // Each symbol names its own axis and only matching symbols are drawn in a pass, so
            // each axis gets a separate pass with its own y scaling in effect.
            for (axis = 0;
                axis <= 1; ++axis)
            {
                UpdateScalingFactors(axis);
                DrawLines(gd, symbolW, axis);
                DrawCircles(gd, symbolW, axis);
            }
        }

        /// <summary>
        /// Draw all legend elements insinde of rect
        /// </summary>
        public void DrawLegend(Graphics gd, uint plotWidth, uint plotHeight)
        {
            Pen legendOutline =
                new Pen(Color.Black, 2f);
            SolidBrush backgroundBrush =
                new SolidBrush(m_legend.BackgroundColor);
            Rectangle legendRect;
            RectangleF elementRect, textRect;
            // The legend supplies its own pixel rectangle for the given plot size; it is filled
            // with the background colour and then outlined in black.
            legendRect = m_legend.GetScreenRect(plotWidth, plotHeight);
            gd.FillRectangle(backgroundBrush, legendRect);
            gd.DrawRectangle(legendOutline, legendRect);
            // Each row has a colour swatch as wide as the font's point size and as tall as the
            // font, inset by the margin, with the name drawn directly to its right.
            elementRect = new RectangleF(
                        (float)(legendRect.Left + m_legend.MarginSpace),
                        (float)(legendRect.Top + m_legend.MarginSpace),
                        m_legend.LegendFont.SizeInPoints,
                        m_legend.LegendFont.Height);
            textRect = new RectangleF(elementRect.Right,
                                        elementRect.Top,
                                        (float)(legendRect.Width - m_legend.MarginSpace),
                                        m_legend.LegendFont.Height);
            SolidBrush textColor = new SolidBrush(Color.Black);
            // Rows are limited to one pixel above the frame's bottom edge.
            int maxDrawPos = (int)(legendRect.Bottom - 1);           
            foreach (Legend.LegendDisplayInfo element in m_legend.Elements)
            {
                // Each swatch uses its element's own colour, while every name is drawn in black.
                SolidBrush solidBrush = new SolidBrush(element.Color);
                gd.FillRectangle(solidBrush, elementRect);
                gd.DrawString(element.Name,
                    m_legend.LegendFont,
                    textColor, textRect, this.m_legendStringFormat);
                // The space left below the current row, after one margin, decides whether another
                // row fits, e.g. frame bottom 200, row bottom 185 and margin 5 leave 199 - 190 = 9
                // pixels; at 0 or less drawing stops.
                float availSpace = (float)(maxDrawPos - (elementRect.Bottom 
                    + m_legend.MarginSpace));
                if (availSpace <= 0)
                    break;
                // The next row starts one margin lower and its height is capped at the space left,
                // so a partial last row is cut short instead of running past the frame.
                elementRect = new RectangleF(elementRect.Left, (float)(elementRect.Bottom +
                    m_legend.MarginSpace), elementRect.Width,
                    Math.Min(elementRect.Height, availSpace));
                textRect = new RectangleF(textRect.Left, (float)(textRect.Bottom +
                    m_legend.MarginSpace), 
                    textRect.Width, Math.Min(textRect.Height,
                    availSpace));
             }
        }

        public void AutoSizeLegend(Legend legend, Graphics gd, uint plotWidth, uint plotHeight)
        {
            // auto-sizes the legend so it fits nicely in the plot
            int necessaryWidth;

            // Each entry needs one font height plus a margin, and one more margin closes the
            // block, e.g. 3 entries of height 15 with margin 5 give 3 * 20 + 5 = 65; the font and
            // margin come from the registered legend, while the entry count comes from the passed
            // one.
            double elementHeight =
                (float)(m_legend.LegendFont.Height) + m_legend.MarginSpace;
            int necessaryHeight =
                (int)(legend.Elements.Count * elementHeight +
                    m_legend.MarginSpace);
            necessaryWidth = GetNecessaryLegendWidth(gd);
            Rectangle pwLegend =
                m_legend.GetScreenRect(plotWidth, plotHeight);
            // The size is stored as a fraction of the plot, e.g. a width of 150 on a 600 pixel
            // plot becomes 0.25.
            SizeF legendSize = new SizeF(necessaryWidth / (float)plotWidth,
                necessaryHeight / (float)plotHeight);
            legend.CurSize = legendSize;
        }

        protected override void OnDisplaySizeChange()
        {
            float markerFontSize, legendFontSize;
            int maxPlot = (int)Math.Max(m_plotWidth, m_plotHeight);
            if (m_legend != null)
            {
                // The legend font grows with the larger plot side, e.g. 1500 pixels give max(5,
                // 10) + 3 = 13 points, and small plots bottom out at 8 points.
                legendFontSize = Math.Max(5f, maxPlot / 150f) + 3f;
                m_legend.LegendFont = new Font(FontFamily.GenericSansSerif,
                    legendFontSize, FontStyle.Regular, GraphicsUnit.Point);
            }
            if (m_markers != null)
            {
                // Integer division here, e.g. 800 / 150 = 5, gives 8 points; a difference of one
                // point or less keeps the current font.
                markerFontSize = Math.Max(5, maxPlot / 150) + 3;
                if (Math.Abs(m_fixedMarkerFont.Size - markerFontSize) > 1)
                    m_fixedMarkerFont = new Font(FontFamily.GenericSansSerif,
                        markerFontSize, FontStyle.Bold);
            }
        }
        #endregion

        #region Marker drawing code

        /// Draw the lines of the PlotSymbols structure
        private unsafe void DrawSymbols_Sub(Graphics gd, uint plotLineWidth, 
            Pen p, SolidBrush b, int axis, int step, uint strokeLength,
            bool drawLine)
        {
            // Just in case ...
            if (plotLineWidth < 2) 
                plotLineWidth = 2;
            // draw the symbols
            int i;
            // Lines hold two points each, start X[2i],Y[2i] and end X[2i+1],Y[2i+1], with one
            // axis and colour; points hold one of each.
            int num = drawLine ? m_plotSymbols.m_lineData.lineNum : m_plotSymbols.m_pointData.pointNum;
            float* X = drawLine ? m_plotSymbols.m_lineData.X : m_plotSymbols.m_pointData.X;
            float* Y = drawLine ? m_plotSymbols.m_lineData.Y : m_plotSymbols.m_pointData.Y;
            int* symbolAxis = drawLine ? m_plotSymbols.m_lineData.axis : m_plotSymbols.m_pointData.axis;
            Color[] color = drawLine ? m_plotSymbols.m_lineData.color : m_plotSymbols.m_pointData.color;
            // color and axis are read at index i, so a white entry is never drawn and an entry on
            // another axis waits for its own pass.
            for (i = 0; i < num; i += step)
            {
                if (color[i] != Color.White && 
                    symbolAxis[i] == axis)
                {
                    int j = drawLine ? 2 * i : i;
                    // test if the point is in the x- range; lines are clipped instead.
                    if (drawLine || (this.m_zoomRange[2, 0] <= X[j] &&
                        this.m_zoomRange[2, 1] >= X[j]))
                    {
                        // In the line pass p is the cached m_linePen, so this colour is what the
                        // clipping routine draws with.
                        p.Color = color[i];
                        int width = (int)strokeLength;
                        // Squares are centred on the point, e.g. a stroke length of 8 gives an 8
                        // pixel square starting 4 pixels left of and above it.
                        int halfWidth = (int)(strokeLength * 0.5);
                        b.Color = color[i];
                        // the screen pixel coordinate of each data point 
                        int xCord = XValueToScreen(X[j]);
                        int yCord = YValueToScreen(Y[j]);
                        // drawlines is true for lines, false for the filled points
                        if (drawLine == true)
                            this.CohenSutherlandLineClipAndDraw(gd,
                                xCord, yCord,
                                XValueToScreen(X[j + 1]), YValueToScreen(Y[j + 1]));
                        else
                            gd.FillRectangle(b, xCord - halfWidth, yCord - halfWidth,
                                width, width);
                    }
                }
            } // eof looping lines
        }

        /// <summary>
        /// <para>
        /// Draws the user-defined lines onto the plot, data points are not recalculated.
        /// Only points that are defined are converted to screen coordinates and drawn. 
        /// This is considerably faster than recomputing and resampling the entire function
        /// as in fx-draw.
        /// </para>
        /// <para>
        /// note that the line widths are low-end-limited to 1 pixel
        /// </para>
        /// </summary>
        /// <param name="gd">The graphics stream to draw to</param>
        /// <param name="lineWidth">The assumed width of one stroke width in the line drawning. 
        /// This is the base size of each line segment that makes up the drawn line.</param>
        private void DrawLines(Graphics gd, uint plotLineWidth, int axis)
        {
            // The shared pen is reconfigured on every call because the clipper draws with it; its
            // width is the symbol width computed in DrawSymbols.
            Pen p = this.m_linePen;
            p.Width = plotLineWidth;
            p.DashPattern = this.m_linePattern;
            p.DashCap = System.Drawing.Drawing2D.DashCap.Round;
            SolidBrush b = new SolidBrush(Color.White);
            // A step of 1 visits every line of lineData, each drawn clipped with m_linePen.
            DrawSymbols_Sub(gd, plotLineWidth, p, b, axis, 1, 2 * plotLineWidth, true);
        }

        ///<summary> 
        /// Draws filled circles at all supplied points.
        /// similar to fx-draw functionality
        /// </summary> 
        ///<param name="gd">The graphics stream to draw to</param>
        ///<param name="lineWidth">The assumed width of one stroke width in the line drawning. This is 
        ///one of the size factors of the plot</param>
        private void DrawCircles(Graphics gd, uint plotLineWidth, int axis)
        {
            Pen p = new Pen(Color.White, this.m_linePattern[0]);
            SolidBrush b = new SolidBrush(Color.White);
            // A step of 1 visits every entry of pointData as a filled square.
            DrawSymbols_Sub(gd, plotLineWidth, p, b, axis,
                1, 2 * plotLineWidth,
                false);
        }

        private Boolean IsFixedMarkerVisible(uint index, int axis)
        {
            // A marker counts as visible only in the pass of its own axis and when both its x
            // position and its level lie inside the zoom ranges, bounds included.
            if ((this.m_markers.axis[index] != axis) ||
                 (this.m_markers.position[index] < this.m_zoomRange[2, 0]) ||
                 (this.m_markers.position[index] > this.m_zoomRange[2, 1]) ||
                 (this.m_markers.level[index] < this.m_zoomRange[axis, 0]) ||
                 (this.m_markers.level[index] > this.m_zoomRange[axis, 1]))
                return false;
            else return true;
        }

        /// <summary>
        /// Draws the markers for one axis per call, using that axis's scaling; the line width is
        /// raised to at least 2 before the sizes are derived.
        /// </summary>
        public void DrawFixedMarkers(Graphics gd, uint lineWidth, int axis)
        {
            int x, y, xOffset, yOffset;
            uint strokeLength;

            // Just in case ...
            if (lineWidth < 2) lineWidth = 2;

            // Draw a small 4 pointed star
            strokeLength = 2 * lineWidth;
            // One pen and one brush are recoloured for each marker; every marker shares the same
            // single colour and shape.
            Pen p = new Pen(Color.White, 1);
            SolidBrush b = new SolidBrush(Color.White);
            UpdateScalingFactors(axis);

            for (uint i = 0; i < m_markers.Count; i++)
            {
                // markerSize is four times the clamped line width, e.g. line width 3 gives stroke
                // 6 and size 12, so shapes reach 6 pixels from the centre.
                uint markerSize = 2 * strokeLength;
                switch( m_markers.shape )
                {
                    case LinePlot.FixedMarkerShape.VerticalLine:
                        // Vertical lines are drawn only in the pass whose axis equals AXIS.Y, so
                        // they appear once however many passes run; the x test excludes the range
                        // bounds.
                        if (axis == (int)AXIS.Y)
                            if ((m_markers.position[i] >
                                m_zoomRange[2, 0]) &&
                                (m_markers.position[i] <
                                m_zoomRange[2, 1]))
                            {
                                x = XValueToScreen(m_markers.position[i]);
                                p.Color = m_markers.color;
                                gd.DrawLine(p, x, 0, x, (int)this.m_plotHeight);
                                this.m_markers.shown[i] = true;
                            }
                            else
                                this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.HorizontalLine:
                        // Horizontal lines test only the level against this axis's y zoom, bounds
                        // included, and ignore the marker's own axis and position.
                        if ((m_markers.level[i] >=
                            m_zoomRange[axis, 0]) &&
                            (m_markers.level[i] <=
                            m_zoomRange[axis, 1]))
                        {
                            y = YValueToScreen(m_markers.level[i]);
                            p.Color = m_markers.color;
                            gd.DrawLine(p, 0, y, (int)this.m_plotWidth, y);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.Box:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            x = XValueToScreen(m_markers.position[i]);
                            y = YValueToScreen(m_markers.level[i]);
                            xOffset = (int)Math.Round(markerSize * 0.5);
                            yOffset = (int)Math.Round(markerSize * 0.5);
                            p.Color = m_markers.color;
                            b.Color = m_markers.color;
                            // The four edges of a square with side markerSize around the marker
                            // centre.
                            gd.DrawLine(p, x - xOffset, y - yOffset, x - xOffset, y + yOffset);
                            gd.DrawLine(p, x - xOffset, y - yOffset, x + xOffset, y - yOffset);
                            gd.DrawLine(p, x + xOffset, y + yOffset, x - xOffset, y + yOffset);
                            gd.DrawLine(p, x + xOffset, y + yOffset, x + xOffset, y - yOffset);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        
                        break;

                    case LinePlot.FixedMarkerShape.Circle:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            x = XValueToScreen(m_markers.position[i]);
                            y = YValueToScreen(m_markers.level[i]);
                            p.Color = m_markers.color;
                            b.Color = m_markers.color;
                            // The disc is outlined and then filled in the same colour, giving a
                            // solid circle of diameter markerSize.
                            gd.DrawEllipse(p, x - (int)Math.Round(markerSize * 0.5),
                                y - (int)Math.Round(markerSize * 0.5), markerSize, markerSize);
                            gd.FillEllipse(b, x - (int)Math.Round(markerSize * 0.5),
                                y - (int)Math.Round(markerSize * 0.5), markerSize, markerSize);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.Cross:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            x = XValueToScreen(m_markers.position[i]);
                            y = YValueToScreen(m_markers.level[i]);
                            xOffset = (int)Math.Round(markerSize * 0.5);
                            yOffset = (int)Math.Round(markerSize * 0.5);
                            p.Color = m_markers.color;
                            // Two diagonals form an X through the centre.
                            gd.DrawLine(p, x - xOffset, y - yOffset, x + xOffset, y + yOffset);
                            gd.DrawLine(p, x - xOffset, y + yOffset, x + xOffset, y - yOffset);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.Plus:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            x = XValueToScreen(m_markers.position[i]);
                            y = YValueToScreen(m_markers.level[i]);
                            xOffset = (int)Math.Round(markerSize * 0.5);
                            yOffset = (int)Math.Round(markerSize * 0.5);
                            p.Color = m_markers.color;
                            gd.DrawLine(p, x - xOffset, y, x + xOffset, y);
                            gd.DrawLine(p, x, y - yOffset, x, y + yOffset);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.TriangleUpwards:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            Point pt0 = Point.Empty, pt1 = Point.Empty, pt2 = Point.Empty;
                            yOffset = (int)Math.Round(markerSize * 0.5);
                            xOffset = yOffset;
                            x = XValueToScreen(m_markers.position[i]);
                            // y is raised by half the size first, so the base lies on the marker's
                            // row and the apex one full size above it.
                            y = YValueToScreen(m_markers.level[i]) - yOffset;
                            p.Color = m_markers.color;
                            b.Color = m_markers.color;
                            pt0.X = x - xOffset;
                            pt0.Y = y + yOffset;
                            pt1.X = x + xOffset;
                            pt1.Y = pt0.Y;
                            pt2.X = x;
                            pt2.Y = y - yOffset;
                            gd.DrawLine(p, pt0.X, pt0.Y, pt1.X, pt1.Y);
                            gd.DrawLine(p, pt0.X, pt0.Y, pt2.X, pt2.Y);
                            gd.DrawLine(p, pt1.X, pt1.Y, pt2.X, pt2.Y);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;

                    case LinePlot.FixedMarkerShape.TriangleDownwards:
                        if (IsFixedMarkerVisible(i, axis))
                        {
                            Point pt0 = Point.Empty, pt1 = Point.Empty, pt2 = Point.Empty;
                            yOffset = (int)Math.Round(markerSize * 0.5);
                            xOffset = yOffset;
                            x = XValueToScreen(m_markers.position[i]);
                            // This uses the same shift as the upward triangle, so the flat top
                            // lies one full size above the marker's row and the tip on the row
                            // itself.
                            y = YValueToScreen(m_markers.level[i]) - yOffset;
                            p.Color = m_markers.color;
                            b.Color = m_markers.color;
                            pt0.X = x - xOffset;
                            pt0.Y = y - yOffset;
                            pt1.X = x + xOffset;
                            pt1.Y = pt0.Y;
                            pt2.X = x;
                            pt2.Y = y + yOffset;
                            gd.DrawLine(p, pt0.X, pt0.Y, pt1.X, pt1.Y);
                            gd.DrawLine(p, pt0.X, pt0.Y, pt2.X, pt2.Y);
                            gd.DrawLine(p, pt1.X, pt1.Y, pt2.X, pt2.Y);
                            this.m_markers.shown[i] = true;
                        }
                        else
                            this.m_markers.shown[i] = false;
                        break;
                }
            }
        }

        /// <summary>
        /// <para>
        /// function determines the neccesary width of the legend,
        /// keeping the height constant so the entire text of the curves is visible
        /// </para>
        /// </summary>
        /// <param name="gd"> Graphics objects that can be used for false draw calls to
        /// determine the minimuum width the legend must have to not clip curve names
        /// </param>
        /// <returns> minimum legend width to cover biggest curve name completely
        /// </returns>
        int GetNecessaryLegendWidth(Graphics gd)
        {
            // The result adds the swatch width and three margins to the widest name, e.g. a 60
            // pixel name, a 10 point font and a margin of 5 give 10 + 15 + 60 = 85; with no
            // elements only the swatch and margins remain.
            int width = 0;

            PointF origin = new PointF(0, 0);
            
            // determine the minimum necessary width of the legend to hold all texts. 
            foreach (Legend.LegendDisplayInfo element in m_legend.Elements)
            {            
                SizeF stringSize = gd.MeasureString(element.Name, this.m_legend.LegendFont, origin, 
                    this.m_legendStringFormat);

                // Widths are truncated to whole pixels before the maximum is taken.
                width = Math.Max(width, (int)stringSize.Width);
            }

            // legend width must be slightly larger than completely clipping box
            return (int)(m_legend.LegendFont.SizeInPoints + 
                m_legend.MarginSpace * 3 + width);
        }
        #endregion Legend drawing code

        #region Cohen Sutherland line clipping for System.Drawing
        //
        // Bit Definitions for Cohen Sutherland comparison logic.
        //

        private int ComputeOutCode(double x, double y)
        {
            // Bit 1 marks x below 0, bit 2 x beyond the width plus one, bit 4 y below 0 and bit 8
            // y beyond the height plus one; 0 means inside.
            int code;
            // The clip box reaches one pixel past the plot size, e.g. a 400 by 300 plot keeps x
            // from 0 to 401 and y from 0 to 301.
            int ymax = (int)(this.m_plotHeight + 1);
            int xmax = (int)(this.m_plotWidth + 1);
 
            code =0;
            
            if ( x < 0 ) code = 1;
            else if (x > xmax) code = 2;

            if ( y < 0 ) code = code | 4;
            else if ( y > ymax ) code = code | 8;

            return code;
        
        }

        private void CohenSutherlandLineClipAndDraw(
                        Graphics gd,                     
                        float X0,
                        float Y0,
                        float X1,
                        float Y1 
            )
        {
            int outcode0, outcode1, outcodeOut;
            double x=0, y=0;
            int ymax = (int)(this.m_plotHeight + 1);
            int xmax = (int)(this.m_plotWidth + 1);

            outcode0 = ComputeOutCode(X0,Y0);
            outcode1 = ComputeOutCode(X1,Y1);

            // When both codes are 0 the segment is drawn unchanged; otherwise each pass moves one
            // outside endpoint onto a clip edge until both are inside.
            if ( ( outcode1 | outcode0 )!=0)
            {
                do
                {

                    // Both ends outside on the same side means no part of the segment can be
                    // visible, so nothing is drawn.
                    if ( (outcode1 & outcode0) !=0) return;

                    if ( outcode0 == 0 ) outcodeOut = outcode1;
                    else outcodeOut = outcode0;



                    // Bits are handled in the order 8, 4, 2, 1, and the crossing comes from the
                    // slope, e.g. (0,0) to (10,400) against ymax 301 gives x = 301 * 10 / 400 =
                    // 7.525 with y = 301.
                    if ((outcodeOut & 8) != 0) 
                    { 
                        // point above the clipping rectangle
                        //
                        x = ((double)ymax - Y0)*((double)X1-X0)/((double)Y1-Y0)+X0; y=ymax;

                 
                    }
                    else if ((outcodeOut & 4)!=0) 
                    {
                        // point below the clipping rectangle
                        //
                        x = ((double)X1-X0)*(      - (double)Y0)/((double)Y1-Y0)+X0; y=0;
                    }
                    else if ( (outcodeOut & 2)!=0)
                    {
                        //point is to the right of the clipping rectangle
                        //
                        y = ((double)xmax-X0)*((double)Y1-Y0)/((double)X1-X0) + Y0; x=xmax;

                    }
                    else if ( ( outcodeOut &1)!=0)
                    {
                        y = ((double)Y1-Y0)*(0-(double)X0)/((double)X1-X0) + Y0; x=0;

                    }


                    // Only the endpoint that was outside is replaced and its code recomputed, so
                    // every pass clears at least one bit from that endpoint.
                    if ( outcodeOut == outcode0)
                    {
                        X0 = (float)x;
                        Y0 = (float)y;
                        outcode0 = ComputeOutCode(X0,Y0);
                    }
                    else
                    {
                        X1 = (float)x;
                        Y1 = (float)y;
                        outcode1 = ComputeOutCode(X1,Y1);
                    }

                } while ((outcode1 | outcode0) != 0);
            }

            // Draws with the cached m_linePen, which DrawLines sets up.
            gd.DrawLine(m_linePen, X0, Y0, X1, Y1);
             
        }
        #endregion
    }
}

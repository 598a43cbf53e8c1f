/*
 * Draws up to four vertical and four horizontal movable bars over the plot, each as a dashed line
 * with a numbered label box at the plot edge. Draw first sizes the stroke and the label box from
 * the plot size and refreshes the scaling for axis 0. It then rebuilds pens, brushes and fonts
 * only where colour, width or size changed, and draws vertical bars before horizontal ones. Bars
 * that are off or outside the zoom range are skipped. Each drawn bar gets its pixel field written
 * back into its collection. RegisterBars must run before Draw, since both collections are read
 * directly.
 */
#region Using directives

using System;
using System.Drawing;

#endregion

namespace LinePlot
{
    class MovableMarkerRenderer : ToScreenMapping
    {
        #region private member classes

        /// <summary>
        /// Drawing objects for one orientation; vertical and horizontal bars each keep their own
        /// set so their colours can differ.
        /// </summary>
        class LineGraphicsObjects
        {
            public Pen pen;
            public System.Drawing.SolidBrush brush;
            public Font font;
        };

        #endregion

        #region Member variables
        private BarCollection m_vBar;
        private BarCollection m_hBar;
        private LineGraphicsObjects m_vBarDraw, m_hBarDraw;
        /// <summary>
        /// Dash pattern of 4 units on and 2 off, measured in pen widths, shared by both bar pens.
        /// </summary>
        private float[] m_dashPattern;
        private float m_lineWidth;
        /// <summary>
        /// Half the side of the square label box in pixels; it also sets the label font size and
        /// where the bar lines start, clear of the box.
        /// </summary>
        private int m_boxHalfWidth;
        #endregion

        public MovableMarkerRenderer()
        {
            m_vBarDraw = new LineGraphicsObjects();
            m_hBarDraw = new LineGraphicsObjects();
            // Both orientations start out sharing one 8 point bold font; InitializeGraphicsObjects
            // replaces it once the box size calls for another size.
            m_vBarDraw.font = m_hBarDraw.font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
            m_dashPattern = new float[] { 4f, 2f };
        }

        #region Public solver interface

        /// <summary>
        /// Registers the vertical and horizontal bar markers
        /// </summary>
        /// <param name="vBar">vertical bars</param>
        /// <param name="hBar">horizontal bars</param>
        public void RegisterBars(BarCollection vBar, BarCollection hBar)
        {
            m_vBar = vBar;
            m_hBar = hBar;
        }

        /// <summary>
        /// Main rendering function for using System.Drawing toolkit
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Graphics g)
        {
            // The stroke grows with the larger plot side once that side passes 2000 pixels, e.g.
            // 3000 / 300 = 10; smaller plots use a fixed width of 2.
            float maxPlotSize = (int)Math.Max(m_plotWidth, m_plotHeight);
            if (maxPlotSize > 2000f)
                this.m_lineWidth = (float)(maxPlotSize / 300.0);
            else
                this.m_lineWidth = 2f;
            // The box half width is about 1.1 % of the smaller plot side but at least 7, e.g. a
            // 1000 by 800 plot gives 800 * 0.0109375 = 8.75, truncated to 8.
            m_boxHalfWidth = 
                (int)Math.Max(7f, Math.Min(m_plotWidth, m_plotHeight) * 0.0109375f);
            // Both bar directions are mapped with axis 0's scaling, so horizontal bars are placed
            // on that axis only.
            UpdateScalingFactors(0);
            InitializeGraphicsObjects();
            DrawVerticalMarkers(g);
            DrawHorizontalMarkers(0, g);
        }
        #endregion

        #region Private drawing stuff

        private void InitializeGraphicsObjects()
        {
            // The label font follows the box, e.g. a half width of 8 gives a 9 point font.
            int fontSize = m_boxHalfWidth + 1;
         
            // A missing pen or a changed bar colour forces a new pen and brush; a width change
            // alone replaces only the pen.
            bool needUpdatedH = m_hBarDraw.pen == null || m_hBarDraw.pen.Color != this.m_hBar.color;
            bool needUpdatedV = m_vBarDraw.pen == null || m_vBarDraw.pen.Color != this.m_vBar.color;
            if (needUpdatedH || m_hBarDraw.pen.Width != m_lineWidth)
            {
                m_hBarDraw.pen = new Pen(this.m_hBar.color, this.m_lineWidth);
                m_hBarDraw.pen.DashPattern = this.m_dashPattern;
            }
            if (needUpdatedV || m_vBarDraw.pen.Width != this.m_lineWidth)
            {
                m_vBarDraw.pen = new Pen(this.m_vBar.color, this.m_lineWidth);
                m_vBarDraw.pen.DashPattern = this.m_dashPattern;
            }
            // Only the horizontal font's size is tested, but both fonts are replaced together so
            // they stay the same size.
            if (m_hBarDraw.font.Size != fontSize)
            {
                m_vBarDraw.font =
                    new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);
                m_hBarDraw.font =
                    new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);
            }
            if (needUpdatedH)
                m_hBarDraw.brush = new System.Drawing.SolidBrush(this.m_hBar.color);
            if (needUpdatedV)
                m_vBarDraw.brush = new System.Drawing.SolidBrush(this.m_vBar.color);
        }

        private void DrawVerticalMarkers(Graphics g)
        {
            // A bar is drawn only when it is on and its value lies inside the x zoom range, bounds
            // included.
            for (int i = 0; i < 4; ++i)
                if (this.m_vBar[i].on &&
                      this.m_vBar[i].value >= m_zoomRange[2, 0] &&
                      this.m_vBar[i].value <= m_zoomRange[2, 1])
                {
                    // The screen column is value * m_kx + m_mx, clamped at 0 before the unsigned
                    // cast so a negative column cannot wrap to a huge pixel.
                    this.m_vBar[i].pixel = (uint)Math.Max(0, 
                        (int)(this.m_vBar[i].value * m_kx + m_mx));
                    // The line starts just below the label box, whose height is twice the half
                    // width, and runs to the plot bottom.
                    g.DrawLine(m_vBarDraw.pen,
                        (int)this.m_vBar[i].pixel,                                 /* x1 */
                        m_boxHalfWidth * 2,         /* y1 */
                        (int)this.m_vBar[i].pixel,                                 /* x2 */
                        (int)this.m_plotHeight);                                 /* y2 */
                    string numIndicatior = 
                        String.Format("{0}", i+1);
                    String drawString = numIndicatior;
                    float drawVSize = (m_boxHalfWidth*2);
                    // The text starts a third of the font size right of the box's left edge, e.g.
                    // pixel 100, half width 8 and font 9 give 100 - 8 + 3 = 95.
                    float xPos = (uint)this.m_vBar[i].pixel - m_boxHalfWidth +
                        (float)m_vBarDraw.font.Size/3;
                    // The box is filled with the background colour first so the number stays
                    // readable over any curve beneath it, then outlined with the dashed bar pen.
                    g.FillRectangle(
                        new System.Drawing.SolidBrush(this.m_backgroundColor),
                        this.m_vBar[i].pixel - m_boxHalfWidth,
                        0, 
                        drawVSize,
                        drawVSize);                                
                    g.DrawRectangle(m_vBarDraw.pen,
                        this.m_vBar[i].pixel - m_boxHalfWidth,
                        0, 
                        drawVSize,
                        drawVSize);                                
                    g.DrawString(drawString,
                        m_vBarDraw.font,
                        m_vBarDraw.brush,
                        (float)xPos, 0.1f
                    );                
                }
        }

        private void DrawHorizontalMarkers(int axis, Graphics g)
        {
            // Same test as for vertical bars, but against the y zoom range of the given axis.
            for (int i = 0; i < 4; ++i)
                if (this.m_hBar[i].on &&
                    this.m_hBar[i].value >= m_zoomRange[axis, 0] &&
                    this.m_hBar[i].value <= m_zoomRange[axis, 1])
                {
                    // The screen row is value * m_ky + m_my, clamped at 0 like the vertical case.
                    m_hBar[i].pixel = (uint)Math.Max(0, (int)(m_hBar[i].value * m_ky + m_my));
                    g.DrawLine(m_hBarDraw.pen,
                        m_boxHalfWidth * 2,     /* x1 */
                        (int)this.m_hBar[i].pixel,                                 /* y1 */
                        (int)this.m_plotWidth,                       /* x2 */
                        (int)this.m_hBar[i].pixel);                                /* y2 */

                    // draw a filled background rectangle before drawing the line
                    // number so the problems with background smear are fixed.
                    string numIndicatior =
                        String.Format("{0}", i + 3);
                    // Labels run i + 3, so horizontal bars show 3 to 6 while vertical bars show 1
                    // to 4.
                    String drawString = numIndicatior;
                    int drawHSize = m_boxHalfWidth*2;
                    int drawVSize = m_boxHalfWidth * 2;
                    // The text is raised by one font size, e.g. row 200, half width 8 and font 9
                    // put its top at 191, one pixel above the box top at 192.
                    float yPos = (float)(m_hBar[i].pixel-
                        m_hBarDraw.font.Size);
                    g.FillRectangle(
                        new System.Drawing.SolidBrush(this.m_backgroundColor),
                        0,
                        (int)this.m_hBar[i].pixel - this.m_boxHalfWidth,
                        drawHSize,
                        drawVSize);                                             
                    g.DrawRectangle(m_hBarDraw.pen,
                            0,
                            (int)this.m_hBar[i].pixel - this.m_boxHalfWidth,
                            drawHSize,
                            drawVSize);                                             
                    // draw the correct number so the bars are marked correctly
                    g.DrawString(drawString,
                            m_hBarDraw.font,
                            m_hBarDraw.brush,
                            .01f, yPos
                        );                
                }
        }                 
        #endregion
    }
}

/*
 * Base for axis renderers. It holds the properties, layout calculator and string generator that
 * subclasses share, and runs one fixed drawing sequence. Draw pushes the range and grid density
 * into the string generator, refreshes the layout for the plot size, then calls the subclass hooks
 * for the unit text, the division text and the tick marks. AllLabelsFit is the test subclasses use
 * to thin tick labels until none crowd the min and max strings or each other.
 */
using System;
using System.Drawing;

namespace GraphAxes
{
    abstract class DisplayRenderer
    {
        /// <summary>
        /// Creates a black pen and brushes here. The subclass constructor sets m_properties and
        /// m_layout, and SetDisplayString must supply the string generator.
        /// </summary>
        public DisplayRenderer()
        {
            RectangleF rectF;
            Color blackColor = Color.Black;
            axisPen = new Pen(blackColor, 1.0f);
            Color color2 = Color.Black;
            axisBrush = new SolidBrush(color2);
            Color color3 = Color.Black;
            labelBrush = new SolidBrush(color3);
            rectF = new RectangleF(0f, 0f, 0f, 0f);
            unitDisplayArea = rectF;
            rectF = new RectangleF(0f, 0f, 0f, 0f);
            tickDisplayArea = rectF;
        }


        /// <summary>
        /// Must run before the first Draw, which uses the generator on its first line.
        /// </summary>
        public void SetDisplayString(DisplayString displayString)
        {
            m_stringGenerator = displayString;
            m_layout.SetDisplayString(displayString);
        }

        public abstract Boolean IsHorizontal();

        public virtual void Draw(Graphics bmp, int plotWidth, int plotHeight)
        {
            // SetMinMax also recomputes the number format, so it has to come before any string is
            // requested below.
            m_stringGenerator.SetMinMax(m_properties.GraphMin, m_properties.GraphMax);
            m_stringGenerator.SetGridDensity(m_properties.GridDivisions);

            m_layout.IsRightAligned = m_properties.IsRightAligned;
            // The layout's fonts and rectangles are read by all three draw steps, so they are
            // refreshed here first.
            m_layout.UpdateDimensions(bmp, plotWidth, plotHeight);

            DrawUnitString(bmp);
            DrawDivisionString(bmp, plotWidth, plotHeight);
            DrawTickMarks(bmp, plotWidth, plotHeight);
        }

        protected abstract void DrawUnitString(Graphics bmp);
        protected abstract void DrawDivisionString(Graphics bmp, int plotWidth, int plotHeight);
        protected abstract void DrawTickMarks(Graphics bmp, int plotWidth, int plotHeight);

        protected Boolean AllLabelsFit(TickMarkLabel[] tickMarkLabels, Graphics bmp)
        {
            Boolean boolean;
            int i;

            // With two or fewer labels nothing is tested and the layout is accepted, which also
            // ends the stepping loop in the renderer.
            if (tickMarkLabels.Length <= 2)
            {
                return true;
            }

            PointF point = new PointF(m_layout.m_tickRect.Left, m_layout.m_tickRect.Top);
            LayoutCalculator layout = m_layout;
            // Measures the min string as it is drawn, left-aligned at the tick area's corner, and
            // checks it against the first label.
            SizeF sizeF = bmp.MeasureString(m_stringGenerator.GetMinString(), layout.m_axisLabelFont, point, layout.m_formatLeftLR);
            RectangleF rectF = new RectangleF(m_layout.m_tickRect.Left, m_layout.m_tickRect.Top, sizeF.Width, sizeF.Height);
            if (CollisionTesting.Overlap(rectF, tickMarkLabels[0].labelArea, 3f))
            {
                return false;
            }

            PointF p2 = new PointF(m_layout.m_tickRect.Left, m_layout.m_tickRect.Top);
            layout = m_layout;
            SizeF sizeF2 = bmp.MeasureString(
                                    m_stringGenerator.GetMaxString(), 
                                    layout.m_axisLabelFont, 
                                    p2, 
                                    layout.m_formatRightLR);

            float fTmp = m_layout.m_tickRect.Right;
            
            // The max string is right-aligned, so its box ends at the tick area's right edge; it
            // is checked against the last label.
            RectangleF rectF2 = new RectangleF(
                                            (float)(fTmp - sizeF2.Width),
                                            m_layout.m_tickRect.Top,
                                            sizeF2.Width,
                                            sizeF2.Height);
            if (CollisionTesting.Overlap(rectF2, tickMarkLabels[tickMarkLabels.Length - 1].labelArea, 3f))
            {
                return false;
            }

            // Only neighbouring labels are compared, in array order.
            for (i = 0; i < tickMarkLabels.Length - 1; i++)
            {
                RectangleF rectF3 = tickMarkLabels[i].labelArea;
                RectangleF rectF4 = tickMarkLabels[i + 1].labelArea;
                
                if (CollisionTesting.Overlap(rectF3, rectF4, 3f))
                {
                    boolean = false;
                    return boolean;
                }
            }

            return true;
        }

        protected AxesProperties m_properties;
        protected LayoutCalculator m_layout;
        protected DisplayString m_stringGenerator;
        protected Pen axisPen;
        protected SolidBrush axisBrush;
        protected SolidBrush labelBrush;
        protected RectangleF unitDisplayArea;
        protected RectangleF tickDisplayArea;
        protected Font m_axisUnitFont;
    }
}

/*
 * Draws a horizontal axis strip. The min and max values go at the ends of the top half, with
 * intermediate tick labels and short tick lines between them. The unit text goes in the lower
 * half, together with a division text that may carry an exponent. Tick labels are first built for
 * every tick, then rebuilt with a larger stride until AllLabelsFit accepts them.
 */
using System;
using System.Drawing;



namespace GraphAxes
{
    class DisplayRenderer_Horizontal : DisplayRenderer
    {
        /// <summary>
        /// Creates the layout calculator here to match the orientation; the string generator still
        /// comes from SetDisplayString.
        /// </summary>
        public DisplayRenderer_Horizontal(AxesProperties properties)
        {
            m_properties = properties;
            m_layout = new LayoutCalculator_Horizontal(properties);
        }

        public override Boolean IsHorizontal()
        {
            return true;
        }

        protected override void DrawUnitString(Graphics bmp)
        {
            string text = m_stringGenerator.GetUnitString();
            if (text != null && text.Length > 0)
            {
                LayoutCalculator layout = m_layout;
                bmp.DrawString(text, layout.m_axisUnitFont, axisBrush, layout.m_unitRect, layout.m_formatCenterLR);
            }
        }


        protected override void DrawDivisionString(Graphics bmp, int plotWidth, int plotHeight)
        {
            string divisionString = m_stringGenerator.GetDivString();
            float num4;
            if (divisionString != null && divisionString.Length > 0)
            {

                // A caret marks an exponent. The text before it is drawn at 65% of the plot width.
                // The exponent follows in the smaller superscript font, raised above the baseline.
                // The rest comes after the exponent's measured width.
                int num = divisionString.IndexOf("^");
                if (num != -1)
                {
                    // The search for the opening parenthesis starts at the caret, so a
                    // parenthesised exponent may hold several characters: for "10^(-3) s" the
                    // parts are "10", "-3" and " s".
                    int num2 = divisionString.IndexOf("(", num);
                    int num3 = 0;
                    if (num2 != -1)
                    {
                        num3 = divisionString.IndexOf(")", num2);
                    }

                    num4 = plotWidth * 0.65f;
                    float num7 = m_layout.m_labelOffset;

                    PointF point = new PointF(num4, num7);
                    LayoutCalculator layout = m_layout;
                    SizeF sizeF = bmp.MeasureString(divisionString.Substring(0, num), layout.m_axisLabelFont, point, layout.m_formatLeftLR);
                    layout = m_layout;
                    bmp.DrawString(divisionString.Substring(0, num), layout.m_axisLabelFont, labelBrush, num4, num7, layout.m_formatLeftLR);
                    if (num2 != -1)
                    {
                        PointF point2 = new PointF(num4, (float)(num7 - m_layout.m_supOffset));
                        LayoutCalculator layout2 = m_layout;
                        SizeF sizeF2 = bmp.MeasureString(divisionString.Substring(num2 + 1, num3 - num2 - 1), layout2.m_axisLabelFontSup, point2, layout2.m_formatLeftLR);
                        layout2 = m_layout;
                        // Each later part starts where the previous measured width ends, so the
                        // pieces sit side by side on one line.
                        bmp.DrawString(divisionString.Substring(num2 + 1, num3 - num2 - 1), m_layout.m_axisLabelFontSup, labelBrush, (float)(sizeF.Width + num4), (float)(num7 - layout2.m_supOffset), layout2.m_formatLeftLR);
                        double num6 = (double)sizeF.Width + num4;
                        bmp.DrawString(divisionString.Substring(num3 + 1, divisionString.Length - num3 - 1), m_layout.m_axisLabelFont, labelBrush, (float)(sizeF2.Width + num6), num7, m_layout.m_formatLeftLR);
                    }
                    else
                    {
                        // Without parentheses only the single character after the caret is raised,
                        // by a fixed 4 pixels instead of m_supOffset: "10^3 V" gives "10", "3" and
                        // " V".
                        PointF point3 = new PointF(num4, (float)(num7 - m_layout.m_supOffset));
                        LayoutCalculator layout3 = m_layout;
                        SizeF sizeF3 = bmp.MeasureString(divisionString.Substring(num + 1, 1), layout3.m_axisLabelFontSup, point3, layout3.m_formatLeftLR);
                        bmp.DrawString(divisionString.Substring(num + 1, 1), m_layout.m_axisLabelFontSup, labelBrush, sizeF.Width + num4, num7 - 4f, m_layout.m_formatLeftLR);
                        double num5 = (double)sizeF.Width + num4;
                        bmp.DrawString(divisionString.Substring(num + 2, divisionString.Length - 2 - num), m_layout.m_axisLabelFont, labelBrush, (float)(sizeF3.Width + num5), num7, m_layout.m_formatLeftLR);
                    }
                }
                else
                {
                    // Without a caret the whole text is centred in the division area in the unit
                    // font.
                    LayoutCalculator layout4 = m_layout;
                    bmp.DrawString(divisionString, layout4.m_axisUnitFont, axisBrush, layout4.m_divRect, layout4.m_formatCenterLR);
                }
            }
        }


        protected override void DrawTickMarks(Graphics bmp, int plotWidth, int plotHeight)
        {
            TickMarkLabel[] array = null;
            TickMarkLabel tickMarkLabel = null;

            LayoutCalculator layout = m_layout;
            LayoutCalculator layout2 = m_layout;
            
            // The min and max strings always go in the tick area, left- and right-aligned,
            // whatever the tick count.
            bmp.DrawString(m_stringGenerator.GetMinString(), layout.m_axisLabelFont, labelBrush, layout.m_tickRect, layout.m_formatLeftLR);
            bmp.DrawString(m_stringGenerator.GetMaxString(), layout2.m_axisLabelFont, labelBrush, layout2.m_tickRect, layout2.m_formatRightLR);

            // Intermediate labels exist only past two tick marks. The stride starts at 1 and grows
            // until every label fits. Each larger stride yields fewer labels, and once there are
            // two or fewer, AllLabelsFit accepts them.
            if (m_properties.TickMarkNum > 2)
            {
                int num = 1;
                array = GetTickMarkLabels(1, bmp, plotWidth, plotHeight);
                Pen pen = new Pen(Color.Black, 1.0f);
                if (!AllLabelsFit(array, bmp))
                {
                    do
                    {
                        num++;
                        array = GetTickMarkLabels(num, bmp, plotWidth, plotHeight);
                    }
                    while (!AllLabelsFit(array, bmp));
                }

                int i = 0;
                if (i < array.Length)
                {
                    do
                    {
                        tickMarkLabel = array[i];
                        layout2 = m_layout;
                        bmp.DrawString(tickMarkLabel.label, layout2.m_axisLabelFont, labelBrush, tickMarkLabel.labelArea, layout2.m_formatCenterLR);
                        float fTmp = tickMarkLabel.linePosition;
                        // Each tick line runs 4 pixels down from the top edge at the label's x
                        // position.
                        bmp.DrawLine(pen, fTmp, 0f, fTmp, 4f);
                        i++;
                    }
                    while (i < array.Length);
                }
            }
        }

        /// <summary>
        /// Builds labels for ticks stepping, 2·stepping and so on below TickMarkNum, sizing the
        /// array as ceil((TickMarkNum - stepping) / stepping). With 10 ticks and stepping 3 it
        /// holds ticks 3, 6 and 9.
        /// </summary>
        protected TickMarkLabel[] GetTickMarkLabels(int stepping, Graphics bmp, int plotWidth, int plotHeight)
        {
            int j;
            TickMarkLabel[] tickMarkLabels = new TickMarkLabel[(int)Math.Ceiling((double)(float)(m_properties.TickMarkNum - stepping) / (double)(float)stepping)];
            j = 0;

            for (int i = stepping; i < m_properties.TickMarkNum; i += stepping)
            {
                tickMarkLabels[j] = new TickMarkLabel();
                float num2 = plotWidth;
                // Tick i of N gets the value GraphMin + (GraphMax - GraphMin)·i/N and x =
                // i·plotWidth/N: with a range of 0 to 100, 10 ticks and 500 px, tick 3 reads 30 at
                // x 150.
                double value = (m_properties.GraphMax - m_properties.GraphMin) * (double)i;
                double num4 = value / (double)m_properties.TickMarkNum;
                double value2 = m_properties.GraphMin + num4;
                tickMarkLabels[j].label = m_stringGenerator.GetValueString(value2);
                float num6 = (float)((double)i * num2 / (float)m_properties.TickMarkNum);
                float num7 = m_layout.m_labelOffset;
                PointF point = new PointF(num6, num7);
                LayoutCalculator layout = m_layout;
                SizeF sizeF = bmp.MeasureString(tickMarkLabels[j].label, layout.m_axisLabelFont, point, layout.m_formatCenterLR);
                // Centres the label box on the tick x, starting at m_labelOffset; its height is
                // the label font size rather than the measured height.
                RectangleF rectangleF = new RectangleF((float)(num6 - (double)sizeF.Width * 0.5), num7, sizeF.Width, m_layout.m_labelFontSize);
                tickMarkLabels[j].labelArea = rectangleF;
                tickMarkLabels[j].linePosition = num6;
                j++;
            }
            return tickMarkLabels;
        }
    }
}

/*
 * Computes the horizontal axis layout from the plot size. The tick area is the top half, the unit
 * area the full bottom half, and the division area the right half of the bottom half, with fonts
 * scaled to fit. Results are cached by size, so this work and the font creation happen only when
 * the width or height changes.
 */
using System;
using System.Drawing;

namespace GraphAxes
{
    class LayoutCalculator_Horizontal : LayoutCalculator
    {
        public LayoutCalculator_Horizontal(AxesProperties properties)
            : base(properties)
        {
        }

        public override void UpdateDimensions(Graphics g, int newWidth, int newHeight)
        {
            // canvas size is changed...?
            if (newWidth != m_calcPlotWidth || newHeight != m_calcPlotHeight)
            {
                m_calcPlotWidth = newWidth;
                m_calcPlotHeight = newHeight;

                float fwidth = (float)newWidth;
                float halfPlotHeight;

                // The label offset is 5 pixels, or a fiftieth of the width on plots narrower than
                // 250 pixels.
                m_labelOffset = Math.Min(5f, fwidth / 50f);

                // The label font size is the smallest of MaxFontSize, 5% of the width and 40% of
                // the height: at 400 by 40 with a cap of 20 that is min(20, 20, 16) = 16.
                m_labelFontSize = (float)Math.Min(m_properties.MaxFontSize,
                                                  Math.Min(m_calcPlotWidth * 0.05f,
                                                  m_calcPlotHeight * 0.4f));

                halfPlotHeight = newHeight * 0.5f;

                RectangleF tickRect = new RectangleF(0, 0, fwidth, halfPlotHeight);
                m_tickRect = tickRect;

                RectangleF unitRect = new RectangleF(0, halfPlotHeight, fwidth, halfPlotHeight);
                m_unitRect = unitRect;

                float halfWidth = fwidth * 1/2;

                RectangleF divRect = new RectangleF(halfWidth, halfPlotHeight, halfWidth, halfPlotHeight);
                m_divRect = divRect;

                m_unitFontSize = (float)Math.Min(m_labelFontSize, m_properties.MaxFontSize);

                m_titleOffset = (float)Math.Min(m_calcPlotWidth, m_calcPlotHeight) * 0.26f;
                // The superscript lift is 15% of the smaller dimension, for example 6 pixels for a
                // 40-pixel-high strip.
                m_supOffset = (float)Math.Min(m_calcPlotWidth, m_calcPlotHeight) * 0.15f;

                // horizontal     font
                m_axisLabelFont = new Font("MS Reference Sans Serif",
                                           m_labelFontSize,
                                           FontStyle.Bold,
                                           GraphicsUnit.Pixel,
                                           0);

                // Superscript fonts are 4 pixels smaller than the base but never below 1 pixel,
                // since the base is first raised to at least 5.
                m_axisLabelFontSup = new Font("MS Reference Sans Serif",
                                              Math.Max(5.0f, m_labelFontSize) - 4,
                                              FontStyle.Bold,
                                              GraphicsUnit.Pixel,
                                              0);

                m_axisUnitFont = new Font("MS Reference Sans Serif",
                                          m_unitFontSize,
                                          FontStyle.Bold,
                                          GraphicsUnit.Pixel,
                                          0);

                m_axisUnitFontSup = new Font("MS Reference Sans Serif",
                                             Math.Max(5.0f, m_unitFontSize) - 4,
                                             FontStyle.Bold,
                                             GraphicsUnit.Pixel,
                                             0);

            }
        }
    }
}

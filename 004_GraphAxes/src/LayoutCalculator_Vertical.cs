/*
 * Derives the vertical axis layout from the plot size: the label offset and font size first, then
 * the alignment-specific rectangles, then the unit size, offsets and fonts. The constructor sets
 * only the unit font, so m_axisLabelFont stays null until UpdateDimensions runs, which is the
 * condition DisplayRenderer.checkFonts checks.
 */
using System;
using System.Drawing;

namespace GraphAxes
{
    /// <summary>
   ///  Class LayoutCalculator_Vertical - Drawing Vertical Axes
    /// </summary>
   partial class LayoutCalculator_Vertical : LayoutCalculator
   {
      /// <summary>
      /// Constructor of Vertical Axes
      /// </summary>
      public LayoutCalculator_Vertical(AxesProperties properties)
      : base(properties)
      {
         m_unitFontSize = 13.0f;
         m_axisUnitFont = new Font("MS Reference Sans Serif", m_unitFontSize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
      }

      /// <summary>
      /// Updates the dimensions
      /// </summary>
      /// <param name="g"></param>
      /// <param name="newWidth"></param>
      /// <param name="newHeight"></param>
      public override void UpdateDimensions(Graphics g, int newWidth, int newHeight)
      {
         m_calcPlotWidth = newWidth;
         m_calcPlotHeight = newHeight;

         m_labelOffset = Math.Min(5.0f, newWidth / 50.0f);

         // The label size is 18% of the smaller plot side, capped at MaxFontSize; a 60 by 300 plot
         // gives 10.8 with the default cap of 50, and a label offset of 1.2.
         m_labelFontSize = Math.Min(m_properties.MaxFontSize, Math.Min(m_calcPlotWidth, m_calcPlotHeight) * 0.18f);

         if (IsRightAligned)
            UpdateRectangles_Vertical_RightAligned(g, newWidth, newHeight);
         else
            UpdateRectangles_Vertical_LeftAligned(g, newWidth, newHeight);

         m_unitFontSize = Math.Min(m_labelFontSize, m_properties.MaxFontSize);

         m_titleOffset = Math.Min(m_calcPlotWidth, m_calcPlotHeight) * 0.26f;
         m_supOffset = Math.Min(m_calcPlotWidth, m_calcPlotHeight) * 0.15f;

         m_axisLabelFont = new Font("MS Reference Sans Serif", m_labelFontSize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
         // Taking 4 from a value of at least 5 keeps the superscript sizes at 1 pixel or more; a
         // label size of 3 gives 1.
         m_axisLabelFontSup = new Font("MS Reference Sans Serif", Math.Max(5f, m_labelFontSize) - 4, FontStyle.Bold, GraphicsUnit.Pixel, 0);
         m_axisUnitFontSup = new Font("MS Reference Sans Serif", Math.Max(5f, m_unitFontSize) - 4, FontStyle.Bold, GraphicsUnit.Pixel, 0);
      }
   }
}

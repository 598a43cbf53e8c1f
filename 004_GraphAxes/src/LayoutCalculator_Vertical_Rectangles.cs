using System;
using System.Drawing;

namespace GraphAxes
{
   /// <summary>
   /// Rectangles of the vertical axis. The unit and division texts are drawn after RotateTransform(-90), so
   /// their rectangles are in the rotated frame: a strip at screen x = L..L+W over the full height h is the
   /// rectangle (0, 0, h, W) moved by the translation (-h, L). Compact layout gives the labels the full width.
   /// </summary>
   partial class LayoutCalculator_Vertical
   {
      /// <summary>
      /// Axis left of the plot: labels and ticks at the right edge, unit strip outermost at the left, then the
      /// division strip; each strip takes a fifth of the width.
      /// </summary>
      private void UpdateRectangles_Vertical_RightAligned(Graphics g, int width, int height)
      {
         float strip = m_properties.CompactLayout ? 0f : width / 5f;
         m_tickRect = new RectangleF(2 * strip, 0, width - 2 * strip, height);
         UpdateTextStrips(g, 0, strip, strip, height);
      }

      /// <summary>
      /// Axis right of the plot: labels at the left edge (after the label offset), the division strip next to
      /// them and the unit strip outermost at the right.
      /// </summary>
      private void UpdateRectangles_Vertical_LeftAligned(Graphics g, int width, int height)
      {
         float strip = m_properties.CompactLayout ? 0f : width / 5f;
         m_tickRect = new RectangleF(m_labelOffset, 0, width - 2 * strip - m_labelOffset, height);
         UpdateTextStrips(g, width - strip, width - 2 * strip, strip, height);
      }

      /// <summary>
      /// Sets the unit and division rectangles and sizes the unit font (used for both texts) from the label
      /// font size, shrunk until the unit and the division text fit across the strip.
      /// </summary>
      private void UpdateTextStrips(Graphics g, float unitLeft, float divLeft, float strip, int height)
      {
         m_unitRect = new RectangleF(0, 0, height, strip);
         m_unitTranslation = new PointF(-height, unitLeft);
         m_divRect = m_unitRect;
         m_divTranslation = new PointF(-height, divLeft);

         m_axisUnitFont = new Font("MS Reference Sans Serif", m_labelFontSize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
         if (strip <= 0) return;
         foreach (string text in new string[] { m_stringGenerator.GetUnitString(), m_stringGenerator.GetDivString() })
         {
            if (text != null && !TextDoFit(text, m_axisUnitFont, g, m_unitRect))
               m_axisUnitFont = GetSuitableFontSize(text, g, m_unitRect, m_axisUnitFont);
         }
      }
   }
}

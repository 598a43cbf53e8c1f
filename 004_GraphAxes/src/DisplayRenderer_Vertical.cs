/*
 * Draws a vertical axis: the unit and division strings turned a quarter turn, the min and max
 * labels at the bottom and top edges, and the interior tick labels with short tick lines. The base
 * Draw calls checkFonts, then DrawUnitString, DrawDivisionString and DrawTickMarks in that order.
 * checkFonts runs UpdateDimensions on the LayoutCalculator_Vertical while its label font is null,
 * which holds on the first draw because that layout's constructor sets only the unit font. Fonts,
 * rectangles and string formats live in m_layout, and the fitting methods here overwrite its fonts
 * for later draws.
 */
using System;
using System.Drawing;

namespace GraphAxes
{
    /// <summary>
   ///  Class DisplayRenderer_Vertical - draws a vertical axes
    /// </summary>
   partial class DisplayRenderer_Vertical : DisplayRenderer
   {
      /// <summary>
      /// Constructor - Sets Vertical Axes Display
      /// </summary>
      public DisplayRenderer_Vertical(AxesProperties properties)
      {
          // The renderer and the layout it creates hold the same AxesProperties instance, so
          // alignment and compact-layout changes made on it reach both.
          m_properties = properties;
         m_layout = new LayoutCalculator_Vertical(properties);
      }

      public override bool IsHorizontal()
      {
         return false;
      }

      /// <summary>
      /// Draws the Unit string
      /// </summary>
      protected override void DrawUnitString(Graphics bmp)
      {
         // Display Unit
         string unitString = m_stringGenerator.GetUnitString();
         if (unitString != null && unitString.Length > 0 && !m_properties.CompactLayout)
         {
            // With the default prepend order the translation is applied in the rotated frame, so
            // m_unitTranslation is given in rotated coordinates, and the text reads from bottom to
            // top.
            bmp.RotateTransform(-90);
            bmp.TranslateTransform(m_layout.m_unitTranslation.X, m_layout.m_unitTranslation.Y);
            bmp.DrawString(unitString, m_layout.m_axisUnitFont, axisBrush, m_layout.m_unitRect, m_layout.m_formatCenterLR);
            // Resetting lets each later drawing step start from the identity transform; without it
            // the next rotation would stack onto this one.
            bmp.ResetTransform();
         }
      }

      /// <summary>
      /// Draws the Division string
      /// </summary>
      protected override void DrawDivisionString(Graphics bmp, int plotWidth, int plotHeight)
      {
         string divString = m_stringGenerator.GetDivString();
         if (divString != null && divString.Length > 0 && !m_properties.CompactLayout)
         {
            // This uses the same rotate-then-translate pattern as the unit string, with
            // m_divTranslation and m_divRect; the text is drawn with m_axisUnitFont as it stands,
            // since this method fits no font.
            bmp.RotateTransform(-90);
            bmp.TranslateTransform(m_layout.m_divTranslation.X, m_layout.m_divTranslation.Y);
            bmp.DrawString(divString, m_layout.m_axisUnitFont, axisBrush, m_layout.m_divRect, m_layout.m_formatCenterLR);
            bmp.ResetTransform();
         }
      }
      
      /// <summary>
      /// Draws the Min-Max Labels
      /// </summary>
      protected override void DrawTickMarks(Graphics bmp, int plotWidth, int plotHeight)
      {
         // The label font must be settled before f is read below, because the fitting replaces
         // m_layout.m_axisLabelFont.
         DetermineAxisLabelFontSize(bmp);

         // Draw Min/Max Label
         PointF ptlMin = new PointF(0, 0);
         Font f = m_layout.m_axisLabelFont;
         SizeF sfMin = bmp.MeasureString(m_stringGenerator.GetMinString(), f, ptlMin, m_layout.m_formatLeftLR);

         // The min label sits flush with the bottom edge and the max label with the top, both
         // sized to the min label's measured height; plotHeight 200 and a height of 14 put the min
         // rectangle at y 186 and the max at y 0.
         RectangleF minLabelRect = new RectangleF(m_layout.m_tickRect.Left, plotHeight - sfMin.Height, m_layout.m_tickRect.Width, sfMin.Height);
         RectangleF maxLabelRect = new RectangleF(m_layout.m_tickRect.Left, 0, m_layout.m_tickRect.Width, sfMin.Height);

         bmp.DrawString(
            m_stringGenerator.GetMinString(),
            m_layout.m_axisLabelFont,
            labelBrush,
            minLabelRect,
            GetTickMarkStringFormat());

         bmp.DrawString(
            m_stringGenerator.GetMaxString(),
            m_layout.m_axisLabelFont,
            labelBrush,
            maxLabelRect,
            GetTickMarkStringFormat());
      
         // Draw TickMarks (if any to draw..)
         if (m_properties.TickMarkNum > 2)
         {
            // Stepping is the gap, in tick indices, between labelled ticks; 1 labels every
            // interior tick.
            int stepping = 1;
            TickMarkLabel[] tickMarkLabels = GetTickMarkLabels(stepping, bmp, plotWidth, plotHeight);

            // Pen for TickMarks
            Pen tickPen = new Pen(Color.Black, 1.0f);
            float startPosition, endPosition;

            // A right-aligned axis draws 4-pixel tick lines at its right edge; a left-aligned one
            // draws 4-pixel lines starting at x = 0.
            if (m_properties.IsRightAligned)
               startPosition = plotWidth - 4;
            else
               startPosition = 0.0f;

            if (m_properties.IsRightAligned)
               endPosition = plotWidth;
            else
               endPosition = 4.0f;

            // Reduce Tick Marks Until Labels Fit
            if (!AllLabelsFit(tickMarkLabels, bmp))
            {
               // Each pass rebuilds the whole label array with a wider gap until AllLabelsFit
               // accepts it; with TickMarkNum 10, stepping 2 gives the indices 2, 4, 6 and 8.
               do
               {
                  stepping++;
                  tickMarkLabels = GetTickMarkLabels(stepping, bmp, plotWidth, plotHeight);
               }
               while (!AllLabelsFit(tickMarkLabels, bmp));
            }

            // Draw Tick Marks
            for (int gridIndex = 0; gridIndex < tickMarkLabels.Length; gridIndex++)
            {
               // The tick line is drawn at linePosition, which is also the vertical centre of the
               // label's area, so each label sits level with its line.
               TickMarkLabel tickMarkLabel = tickMarkLabels[gridIndex];
               bmp.DrawString(tickMarkLabel.label, m_layout.m_axisLabelFont, labelBrush, tickMarkLabel.labelArea, GetTickMarkStringFormat());
               float y = tickMarkLabel.linePosition;
               bmp.DrawLine(tickPen, startPosition, y, endPosition, y);
            }
         }
      }

      /// <summary>
      /// Fits the label font to the min and max strings in two phases: it grows by one pixel while
      /// both widths stay under 65% of maxWidth and both heights under 65% of maxHeight, then
      /// shrinks by one pixel until both fit under the full limits. A tick rectangle 60 wide with a
      /// label offset of 5 gives maxWidth 55 and a growth limit of 35.75. Growth starts from the
      /// rounded m_labelFontSize, while the first measurements use the current font.
      /// </summary>
      private void DetermineAxisLabelFontSize(Graphics bmp)
      {
         string minLabel = m_stringGenerator.GetMinString();
         string maxLabel = m_stringGenerator.GetMaxString();
         PointF ptlMax = new PointF(0, 0);
         PointF ptlMin = new PointF(0, 0);
         SizeF sfMax = bmp.MeasureString(maxLabel, m_layout.m_axisLabelFont, ptlMax, m_layout.m_formatLeftLR);
         SizeF sfMin = bmp.MeasureString(minLabel, m_layout.m_axisLabelFont, ptlMin, m_layout.m_formatLeftLR);
         float maxWidth = m_layout.m_tickRect.Width - m_layout.m_labelOffset;
         float maxHeight = m_layout.m_tickRect.Height / 3.0f;
         Font f = m_layout.m_axisLabelFont;
         int fontsize = (int)Math.Round(m_layout.m_labelFontSize);

         // First fit as big as possible
         Double limitWidth = maxWidth * 0.65;
         Double oldLimitWidth = limitWidth; // used to remember the height value

         if (sfMax.Width < oldLimitWidth)
         {
            do
            {
               limitWidth = maxWidth * 0.65;
               if (sfMin.Width >= limitWidth) break;

               Double limitHeight = maxHeight * 0.65;
               if (sfMax.Height >= limitHeight) break;
               if (sfMin.Height >= limitHeight) break;

               fontsize += 1;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);

               PointF ptaMax = new PointF(0, 0);
               sfMax = bmp.MeasureString(maxLabel, f, ptaMax, m_layout.m_formatLeftLR);
               PointF ptaMin = new PointF(0, 0);
               sfMin = bmp.MeasureString(minLabel, f, ptaMin, m_layout.m_formatLeftLR);
            }
            while (sfMax.Width < oldLimitWidth);
         }

         // Reduce font size until it fits
         const int minFontSize = 2;
         if (fontsize > minFontSize)
         {
            // Shrinking stops at 2 pixels even if a label still does not fit. The result goes only
            // into m_axisLabelFont; m_labelFontSize is left as it was, and when neither phase runs
            // the current font is kept.
            while (sfMax.Width >= maxWidth || sfMin.Width >= maxWidth || sfMax.Height >= maxHeight || sfMin.Height >= maxHeight)
            {
               fontsize -= 1;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);

               PointF ptaMax = new PointF(0, 0);
               sfMax = bmp.MeasureString(maxLabel, f, ptaMax, m_layout.m_formatLeftLR);
               PointF ptaMin = new PointF(0, 0);
               sfMin = bmp.MeasureString(minLabel, f, ptaMin, m_layout.m_formatLeftLR);

               if (fontsize <= minFontSize) break;
            }
         }

         m_layout.m_axisLabelFont = f;
      }

      /// <summary>
      /// Fits the division font by width only, against the height of m_divRect, since the division
      /// text is drawn turned along the axis. It grows by one pixel while the text stays under 65%
      /// of that height, then shrinks until the text is narrower than the full height, not below 2
      /// pixels.
      /// </summary>
      private void DetermineDivisionFontSize(Graphics bmp)
      {
         string divLabel = m_stringGenerator.GetDivString();

         PointF ptlDiv = new PointF(0, 0);
         SizeF sfDivUnit = bmp.MeasureString(divLabel, m_layout.m_axisUnitFont, ptlDiv, m_layout.m_formatLeftLR);
         float maxWidth = m_layout.m_divRect.Height;

         Font f = m_layout.m_axisUnitFont;
         int fontsize = (int)Math.Round(m_layout.m_unitFontSize);

         // First fit as big as possible
         double limitWidth = maxWidth * 0.65;
         Double oldLimitWidth = limitWidth; // used to remember the height value

         if (sfDivUnit.Width < oldLimitWidth)
         {
            do
            {
               limitWidth = maxWidth * 0.65;
               if (sfDivUnit.Width >= limitWidth) break;

               fontsize += 1;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);

               PointF ptaDiv = new PointF(0, 0);
               sfDivUnit = bmp.MeasureString(divLabel, f, ptaDiv, m_layout.m_formatLeftLR);
            }
            while (sfDivUnit.Width < oldLimitWidth);
         }

         // Reduce font size until it fits
         if (fontsize > 2)
         {
            while (sfDivUnit.Width >= maxWidth || sfDivUnit.Width >= maxWidth)
            {
               fontsize -= 1;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);

               PointF ptaDiv = new PointF(0, 0);
               sfDivUnit = bmp.MeasureString(divLabel, f, ptaDiv, m_layout.m_formatLeftLR);

               if (fontsize <= 2) break;
            }
         }

         m_layout.m_axisUnitFont = f;
      }

      /// <summary>
      /// Returns the String Format for Left/Right Aligned Vertical Axes
      /// </summary>
      /// <returns></returns>
      private StringFormat GetTickMarkStringFormat()
      {
         // Right-aligned axes use the far-aligned format so labels sit at the right edge next to
         // their tick lines; otherwise labels start at the near edge.
         if (m_properties.IsRightAligned)
            return m_layout.m_formatRightLR;
         return m_layout.m_formatLeftLR;
      }

      /// <summary>
      /// Determines and Returns the Tick Mark Labels for Vertical Axes
      /// </summary>
      private TickMarkLabel[] GetTickMarkLabels(int stepping, Graphics bmp, int plotWidth, int plotHeight)
      {
         // Index 0 and TickMarkNum are left out because DrawTickMarks draws the min and max labels
         // separately. The size counts the multiples of stepping below TickMarkNum: TickMarkNum 10
         // and stepping 3 give ceil(7/3) = 3 slots, for 3, 6 and 9.
         TickMarkLabel[] tickMarkLabels = new TickMarkLabel[(int)Math.Ceiling((float)(m_properties.TickMarkNum - stepping) / stepping)];
         int tickMarkIndex = 0;
         for (int gridIndex = stepping; gridIndex < m_properties.TickMarkNum; gridIndex = gridIndex + stepping)
         {
            tickMarkLabels[tickMarkIndex] = new TickMarkLabel();
            float plotHeightFloat = (float)plotHeight;
            double tickMarkDelta = (m_properties.GraphMax - m_properties.GraphMin) * gridIndex / (double)m_properties.TickMarkNum;
            double graphPoint = m_properties.GraphMin + tickMarkDelta;
            tickMarkLabels[tickMarkIndex].label = m_stringGenerator.GetValueString(graphPoint);
            // Index 0 maps to the bottom edge and TickMarkNum to the top; with plotHeight 200 and
            // TickMarkNum 10, index 3 lands at y 140.
            float y = (float)(plotHeightFloat - gridIndex * (float)(plotHeightFloat / (float)m_properties.TickMarkNum));
            PointF ptl = new PointF(0, y);
            SizeF sf = bmp.MeasureString(tickMarkLabels[tickMarkIndex].label, m_layout.m_axisLabelFont, ptl, m_layout.m_formatCenterLR);
            // The area is centred vertically on y and spans the tick rectangle minus the label
            // offset, the same width that DetermineAxisLabelFontSize fits against.
            RectangleF r = new RectangleF(
               m_layout.m_tickRect.Left,
               (float)(y - (sf.Height * 0.5)),
               (float)(m_layout.m_tickRect.Width - m_layout.m_labelOffset),
               sf.Height);
            tickMarkLabels[tickMarkIndex].labelArea = r;
            tickMarkLabels[tickMarkIndex].linePosition = y;
            tickMarkIndex++;
         }
         return tickMarkLabels;
      }
   }
}

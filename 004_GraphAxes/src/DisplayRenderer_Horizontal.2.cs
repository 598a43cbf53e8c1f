using System;
using System.Drawing;

namespace GraphAxes
{
    /// <summary>
   /// Class DisplayRenderer_Horizontal - Render Horizontel Axis
    /// </summary>
   class DisplayRenderer_Horizontal : DisplayRenderer
   {
      /// <summary>
      /// Constructor - Sets Renderer as a Horizontal Axes Renderer
      /// </summary>
      /// <param name="properties"></param>
      public DisplayRenderer_Horizontal(AxesProperties properties)
      {
         m_properties = properties;
         m_layout = new LayoutCalculator_Horizontal(properties);
      }

      /// <summary>
      /// Horizontal Axis is Horizontal!
      /// </summary>
      /// <returns>Horizontal (true), Vertical (false)</returns>
      public override bool IsHorizontal()
      {
         return true;
      }

      /// <summary>
      /// Draws the unit string
      /// </summary>
      /// <param name="g"></param>
      protected override void DrawUnitString(Graphics g)
      {
         // Draw Unit String
         string unitString = m_stringGenerator.GetUnitString();
         if (unitString != null && unitString.Length > 0 && !m_properties.CompactLayout)
         {
            g.DrawString(unitString, m_layout.m_axisUnitFont, axisBrush, m_layout.m_unitRect, m_layout.m_formatRightLR);
         }
      }

      protected override void DrawDivisionString(Graphics g, int plotWidth, int plotHeight)
      {
         string divString = m_stringGenerator.GetDivString();

         if (divString != null && divString.Length > 0 && !m_properties.CompactLayout)
         {
            bool autoSize = true;
            // Text that already fits the width under MaxFontSize keeps its font; otherwise the
            // font is resized.
            if (m_layout.m_axisUnitFont.Size <= m_properties.MaxFontSize)
            {
               String s = divString;
               PointF p = new PointF(plotWidth, 0);
               SizeF sf = g.MeasureString(s, m_layout.m_axisUnitFont, p, m_layout.m_formatRightLR);
               if (sf.Width <= plotWidth) autoSize = false;
            }

            if (autoSize)
               DetermineDivisionFontSize(g);

            g.DrawString(divString, m_layout.m_axisUnitFont, axisBrush, m_layout.m_divRect, m_layout.m_formatRightLR);
         }
      }

      /// <summary>
      /// Draws Tickmark Label
      /// </summary>
      protected override void DrawTickMarks(Graphics bmp, int plotWidth, int plotHeight)
      {
         float minTickMarkWidth = this.getMinTickMarkWith(bmp, plotWidth);

         // Maximum Number of Tick Marks that could be Shown
         int maxTickMarkNum = (int)Math.Ceiling(plotWidth / minTickMarkWidth);
         // The division is done in floating point before Ceiling; for example, 17 ticks with room
         // for 6 gives 3, so every third tick is labelled.
         int spacing = (int)Math.Ceiling((float)(m_properties.TickMarkNum) / Math.Min(m_properties.TickMarkNum, maxTickMarkNum));

         DetermineAxisLabelFontSize(bmp, minTickMarkWidth, plotHeight, spacing);

         // Font
         Font f = m_layout.m_axisLabelFont;

         // Calculate Different Heights for Labeling
         PointF ptl = new PointF(0, 0);
         SizeF sf = bmp.MeasureString(m_stringGenerator.GetMinString(), f, ptl, m_layout.m_formatRightLR);
         // Three label heights alternate so neighbouring labels can be stacked rather than
         // overlap.
         float lower = plotHeight - m_layout.m_minMaxRect.Height - ((plotHeight - m_layout.m_minMaxRect.Height) / 2) + (sf.Height / 2);
         float middle = plotHeight - m_layout.m_minMaxRect.Height - ((plotHeight - m_layout.m_minMaxRect.Height) / 2) - (sf.Height / 2);
         float upper = plotHeight - m_layout.m_minMaxRect.Height - 2 * (middle - sf.Height);
         float[] tickMarkHeight = { lower, middle, upper };

         float maxTickStringWidth = Math.Max(bmp.MeasureString(m_stringGenerator.GetMinString(), f, ptl, m_layout.m_formatCenterLR).Width, bmp.MeasureString(m_stringGenerator.GetMaxString(), f, ptl, m_layout.m_formatCenterLR).Width);
         RectangleF RectangleF = new RectangleF(0.0f, plotHeight - m_layout.m_minMaxRect.Height, maxTickStringWidth, m_layout.m_minMaxRect.Height);

         // Font, Brush and RectangleF for Painting Labeling
         Brush brush = labelBrush;
         Brush brushInvisible = new SolidBrush(Color.White);
         RectangleF currentRect = RectangleF;

         // Draw each GridPoint
         if (m_properties.TickMarkNum > 1)
         {
            float graphMin = (float)m_properties.GraphMin;

            for (int ii = 0; ii < m_properties.TickMarkNum; ii += spacing)
            {
               // Get the current value
               double gridValue = Math.Min(m_properties.GraphMax, (m_properties.GraphMax - graphMin) * (ii / (double)m_properties.TickMarkNum) + graphMin);
               String minString = m_stringGenerator.GetValueString(gridValue);
               SizeF metric = bmp.MeasureString(minString, f, ptl, m_layout.m_formatCenterLR);

               // Define the space the letters will need
               const float pixelShiftInX = 5f;
               // Labels start 5 pixels left of their tick so the text sits around the mark.
               currentRect.X = plotWidth * (ii / (float)m_properties.TickMarkNum) - pixelShiftInX;
               currentRect.Width = metric.Width;
               currentRect.Height = metric.Height;

               // Determine which size to use
               int level = checkForFittingLables(bmp, (float)gridValue, f, upper);
               currentRect.Y = tickMarkHeight[level];

               switch (ii)
               {
                  case 0: // leftmost position
                     currentRect.Width *= 5;
                     break;
                  // Pattern guards need C# 7; the ends and the middle get wider boxes so their
                  // labels are not clipped.
                  case int half when half == (m_properties.TickMarkNum / 2): // middle
                     currentRect.Width *= 3;
                     break;
                  case int last when last == (m_properties.TickMarkNum):
                     currentRect.Width *= 5; // meant for right aligned
                     break;
                  default: // other positions
                     currentRect.Width *= 1.1666f;
                     if (level > 0)
                        currentRect.Width *= 2;
                     if (ii >= m_properties.TickMarkNum / 2)
                        currentRect.Width *= 1.33333f;
                     break;
               }

               currentRect.Size = new SizeF(currentRect.Width, currentRect.Height);

               // Determine if tick mark would be overlapped and redraw last tick mark
               if (m_stringGenerator.GetMaxString().Substring(0, m_stringGenerator.GetMaxString().Length - 1) == minString.Substring(0, minString.Length - 1))
               {
                  if (ii != m_properties.TickMarkNum)
                     currentRect.X = plotWidth - m_layout.m_minMaxRect.Width - metric.Width / 2;

                  bmp.FillRectangle(brushInvisible, currentRect);
               }
               else
               {
                  bmp.DrawString(minString, f, brush, currentRect, m_layout.m_formatCenterLR);
               }
            }

            // Draw the line at the bottom
            System.Drawing.Pen tickPen = new System.Drawing.Pen(Color.Black, 1.0f);
            bmp.DrawLine(tickPen, 0, plotHeight, plotWidth, plotHeight);
         }
      }

      /// <summary>
      /// Determine the Width for the Tickmark Labels
      /// </summary>
      /// <param name="bmp"></param>
      float getMinTickMarkWith(Graphics bmp, int plotWidth)
      {
         // ----------------------
         //  Calculate common Width
         // ----------------------

         // Minimum width for a tick mark
         const float minTickMarkWidth = 35.0f;

         // Gets the value for minimum and maximum and the difference between them
         string minLabel = m_stringGenerator.GetMinString();
         string maxLabel = m_stringGenerator.GetMaxString();
         // Ratio of the min label length to the max label length; it is not used after this line.
         double widthFactorMax = minLabel.Length / (double)maxLabel.Length;

         // Calculate the space this font needs from fontsize 15 - the standard size
         PointF ptlUnit = new PointF(0, 0);
         Font unitFont = new Font("MS Reference Sans Serif", 15f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
         SizeF sfUnit = bmp.MeasureString(m_stringGenerator.GetUnitString(), unitFont, ptlUnit, m_layout.m_formatLeftLR);
         SizeF sfDiv0 = bmp.MeasureString(" " + m_stringGenerator.GetDivString(), unitFont, ptlUnit, m_layout.m_formatLeftLR);

         // Adjust to font size 11 an 9, since max available font size is still 13
         float minWidthUnit = sfUnit.Width * 11 / 15;
         float minWidthDivString = sfDiv0.Width * 9 / 15;

         // Decide between the length of the unit string and the min/max string
         float differentiator = (float)(m_properties.GraphMax - m_properties.GraphMin);
         // The range also limits the width, so a range of 0 divides by zero and gives an infinite
         // width, while Min keeps the first term.
         float minWidth = Math.Min(
            plotWidth - minWidthUnit - minWidthDivString - (minTickMarkWidth / 3),
            plotWidth / differentiator);

         // A negative minWidth is not allowed
         return (minWidth < minTickMarkWidth / 3) ? minTickMarkWidth / 3 : minWidth;
      }

      void DetermineAxisLabelFontSize(Graphics g, float minWidth, int plotHeight, int spacing)
      {
         // ------------------
         //  Determine Min/Max
         // ------------------

         // Gets the value for minimum and maximum and the difference between them
         string minLabel = m_stringGenerator.GetMinString();
         string maxLabel = m_stringGenerator.GetMaxString();

         // Returns the width of the string is higher than the predefinid width
         PointF ptlMax = new PointF(0, 0);
         PointF ptlMin = new PointF(0, 0);
         SizeF sfMax = g.MeasureString(maxLabel, m_layout.m_axisLabelFont, ptlMax, m_layout.m_formatLeftLR);
         SizeF sfMin = g.MeasureString(minLabel, m_layout.m_axisLabelFont, ptlMin, m_layout.m_formatLeftLR);

         // Determine the maximal width in Pixel
         float maxWidth = (float)((minWidth * Math.Ceiling((float)(m_properties.TickMarkNum + 1) / spacing)) - m_layout.m_labelOffset);

         // Make a number of checks
         float maxHeight = Math.Min(m_layout.m_minMaxRect.Size.Height / 3, plotHeight / 2 / 3);
         Font currentFont = m_layout.m_axisLabelFont;
         const int minFontSize = 5;
         // At most two reductions, first by 35% and then by 17.5%; for example, 20 becomes 13,
         // then about 10.7.
         for (int i3 = 1; i3 < 3; i3++)
         {
            if (sfMax.Width >= maxWidth || sfMin.Width >= maxWidth || sfMax.Height >= maxHeight || sfMin.Height >= maxHeight)
            {
               m_layout.m_labelFontSize -= (float)(m_layout.m_labelFontSize * 0.35 / i3);
               currentFont = new Font("MS Reference Sans Serif", m_layout.m_labelFontSize, FontStyle.Bold, GraphicsUnit.Pixel, 0);

               PointF ptaMax = new PointF(0, 0);
               sfMax = g.MeasureString(maxLabel, currentFont, ptaMax, m_layout.m_formatLeftLR);
               PointF ptaMin = new PointF(0, 0);
               sfMin = g.MeasureString(minLabel, currentFont, ptaMin, m_layout.m_formatLeftLR);

               if (m_layout.m_labelFontSize < minFontSize) break;
            }
            else break;
         }

         // Apply the calulated font size to the axis fonts
         if (m_layout.m_labelFontSize < minFontSize) m_layout.m_labelFontSize = minFontSize;
         m_layout.m_axisLabelFont = new Font("MS Reference Sans Serif", m_layout.m_labelFontSize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
      }

      void DetermineDivisionFontSize(Graphics g)
      {
         float szFactor = 65; // Percentage
         float szRef = 40; // Reference in pixels
         float szMaxFont = 20;
         string minLabel = m_stringGenerator.GetMinString();
         // The width limit comes from the min label's character count scaled to the label font;
         // for example, 4 characters at 10 px give 80.
         float szMinStr = minLabel.Length * szRef * m_layout.m_axisLabelFont.Size / szMaxFont;

         // With no skipped grid points the limit doubles; non-time axes with fewer than 10
         // divisions get 2.5 times.
         if (0 == m_properties.GridPointsSkip)
            szFactor *= 2;
         else if (m_properties.GridDivisions < 10 && !(m_stringGenerator is DisplayString_Time)) // Font size is set to 10 when GridDivisions < 10 in LayoutCalculator.cs
            szFactor *= 2.5f;

         float maxWidth = szMinStr * szFactor / 100.0f;
         float maxHeight = m_layout.m_axisLabelFont.Size * 1.6f;

         string divString = m_stringGenerator.GetDivString();
         PointF ptlDiv = new PointF(0, 0);
         SizeF sfDiv = g.MeasureString(divString, m_layout.m_axisUnitFont, ptlDiv, m_layout.m_formatLeftLR);

         Font f = m_layout.m_axisUnitFont;
         int fontsize = (int)Math.Round(m_layout.m_unitFontSize);

         // First fit as big as possible
         float limitWidth = (float)(maxWidth * 0.65);
         float oldLimitWidth = limitWidth; // used to remember the height value

         if (sfDiv.Width < oldLimitWidth)
         {
            do
            {
               limitWidth = (float)(maxWidth * 0.65);
               if (sfDiv.Width >= limitWidth) break;

               float limitHeight = (float)(maxHeight * 0.65);
               if (sfDiv.Height >= limitHeight) break;

               fontsize++;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
               PointF ptaDiv = new PointF(0, 0);
               sfDiv = g.MeasureString(divString, f, ptaDiv, m_layout.m_formatLeftLR);
            }
            while (sfDiv.Width < oldLimitWidth);
         }

         // Reduce font size until it fits
         if (fontsize > 2)
         {
            // The text must fit within the width limit it was grown towards, and the height limit.
            while (sfDiv.Width >= maxWidth || sfDiv.Height >= maxHeight)
            {
               fontsize--;
               f = new Font("MS Reference Sans Serif", fontsize, FontStyle.Bold, GraphicsUnit.Pixel, 0);
               PointF ptaDiv = new PointF(0, 0);
               sfDiv = g.MeasureString(divString, f, ptaDiv, m_layout.m_formatLeftLR);

               if (fontsize <= 2) break;
            }
         }

         m_layout.m_axisUnitFont = f;
      }

      int checkForFittingLables(Graphics g, float x, Font font, float upper)
      {
         // Font of TickMarkLabels
         PointF ptlMin = new PointF(0, 0);

         double gridValueMin = m_properties.GraphMin;
         double gridValueMax = m_properties.GraphMax;

         // The measured text is the label at this tick followed by the label of the next tick.
         double currentGridValueMin = Math.Min(gridValueMax, x);
         double currentGridValueMax = Math.Min(gridValueMax, x + (gridValueMax - gridValueMin) / m_properties.TickMarkNum);

         String currentMinString =
             m_stringGenerator.GetValueString(currentGridValueMin) +
             " " +
             m_stringGenerator.GetValueString(currentGridValueMax);

         SizeF currentMetric = g.MeasureString(
            currentMinString,
            font,
            ptlMin,
            m_layout.m_formatCenterLR);

         int levelIndex = 0;
         // Measuring again with the same input gives the same height, so the level stops at the
         // highest of the three.
         while (currentMetric.Height >= upper && levelIndex < 2)
         {
            levelIndex++;
            currentMetric = g.MeasureString(
                 currentMinString,
                 font,
                 ptlMin,
                 m_layout.m_formatCenterLR);
         }

         return levelIndex;
      }
   }
}

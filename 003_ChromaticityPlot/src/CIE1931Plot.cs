using System;
using System.Drawing;
using System.Drawing.Text;

namespace ChromaticityPlot
{
  	internal partial class CIE1931Plot : ColorPlot
	{
	  private Pen m_selectedColorPen;
	  private Brush m_selectedColorBrush;

		public CIE1931Plot()
		{
		  m_xMin = 0;

		  // the 0.8 max is determined by the height of the arc. 
		  // The arc coordinate height will be shifted with zooming. The 0.8 
		  // value is found empirically by lining the lower edge
		  // of the arc with the lower edge of the of the plot margin.
		  float maxMinusMin = 0.8f - 0.0f;
		  // The initial visible x range is 0 to 0.8.
		  m_xMax = maxMinusMin + m_xMin;

		  m_yMin = 0.0f;

		  // The 0.9 max is determined by the width of the arc. 
		  // The arc coordinate width will be shifted with zooming. The 0.9 
		  // value is found empirically by lining the lower left edge
		  // of the arc with the lower left edge of the of the plot margin.
		  maxMinusMin = 0.9f - 0.0f;
		  // The initial visible y range is 0 to 0.9.
		  m_yMax = maxMinusMin + m_yMin;

		  m_minZoomRangeX = 0.1f;
		  m_minZoomRangeY = 0.1f;


		  m_selectedColorPen = new Pen(Color.Black);
		  m_selectedColorPen.Width = 2.0f;
		  m_selectedColorBrush = new SolidBrush(Color.DarkSlateGray);
		}

		/// <summary>
		/// Paint the diagram on the graphics canvas. 
		/// </summary>
		/// <param name="g">Graphics drawing surface.</param>
		/// <param name="plotWidth">Plot width in pixels</param>
		/// <param name="plotHeight">Plot height in pixels</param>
		public override void PaintDiagram(System.Drawing.Graphics g, int plotWidth, int plotHeight)
		{
		  // The order is significant: the background image and curves are drawn first,
		  // ClearAxesRegion then erases anything drawn past the frame, and the labels are drawn
		  // last so they are not erased.
		  if (!IsZeroSize(plotWidth, plotHeight))
		  {
		    CalculateMargins(plotWidth, plotHeight);
		    ClearPlot(g, plotWidth, plotHeight);
		    DrawGridLines(g, plotWidth, plotHeight);
		    DrawWavelengthsOnArc(g, plotWidth, plotHeight);
		    DrawBlackBodyLocii(g, plotWidth, plotHeight);
		    ClearAxesRegion(g, plotWidth, plotHeight);
		    DrawGridLabels(g, plotWidth, plotHeight);

		  }
		}


		/// <summary>
		/// Zoom the graph. 
		/// </summary>
		/// <param name="factor">Zoom factor. (ie. 0.5 zooms in by two, 2 zooms out
		/// by 1/2.</param>
		/// <returns>None</returns>
		public override void Zoom(float factor)
		{
		  double xCenter, yCenter;

		  //-------------------------------------------------
		  // Get the xCenter
		  //-------------------------------------------------
		  float xMax = m_xMax;
		  float xMin = m_xMin;

		  // Zooming is centred on the middle of the current view, so the view only moves when the
		  // result is clipped to the 0 to 1 range.
		  xCenter = (xMin + xMax) * 0.5;

		  //-------------------------------------------------
		  // Get the yCenter
		  //-------------------------------------------------
		  float yMax = m_yMax;
		  float yMin = m_yMin;

		  yCenter = (yMin + yMax) * 0.5;

		  //-------------------------------------------------
		  // Calculate the new width and height
		  //-------------------------------------------------
		  float width = xMax - xMin;
		  float height = yMax - yMin;

		  float newWidth = (Math.Max(m_minZoomRangeX, width * factor));
		  // Both axes are limited by m_minZoomRangeX; m_minZoomRangeY is not used here. For
		  // example, a width of 0.12 times 0.8 gives 0.096, which is raised to 0.1.
		  float newHeight = (Math.Max(m_minZoomRangeX, height * factor));

		  double halfNewWidth = newWidth * 0.5;

		  // Clamping to 0 and 1 can shrink the range on one side only, so the centre moves. For
		  // example, a centre of 0.05 with a new width of 0.4 gives xMin 0 and xMax 0.25.
		  m_xMin = (float)(Math.Max((xCenter - halfNewWidth), (double)(0.0)));
		  m_xMax = (float)(Math.Min((xCenter + halfNewWidth), (double)(1.0)));


		  double halfNewHeight = newHeight * 0.5;

		  m_yMin = (float)(Math.Max((yCenter - halfNewHeight), (double)(0.0)));
		  m_yMax = (float)(Math.Min((yCenter + halfNewHeight), (double)(1.0)));
		}

		private void CalculateMargins(int plotWidth, int plotHeight)
		{
		  // The left margin holds the y labels and the bottom margin holds the x labels. Both
		  // scale with the smaller side and are never below 10 pixels; for example, a 400 by 300
		  // plot gives a left margin of 30 and a bottom margin of 15.
		  int plotDimension = Math.Min(plotWidth, plotHeight);
		  m_leftMargin = Math.Max(10, plotDimension/10);
		  m_bottomMargin = Math.Max(10, plotDimension/20);
		  m_rightMargin = 10;
		  m_topMargin = 10;
		}

		private void DrawGridLines(Graphics g, int plotWidth, int plotHeight)
		{
		  //-------------------------------------------------
		  // Gridlines
		  //-------------------------------------------------
		  float xScale = GetXScale(plotWidth);
		  float yScale = GetYScale(plotHeight);

		  Pen gridLinePen = new Pen(lineColor, 1.0f);

		  float[] dashStyle = {4,2};
		  Pen gridLinePenDotted = new Pen(lineColor, 1.0f);
		  gridLinePenDotted.DashPattern = dashStyle;

		  float topMargin = m_topMargin;
		  float leftMargin = m_leftMargin;
		  float rightMargin = plotWidth - m_rightMargin;
		  float bottomMargin = plotHeight - m_bottomMargin;

		  g.DrawLine(gridLinePen, leftMargin, topMargin, leftMargin, bottomMargin);
		  g.DrawLine(gridLinePen, rightMargin, topMargin, rightMargin, bottomMargin);
		  g.DrawLine(gridLinePen, leftMargin, bottomMargin, rightMargin, bottomMargin);
		  g.DrawLine(gridLinePen, leftMargin, topMargin, rightMargin, topMargin);

		  // Because 0.1f accumulates in floating point, the last gridline near m_xMax can be
		  // dropped. The lines start at m_xMin, not at a multiple of 0.1, so they move with
		  // panning.
		  for (float xColorRatio=m_xMin; xColorRatio <= m_xMax; xColorRatio += 0.1f)
		  {
		    float xCoord = (float)(((xColorRatio - m_xMin) * xScale) + leftMargin);
		    g.DrawLine(gridLinePenDotted, xCoord, topMargin, xCoord, bottomMargin);
		  }

		  for (float yColorRatio=m_yMin; yColorRatio <= m_yMax; yColorRatio += 0.1f)
		  {
		    float yCoord = (float)(bottomMargin - ((yColorRatio - m_yMin) * yScale));
		    g.DrawLine(gridLinePenDotted, leftMargin, yCoord, rightMargin, yCoord);
		  }
		}

		private void DrawGridLabels(Graphics g, int plotWidth, int plotHeight)
	  {
		  //-------------------------------------------------
		  // Values on axes
		  //-------------------------------------------------
		  float xScale = GetXScale(plotWidth);
		  float yScale = GetYScale(plotHeight);

		  // determine the font to use for the gridline labeling. 
		  // the font minimum size is 7 points. Otherwise, it is scaled with the value
		  // of the bottom margin.
		  float fontSize = Math.Max(7, (float)((((float)m_bottomMargin)*0.75) - 5.0));

		  Font axesFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);
		  SolidBrush fontBrush = new SolidBrush(lineColor);

		  // The invariant culture always gives a '.' decimal separator, whatever the user's
		  // locale.
		  System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

		  for (float xColorRatio=m_xMin; xColorRatio <= m_xMax; xColorRatio += 0.1f)
		  {
			float x = (float)((xColorRatio - m_xMin) * xScale);
			g.DrawString(xColorRatio.ToString("F2", numberFormat),
			    axesFont,
			    fontBrush,
			    (float)(m_leftMargin + x - fontSize),
			    (float)(plotHeight - m_bottomMargin)
			    );
		  }


		  // center the labels vertically on the gridlines.
		  double fontOffsetYFactor = fontSize * 0.5;

		  for (float yColorRatio=m_yMin; yColorRatio <= m_yMax; yColorRatio += 0.1f)
		  {
		    float y = (float)((yColorRatio - m_yMin) * yScale);
		    g.DrawString(yColorRatio.ToString("F2", numberFormat),
			axesFont,
			fontBrush,
			1,
			(float)(plotHeight - m_bottomMargin - y - fontOffsetYFactor)
			);
		  }
	  }

	  	private void ClearAxesRegion(Graphics g, int plotWidth, int plotHeight)
	  	{
		  SolidBrush clearBrush = new SolidBrush(BackColor);
		  //-------------------------------------------------
		  // erase areas outside the margins to prevent overrun
		  //-------------------------------------------------
		  // erase left region. The -1 prevents the right edge from being overwritten.
		  g.FillRectangle(clearBrush, 0, 0, m_leftMargin - 1, plotHeight);

		  // erase bottom region. The +1 prevents the top edge from being overwritten.
		  int eraseHeight = m_bottomMargin;
		  // Draws only up to the frame line and not over it, so the border drawn by DrawGridLines
		  // is kept.
		  g.FillRectangle(clearBrush, 0, plotHeight - eraseHeight + 1, plotWidth, eraseHeight - 1);

		  // erase top region.
		  g.FillRectangle(clearBrush, 0, 0, plotWidth, m_topMargin);

		  // erase right region. The -1 prevents the left edge from being overwritten.
		  int eraseWidth = m_rightMargin;
		  g.FillRectangle(clearBrush, plotWidth - eraseWidth + 1, 0, eraseWidth - 1, plotHeight);
	  	}

	  	private void ClearPlot(Graphics g, int plotWidth, int plotHeight)
	  	{
	  	  // This is for the empty case. first clear.
		  g.Clear(BackColor);

		  // colormap that was produced for the diagram is aliased (no antialias), so
		  // fonts will be smoothed.
		  g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

		  // From the graphics drawign toolkit help:
		  // The image is drawn inside of PageUnit. If PageUnit is GraphicsUnit::Inch, a
		  // 100-pixel-by-100-pixel image at 120 dpi would appear 0.83 inch by 0.83
		  // inch in the destination rectangle.
		  //
		  // Assuming that the grid pattern represents x and y coordinates
		  // that range from 0 to 1, the x and y values must be mapped to
		  // the width and height of the picture.
		  Bitmap tempPicture = GetBackgroundImage();

		  RectangleF srcRect = new RectangleF(0.0f, 0.0f,
		      tempPicture.Width,
		      tempPicture.Height);


		  float xScale = GetXScale(plotWidth);
		  float yScale = GetYScale(plotHeight);

		  float left = m_xMin;
		  float xOffset = (float) xScale;

		  // The constants place the image's edges in chromaticity coordinates: x runs from 0.00364
		  // to 0.7347 and y from 0.00529 to 0.8338. The image is stretched between those points
		  // using the current scale and offset, so it pans and zooms along with the grid.
		  RectangleF destRect = new RectangleF(
		      (float)((0.003636383917182684 - left) * xOffset + m_leftMargin),
		      (float)(plotHeight - m_bottomMargin - (0.83380311727523804 - m_yMin) * yScale),
		      (float)(((0.7346900105476379 - left) * xOffset + m_leftMargin) -
			((0.003636383917182684 - left) * xOffset + m_leftMargin)),
		      (float)((plotHeight - m_bottomMargin - (0.005293836817145348 - m_yMin) * yScale) -
			(plotHeight - m_bottomMargin - (0.83380311727523804 - m_yMin) * yScale))
			    );

		  g.DrawImage(tempPicture, destRect, srcRect, GraphicsUnit.Pixel);
		}

        private bool IsZeroSize(int plotWidth, int plotHeight)
        {
          return (plotWidth <= 0 || plotHeight <= 0);
        }

      private Bitmap GetBackgroundImage()
      {
        System.Reflection.Assembly thisAssembly;
        System.Resources.ResourceManager rm;
 
        thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();

        // The resource base name is the assembly name followed by ".CIE1931Plot". If that embedded
        // resource is renamed, the lookup fails and ClearPlot cannot read the image.
        rm = new System.Resources.ResourceManager(thisAssembly.GetName().Name + ".CIE1931Plot", thisAssembly);

      
        return (Bitmap)rm.GetObject("CIE1931");
      }
   }
}

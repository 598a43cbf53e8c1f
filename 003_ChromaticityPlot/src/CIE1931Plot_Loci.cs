using System;
using System.Drawing;

namespace ChromaticityPlot
{
	internal partial class CIE1931Plot
	{
	  // CIE 1931 2 degree observer: chromaticity (x, y) of the spectral locus at the labelled wavelengths (nm).
	  private static readonly float[,] s_spectralLocus = {
	    {380, 0.1741f, 0.0050f}, {460, 0.1440f, 0.0297f}, {470, 0.1241f, 0.0578f}, {480, 0.0913f, 0.1327f},
	    {490, 0.0454f, 0.2950f}, {500, 0.0082f, 0.5384f}, {510, 0.0139f, 0.7502f}, {520, 0.0743f, 0.8338f},
	    {530, 0.1547f, 0.8059f}, {540, 0.2296f, 0.7543f}, {550, 0.3016f, 0.6923f}, {560, 0.3731f, 0.6245f},
	    {570, 0.4441f, 0.5547f}, {580, 0.5125f, 0.4866f}, {590, 0.5752f, 0.4242f}, {600, 0.6270f, 0.3725f},
	    {610, 0.6658f, 0.3340f}, {620, 0.6915f, 0.3083f}, {700, 0.7347f, 0.2653f}};

	  // Colour temperatures (K) marked on the black-body locus.
	  private static readonly int[] s_labelledTemperatures = { 2000, 3000, 4000, 6000, 10000 };

	  /// <summary>
	  /// Chromaticity of a black body at temperature t (1667 K to 25000 K), from the cubic spline
	  /// approximation of the Planckian locus by Kim et al. (2002).
	  /// </summary>
	  internal static PointF PlanckianLocus(double t)
	  {
	    double x = t <= 4000
	      ? -0.2661239e9 / (t * t * t) - 0.2343589e6 / (t * t) + 0.8776956e3 / t + 0.179910
	      : -3.0258469e9 / (t * t * t) + 2.1070379e6 / (t * t) + 0.2226347e3 / t + 0.240390;
	    double y = t <= 2222 ? -1.1063814 * x * x * x - 1.34811020 * x * x + 2.18555832 * x - 0.20219683
	      : t <= 4000 ? -0.9549476 * x * x * x - 1.37418593 * x * x + 2.09137015 * x - 0.16748867
	      : 3.0817580 * x * x * x - 5.87338670 * x * x + 3.75112997 * x - 0.37001483;
	    return new PointF((float)x, (float)y);
	  }

	  /// <summary>
	  /// Writes the wavelengths beside the spectral locus, each with a short tick pointing away from the
	  /// equal-energy white point (1/3, 1/3), so the labels lie outside the arc where the frame has room.
	  /// </summary>
	  private void DrawWavelengthsOnArc(Graphics g, int plotWidth, int plotHeight)
	  {
	    Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, m_bottomMargin * 0.5f));
	    Pen pen = new Pen(lineColor, 1.0f);
	    Brush brush = new SolidBrush(lineColor);
	    StringFormat centered = new StringFormat();
	    centered.Alignment = StringAlignment.Center;
	    centered.LineAlignment = StringAlignment.Center;
	    float tickLength = Math.Max(4f, m_bottomMargin * 0.3f);

	    PointF white = ToPixel(1.0 / 3.0, 1.0 / 3.0, plotWidth, plotHeight);
	    RectangleF frame = RectangleF.FromLTRB(m_leftMargin, m_topMargin, plotWidth - m_rightMargin, plotHeight - m_bottomMargin);
	    for (int i = 0; i < s_spectralLocus.GetLength(0); i++)
	    {
	      PointF p = ToPixel(s_spectralLocus[i, 1], s_spectralLocus[i, 2], plotWidth, plotHeight);
	      float dx = p.X - white.X, dy = p.Y - white.Y;
	      float length = (float)Math.Sqrt(dx * dx + dy * dy);
	      if (length == 0) continue;
	      dx /= length;
	      dy /= length;

	      string label = s_spectralLocus[i, 0].ToString("F0", System.Globalization.CultureInfo.InvariantCulture);
	      SizeF size = g.MeasureString(label, font);
	      float textDistance = tickLength + 2 + Math.Abs(dx) * size.Width * 0.5f + Math.Abs(dy) * size.Height * 0.5f;
	      // A label that would leave the frame (and be erased by ClearAxesRegion) goes inside the arc instead.
	      RectangleF labelRect = new RectangleF(p.X + dx * textDistance - size.Width / 2, p.Y + dy * textDistance - size.Height / 2, size.Width, size.Height);
	      if (!frame.Contains(labelRect))
	      {
	        dx = -dx;
	        dy = -dy;
	      }
	      g.DrawLine(pen, p.X, p.Y, p.X + dx * tickLength, p.Y + dy * tickLength);
	      g.DrawString(label, font, brush, p.X + dx * textDistance, p.Y + dy * textDistance, centered);
	    }
	  }

	  /// <summary>
	  /// Draws the black-body (Planckian) locus from 1667 K to 25000 K, in even steps of reciprocal
	  /// temperature, and marks a few temperatures on it.
	  /// </summary>
	  private void DrawBlackBodyLocii(Graphics g, int plotWidth, int plotHeight)
	  {
	    const int steps = 100;
	    PointF[] curve = new PointF[steps + 1];
	    for (int i = 0; i <= steps; i++)
	    {
	      double mired = 1e6 / 1667.0 + (1e6 / 25000.0 - 1e6 / 1667.0) * i / steps;
	      PointF c = PlanckianLocus(1e6 / mired);
	      curve[i] = ToPixel(c.X, c.Y, plotWidth, plotHeight);
	    }
	    g.DrawLines(new Pen(lineColor, 1.5f), curve);

	    Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, m_bottomMargin * 0.4f));
	    Brush brush = new SolidBrush(lineColor);
	    foreach (int t in s_labelledTemperatures)
	    {
	      PointF c = PlanckianLocus(t);
	      PointF p = ToPixel(c.X, c.Y, plotWidth, plotHeight);
	      g.FillEllipse(brush, p.X - 2, p.Y - 2, 4, 4);
	      g.DrawString(t + " K", font, brush, p.X + 2, p.Y + 2);
	    }
	  }

	  /// <summary>
	  /// Marks the selected colour with a ring when it lies in the visible range; the (-1, -1) point that
	  /// means "no colour" and a null value draw nothing.
	  /// </summary>
	  public override void DrawSelectedColor(Graphics g, int plotWidth, int plotHeight, ValueType selectedColor)
	  {
	    if (!(selectedColor is PointF)) return;
	    PointF selected = (PointF)selectedColor;
	    if (selected.X < m_xMin || selected.X > m_xMax || selected.Y < m_yMin || selected.Y > m_yMax) return;

	    PointF p = ToPixel(selected.X, selected.Y, plotWidth, plotHeight);
	    float radius = Math.Max(4f, Math.Min(plotWidth, plotHeight) / 60f);
	    g.FillEllipse(m_selectedColorBrush, p.X - radius, p.Y - radius, 2 * radius, 2 * radius);
	    g.DrawEllipse(m_selectedColorPen, p.X - radius, p.Y - radius, 2 * radius, 2 * radius);
	  }
	}
}

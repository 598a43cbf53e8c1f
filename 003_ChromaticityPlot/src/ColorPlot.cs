using System;
using System.Drawing;

namespace ChromaticityPlot
{
	/// <summary>
	/// A colour diagram over chromaticity coordinates: the visible range m_xMin..m_xMax, m_yMin..m_yMax is
	/// drawn inside the margins, x to the right and y upwards.
	/// </summary>
	internal abstract class ColorPlot
	{
	  protected float m_xMin, m_xMax, m_yMin, m_yMax;
	  protected float m_minZoomRangeX, m_minZoomRangeY;
	  protected int m_leftMargin, m_rightMargin, m_topMargin, m_bottomMargin;

	  public Color lineColor = Color.Black;
	  public Color BackColor = Color.White;

	  public abstract void PaintDiagram(Graphics g, int plotWidth, int plotHeight);

	  public abstract void Zoom(float factor);

	  /// <summary>
	  /// Marks the selected colour; selectedColor is a boxed PointF of chromaticity x, y, or null for none.
	  /// </summary>
	  public abstract void DrawSelectedColor(Graphics g, int plotWidth, int plotHeight, ValueType selectedColor);

	  /// <summary>Pixels per unit of x inside the margins.</summary>
	  public float GetXScale(int plotWidth)
	  {
	    return (plotWidth - m_leftMargin - m_rightMargin) / (m_xMax - m_xMin);
	  }

	  /// <summary>Pixels per unit of y inside the margins.</summary>
	  public float GetYScale(int plotHeight)
	  {
	    return (plotHeight - m_topMargin - m_bottomMargin) / (m_yMax - m_yMin);
	  }

	  /// <summary>Pixel position of the chromaticity point (x, y).</summary>
	  protected PointF ToPixel(double x, double y, int plotWidth, int plotHeight)
	  {
	    return new PointF((float)((x - m_xMin) * GetXScale(plotWidth) + m_leftMargin),
	                      (float)(plotHeight - m_bottomMargin - (y - m_yMin) * GetYScale(plotHeight)));
	  }

	  public float XMin { get { return m_xMin; } set { m_xMin = value; } }
	  public float XMax { get { return m_xMax; } set { m_xMax = value; } }
	  public float YMin { get { return m_yMin; } set { m_yMin = value; } }
	  public float YMax { get { return m_yMax; } set { m_yMax = value; } }
	}
}

/*
 * Describes one channel: y samples behind a raw float pointer with a scale factor and offset, an x
 * dataset built by SetupXAxisData, an axis number, a colour and a point count. The main
 * constructor keeps the caller's y pointer without copying it, so that memory must stay valid as
 * long as this object is drawn.
 */
namespace LinePlot {


  partial class NativeDisplayData {
    public unsafe float* m_yAxisData;
    public float         m_yScaleFactor;
    public float         m_yOffset;

    public DortaTo.DataSet m_xAxisData;
    public short           m_axis;
    
    public System.Drawing.Color m_color;

    public uint          m_numPoints;

    public unsafe NativeDisplayData(float*            xData,
				    float*            pdata,
				    float             dataScaling,
				    float             dataOffset,
				    uint              len,
				    short             paxis,
				    System.Drawing.Color pcolor,
				    uint              option) {
      m_numPoints = len;
      m_axis = paxis;
      m_color = pcolor;

      m_yAxisData = pdata;
      m_yScaleFactor = dataScaling;
      m_yOffset = dataOffset;

      SetupXAxisData(xData, len, option);
    }

    /// <summary>
    /// Gives an empty channel that HasDataToDraw rejects; the owning subclass starts from it and
    /// fills the fields itself.
    /// </summary>
    public unsafe NativeDisplayData() {
      m_numPoints = 0;
      m_axis = 0;
      m_color = System.Drawing.Color.Black;
      m_yScaleFactor = 0.0f;
      m_yOffset = 0.0f;
      m_yAxisData = null;
      m_xAxisData = null;
    }

    /// <summary>
    /// Requires at least one point and a y pointer; the x dataset is not checked here.
    /// </summary>
    public virtual unsafe bool HasDataToDraw() {
      return (byte)((this.m_numPoints >= 1 &&
		     null != m_yAxisData) ? 1 : 0) != 0;
    }
  }
}

namespace LinePlot {


  partial class NativeDisplayData {
    /// <summary>
    /// The x axis reads the caller's ascending x values in place; without x values the sample
    /// index serves as x. With option 1 (ValueFormat.VALUE_FORMAT_MIN_MAX) xData holds only the
    /// limits [xMin, xMax] of a linear axis.
    /// </summary>
    protected unsafe void SetupXAxisData(float* xData, uint len, uint option) {
      if(null == xData) {
	m_xAxisData = new DortaTo.DataSet_Index(len);
      } else if(1 == option) {
	m_xAxisData = new DortaTo.DataSet_MinMax(xData[0], xData[1], len);
      } else {
	m_xAxisData = new DortaTo.DataSet_FloatArray(xData, len);
      }
    }
  }
}

namespace LinePlot {


  partial class NativeDisplayData {
    /// <summary>
    /// The x axis reads the caller's ascending x values in place; without x values the sample
    /// index serves as x.
    /// </summary>
    protected unsafe void SetupXAxisData(float* xData, uint len, uint option) {
      if(null == xData) {
	m_xAxisData = new DortaTo.DataSet_Index(len);
      } else {
	m_xAxisData = new DortaTo.DataSet_FloatArray(xData, len);
      }
    }
  }
}

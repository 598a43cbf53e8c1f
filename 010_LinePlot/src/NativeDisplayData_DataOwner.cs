/*
 * Copies the y samples, and the x values when given, into unmanaged blocks from AllocHGlobal, so
 * the caller's buffers may be released after construction. DeleteArrays frees both blocks and
 * nulls the pointers, so a repeated call does nothing. Dispose frees the blocks and suppresses the
 * finalizer; otherwise the finalizer frees them.
 */
using System.Runtime.CompilerServices;
namespace LinePlot {
  

  class NativeDisplayData_DataOwner : NativeDisplayData, System.IDisposable {
    unsafe float* m_xData;

    public unsafe NativeDisplayData_DataOwner(float* xData,
					      float* pdata,
					      float  dataScaling,
					      float  dataOffset,
					      uint   len,
					      short  paxis,
					      System.Drawing.Color pcolor,
					      uint   option) {
      m_numPoints = len;
      m_axis = paxis;
      m_color = pcolor;
      m_yScaleFactor = dataScaling;
      m_yOffset = dataOffset;
      
      // Yes, this is a copy operation
      SetupYAxisData(pdata, len);
      if(null != xData) {
	// With option 1 the x values are only the two limits [xMin, xMax].
	uint xLen = 1 == option ? 2 : len;
	m_xData = (float *)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)xLen * 4);
	System.Buffer.MemoryCopy((void*)xData, (void*)m_xData, (long)xLen * 4, (long)xLen * 4);
      }
      // When xData is null, m_xData stays null and SetupXAxisData receives null.
      SetupXAxisData(m_xData, len, option);
    }

    unsafe void DeleteArrays() {
      {
	var ydata = m_yAxisData;
	if(null != ydata) {
	  System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)ydata);
	  m_yAxisData = null;
	}
      }
      {
	var xdata = m_xData;
	if(null != xdata) {
	  System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)xdata);
	  m_xData = null;
	}
      }

      m_xAxisData = null;
      m_yAxisData = null;
    }

    ~NativeDisplayData_DataOwner() {
      DeleteArrays();
    }

    unsafe void SetupYAxisData(float* pdata, uint len) {
      // The int multiplication requires len below 2^29 so that len*4 does not overflow.
      void* _new_size = (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)len * 4);
      ulong _cnt_size = (ulong)len * 4;
      m_yAxisData = (float *)_new_size;
      System.Buffer.MemoryCopy((void*)pdata, _new_size, (long)_cnt_size, (long)_cnt_size);
    }

    /// <summary>
    /// Both paths only free unmanaged blocks, which is valid from the finalizer as well.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if(disposing) {
	DeleteArrays();
      } else {
	DeleteArrays();
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}

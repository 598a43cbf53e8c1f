using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using FTSCommon;
using GraphAxes;

namespace DataPlot
{
    /// <summary>
    /// Owns unmanaged coordinate buffers sized for 16384 lines and 16384 points; they are freed by
    /// Dispose or, failing that, by the finalizer.
    /// </summary>
    public class AnalysisRenderer : System.IDisposable
    {
        ~AnalysisRenderer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The buffers are already released, so the finalizer would only repeat the work.
            System.GC.SuppressFinalize(this);
        }

        // container for analysis
        protected TraceCollection m_traces;
        // buffers for plotting the lines and points, and information about the lines and points
        protected unsafe float* m_lineDataX;
        protected unsafe float* m_lineDataY;
        protected unsafe int* m_lineAxis;
        protected System.Drawing.Color[] m_lineColors;
        protected Int32 m_lineNum;
        protected unsafe float* m_pointDataX;
        protected unsafe float* m_pointDataY;
        protected unsafe int* m_pointAxis;
        protected System.Drawing.Color[] m_pointColors;
        protected Int32 m_pointNum;

        public unsafe AnalysisRenderer(TraceCollection traces)
        {
            m_traces = traces;
            // allocate memory for the maximum amount of lines to be plotted
            m_lineDataX = (float*)Marshal.AllocHGlobal((16384) * 2 * sizeof(float)).ToPointer();
            m_lineDataY = (float*)Marshal.AllocHGlobal((16384) * 2 * sizeof(float)).ToPointer();
            m_lineAxis = (int*)Marshal.AllocHGlobal(16384 * sizeof(int)).ToPointer();
            m_lineColors = new System.Drawing.Color[16384];
            m_lineNum = 0;
            // allocate memory for the maximum amount of points to be plotted
            m_pointDataX = (float*)Marshal.AllocHGlobal(16384 * sizeof(float)).ToPointer();
            m_pointDataY = (float*)Marshal.AllocHGlobal(16384 * sizeof(float)).ToPointer();
            m_pointAxis = (int*)Marshal.AllocHGlobal(16384 * sizeof(int)).ToPointer();
            m_pointColors = new System.Drawing.Color[16384];
            m_pointNum = 0;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
            // Runs for both Dispose and the finalizer because only unmanaged memory and plain
            // arrays are released here.
            FreeBuffers();
        }

        // free all buffers
        unsafe void FreeBuffers()
        {
            Marshal.FreeHGlobal((IntPtr)m_lineDataX);
            Marshal.FreeHGlobal((IntPtr)m_lineDataY);
            Marshal.FreeHGlobal((IntPtr)m_lineAxis);
            Marshal.FreeHGlobal((IntPtr)m_pointDataX);
            Marshal.FreeHGlobal((IntPtr)m_pointDataY);
            Marshal.FreeHGlobal((IntPtr)m_pointAxis);
            // Nulling the pointers makes a second Dispose pass null to FreeHGlobal instead of
            // freeing the same block twice.
            m_lineDataX = null;
            m_lineDataY = null;
            m_lineAxis = null;
            m_pointDataX = null;
            m_pointDataY = null;
            m_pointAxis = null;
            m_lineColors = null;
            m_pointColors = null;
            m_lineNum = 0;
            m_pointNum = 0;
        }

        /// <summary>
        /// Only the counts are reset; buffer contents stay and are overwritten by the next
        /// analysis.
        /// </summary>
        public void Clear()
        {
            // clear the results to be plotted
            m_lineNum = 0;
            m_pointNum = 0;
        }

        /// <summary>
        /// Returns the raw buffer; it becomes null after Dispose, so callers must not keep it past
        /// the renderer's lifetime.
        /// </summary>
        public unsafe float* GetLinesX()
        {
            return m_lineDataX;
        }
        public unsafe float* GetLinesY()
        {
            return m_lineDataY;
        }
        public unsafe int* GetLinesAxis()
        {
            return m_lineAxis;
        }
        public Int32 GetLineNum()
        {
            return m_lineNum;
        }
        public System.Drawing.Color[] GetLineColors()
        {
            return m_lineColors;
        }

        public unsafe float* GetPointsX()
        {
            return m_pointDataX;
        }
        public unsafe float* GetPointsY()
        {
            return m_pointDataY;
        }
        public unsafe int* GetPointsAxis()
        {
            return m_pointAxis;
        }
        public Int32 GetPointNum()
        {
            return m_pointNum;
        }
        public System.Drawing.Color[] GetPointColors()
        {
            return m_pointColors;
        }

        /// <summary>
        /// A negative index selects the active trace; an index at or beyond Count, or a missing
        /// collection, falls back to axis 0.
        /// </summary>
        protected Int32 GetAxisOfAnalyzedTrace(Int32 traceIdx)
        {
            if ((null != m_traces) && (traceIdx < m_traces.Count()))
            {
                if (traceIdx < 0)
                {
                    return m_traces.GetPlotAxis(m_traces.ActiveTraceIdx);
                }
                else
                {
                    return m_traces.GetPlotAxis((ushort)traceIdx);
                }
            }
            else
            {
                // index error!
                return 0;
            }
        }

        /// <summary>
        /// Valley threshold lies above the lowest point: in dB it adds the height, in linear units
        /// it multiplies, e.g. 3 dB gives a factor of about 2.
        /// </summary>
        protected unsafe Single GetLevel2(ValleyTrackData peakTrackData, Int32 index)
        {
            if (peakTrackData.yAxisUnit.IsLogPower())
            {
                return (Single)(peakTrackData.lowestPoint[index] + peakTrackData.minPeakHeight_dB);
            }
            else if (peakTrackData.yAxisUnit.IsLinear())
            {
                Double factor = System.Math.Pow(10.0, peakTrackData.minPeakHeight_dB / 10.0);
                return (Single)(peakTrackData.lowestPoint[index] * factor);
            }
            else return (Single)(peakTrackData.lowestPoint[index] + peakTrackData.minPeakHeight_dB / 10.0);
        }

        /// <summary>
        /// Peak threshold lies below the peak power, the mirror of the valley case: subtract in dB,
        /// divide in linear units.
        /// </summary>
        protected unsafe Single GetLevel2(PeakTrackData peakTrackData, Int32 index)
        {
            if (peakTrackData.yAxisUnit.IsLogPower())
            {
                return (Single)(peakTrackData.Power[index] - peakTrackData.minPeakHeight_dB);
            }
            else if (peakTrackData.yAxisUnit.IsLinear())
            {
                Double factor = System.Math.Pow(10.0, peakTrackData.minPeakHeight_dB / 10.0);
                return (Single)(peakTrackData.Power[index] / factor);
            }
            else return (Single)(peakTrackData.Power[index] - peakTrackData.minPeakHeight_dB / 10.0);
        }
    }
}

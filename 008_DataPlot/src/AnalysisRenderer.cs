/*
 * Collects the line segments and points that mark analysis results (OSNR, peak tracking, valley
 * tracking) on a plot, each tagged with a color and with the plot axis of the analyzed trace. The
 * constructor allocates unmanaged buffers once, with room for 16384 lines and 16384 points. The
 * Update methods turn each analysis record into AddLine and AddPoint calls, which append after the
 * entries already stored. Clear resets the counts so a new pass refills the same memory. A drawing
 * layer reads the raw pointers and counts through the getters, and Dispose or the finalizer
 * releases the buffers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using FTSCommon;
using GraphAxes;

namespace DataPlot
{
    public class AnalysisRenderer : System.IDisposable
    {
        /// <summary>
        /// Runs only when Dispose was not called, so the unmanaged buffers are still freed when the
        /// object is collected.
        /// </summary>
        ~AnalysisRenderer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Without this, the finalizer would later call FreeBuffers a second time on an already
            // disposed object.
            System.GC.SuppressFinalize(this);
        }

        // container for analysis
        protected TraceCollection m_traces;
        // buffers for plotting the lines and points, and information about the lines and points
        protected unsafe float* m_lineDataX;
        protected unsafe float* m_lineDataY;
        /// <summary>
        /// Holds one axis entry per line, indexed by line number, while the X and Y buffers hold
        /// two entries per line.
        /// </summary>
        protected unsafe int* m_lineAxis;
        protected System.Drawing.Color[] m_lineColors;
        /// <summary>
        /// Count of stored lines, which is also the index of the next free slot.
        /// </summary>
        protected Int32 m_lineNum;
        protected unsafe float* m_pointDataX;
        protected unsafe float* m_pointDataY;
        protected unsafe int* m_pointAxis;
        protected System.Drawing.Color[] m_pointColors;
        /// <summary>
        /// Count of stored points, which is also the index of the next free slot.
        /// </summary>
        protected Int32 m_pointNum;

        public unsafe AnalysisRenderer(TraceCollection traces)
        {
            m_traces = traces;
            // allocate memory for the maximum amount of lines to be plotted
            m_lineDataX = (float*)Marshal.AllocHGlobal((16384) * 2 * sizeof(float)).ToPointer();
            // Allocates two floats per line (start and end), so 16384 * 2 * 4 = 131072 bytes.
            m_lineDataY = (float*)Marshal.AllocHGlobal((16384) * 2 * sizeof(float)).ToPointer();
            m_lineAxis = (int*)Marshal.AllocHGlobal(16384 * sizeof(int)).ToPointer();
            // The managed color array has the same 16384 capacity that AddLine checks.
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
            // The disposing flag is not used, so the unmanaged memory is freed on both the Dispose
            // path and the finalizer path.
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
            // After freeing, the getters return null pointers and null color arrays, and both
            // counts are zero, so a reader that checks the counts finds nothing to draw.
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
        /// Only the counts are reset and the old values stay in memory until they are overwritten.
        /// The Update methods append, so earlier marks remain unless Clear runs between passes.
        /// </summary>
        public void Clear()
        {
            // clear the results to be plotted
            m_lineNum = 0;
            m_pointNum = 0;
        }

        /// <summary>
        /// Returns a pointer into memory owned by this object that is valid only until Dispose.
        /// Only the first 2 * GetLineNum() entries hold data.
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

        /// <summary>
        /// Only the first GetPointNum() entries hold data, and the pointer is valid only until
        /// Dispose.
        /// </summary>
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
        /// Per peak: the peak as a point, a line between its two noise samples (NA_Pos/NA_Level,
        /// two per peak) and a vertical line from the noise level up to the peak. The values are
        /// stored in dBm and drawn converted to yUnit, the unit of the primary axis.
        /// </summary>
        public void UpdateOSNR(OSNRData osnrData, Unit yUnit)
        {
            if (null == osnrData)
            {
                return;
            }
            // One axis is looked up for the whole result set, and every mark uses it.
            Int32 axis = GetAxisOfAnalyzedTrace(osnrData.analyzedTrace);
            // A default environment is used when the data carries none, so the conversion always
            // gets an environment.
            AtmosphericEnvironment env = osnrData.SpectrumEnvironment ?? new AtmosphericEnvironment();
            // Applied to every Y value, while X positions are passed through unchanged.
            Func<double, float> y = v => (float)yUnit.ConvertValueTo(v, osnrData.yAxisUnit, env);
            for (int i = 0; i < osnrData.Number; i++)
            {
                AddPoint(osnrData.Position[i], y(osnrData.Power_dBm[i]), axis, Color.Red);
                // Reads indices 2i and 2i+1, so NA_Pos and NA_Level must hold at least 2 * Number
                // entries.
                AddLine(osnrData.NA_Pos[2 * i], y(osnrData.NA_Level[2 * i]), osnrData.NA_Pos[2 * i + 1], y(osnrData.NA_Level[2 * i + 1]), axis, Color.Red);
                AddLine(osnrData.Position[i], y(osnrData.Noise_dBm[i]), osnrData.Position[i], y(osnrData.Power_dBm[i]), axis, Color.Red);
            }
        }

        /// <summary>
        /// Per peak: the peak as a point and its width (LeftPt to RightPt) as a line at the
        /// threshold level minPeakHeight_dB below the peak.
        /// </summary>
        public void UpdatePeakTrackData(PeakTrackData peakTrackData)
        {
            if (null == peakTrackData)
            {
                return;
            }
            Int32 axis = GetAxisOfAnalyzedTrace(peakTrackData.analyzedTrace);
            for (int i = 0; i < peakTrackData.Number; i++)
            {
                // The Y values are drawn as stored, with no unit conversion.
                AddPoint(peakTrackData.Position[i], (float)peakTrackData.Power[i], axis, Color.Orange);
                AddLine(peakTrackData.LeftPt[i], GetLevel2(peakTrackData, i), peakTrackData.RightPt[i], GetLevel2(peakTrackData, i), axis, Color.Orange);
            }
        }

        /// <summary>
        /// Per valley: the lowest point and its width (LeftPt to RightPt) as a line at the
        /// threshold level minPeakHeight_dB above it.
        /// </summary>
        public void UpdateValleyTrackData(ValleyTrackData valleyTrackData)
        {
            if (null == valleyTrackData)
            {
                return;
            }
            Int32 axis = GetAxisOfAnalyzedTrace(valleyTrackData.analyzedTrace);
            for (int i = 0; i < valleyTrackData.Number; i++)
            {
                AddPoint(valleyTrackData.Position[i], (float)valleyTrackData.lowestPoint[i], axis, Color.Cyan);
                AddLine(valleyTrackData.LeftPt[i], GetLevel2(valleyTrackData, i), valleyTrackData.RightPt[i], GetLevel2(valleyTrackData, i), axis, Color.Cyan);
            }
        }

        /// <summary>
        /// Line i runs from (X[2i],Y[2i]) to (X[2i+1],Y[2i+1]); lines beyond the 16384 buffered are
        /// dropped.
        /// </summary>
        protected unsafe void AddLine(double x1, float y1, double x2, float y2, Int32 axis, System.Drawing.Color color)
        {
            // Once 16384 lines are stored, further lines are dropped without any error.
            if (m_lineNum < 16384)
            {
                m_lineDataX[2 * m_lineNum] = (float)x1;
                m_lineDataY[2 * m_lineNum] = y1;
                m_lineDataX[2 * m_lineNum + 1] = (float)x2;
                m_lineDataY[2 * m_lineNum + 1] = y2;
                m_lineAxis[m_lineNum] = axis;
                // The count is incremented only after the color is written, so all four writes use
                // the same slot. For example, with m_lineNum 3 the code writes X[6], X[7], axis[3]
                // and color[3], and the count becomes 4.
                m_lineColors[m_lineNum++] = color;
            }
        }

        protected unsafe void AddPoint(double x, float y, Int32 axis, System.Drawing.Color color)
        {
            if (m_pointNum < 16384)
            {
                m_pointDataX[m_pointNum] = (float)x;
                m_pointDataY[m_pointNum] = y;
                m_pointAxis[m_pointNum] = axis;
                m_pointColors[m_pointNum++] = color;
            }
        }

        /// <summary>
        /// A negative index selects the active trace. A missing collection or an index at or above
        /// Count falls back to axis 0. For example, -1 gives the axis of the active trace.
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
                    // The index here is non-negative and below Count before it is cast to ushort.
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
        /// The threshold level is minPeakHeight_dB above the lowest point. In log power units the
        /// dB value is added. In linear units the point is multiplied by 10^(dB/10), so 3 dB gives
        /// a factor of about 1.995 and 1 mW becomes about 2 mW. Any other unit adds dB/10, so 3 dB
        /// adds 0.3.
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
        /// Mirrors the valley version, placing the level below the peak. In log power units the dB
        /// value is subtracted. In linear units the peak is divided, so 10 dB gives a factor of 10
        /// and 5 mW becomes 0.5 mW. Any other unit subtracts dB/10.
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

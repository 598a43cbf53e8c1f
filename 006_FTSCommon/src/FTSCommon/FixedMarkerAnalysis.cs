/*
 * Reads the level of traces at fixed x positions. Each marker in the FixedMarker result names a
 * trace id and a position. RunAnalysis looks up that trace in the TraceCollection given through
 * SetData(TraceCollection), samples it, and records the level and the plot axis. A marker whose
 * trace is missing, or whose position lies outside the trace's x range, gets level 0. The time
 * stamp is the wall-clock time of the run, not the time of the data.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public class FixedMarkerAnalysis : AnalysisOnArrayData
    {
        public FixedMarker markerData;
        /// <summary>
        /// Stays null until SetData(TraceCollection) is called; RunAnalysis needs it whenever there
        /// is at least one marker.
        /// </summary>
        private TraceCollection m_traces;

        #region Constructor
        public FixedMarkerAnalysis()
            : base()
        {
            markerData = new FixedMarker();
            m_traces = null;
        }
        #endregion

        #region BaseAnalysis Members

        public override System.Drawing.Image Icon { get { return null; } }

        public override string Name
        {
            get { return "Fixed Marker Analysis"; }
        }

        public override string Description
        {
            get { return "Follows the intensity of a trace at a specified number of x-axis locations."; }
        }

        public override AnalysisResult Result
        {
            get
            {
                FixedMarker r = markerData;
                if (null == r)
                {// If markerData is null, return a default constructed object of the appropriate type.
                    return new FixedMarker();
                }
                return r;
            }
            set
            {
                FixedMarker r = value as FixedMarker;
                if (null == r)// Validate
                {
                    throw new ArgumentException("Illegal type of data passed to FixedMarkerAnalysis::Result::set. Parameter type was: " + value.GetType().ToString());
                }
                markerData = r;
            }
        }

        public override void RunAnalysis()
        {
            int n = 0;
            // Markers are handled by index, with position, trace and axis read and written at the
            // same index.
            while (n < markerData.Count)
            {
                double xPos = markerData.position[n];
                // The marker's trace number is narrowed to ushort to serve as the collection id.
                ushort id = (ushort)markerData.trace[n];
                TraceData t = m_traces.GetTraceData(id);
                
                double value;
                if (null == t)
                {
                    value = 0;
                }
                else if ((xPos < t.XMin()) || (xPos > t.XMax()))
                {// xPos outside interval -> 0
                    // The bounds are inclusive: with XMin 1500 and XMax 1600, a marker at 1600 is
                    // sampled but one at 1600.1 gets 0.
                    value = 0;
                }
                else
                {
                    value = t.GetValueAtX(xPos);
                }
                markerData.UpdateLevel(n, value);
                // The axis is updated even when the level was forced to 0.
                markerData.axis[n] = m_traces.GetPlotAxis(id);
                ++n;
            }

            // Local time at the end of the run, taken once for all markers.
            DateTime timeStamp = DateTime.Now;
            markerData.TimeStamp = timeStamp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsValidInputTrace(TraceData A_0)
        {
            if (null == A_0)
            {
                return (false);
            }
            // Only array-data traces are checked for length; any other non-null TraceData is
            // accepted.
            if (A_0 is TraceData_ArrayData)
            {
                TraceData_ArrayData spectrumTrace = A_0 as TraceData_ArrayData;
                if (spectrumTrace.GetSpectrum().Length <= 0)
                {
                    return (false);
                }
            }
            return (true);
        }
        #endregion
 
        #region Functions
        
        /// <summary>
        /// Set the trace collection from which statistics should be calculated.
        /// </summary>
        /// <param name="A_0">TraceCollection to derive statistics from.</param>
        public void SetData(TraceCollection A_0)
        {
            if (null != A_0)
            {
                // A null collection is ignored, so the previous collection stays in use.
                m_traces = A_0;
            }
        }

        public virtual void SetData(TraceData A_0)
        {
            if (!(IsValidInputTrace(A_0)))
            {
                throw new ArgumentException("FixedMarkerAnalysis::SetData called with a trace which is not suitable for fixed marker analysis.");
            }
            else
            {
                SetArrayData(A_0 as TraceData_ArrayData);
            }
        }

        unsafe private void CheckInputData()
        {
            // && binds tighter than ||, so the x array is required only in array format, while
            // missing y data or zero length always fail.
            if (m_analyzedData.GetSpectralData() == null
                || m_analyzedData.GetXArray() == null && m_analyzedData.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY
                || m_analyzedData.Length == 0)
            {
                throw new ArgumentNullException("Spectrum passed to FixedMarkerAnalysis::PerformStatisticsAnalysis is empty.");
            }
            if ((m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_ARRAY) && (m_analyzedData.xValueFormat != ValueFormat.VALUE_FORMAT_MIN_MAX))
            {
                throw new ArgumentNullException("FixedMarkerAnalysis not initialized with data before calling RunAnalysis");
            }
        }
        #endregion
    }
}

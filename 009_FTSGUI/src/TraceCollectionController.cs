using System;
using FTSCommon;
using DataPlot;

namespace FTSGUI
{
    /// <summary>
    /// An instance of this class handles changes to the traces plotted (eg in response to new spectra being obtained), and changes to the
    /// units of the X-axis (wavelength/wavenumber/frequency) and the Y-axis (Absolute/dB,Linear/Log power).
    /// </summary>
    public class TraceCollectionController : ControllerCollection
    {
        TraceCollection m_traces;

        public TraceCollectionController()
        {
            m_traces = null;
        }

        public void RegisterTraces(TraceCollection A_0)
        {
            m_traces = A_0;
        }

        // from ControllerCollection
        public virtual void OnNewSpectrumArrived(FTSCommon.ISpectrumDevice A_0)
        {
        }

        // from ControllerCollection
        public virtual void OnTraceChange()
        {
        }

        // from ControllerCollection
        public virtual void OnPlotAxisChange()
        {
        }

        // from ControllerCollection
        public virtual void RegisterLevelMarkers(LevelMarkerCollection A_0)
        {
        }

        // from ControllerCollection
        public virtual void RegisterLineMarkers(LineMarkerCollection A_0)
        {
        }

        // from ControllerCollection
        /// <summary>
        /// Handles all traces have a new units for the X-axis (wavelength/wavenumber/frequency)
        /// </summary>
        /// <param name="newUnit">the new X-Axis unit</param>
        public virtual void OnXAxisUnitChange(FTSCommon.Unit newUnit)
        {
            // m_traces must have been set through RegisterTraces before any unit change arrives;
            // with no traces registered the loop body never runs on an empty collection, but a
            // null m_traces throws here.
            for (ushort trace = 0; trace < m_traces.Count(); trace++)
            {
                // Interferogram traces have a path-difference X axis, so they are left untouched
                // when the spectral X unit changes.
                if (false == m_traces.IsInterferogram(trace))
                {
                    m_traces.GetTraceData(trace).ConvertXAxisDataTo(newUnit);
                }
            }
        }

        // from ControllerCollection
        /// <summary>
        /// Handles display of all traces having a new primary Y-axis (left axis)
        /// </summary>
        /// <param name="newUnit">the new Y-Axis unit</param>
        public virtual void OnPrimaryYAxisUnitChange(FTSCommon.Unit newUnit)
        {
        }

        // from ControllerCollection
        /// <summary>
        /// Handles display of all traces having a new secondary Y-axis (right axis)
        /// </summary>
        /// <param name="newUnit">the new Y-Axis unit</param>
        public virtual void OnSecondaryYAxisUnitChange(FTSCommon.Unit newUnit)
        {
        }

        // from ControllerCollection
        /// <summary>
        /// Handles the following user changes:
        /// 1. Linear Y-axis to Logarithmic Y-axis
        /// 2. Logarithmic Y-axis to Linear Y-axis
        /// </summary>
        /// <param name="newScaling">the new Y-Axis scaling</param>
        public virtual void OnUserChangeYAxisScaling(AXIS_SCALING newScaling)
        {
            // One conversion helper serves every trace in the pass.
            UnitConversions conversions = new UnitConversions();

            for (ushort a = 0; a < m_traces.Count(); a++)
            {
                try
                {
                    // Interferograms are skipped because their Y data has no linear or logarithmic
                    // power unit to switch between.
                    if (!m_traces.IsInterferogram(a))
                    {
                        TraceData traceData = m_traces.GetTraceData(a);

                        Unit newUnit;

                        if (AXIS_SCALING.AXIS_SCALING_LINEAR == newScaling)
                        {
                            // The target unit is derived per trace from that trace's own current Y
                            // unit, so traces on different axes or in different units each get
                            // their own equivalent.
                            newUnit = conversions.GetLinearEquivalent(traceData.GetYAxisUnit());
                        }
                        else
                        {
                            newUnit = conversions.GetLogarithmicEquivalent(traceData.GetYAxisUnit());
                        }

                        // Any exception from lookup or conversion is swallowed per trace, so one
                        // failing trace leaves its data unconverted while the remaining traces are
                        // still processed.
                        m_traces.GetTraceData(a).ConvertYAxisDataTo(newUnit);
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        // from ControllerCollection
        /// <summary>
        /// Handles the following user changes:
        /// 1. Normalized Y-axis to non-Normalized Y-axis
        /// 2. non-Normalized Y-axis to Normalized Y-axis
        /// </summary>
        /// <param name="newPowerMode">the new Y-Axis power mode</param>
        public virtual void OnUserChangePowerMode(AXIS_POWER_MODE newPowerMode)
        {
            // Same pattern as the scaling change: each trace is mapped from its own current Y unit
            // to the normalized or non-normalized equivalent.
            UnitConversions conversions = new UnitConversions();

            for (ushort trace = 0; trace < m_traces.Count(); trace++)
            {
                try
                {
                    if (!m_traces.IsInterferogram(trace))
                    {
                        TraceData traceData = m_traces.GetTraceData(trace);

                        Unit newUnit;

                        if (AXIS_POWER_MODE.AXIS_POWER_MODE_NORMALIZED == newPowerMode)
                        {
                            newUnit = conversions.GetNormalizedEquivalent(traceData.GetYAxisUnit());
                        }
                        else
                        {
                            newUnit = conversions.GetNonNormalizedEquivalent(traceData.GetYAxisUnit());
                        }
                        // A failure here is caught per trace, so that trace keeps its old unit and
                        // the loop continues.
                        m_traces.GetTraceData(trace).ConvertYAxisDataTo(newUnit);
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        // from ControllerCollection
        public virtual void OnAcquisitionSettingsChange()
        {
        }

        // from ControllerCollection
        public virtual void OnUserSettingsChange()
        {
        }

        // from ControllerCollection
        public virtual void OnActiveInstrumentChange(FTSCommon.ISpectrumDevice A_0)
        {
        }

        // from ControllerCollection
        public virtual void RestoreDefaultSettings()
        {
        }

        /// <summary>
        /// Handle new Y-Axis units for all traces of the specified axis
        /// </summary>
        /// <param name="axis">the axis (0 or 1)</param>
        /// <param name="newUnit">the new Y-Axis unit</param>
        private void SetYAxisUnit(byte axis, FTSCommon.Unit newUnit)
        {
            // Only non-interferogram traces plotted on the given axis are converted; axis 0 is the
            // primary and 1 the secondary Y axis.
            for (ushort a = 0; a < m_traces.Count(); a++)
            {
                try
                {
                    if (!m_traces.IsInterferogram(a) && m_traces.GetPlotAxis(a) == axis)
                    {
                        // A conversion failure on one trace is swallowed and does not stop the
                        // others.
                        m_traces.GetTraceData(a).ConvertYAxisDataTo(newUnit);
                    }
                }
                catch (Exception e)
                {
                }
            }
        }
    }
}

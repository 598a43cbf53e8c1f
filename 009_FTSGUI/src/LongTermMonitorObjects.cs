/*
 * Plain holder objects that the time-series setup tree stores in TreeNode.Tag: one kind for an
 * analysis on trace data, one for an analysis on a spectrum device, and one for device status
 * monitoring. TimeSeriesSetup_TreeBuilder creates them, and TimeSeriesSetup_MonitorCreator reads
 * them back by type to choose a setup path.
 */
using FTSCommon;
using FTSTimeSeries;
using System.Collections.Generic;

namespace FTSGUI
{
    /// <summary>
    /// holds the data of analysis running on normal spectrum data
    /// </summary>
    internal class LongTerm_AnalysisOnTrace
    {
        public TraceAnalysisSettings setup;
        public IAnalysisOnTraceData analysisMode;
        /// <summary>
        /// The tree builder passes -1 here.
        /// </summary>
        public short traceIndex;
        public TraceData traceData;
        public ParameterMonitor_AnalysisResult parameterMonitor;
        /// <summary>
        /// Snapshot taken from the monitor at construction. The monitor creator iterates it, may
        /// rewrite placeholder units on these same objects, and passes the enabled ones back to
        /// parameterMonitor.Setup.
        /// </summary>
        public LinkedList<ParameterIdentifyer> parameters;

        public LongTerm_AnalysisOnTrace(IAnalysisOnTraceData a, TraceData d, short idx, ParameterMonitor_AnalysisResult p)
        {
            this.analysisMode = a;
            this.traceData = d;
            this.traceIndex = idx;
            this.parameterMonitor = p;
            this.parameters = p.GetPossibleParameterList();
            // When the analysis has settings, setup refers to them. Otherwise a fresh
            // TraceAnalysisSettings is used, so SetupXLimits and SetupThreshold always have an
            // object to write into. The monitor creator later assigns this object to
            // analysisMode.Setup.
            setup = a.Setup;
            if (null == setup)
                setup = new TraceAnalysisSettings();
        }       
    }

    /// <summary>
    /// holds the data of analysis running on fourier spectrum data
    /// </summary>
    internal class LongTerm_AnalysisOnDevice
    {
        public SpectrumDeviceAnalysisSettings setup;
        public IAnalysisOnSpectrumDevice analysisMode;
        public ISpectrumDevice device;
        public ParameterMonitor_AnalysisResult parameterMonitor;
        public LinkedList<ParameterIdentifyer> parameters;

        public LongTerm_AnalysisOnDevice(IAnalysisOnSpectrumDevice a, ISpectrumDevice d, ParameterMonitor_AnalysisResult p)
        {
            this.analysisMode = a;
            this.device = d;
            this.parameterMonitor = p;
            this.parameters = p.GetPossibleParameterList();
        }
    }

    /// <summary>
    /// holds the data of device status monitoring tasks
    /// </summary>
    internal class LongTerm_DeviceStatus
    {
        public SpectrumDeviceAnalysisSettings setup;
        public ISpectrumDevice device;
        public ParameterMonitor_DeviceStatus parameterMonitor;
        public LinkedList<ParameterIdentifyer> parameters;
        public LongTerm_DeviceStatus(ISpectrumDevice d, ParameterMonitor_DeviceStatus p)
        {
            this.device = d;
            this.parameterMonitor = p;
            // Parameters come from the status monitor, not from an analysis, so no analysis mode
            // is stored here.
            this.parameters = p.GetPossibleParameterList();
        }
    }
}

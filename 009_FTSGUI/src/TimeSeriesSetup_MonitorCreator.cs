/*
 * Turns the checked leaves of the setup tree into a running long-term monitoring setup.
 * SetupTimeSeries_AllDataSets recurses to the leaves and picks a path by the type of each node's
 * Tag. For each checked leaf, it collects the enabled parameters, replaces placeholder units with
 * the real axis units, calls Setup on the leaf's monitor, and adds that monitor to one of three
 * public lists. It also adds the count to m_parameterNum and records the group in monitorSetup.
 * Unchecked analysis leaves have their analysis switched off. Counts and lists only grow, so a
 * second call on the same instance adds on top of the first.
 */
namespace FTSGUI
{
    using FTSCommon;
    using FTSTimeSeries;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    
    internal class TimeSeriesSetup_MonitorCreator
    {
        /// <summary>
        /// Marker unit values on a parameter meaning "use the trace's X axis unit" or "use its Y
        /// axis unit". They are replaced by the concrete unit during setup.
        /// </summary>
        private const uint Unit_TimeSeries_XAxisUnit = 65534u;
        private const uint Unit_TimeSeries_YAxisUnit = 65535u;

        /// <summary>
        /// Total number of enabled parameters over all checked groups.
        /// </summary>
        public uint m_parameterNum = 0;
        public LinkedList<ParameterMonitor_AnalysisResult> analysisOnActiveTrace;
        public LinkedList<ParameterMonitor_AnalysisResult> analysisOnActiveDevice;
        public LinkedList<ParameterMonitor_DeviceStatus> monitorOfActiveDevice;
        /// <summary>
        /// Records each group name with its parameter array. The tree builder reads this same setup
        /// type back through ContainsParameterGroup to pre-check nodes.
        /// </summary>
        public LongTermExperimentSetup monitorSetup;
        private AnalysisManager m_analysisManager;

        public TimeSeriesSetup_MonitorCreator(AnalysisManager analyzer)
        {
            this.m_analysisManager = analyzer;
            m_parameterNum = 0;

            analysisOnActiveTrace = new LinkedList<ParameterMonitor_AnalysisResult>();
            analysisOnActiveDevice = new LinkedList<ParameterMonitor_AnalysisResult>();
            monitorOfActiveDevice = new LinkedList<ParameterMonitor_DeviceStatus>();

            monitorSetup = new LongTermExperimentSetup();
        }
        public void SetupTimeSeries_AllDataSets(TreeNodeCollection treeNodeCollection)
        {
            foreach (TreeNode node in treeNodeCollection)
            {
                // Nodes with children are treated as groups, and their own Tag is never read. Only
                // leaves are set up.
                if (node.Nodes.Count > 0)
                {
                    SetupTimeSeries_AllDataSets(node.Nodes);
                }
                else
                {
                    LongTerm_AnalysisOnTrace traceAnalysis = node.Tag as LongTerm_AnalysisOnTrace;
                    if (null != traceAnalysis)
                    {
                        if (node.Checked)
                            SetupTimeSeries_AnalysisOnTrace(traceAnalysis);
                        else
                            if (m_analysisManager.IsEnabled(traceAnalysis.analysisMode))
                                m_analysisManager.EnableAnalysis(traceAnalysis.analysisMode, false);
                    }
                    else
                    {
                        LongTerm_AnalysisOnDevice deviceAnalysis = node.Tag as LongTerm_AnalysisOnDevice;
                        if (null != deviceAnalysis)
                        {
                            if (node.Checked)
                                SetupTimeSeries_AnalysisOnDevice(deviceAnalysis);
                            else
                                if (m_analysisManager.IsEnabled(deviceAnalysis.analysisMode))
                                    m_analysisManager.EnableAnalysis(deviceAnalysis.analysisMode, false);
                        }
                        else
                        {
                            LongTerm_DeviceStatus deviceStatus = node.Tag as LongTerm_DeviceStatus;
                            if (null != deviceStatus)
                            {
                                if (node.Checked)
                                    SetupTimeSeries_DeviceStatus(deviceStatus);
                            }
                        }
                    }
                }
            }
        }

        private void SetupTimeSeries_AnalysisOnTrace(LongTerm_AnalysisOnTrace trace)
        {
            LinkedList<ParameterIdentifyer> checkedParameterList = new LinkedList<ParameterIdentifyer>();
            foreach (ParameterIdentifyer param in trace.parameters)
            {
                if (param.Enabled)
                {
                    // The parameter object itself is changed. Once its marker unit is replaced,
                    // later readers see the concrete unit and not the marker.
                    switch (param.unit)
                    {
                        case Unit_TimeSeries_XAxisUnit:
                            {
                                param.unit = (uint)trace.traceData.GetXAxisUnit().ToInt();
                            }
                            break;
                        case Unit_TimeSeries_YAxisUnit:
                            {
                                param.unit = (uint)trace.traceData.GetYAxisUnit().ToInt();
                            }
                            break;
                        default:
                            break;
                    }
                    checkedParameterList.AddLast(param);
                }
            }

            // With no enabled parameters, nothing happens: the analysis is not enabled, no monitor
            // is added, and the settings are not written back, even though the node is checked.
            if (0 != checkedParameterList.Count)
            {
                ParameterIdentifyer[] checkedParameters = CopyListToArray(checkedParameterList);
                
                trace.parameterMonitor.Setup(checkedParameters);
                m_parameterNum += (uint)checkedParameterList.Count;
                // Writes the settings prepared by the tree builder (X range, threshold unit) back
                // into the analysis before it is enabled below.
                trace.analysisMode.Setup = trace.setup;

                analysisOnActiveTrace.AddLast(trace.parameterMonitor);

                MakeSureAnalysisModeIsEnabled(trace.analysisMode);

                monitorSetup.AddMonitoredParameters(trace.analysisMode.Name, checkedParameters);
            }
        }

        private void SetupTimeSeries_AnalysisOnDevice(LongTerm_AnalysisOnDevice device)
        {
            // Units come from the active spectrum trace in the input data, since a device analysis
            // has no trace of its own.
            TraceCollection traces = m_analysisManager.GetInputData().spectrumTraces;
            Unit curXAxisUnit = traces.GetTraceData(traces.ActiveTraceIdx).GetXAxisUnit(),
                curYAxisUnit = traces.GetTraceData(traces.ActiveTraceIdx).GetYAxisUnit();
            LinkedList<ParameterIdentifyer> checkedParameterList = new LinkedList<ParameterIdentifyer>();
            foreach (ParameterIdentifyer param in device.parameters)
            {
                if (param.Enabled)
                {
                    switch (param.unit)
                    {
                        case Unit_TimeSeries_XAxisUnit:
                            {
                                param.unit = (uint)curXAxisUnit.ToInt();
                            }
                            break;
                        case Unit_TimeSeries_YAxisUnit:
                            {
                                param.unit = (uint)curYAxisUnit.ToInt();
                            }
                            break;
                        default:
                            break;
                    }
                    checkedParameterList.AddLast(param);
                }
            }

            if (0 != checkedParameterList.Count)
            {
                ParameterIdentifyer[] checkedParameters = CopyListToArray(checkedParameterList);
                m_parameterNum += (uint)checkedParameterList.Count;

                device.parameterMonitor.Setup(checkedParameters);

                analysisOnActiveDevice.AddLast(device.parameterMonitor);
                
                MakeSureAnalysisModeIsEnabled(device.analysisMode);

                monitorSetup.AddMonitoredParameters(device.analysisMode.Name, checkedParameters);
            }
        }

        /// <summary>
        /// Device status parameters get no unit resolving and have no analysis mode to enable. They
        /// are only set up on their monitor and recorded.
        /// </summary>
        private void SetupTimeSeries_DeviceStatus(LongTerm_DeviceStatus device)
        {
            LinkedList<ParameterIdentifyer> checkedParameterList = new LinkedList<ParameterIdentifyer>();
            foreach (ParameterIdentifyer param in device.parameters)
            {
                if (param.Enabled)
                {
                    //long terminstrument parameters don't have unit stuff...
                    
                    checkedParameterList.AddLast(param);
                }
            }

            if (0 != checkedParameterList.Count)
            {
                ParameterIdentifyer[] checkedParameters = CopyListToArray(checkedParameterList);
                m_parameterNum += (uint)checkedParameterList.Count;

                device.parameterMonitor.Setup(checkedParameters);

                monitorOfActiveDevice.AddLast(device.parameterMonitor);

                // The device serial goes into the group name, so each device gets its own group.
                monitorSetup.AddMonitoredParameters("DeviceStatus_" + device.device.GetSerial(), checkedParameters);
            }
        }

        private ParameterIdentifyer[] CopyListToArray(LinkedList<ParameterIdentifyer> list)
        {
            // The array is sized exactly to the list and keeps the list's order.
            ParameterIdentifyer[] temp = new ParameterIdentifyer[list.Count];
            list.CopyTo(temp, 0);
            return temp;
        }

        private void MakeSureAnalysisModeIsEnabled(IAnalysisMode mode)
        {
            // EnableAnalysis is called only on a change, so analyses that are already on are left
            // as they are.
            if (!m_analysisManager.IsEnabled(mode))
                m_analysisManager.EnableAnalysis(mode, true);
        }
    }
}

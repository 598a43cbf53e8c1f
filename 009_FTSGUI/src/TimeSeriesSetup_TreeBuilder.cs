/*
 * Builds the TreeView of trackable parameter groups for the time-series setup. Each leaf carries a
 * LongTerm_* object in its Tag, which TimeSeriesSetup_MonitorCreator later consumes.
 * PopulateParameterTree is the entry point: it clears the view, rebuilds the parameter
 * dictionaries, adds analysis and device status nodes, expands everything and picks a node to
 * select. A node's checked state comes from a previous configuration once SetPreviousConfiguration
 * has been called, and otherwise from whether its analysis is currently enabled.
 */
namespace FTSGUI
{
    using FTSCommon;
    using FTSTimeSeries;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.Linq;
    
    internal partial class TimeSeriesSetup_TreeBuilder
    {

        private AnalysisManager m_analysisManager;
        /// <summary>
        /// Stays null until SetPreviousConfiguration is called. After that it decides the check
        /// marks on every later populate.
        /// </summary>
        private LongTermExperimentSetup m_previousConf = null;

        private SortedDictionary<IAnalysisMode, ParameterMonitor_AnalysisResult> m_trackableAnalysisParameters;
        private Dictionary<ISpectrumDevice, ParameterMonitor_DeviceStatus> m_trackableInstrumentParameters;
        /// <summary>
        /// Reset on each populate. ShouldSetThisAsInitialSelection lets only the first enabled mode
        /// claim it.
        /// </summary>
        private TreeNode m_initiallySelectedNode = null;

        public TimeSeriesSetup_TreeBuilder(AnalysisManager analyzer)
        {
            this.m_analysisManager = analyzer;
        }
        public void SetPreviousConfiguration(XElement conf)
        {
            m_previousConf = new LongTermExperimentSetup(conf);
        }
        public void PopulateParameterTree(TreeView trackableVariables, bool addDebugParameters)
        {
            trackableVariables.Nodes.Clear();

            BuildParameterDictionary(addDebugParameters);
            // Reset after Clear, so a node from the previous tree, now removed, is never selected.
            m_initiallySelectedNode = null;

            PopulateParameterTree_AnalysisParameters(trackableVariables);
            PopulateParameterTree_DeviceStatus(trackableVariables);

            trackableVariables.ExpandAll();


            TreeNodeCollection treeNodeCollection = trackableVariables.Nodes;

            if (0 < treeNodeCollection.Count)
            {
                // Fallback when no enabled analysis claimed the selection. GetNodeCount(true)
                // counts all descendants, so a non-zero count means Nodes[0] exists. If the first
                // root has no children, SelectedNode is set to null.
                if ((null == m_initiallySelectedNode) && 
                    0 < treeNodeCollection[0].GetNodeCount(true))
                    m_initiallySelectedNode = treeNodeCollection[0].Nodes[0];

                trackableVariables.SelectedNode = m_initiallySelectedNode;
            }
        }


        private bool AnalysisResult_HasParameters(ParameterMonitor_AnalysisResult result)
        {
            // A null or empty parameter array counts as having no parameters.
            ParameterIdentifyer[] payload = result.GetPossibleParameters();
            if (null != payload && 0 < payload.Length)
                return true;

            return false;
        }

        private bool IsDeviceAnalysis(IAnalysisMode analysis)
        {
            // The "as" cast gives null when the mode does not implement the interface, so this is
            // a plain type test.
            return null != analysis as IAnalysisOnSpectrumDevice;
        }

        private bool IsTraceAnalysis(IAnalysisMode analysis)
        {
            return null != analysis as IAnalysisOnTraceData;
        }

        private bool ShouldSetThisAsInitialSelection(IAnalysisMode mode)
        {
            return (null == m_initiallySelectedNode && m_analysisManager.IsEnabled(mode));
        }

        private bool PopulateParameterTree_DeviceAnalysis(TreeNode tree,  IAnalysisMode deviceAnalysis, ParameterMonitor_AnalysisResult parameterMonitor)
        {
            // Returns false, adding nothing, when there is no input data or device manager, or
            // when the active device is not a valid input for this analysis.
            AnalysisInputDataSet inputData = m_analysisManager.GetInputData();
            if (null == inputData)
                return false;

            DeviceManager deviceManager = inputData.deviceMgr;
            if (null == deviceManager)
                return false;

            IAnalysisOnSpectrumDevice devAnalysis = deviceAnalysis as IAnalysisOnSpectrumDevice;
            ISpectrumDevice iSpectrumDevice = deviceManager.GetActiveISpectrumDevice();

            bool didAddTreeNode = false;

            if (devAnalysis.IsValidInputDevice(iSpectrumDevice))
            {
                TreeNode node = new TreeNode("Active Device");
                node.Tag = new LongTerm_AnalysisOnDevice(devAnalysis, iSpectrumDevice, parameterMonitor);
                if (null != m_previousConf)
                {
                    // The check is restored when the saved setup holds a group with this
                    // analysis's name. That is the same name the monitor creator uses in
                    // AddMonitoredParameters.
                    node.Checked = ((m_previousConf.ContainsParameterGroup(devAnalysis.Name)));
                }
                else
                {
                    node.Checked = this.m_analysisManager.IsEnabled(devAnalysis);  
                }
                tree.Nodes.Add(node);

                didAddTreeNode = true;
            }

            return didAddTreeNode;
        }

        private bool PopulateParameterTree_TraceAnalysis(TreeNode tree, 
                                                        IAnalysisMode traceAnalysis, 
                                                        ParameterMonitor_AnalysisResult parameterMonitor)
        {
            AnalysisInputDataSet inputData = m_analysisManager.GetInputData();
            if (null == inputData)
                return false;

            TraceCollection traces;           
            // The source follows the current display: interferogram traces while an interferogram
            // is shown, and spectrum traces otherwise.
            if (inputData.settings.IsShowingInterferogram)
                traces = inputData.dataSet.m_inteferogramTraces;
            else
                 traces = inputData.dataSet.m_spectrumTraces;

            if (null == traces)
                return false;

            IAnalysisOnTraceData traceAnalysis2 = traceAnalysis as IAnalysisOnTraceData;

            {
                //if the normal source trace is not available, stop here
                ushort activeIndex = traces.ActiveTraceIdx;
                // An empty active trace means no node is added for this analysis.
                if (traces.IsEmpty(activeIndex))
                    return false;

                //if the analysis is not valid for the active normal trace, stop here
                TraceData data = traces.GetTraceData(activeIndex);
                if (traceAnalysis2.IsValidInputTrace(data))
                {
                    //create the analysis on normal sourced data
                    LongTerm_AnalysisOnTrace analysis = new LongTerm_AnalysisOnTrace(traceAnalysis2, data, -1, parameterMonitor);

                    //setup the analysis
                    SetupXLimits(analysis, data);
                    SetupThreshold(analysis, data);

                    TreeNode node = new TreeNode("Active Trace");
                    node.Tag = analysis;

                    if (null != m_previousConf)
                    {
                        node.Checked = ((m_previousConf.ContainsParameterGroup(traceAnalysis2.Name)));
                    }
                    else
                    {
                        node.Checked = this.m_analysisManager.IsEnabled(traceAnalysis2);
                    }

                    tree.Nodes.Add(node);

                    return true;
                }
            }

            return false;
        }

        private LongTerm_AnalysisOnTrace Create_LongTerm_AnalysisOnTrace(IAnalysisOnTraceData traceAnalysis, 
            TraceData curTrace, ParameterMonitor_AnalysisResult parameterMonitor)
        {
            LongTerm_AnalysisOnTrace analysis = new LongTerm_AnalysisOnTrace(traceAnalysis, curTrace, -1, parameterMonitor);

            SetupXLimits(analysis, curTrace);
            SetupThreshold(analysis, curTrace);
            return analysis;
        }

        private void SetupThreshold(LongTerm_AnalysisOnTrace aT, TraceData curTrace)
        {
            // Only analyses with a threshold get their threshold unit set to the trace's Y axis
            // unit.
            if (null != aT.analysisMode as IAnalysisWithThreshold)
                aT.setup.yThreshold.Unit = curTrace.GetYAxisUnit();
        }

        private void SetupXLimits(LongTerm_AnalysisOnTrace aT, TraceData curTrace)
        {
            if (null != aT.analysisMode as IAnalysisWithXLimits)
            {
                // For example, a trace with XMin 1000 and XMax 1700 gives a range of 1000 to 1700,
                // in the trace's own X unit.
                aT.setup.xAxisRange.Low = curTrace.XMin();
                aT.setup.xAxisRange.High = curTrace.XMax();
                aT.setup.xAxisRange.Unit = curTrace.GetXAxisUnit();
            }
        }
    }
}

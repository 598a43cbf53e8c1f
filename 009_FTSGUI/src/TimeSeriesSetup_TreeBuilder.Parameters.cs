namespace FTSGUI
{
    using FTSCommon;
    using FTSTimeSeries;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal partial class TimeSeriesSetup_TreeBuilder
    {
        /// <summary>
        /// Collects the analyses whose results have parameters to track, and a status monitor for
        /// every spectrum device.
        /// </summary>
        private void BuildParameterDictionary(bool addDebugParameters)
        {
            m_trackableAnalysisParameters = new SortedDictionary<IAnalysisMode, ParameterMonitor_AnalysisResult>();
            foreach (IAnalysisMode mode in m_analysisManager.GetAllAnalysisModes())
            {
                if (null == mode.Result)
                    continue;
                ParameterMonitor_AnalysisResult monitor = new ParameterMonitor_AnalysisResult(mode.Result, addDebugParameters);
                if (AnalysisResult_HasParameters(monitor))
                    m_trackableAnalysisParameters.Add(mode, monitor);
            }

            m_trackableInstrumentParameters = new Dictionary<ISpectrumDevice, ParameterMonitor_DeviceStatus>();
            foreach (ISpectrumDevice device in GlobalData.DeviceManager().GetAllSpectrumDevices())
            {
                m_trackableInstrumentParameters.Add(device, new ParameterMonitor_DeviceStatus(device, addDebugParameters));
            }
        }

        /// <summary>
        /// One node per analysis that can run on the active device or trace, holding that node.
        /// The first enabled analysis gives the initial selection.
        /// </summary>
        private void PopulateParameterTree_AnalysisParameters(TreeView trackableVariables)
        {
            foreach (KeyValuePair<IAnalysisMode, ParameterMonitor_AnalysisResult> entry in m_trackableAnalysisParameters)
            {
                TreeNode analysisNode = new TreeNode(entry.Key.Name);
                bool added = IsDeviceAnalysis(entry.Key) ? PopulateParameterTree_DeviceAnalysis(analysisNode, entry.Key, entry.Value)
                           : IsTraceAnalysis(entry.Key) && PopulateParameterTree_TraceAnalysis(analysisNode, entry.Key, entry.Value);
                if (!added)
                    continue;
                trackableVariables.Nodes.Add(analysisNode);
                if (ShouldSetThisAsInitialSelection(entry.Key))
                    m_initiallySelectedNode = analysisNode.Nodes[0];
            }
        }

        /// <summary>
        /// A "Device Status" node holding one node per spectrum device. A device starts checked
        /// when the saved configuration tracked it.
        /// </summary>
        private void PopulateParameterTree_DeviceStatus(TreeView trackableVariables)
        {
            if (0 == m_trackableInstrumentParameters.Count)
                return;
            TreeNode statusNode = new TreeNode("Device Status");
            foreach (KeyValuePair<ISpectrumDevice, ParameterMonitor_DeviceStatus> entry in m_trackableInstrumentParameters)
            {
                TreeNode node = new TreeNode(entry.Key.GetDeviceModel() + " (" + entry.Key.GetSerial() + ")");
                node.Tag = new LongTerm_DeviceStatus(entry.Key, entry.Value);
                node.Checked = (null != m_previousConf) && m_previousConf.ContainsParameterGroup("DeviceStatus_" + entry.Key.GetSerial());
                statusNode.Nodes.Add(node);
            }
            trackableVariables.Nodes.Add(statusNode);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSTimeSeries;
using FTSCommon;
using System.Runtime.InteropServices;

namespace FTSGUI
{
    /// <summary>
    /// Implementation of TimeSeriesSetup Controller
    /// 
    /// This class encapsulates the setup of a Long Term Measurement with the LongTermTest object
    /// 
    /// </summary>
    class TimeSeriesSetupController
    {
        DeviceManager m_deviceManager;
        AnalysisManager m_analysisManager;
        LongTermParameterSetupPanel m_parameterSetupPanel;

        FTSTimeSeries.LongTermTest m_longTermTest;
        FTSTimeSeries.LongTermFileStreamOptions m_streamOptions;
        bool m_streamEnabled;
        double m_durationLimit;
        double m_acquisitionInterval_ms;

        bool m_showDebug;

        XElement m_parameterSetupDescription;

        /// <summary>
        /// m_longTermTest stays null until RegisterLongTermTest is called, and
        /// StartLongTermMeasurement uses it.
        /// </summary>
        public TimeSeriesSetupController(AnalysisManager _aMgr, DeviceManager _dMgr)
        {
            m_showDebug = false;
            m_analysisManager = _aMgr;
            m_deviceManager = _dMgr;
            m_parameterSetupPanel = new LongTermParameterSetupPanel();
        }

        /// <summary>
        /// Register the LongTermTest object that stores and logs all results
        /// </summary>
        /// <param name="_ltt">LongTermTest object</param>
        public void RegisterLongTermTest(FTSTimeSeries.LongTermTest _ltt)
        {
            m_longTermTest = _ltt;
        }

        public void PopulateParameterTree(TreeView _tree)
        {
            _tree.Nodes.Clear();

            // Set by the Configuration setter or by a started measurement; if neither has
            // happened, the tree is built without a previous configuration.
            var parameterSetupDescription = m_parameterSetupDescription;

            var builder = new TimeSeriesSetup_TreeBuilder(m_analysisManager);

            if (null != parameterSetupDescription)
            {
                builder.SetPreviousConfiguration(  parameterSetupDescription);
            }
            builder.PopulateParameterTree(_tree,this.m_showDebug);
        }


        /// <summary>
        /// Enable file streaming to a CSV file
        /// </summary>
        /// <param name="FileStreamEnabled">If true, enable streaming to file</param>
        /// <param name="FileStreamPathAndFileName">A string specifying path and file name. Must be valid</param>
        /// <param name="columnSeparator">The column separator character</param>
        /// <returns>void</returns>
        /// <exception cref="System.Exception">
        /// Thrown when input is illegal
        /// </exception>
        public void EnableFileStream([MarshalAs(UnmanagedType.U1)]bool FileStreamEnabled, String FileStreamPathAndFileName, [MarshalAs(UnmanagedType.U2)]char columnSeparator)
        {
            if (FileStreamEnabled)
            {
                // When enabled, a null path or one under 5 characters is rejected. When disabled,
                // any value, including null, is stored.
                if (null == FileStreamPathAndFileName || FileStreamPathAndFileName.Length < 5)
                {
                    throw new Exception("Error in settings: Stream to disk is checked but no directory is specified");
                }
            }

            m_streamEnabled = FileStreamEnabled;
            // Directory and separator are stored even when streaming is disabled.
            m_streamOptions.Directory = FileStreamPathAndFileName;
            m_streamOptions.ColumnSeparator = columnSeparator;
        }


        /// <summary>
        /// Limit the duration of the Long Term. Negative values are treated as "no duration limit"
        /// </summary>
        /// <param name="durationLimit_Minutes">Duration Limit in minutes</param>
        /// <returns>void</returns>
        public void LimitDuration(double durationLimit_Minutes)
        {
            // Not validated. Zero or negative counts as unlimited, because IsDurationLimited tests
            // for > 0.
            m_durationLimit = durationLimit_Minutes;
        }


        /// <summary>
        /// Query and set the acquisition interval
        /// 
        /// Soft quick update version of the Long Term Measurement. A update in the range of milliseconds will
        /// not be achievable in all cases as parameters require different times to be updated
        /// </summary>
        /// <value>Value, gettable and settable</value>
        public double AcquisitionInterval
        {
            get { return m_acquisitionInterval_ms; }
            set { m_acquisitionInterval_ms = value; }
        }


        /// <summary>
        /// Query and let set structure that describes file stream parameters
        /// 
        /// Value <b>must</b> be valid
        /// </summary>
        public FTSTimeSeries.LongTermFileStreamOptions FileStreamOptions
        {
            get { return m_streamOptions; }
            set { m_streamOptions = value; }
        }


        /// <summary>
        /// Toggle debug parameters like ApplPathSaved or MouseXPosition
        /// </summary>
        /// <value>Boolean, gettable and settable</value>
        public bool ShowDebugParameters
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get { return m_showDebug; }
            [param:MarshalAs(UnmanagedType.U1)]
            set { m_showDebug = value; }
        }

        /// <summary>
        /// Query whether duration of the Long Term Measurement is limited
        /// </summary>
        /// <value>Boolean, only gettable</value>
        public bool IsDurationLimited
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get { return (m_durationLimit > 0? true:false); }
        }

        public int DurationLimit_Hours
        {
            // Minutes split into whole hours and remaining minutes. For example, 150.7 gives 2
            // hours and 30 minutes.
            get { return (int)Math.Floor(m_durationLimit / 60); }
        }

        public int DurationLimit_Minutes
        {
            get { return ((int)Math.Floor(m_durationLimit - (60 * DurationLimit_Hours))); }
        }

        /// <summary>
        /// Query whether file streaming is enabled
        /// </summary>
        /// <value>Boolean,  only gettable</value>
        public bool IsStreamingEnabled
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get { return m_streamEnabled; }
        }

        /// <summary>
        /// Query the directory of the target file for the stream to file. 
        /// 
        /// Returns the placeholder string "..." if streaming is disabled
        /// </summary>
        /// <value>String, only gettable</value>
        public String FileStreamDirectory
        {
            get
            {
                // Returns the placeholder while disabled, even when options still hold a
                // directory.
                if (m_streamEnabled)
                {
                    return (m_streamOptions.Directory);
                }
                else
                {
                    return "...";
                }
            }
        }


        /// <summary>
        /// Query the column separator for the stream to file.
        /// 
        /// Returns ';' if streaming is disabled
        /// </summary>
        /// <value>char, only gettable</value>
        public char FileStream_columnSeparator
        {
            [return:MarshalAs(UnmanagedType.U2)]
            get
            {
                // Returns ';' while disabled, whatever separator is stored.
                if (m_streamEnabled)
                {
                    return (m_streamOptions.ColumnSeparator);
                }
                else
                {
                    return ';';
                }
            }

        }


        /// <summary>
        /// Save the settings for a certain node of the TreeView ParameterTree
        /// 
        /// Settings are obtained from the given panel
        /// </summary>
        /// <param name="nodeTag">The node of the target object</param>
        /// <param name="optionsPanel">The panel that is used by the GUI to modify the options</param>
        /// <returns>void</returns>
        public void SaveSettingsOfNode(object nodeTag, Panel optionsPanel)
        {
            // The tag is tried as trace analysis, then device analysis, then device status. Any
            // other type, or null, changes nothing.
            if (null != nodeTag)
            {
                LongTerm_AnalysisOnTrace laot = nodeTag as LongTerm_AnalysisOnTrace;
                if (null != laot)
                {
                    // X range and threshold are written only when the analysis mode supports them
                    // and the panel asks for them.
                    if (null != (laot.analysisMode as IAnalysisWithXLimits) && m_parameterSetupPanel.QueryXAxisRange)
                    {
                        FTSCommon.XAxisRange xar = m_parameterSetupPanel.SelectedXAxisRange;
                        laot.setup.xAxisRange = xar;
                    }
                    if (null != (laot.analysisMode as IAnalysisWithThreshold) && m_parameterSetupPanel.QueryThreshold)
                    {
                        FTSCommon.PhyscialValue threshold = m_parameterSetupPanel.SelectedThreshold;
                        laot.setup.yThreshold = threshold;
                    }
                    laot.parameters = m_parameterSetupPanel.Parameters;
                }
                else
                {
                    LongTerm_AnalysisOnDevice laod = nodeTag as LongTerm_AnalysisOnDevice;
                    if (null != laod)
                    {
                        laod.parameters = m_parameterSetupPanel.Parameters;
                    }
                    else
                    {
                        LongTerm_DeviceStatus ld = nodeTag as LongTerm_DeviceStatus;
                        if (null != ld)
                        {
                            ld.parameters = m_parameterSetupPanel.Parameters;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Called when a new node is clicked in the tree of the parameter tree
        /// View
        /// </summary>
        /// <param name="nodeTag">The object that belongs to this note</param>
        /// <param name="optionsPanel">The options panel that is displayed by the GUI</param>
        /// <returns>void</returns>
        public void LoadNewNode(object nodeTag, Panel optionsPanel)
        {
            if(null != nodeTag)
            {
                // The single setup panel is added on first use and reused for every node.
                if (optionsPanel.Controls.Count == 0)
                {
                    m_parameterSetupPanel.Dock = DockStyle.Fill;
                    optionsPanel.Controls.Add(m_parameterSetupPanel);
                }

                LongTerm_AnalysisOnTrace laot = nodeTag as LongTerm_AnalysisOnTrace;
                if (null != laot)
                {
                    // Flags are set before values so the panel shows only the fields this analysis
                    // mode supports.
                    m_parameterSetupPanel.QueryXAxisRange = (null != (laot.analysisMode as IAnalysisWithXLimits) ? true : false);
                    if(null != (laot.analysisMode as IAnalysisWithXLimits))
                    {
                        m_parameterSetupPanel.SelectedXAxisRange = laot.setup.xAxisRange;
                    }
                    m_parameterSetupPanel.QueryThreshold = (null != (laot.analysisMode as IAnalysisWithThreshold) ? true : false);
                    if(null != (laot.analysisMode as IAnalysisWithThreshold))
                    {
                        m_parameterSetupPanel.SelectedThreshold = laot.setup.yThreshold;
                    }
                    m_parameterSetupPanel.Parameters = laot.parameters;
                    m_parameterSetupPanel.UpdateDisplay();
                }
                else
                {
                    LongTerm_AnalysisOnDevice laod = nodeTag as LongTerm_AnalysisOnDevice;
                    if (null != laod)
                    {
                        m_parameterSetupPanel.QueryXAxisRange = false;
                        m_parameterSetupPanel.QueryThreshold = false;
                        m_parameterSetupPanel.Parameters = laod.parameters;
                        m_parameterSetupPanel.UpdateDisplay();
                    }
                    else
                    {
                        LongTerm_DeviceStatus ld = nodeTag as LongTerm_DeviceStatus;
                        if (null != ld)
                        {
                            m_parameterSetupPanel.QueryXAxisRange = false;
                            m_parameterSetupPanel.QueryThreshold = false;
                            m_parameterSetupPanel.Parameters = ld.parameters;
                            m_parameterSetupPanel.UpdateDisplay();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Initiate a Long Term Measurement
        /// </summary>
        /// <param name="tree">Tree node collection, representing the options found in the ParameterTree view</param>
        public void StartLongTermMeasurement(TreeNodeCollection tree)
        {
            // Order matters. Old data is cleared, then monitors are built, which throws if none
            // are marked. Streaming and limits follow, then the analysis event is subscribed, and
            // Running is set last.
            m_longTermTest.ClearData();

            //Setup analysis manager
            SetupParametersToMonitor(tree);

            //Setup data streaming
            SetupDataStreaming();

            // The duration limit is passed in minutes as stored; the interval is in milliseconds.
            m_longTermTest.SetTimeLimit(m_durationLimit);
            m_longTermTest.SetMinimumUpdateInterval(m_acquisitionInterval_ms);

            m_analysisManager.OnUpdatedAnalysis += m_longTermTest.OnUpdatedAnalysis;

            //Set flag that measurement is running
            m_longTermTest.Running = true;
        }

        /// <summary>
        /// Full configuration of the monitor setup
        /// </summary>
        /// <value>XML Object, read- and writeable</value>
        public virtual XElement Configuration
        {
            get
            {
                XElement store = new XElement("LongTermSetupConfiguration");

                // Values are written with XML number formatting.
                store.Add(new XElement("AcquisitionInterval", m_acquisitionInterval_ms));
                store.Add(new XElement("DurationLimit", m_durationLimit));

                // StreamOptions is written only when streaming is on, and the setter treats its
                // presence as streaming enabled.
                if (m_streamEnabled)
                {
                    var fsConfig = new XElement("StreamOptions");
                    fsConfig.Add(new XElement("StreamDirectory", m_streamOptions.Directory));
                    fsConfig.Add(new XElement("ColumnSeparator", m_streamOptions.ColumnSeparator));
                    store.Add(fsConfig);
                }


                var configuration = m_parameterSetupDescription;
                if(null != configuration)
                {
                    // If this element already has a parent, LINQ to XML adds a copy. The setter
                    // reads it back only when it is named LongTermMonitors.
                    store.Add(configuration);
                }

                return store;
            }
            set
            {
                // A null value changes nothing. Numbers are read as XML writes them, whatever the
                // culture. Missing or unparsable elements keep their current values, and a missing
                // StreamOptions does not turn off a stream that is already enabled.
                if (value != null)
                {
                    var valueAcquisitionInterval = value.Element("AcquisitionInterval");
                    double valueDouble = 0;
                    if (null != valueAcquisitionInterval)
                    {
                        if (double.TryParse(valueAcquisitionInterval.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueDouble))
                        {
                            m_acquisitionInterval_ms = valueDouble;
                        }
                    }
                    var valueDurationLimit = value.Element("DurationLimit");
                    if(null != valueDurationLimit)
                    {
                        if(double.TryParse(valueDurationLimit.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueDouble))
                        {
                            m_durationLimit = valueDouble;
                        }
                    }

                    var valueStreamOptions = value.Element("StreamOptions");
                    if(null != valueStreamOptions)
                    {
                        m_streamEnabled = true;
                        var valueStreamDirectory = valueStreamOptions.Element("StreamDirectory");
                        if(null != valueStreamDirectory)
                        {
                            m_streamOptions.Directory = valueStreamDirectory.Value;
                        }
                        var valueColumnSeparator = valueStreamOptions.Element("ColumnSeparator");
                        if(null != valueColumnSeparator)
                        {
                            // Only the first character is used; an empty element makes the index
                            // throw.
                            m_streamOptions.ColumnSeparator = valueColumnSeparator.Value[0];
                        }
                    }

                    var valueParametersToMonitor = value.Element("LongTermMonitors");
                    if (null != valueParametersToMonitor)
                    {
                        // Kept as the previous configuration used by PopulateParameterTree and
                        // returned by Configuration.
                        m_parameterSetupDescription = valueParametersToMonitor;
                    }
                }
            }
        }

        private void SetupDataStreaming()
        {
            // Streaming starts only with a directory of at least 3 characters; otherwise it is
            // turned off for this run.
            if (m_streamEnabled && m_streamOptions.Directory.Length >= 3)
            {
                m_longTermTest.EnableStreamToDisk(m_streamOptions);
            }
            else
            {
                m_longTermTest.DisableStreamToDisk();
            }
        }

        private void SetupParametersToMonitor(TreeNodeCollection tree)
        {
            var monitorCreator = new TimeSeriesSetup_MonitorCreator(m_analysisManager);

            monitorCreator.SetupTimeSeries_AllDataSets(tree);

            // Throws before any monitor group is added, so the test stays cleared but not running.
            if (monitorCreator.m_parameterNum == 0)
            {
                throw new Exception("No parameters marked. Cannot start Long Term Measurement");
            }

            var monitorSetup = monitorCreator.monitorSetup;
            //Now get the monitor arrays and setup the long term test
            //analysis running on active trace
            if (null != monitorCreator.analysisOnActiveTrace && monitorCreator.analysisOnActiveTrace.Count != 0)
            {
                var analysisOnActiveTraceParameters = new ParameterMonitor_AnalysisResult[monitorCreator.analysisOnActiveTrace.Count];
                monitorCreator.analysisOnActiveTrace.CopyTo(analysisOnActiveTraceParameters, 0);

                m_longTermTest.AddMonitorGroup(analysisOnActiveTraceParameters);
            }

            //analysis running on active device
            if (null != monitorCreator.analysisOnActiveDevice && monitorCreator.analysisOnActiveDevice.Count != 0)
            {
                var analysisOnActiveDeviceParameters = new ParameterMonitor_AnalysisResult[monitorCreator.analysisOnActiveDevice.Count];
                monitorCreator.analysisOnActiveDevice.CopyTo(analysisOnActiveDeviceParameters, 0);

                m_longTermTest.AddMonitorGroup(analysisOnActiveDeviceParameters);
            }

            //device status
            if (null != monitorCreator.monitorOfActiveDevice && monitorCreator.monitorOfActiveDevice.Count != 0)
            {
                var deviceStatusMonitorParameters = new ParameterMonitor_DeviceStatus[monitorCreator.monitorOfActiveDevice.Count];
                monitorCreator.monitorOfActiveDevice.CopyTo(deviceStatusMonitorParameters, 0);

                m_longTermTest.AddMonitorGroup(deviceStatusMonitorParameters);
            }

            // The selection that was started is saved as XML, so Configuration and the next tree
            // build reflect it.
            m_parameterSetupDescription = monitorSetup.ToXML();
        }
    }
}

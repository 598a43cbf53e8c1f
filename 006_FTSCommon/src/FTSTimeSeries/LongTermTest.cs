/*
 * Runs a long-term test. It gathers ParameterMonitors, alone or in groups, and while running
 * passes them each new spectrum and analysis result. The run ends when an update throws
 * TimeOutException. Every monitor shares one LongTermTest_TimingManager and reports each update to
 * OnUpdatedParameterMonitor, which appends that monitor's new rows to its own CSV file when
 * streaming is enabled. All monitors' time series are also kept in one flat array in the order
 * they were added, for indexed access. WriteToDisk writes every group into a single CSV at once.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;

using FTSCommon;

namespace FTSTimeSeries
{
    // ------------------------------------------------------------------- //
    public class LongTermTest
    {
        private bool m_isRunning;
        private bool m_hasReachedDurationLimit;

        /// <summary>
        /// Invoked with this test when a run stops, either because Running was set to false or
        /// because of a time-out.
        /// </summary>
        public LongTermTestTermination OnLongTermTestFinished;

        // ------------------------------------------------------------------- //
        public bool Running
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isRunning; }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bool start = true;
                // Setting true only raises the flag. Setting false goes through StopLongTermTest
                // so OnLongTermTestFinished fires. Assigning the current value does nothing.
                if (m_isRunning != value)
                    if (value == start)
                        m_isRunning = true;
                    else
                        StopLongTermTest();
            }
        }

        public bool HasReachedDurationLimit
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hasReachedDurationLimit; }
        }

        public LongTermTest()
        {
            m_timingManager = new LongTermTest_TimingManager();
            m_monitorGroups = new LinkedList<ParameterMonitorGroup>();
        }

        private LongTermTest_TimingManager m_timingManager;

        private LinkedList<ParameterMonitorGroup> m_monitorGroups;

        private ITimeSeries[] m_parameters;
        private uint m_parameterNum;
        public uint ParameterNum
        {
            get { return m_parameterNum; }
        }

        //------------------------------------------------------------------- //
        [IndexerName("PointsCollected")]
        public uint this[uint parameterIndex]
        {
            get
            {
                // Gives 0 instead of throwing when the index is out of range or no series have
                // been added.
                if (null != m_parameters && m_parameterNum > parameterIndex)
                {
                    return m_parameters[parameterIndex].Length;
                }

                return 0;
            }
        }

        // ------------------------------------------------------------------- //
        public void OnUpdatedAnalysis(IAnalysisMode analysisMode)
        {
            if (m_isRunning == true)
            {
                try
                {
                    AnalysisResult _result = analysisMode.Result;
                    // A null result leaves every group untouched.
                    if (null != _result)
                    {
                        foreach (var group in m_monitorGroups)
                            group.Update(_result);
                    }
                }
                catch (TimeOutException)
                {
                    // A time-out from any group ends the run and sets the limit flag. Groups later
                    // in the list do not receive this update.
                    m_hasReachedDurationLimit = true;
                    StopLongTermTest();
                }
            }
        }

        public void OnNewSpectrumArrived(ISpectrumDevice device)
        {
            if (m_isRunning == true)
            {
                try
                {
                    foreach (var group in m_monitorGroups)
                        group.Update(device);
                }
                catch (TimeOutException)
                {
                    // Same handling as for analysis updates: the run stops and the flag records
                    // that the limit was reached.
                    m_hasReachedDurationLimit = true;
                    StopLongTermTest();
                }
            }
        }


        // ------------------------------------------------------------------- //
        public void AddMonitor(ParameterMonitor monitor)
        {
            // Every monitor shares the test's single timing manager, so the duration limit and
            // update interval set here apply to all of them.
            monitor.SetLongTermTimingMaster(m_timingManager);
            // A lone monitor is wrapped in a one-element group, so updates and the CSV writer
            // treat it like any other group.
            var singleMonitorGroup = new ParameterMonitorGroup(new ParameterMonitor[] { monitor });
            monitor.OnUpdatedMonitor += OnUpdatedParameterMonitor;
            m_monitorGroups.AddLast(singleMonitorGroup);

            // Its series go after those of earlier monitors, and this order fixes the indices used
            // by GetParameter and the indexer.
            AddToParameters(monitor.GetTimeSeriesData());
        }

        public void AddMonitorGroup(ParameterMonitor[] monitors)
        {
            var group = new ParameterMonitorGroup(monitors);
            foreach (var monitor in monitors)
            {
                monitor.SetLongTermTimingMaster(m_timingManager);
                monitor.OnUpdatedMonitor += OnUpdatedParameterMonitor;
            }
            m_monitorGroups.AddLast(group);

            // Within a group, series are added in monitor order.
            foreach (var monitor in monitors)
                AddToParameters(monitor.GetTimeSeriesData());
        }

        // ------------------------------------------------------------------- //
        public void ClearData()
        {
            foreach (var currentGroup in m_monitorGroups)
            {
                if (null != currentGroup)
                {
                    currentGroup.ClearData();
                }
            }

            // Also resets the shared timing, and clears the flag so HasReachedDurationLimit
            // reflects only what happens afterwards.
            m_timingManager.ClearData();
            m_hasReachedDurationLimit = false;
        }

        public void EnableStreamToDisk(LongTermFileStreamOptions options)
        {
            // A new stream starts with no per-monitor row counts, so each monitor's next streamed
            // write begins with a header.
            var stream = new RealTimeFileStream();
            m_stream = stream;
            stream.options = options;
        }
        public void DisableStreamToDisk()
        {
            // Later monitor updates are not written. Files already written are left as they are.
            m_stream = null;
        }

        public void SetTimeLimit(double timeLimit_minutes)
        {
            // Set on the shared manager, so it applies to every monitor added through this test.
            m_timingManager.DurationLimit_minutes = timeLimit_minutes;
        }
        // ------------------------------------------------------------------- //
        public void SetMinimumUpdateInterval(double updateInterval_ms)
        {
            m_timingManager.UpdateInterval_ms = updateInterval_ms;
        }

        // ------------------------------------------------------------------- //
        public void WriteToDisk(string fileName, [MarshalAs(UnmanagedType.U2)] char columnSeparator)
        {
            StreamWriter measurementFile = null;

            try
            {
                // Appends, so repeated calls add a new header and data block to an existing file.
                // An error that stops the file being written reaches the caller.
                measurementFile = new StreamWriter(fileName, append: true);

                var writer = new LongTermTest_CSVFileWriter(measurementFile, m_monitorGroups);
                // The char becomes a one-character string, which is the only form the writer's
                // setter accepts.
                writer.ColumnSeparator = GetColumnSeparator(columnSeparator);
                writer.WriteHeader();
                writer.WriteData();
            }
            finally
            {
                if (null != measurementFile)
                    measurementFile.Close();
            }
        }

        // ------------------------------------------------------------------- //
        public ITimeSeries GetParameter(uint parameterIndex)
        {
            // No range check here. An index past the array throws, and an index at or above
            // ParameterNum that is still inside the array's spare capacity returns null.
            return m_parameters[parameterIndex];
        }

        public ILongTermTestTiming GetMeasurementTiming()
        {
            // Returns the timing of the first group whose first monitor has its own timing, and
            // falls back to the shared manager.
            foreach (var group in m_monitorGroups)
            {
                if (null != group.GetMeasurementTiming())
                {
                    return group.GetMeasurementTiming();
                }
            }
            return m_timingManager;
        }

        public string GetStreamDirectory()
        {
            if (null != m_stream)
            {
                return m_stream.options.Directory;
            }
            return null;
        }

        // ------------------------------------------------------------------- //
        private string m_experimentFilePrefix;
        private RealTimeFileStream m_stream = null;
        // ------------------------------------------------------------------- //
        private void OnUpdatedParameterMonitor(ParameterMonitor monitor)
        {
            // Runs on every monitor update while streaming is enabled.
            if (null != m_stream)
            {
                StreamWriter measurementFile = null;
                try
                {
                    // One file per monitor, appended to. The directory, prefix and monitor name
                    // are joined with no separator, so the directory string must carry its own
                    // trailing path separator.
                    measurementFile = new StreamWriter(m_stream.options.Directory + m_experimentFilePrefix + monitor.ToString() + ".csv", append: true);

                    var writer = new LongTermTest_DataDiskStreamer(measurementFile, m_stream);
                    writer.ColumnSeparator = GetColumnSeparator(m_stream.options.ColumnSeparator);
                    writer.Write(monitor);
                }
                catch (IOException)
                {
                    // An I/O failure turns streaming off for all later updates, instead of
                    // throwing into the monitor's update path.
                    m_stream = null;
                }

                if (null != measurementFile)
                    measurementFile.Close();
            }
        }

        private void AddToParameters(ITimeSeries[] timeSeries)
        {
            // A null array adds nothing.
            if (null != timeSeries)
            {
                if (null == m_parameters)
                {
                    // The first call sizes the array exactly to the first batch.
                    m_parameters = new ITimeSeries[timeSeries.Length];
                }
                else
                {
                    int paramsOldSize = m_parameters.Length;
                    int paramsNewSize = timeSeries.Length;

                    // Grows when the new entries plus one spare slot would reach capacity. For
                    // example, with capacity 2 holding 2 and 3 more to add, 2+3+1 >= 2, so the
                    // capacity becomes max(3,2)*2 = 6.
                    if (m_parameterNum + paramsNewSize + 1 >= paramsOldSize)
                    {
                        Array.Resize(ref m_parameters, Math.Max(paramsNewSize, paramsOldSize) * 2);
                    }
                }

                for (int i = 0; i < timeSeries.Length; ++i)
                {
                    m_parameters[m_parameterNum] = timeSeries[i];
                    ++m_parameterNum;
                }
            }
        }

        private string GetColumnSeparator([MarshalAs(UnmanagedType.U2)] char columnSeparator)
        {
            return new string(columnSeparator, 1);
        }

        private void StopLongTermTest()
        {
            // The flag is cleared before the event is raised, so a handler sees Running as false.
            m_isRunning = false;
            if (null != OnLongTermTestFinished)
            {
                OnLongTermTestFinished(this);
            }
        }
    }
}

/*
 * Writes long-term test data as delimited text. LongTermTest_DiskIO holds the target writer and a
 * one-character column separator. It formats values as whole numbers when the source type is an
 * integer or bool, and in nine-digit scientific notation otherwise, both in the current culture.
 * LongTermTest_CSVFileWriter walks the monitor groups in list order. It writes two header rows,
 * then one row per sample index, where each monitor contributes a time column and one column per
 * dimension of each of its series. LongTermTest.WriteToDisk calls WriteHeader and then WriteData
 * on the same group list.
 */
using System;
using System.Collections.Generic;


using FTSCommon;
using FTSTimeSeries;
using System.IO;

namespace FTSTimeSeries
{
    public abstract class LongTermTest_DiskIO
    {
        protected string m_columnSeparator;

        protected TextWriter m_writer;

        public LongTermTest_DiskIO(TextWriter writer)
        {
            if (null == writer)
            {
                throw new ArgumentException("Passes a null writer to LongTermTest_DiskIO. This is an illegal argument!");
            }
            m_writer = writer;
            // A semicolon is the separator until a caller sets another.
            m_columnSeparator = ";";
            m_typeInfo = new TypeInformation();
        }

        public virtual string ColumnSeparator
        {
            get { return m_columnSeparator; }
            set
            {
                // Only a single character is accepted. Null, empty or longer strings throw rather
                // than being ignored.
                if ((null != value) && (1 == value.Length))
                {
                    m_columnSeparator = value;
                }
                else
                {
                    throw new ArgumentException("An illegal ColumnSeparator character was passed to LongTermTest_CSVFileWriter.");
                }
            }
        }

        protected TypeInformation m_typeInfo;

        protected string FormatValue(double value, Type originalDataType)
        {
            // Integer and bool sources print with no decimals, so 42.0 gives "42". All other types
            // use E9, so 0.5 gives "5.000000000E-001" in an invariant-style culture.
            if (m_typeInfo.IsIntegerType(originalDataType) == true || m_typeInfo.IsBooleanType(originalDataType) == true)
            {
                return String.Format("{0:F0}", value);
            }
            else
            {
                return String.Format("{0:E9}", value);
            }
        }
    }

    public class LongTermTest_CSVFileWriter : LongTermTest_DiskIO
    {
        private LinkedList<ParameterMonitorGroup> m_monitorGroups;

        public LongTermTest_CSVFileWriter(TextWriter writer, LinkedList<ParameterMonitorGroup> monitorGroups)
              : base(writer)
        {
            if (null == monitorGroups)
            {
                throw new ArgumentException("Passes a null data set to LongTermTest_CSVFileWriter. This is an illegal argument!");
            }
            m_monitorGroups = monitorGroups;
        }

        public void WriteHeader()
        {
            // The first row holds each monitor's name followed by one blank cell per dimension of
            // each of its series, so the name sits above that monitor's time column.
            bool isFirstElement = true;
            foreach (ParameterMonitorGroup monitorGroup in m_monitorGroups)
            {
                ParameterMonitor[] monitors = monitorGroup.GetAllMonitors();

                for (int i = 0; i < monitors.Length; ++i)
                {
                    ParameterMonitor monitor = monitors[i];
                    ParameterIdentifyer[] monitoredParameters = monitor.GetMonitoredParameters();
                    // A monitor with no monitored parameters gets no columns in either header row.
                    if ((null != monitoredParameters) && (monitoredParameters.Length > 0))
                    {
                        if (false == isFirstElement)
                        {
                            // A separator goes before every monitor except the first in the whole
                            // row, not the first of each group.
                            m_writer.Write(m_columnSeparator + monitor);
                        }
                        else
                        {
                            m_writer.Write(monitor);
                            isFirstElement = false;
                        }

                        ITimeSeries[] timeSeries = monitor.GetTimeSeriesData();
                        for (int j = 0; j < timeSeries.Length; ++j)
                        {
                            ITimeSeries ts = timeSeries[j];

                            for (uint counter = 0; counter < ts.GetMaximumDimension(); ++counter)
                            {
                                m_writer.Write(m_columnSeparator + " ");
                            }
                        }
                    }
                }
            }
            // Every row ends with a bare \n, whatever the platform.
            m_writer.Write("\n");

            isFirstElement = true;
            foreach (ParameterMonitorGroup monitorGroup in m_monitorGroups)
            {
                ParameterMonitor[] monitors = monitorGroup.GetAllMonitors();

                for (int i = 0; i < monitors.Length; ++i)
                {
                    ParameterMonitor monitor = monitors[i];
                    ParameterIdentifyer[] monitoredParameters = monitor.GetMonitoredParameters();
                    if ((null != monitoredParameters) && (monitoredParameters.Length > 0))
                    {
                        if (isFirstElement == false)
                        {
                            m_writer.Write(m_columnSeparator + "Time [s]");
                        }
                        else
                        {
                            m_writer.Write("Time [s]");
                            isFirstElement = false;
                        }

                        ITimeSeries[] timeSeries = monitor.GetTimeSeriesData();
                        // Series are matched to parameters by position, so the monitor's series
                        // array must be at least as long as its parameter list.
                        uint tsCounter = 0;
                        for (int j = 0; j < monitoredParameters.Length; ++j)
                        {
                            ParameterIdentifyer identifyer = monitoredParameters[j];

                            ITimeSeries ts = timeSeries[tsCounter];
                            ++tsCounter;

                            uint maxDim = ts.GetMaximumDimension();
                            // A one-dimensional series gets "name[unit]". A series with 3
                            // dimensions gets "name(0)[unit]", "name(1)[unit]" and
                            // "name(2)[unit]".
                            if (1 == maxDim)
                            {
                                m_writer.Write(m_columnSeparator + identifyer + "[" + Unit.Create((int)identifyer.unit) + "]");
                            }
                            else
                            {
                                for (uint idx = 0; idx < maxDim; ++idx)
                                {
                                    uint _idx2 = idx;

                                    m_writer.Write(m_columnSeparator + identifyer + "(" + _idx2 + ")[" + Unit.Create((int)identifyer.unit) + "]");
                                }
                            }
                        }
                    }
                }
            }
            m_writer.Write("\n");
        }

        public void WriteData()
        {
            // Collapse list of time series to make the next loops more performant
            var timeSeriesCollapsed = GetTimeSeriesGroupsInList();

            // Data is written line by line, second by second
            uint _currLine = 0;
            bool isFirstElement = true;
            bool continueWriting;
            // At least one row is always written. Once every series is exhausted, one more row
            // with only separators goes out before the loop stops. For example, with series of
            // length 2, rows 0 and 1 carry data and row 2 is blank.
            do
            {
                continueWriting = false;
                foreach (var timeSeriesGroup in timeSeriesCollapsed)
                {
                    // A separator goes between monitors, but none at the start of a row.
                    if (false == isFirstElement)
                    {
                        m_writer.Write(m_columnSeparator);
                    }
                    else
                    {
                        isFirstElement = false; // Don't write a comma in front of the first element of a line
                    }

                    // Timestamps are shared. If one timestamp is still available => print it, 
                    // we go on until everything is printed
                    for (int i = 0; i < timeSeriesGroup.Length; ++i)
                    {
                        ITimeSeries timeSeries = timeSeriesGroup[i];
                        // Takes the time from the first series in this monitor that still has a
                        // point on this row. If none does, the time cell stays empty.
                        if (timeSeries.Length > _currLine)
                        {
                            m_writer.Write(String.Format("{0:E9}", timeSeries[_currLine]));
                            break; // All time series should have the same timestamp
                        }
                    }

                    for (int i = 0; i < timeSeriesGroup.Length; ++i)
                    {
                        ITimeSeries timeSeries = timeSeriesGroup[i];

                        uint maxDim = timeSeries.GetMaximumDimension();
                        for (uint dim = 0; dim < maxDim; ++dim)
                        {
                            // The separator is written even for series that have run out, so every
                            // row keeps the same column count and shorter series leave blank
                            // cells.
                            m_writer.Write(m_columnSeparator);
                            if (timeSeries.Length > _currLine)
                            {
                                continueWriting = true;
                                double val = timeSeries.get_Value(dim, _currLine);
                                // NaN is written as a single space rather than as "NaN".
                                if (Double.IsNaN(val))
                                {
                                    m_writer.Write(" ");
                                }
                                else
                                {
                                    m_writer.Write(FormatValue(timeSeries.get_Value(dim, _currLine), timeSeries.OriginalDataType()));
                                }
                            }
                        }
                    }
                }
                m_writer.Write("\n");
                isFirstElement = true;

                ++_currLine;
            } while (continueWriting == true);
        }

        /// <summary>
        /// Flattens groups into one list of per-monitor series arrays, in group and monitor order,
        /// and drops monitors with null or empty series arrays.
        /// </summary>
        private LinkedList<ITimeSeries[]> GetTimeSeriesGroupsInList()
        {
            LinkedList<ITimeSeries[]> ret = new LinkedList<ITimeSeries[]>();

            foreach (var monitorGroup in m_monitorGroups)
            {
                ParameterMonitor[] monitors = monitorGroup.GetAllMonitors();

                for (int i = 0; i < monitors.Length; ++i)
                {
                    ITimeSeries[] toAdd = monitors[i].GetTimeSeriesData();
                    if ((null != toAdd) && (toAdd.Length > 0))
                    {
                        ret.AddLast(toAdd);
                    }
                }
            }

            return ret;
        }
    }
}

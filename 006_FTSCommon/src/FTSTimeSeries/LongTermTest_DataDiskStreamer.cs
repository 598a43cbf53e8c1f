/*
 * Appends one monitor's newly collected samples to that monitor's own stream file each time it
 * updates. The shared RealTimeFileStream's LinesWrittenNum map records how many rows were already
 * written for each monitor. A monitor missing from the map gets a header first. After that, only
 * rows beyond the stored count are written, and then the count is set to the current length.
 */
using System;
using System.IO;

using FTSCommon;

namespace FTSTimeSeries
{
    public class LongTermTest_DataDiskStreamer : LongTermTest_DiskIO
    {
        private RealTimeFileStream m_stream;
        private const string newLine = "\n";

        public LongTermTest_DataDiskStreamer(TextWriter writer, RealTimeFileStream stream)
            : base(writer)
        {
            if (null == stream)
            {
                throw new ArgumentException("Passes a null stream to LongTermTest_DataDiskStreamer. This is an illegal argument!");
            }

            m_stream = stream;
        }

        public void Write(ParameterMonitor updatedMonitor)
        {
            if (null == updatedMonitor)
            {
                throw new ArgumentException("Passes a ParameterMonitor to LongTermTest_DataDiskStreamer. This is an illegal argument!");
            }

            if (false == m_stream.LinesWrittenNum.ContainsKey(updatedMonitor))
            {
                WriteHeader(updatedMonitor); // First write for this monitor: write its header
            }

            WriteData(updatedMonitor);
        }

        private void WriteHeader(ParameterMonitor updatedMonitor)
        {
            // The header is the monitor's name on its own line, then a row of "Time [s]" and one
            // name[unit] column per monitored parameter, with no per-dimension columns.
            m_writer.Write(updatedMonitor + newLine);
            m_writer.Write("Time [s]");
            WriteParameterNames(updatedMonitor);

            m_stream.LinesWrittenNum[updatedMonitor] = 0; // Reset lines written for this monitor since new header has been written
        }

        private void WriteParameterNames(ParameterMonitor updatedMonitor)
        {
            ParameterIdentifyer[] identi = updatedMonitor.GetMonitoredParameters();
            for (int i = 0; i < identi.Length; ++i)
            {
                ParameterIdentifyer ident = identi[i];
                m_writer.Write(m_columnSeparator + ident + "[" + Unit.Create((int)ident.unit) + "]");
            }

            m_writer.Write("\n");
        }

        private void WriteData(ParameterMonitor updatedMonitor)
        {
            ITimeSeries[] dataToWrite = updatedMonitor.GetTimeSeriesData();

            if (null != dataToWrite)
            {
                // Write each line
                uint currentLineWritten = m_stream.LinesWrittenNum[updatedMonitor];
                // Needs at least one series. The first series sets the row count and supplies the
                // shared time, so with 10 points stored and 7 already written, rows 7, 8 and 9 are
                // written.
                while (dataToWrite[0].Length > currentLineWritten)
                {
                    // Timestamps are shared, but written as part of each monitor
                    m_writer.Write(String.Format("{0:E9}", dataToWrite[0][currentLineWritten]));

                    // Write each element in the monitor sep by m_columnSeparator
                    for (int i = 0; i < dataToWrite.Length; ++i)
                    {
                        ITimeSeries curSeries = dataToWrite[i];

                        m_writer.Write(m_columnSeparator);
                        // Uses the single-index value, so each series gets one column.
                        m_writer.Write(FormatValue(curSeries.get_Value(currentLineWritten), curSeries.OriginalDataType()));
                    }
                    m_writer.Write("\n");

                    ++currentLineWritten;
                }

                // If the series was cleared and is now shorter than the stored count, the count
                // drops to the new length, so writing restarts from row 0 without a new header.
                m_stream.LinesWrittenNum[updatedMonitor] = dataToWrite[0].Length; // Update number of lines written
            }
        }
    }
}

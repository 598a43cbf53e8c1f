/*
 * Holds the stream options and the per-monitor count of rows already streamed, which
 * LongTermTest_DataDiskStreamer reads and updates.
 */
using System.Collections.Generic;

namespace FTSTimeSeries
{
    public class RealTimeFileStream
    {
        public LongTermFileStreamOptions options;
        public Dictionary<ParameterMonitor, uint> LinesWrittenNum;
        
        public RealTimeFileStream()
        {
            // This default separator is replaced when options is assigned as a whole, as
            // EnableStreamToDisk does.
            options.ColumnSeparator = ';';

            LinesWrittenNum = new Dictionary<ParameterMonitor, uint>();
        }
    }
}

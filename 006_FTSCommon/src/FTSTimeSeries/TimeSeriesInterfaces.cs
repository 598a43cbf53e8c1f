using System;
using FTSCommon;

namespace FTSTimeSeries
{
    /// <summary>
    /// One recorded parameter of a long-term test: its values and, through the indexer or
    /// get_TimeOffset, the time of each value in seconds since the first.
    /// </summary>
    public interface ITimeSeries
    {
        void Clear();
        string Name { get; set; }
        string Comment { get; set; }
        Unit Unit { get; set; }
        uint Dimension { get; }
        uint Length { get; }
        double get_Value(uint idx);
        double get_Value(uint dimension, uint idx);
        float this[uint index] { get; }
        float get_TimeOffset(uint index);
        void Append(object newData);
        Type OriginalDataType();
        uint GetMaximumDimension();
    }

    /// <summary>
    /// A parameter that is an array, with the name of the parameter holding its current length.
    /// </summary>
    public interface ParameterArrayIdentifyer
    {
        string lengthParameterName { get; set; }
        uint MaxParamNum { get; set; }
    }

    public interface ILongTermTestTiming
    {
        double UpdateInterval_ms { get; set; }
        double DurationLimit_minutes { get; set; }
        TimeSpan GetMeasurementDuration();
    }

    public delegate void ParameterMonitorUpdate(ParameterMonitor monitor);

    public delegate void LongTermTestTermination(LongTermTest test);

    /// <summary>
    /// Where the values of a running test are streamed to (the directory ends with a separator)
    /// and the column separator of the files.
    /// </summary>
    public struct LongTermFileStreamOptions
    {
        public string Directory;
        public char ColumnSeparator;
    }

    /// <summary>
    /// What an analysis result is computed from (AnalysisOutputClassAttribute.InputCategory).
    /// </summary>
    public enum AnalysisResultInputCategory
    {
        None = 0,
        XAxisRange = 1,
        SpectrumDevice = 2,
    }
}

/*
 * Declares the contracts by which trace operations are chained. An ITraceMathArgument exposes the
 * data of an operand or result. A unary operator takes its input from a spectrum, a trace, one
 * trace of a collection, or another operator's output. A binary operator adds a second input
 * through SetInputTrace2, and a scalar operator adds a scalar and a reversed flag. IRealTimeOption
 * lets real-time update options follow their traces when trace indices are removed or rearranged,
 * and RT_MATH_OPTION lists the operations.
 */
using FTSCommon;

namespace FTSTraceMath
{
    /// <summary>
    /// An operand or result of a trace operation: a trace, a trace of a collection, or another
    /// operation.
    /// </summary>
    public interface ITraceMathArgument
    {
        TraceData GetData();
        /// <summary>
        /// TraceMath_UnaryOperator.GetOutputTrace uses this to skip copying the input into the
        /// output when both are the same argument.
        /// </summary>
        bool Equals(ITraceMathArgument other);
        /// <summary>
        /// Copies source into this argument's trace and returns it; TraceMath_CutTrace edits the
        /// returned copy in place, casting it to TraceData_ArrayData.
        /// </summary>
        TraceData CopyDataToTrace(TraceData source);
        bool IsEmpty();
        bool IsFunction();
        bool IsSpectrum();
        bool IsInterferogram();
    }

    public interface ITraceMath_UnaryOperator
    {
        void SetInputTrace(ISpectrum data);
        void SetInputTrace(TraceData trace);
        void SetInputTrace(TraceCollection traces, ushort inputIndex);
        /// <summary>
        /// Taking another operator as the input is what lets operations be nested into a chain.
        /// </summary>
        void SetInputTrace(ITraceMath_UnaryOperator op);
    }

    public interface ITraceMath_BinaryOperator : ITraceMath_UnaryOperator
    {
        void SetInputTrace2(ISpectrum data);
        void SetInputTrace2(TraceData trace);
        void SetInputTrace2(TraceCollection traces, ushort inputIndex);
        void SetInputTrace2(ITraceMath_UnaryOperator op);
    }

    public interface ITraceMath_ScalarOperator : ITraceMath_UnaryOperator
    {
        /// <summary>
        /// Both properties are write-only, so an operator's scalar and direction can be set but not
        /// read back through this interface.
        /// </summary>
        float scalar { set; }
        bool reversed { set; }
    }
}

namespace FTSTraceUpdate
{
    /// <summary>
    /// What real-time update options and their arguments share: dependencies on other traces and
    /// their text forms.
    /// </summary>
    public interface IRealTimeOption
    {
        bool DependsOn(ushort traceIndex);
        /// <summary>
        /// Called when a trace is removed, so that an option whose indices point past it can keep
        /// them valid.
        /// </summary>
        void OnRemovedTraceIndex(ushort indexToRemove);
        void RearrangeTraceIndices(ushort[] lookUpTableOfIndices);
        bool IsDirectlyUpdated();
        string ToString_Compact();
        string ToString_Operation();
    }

    public enum RT_MATH_OPTION
    {
        /// <summary>
        /// Only the first member has an explicit value and each following one counts up by one, so
        /// inserting a member shifts the value of every member after it.
        /// </summary>
        RT_TRACE_MATH_COPY = 0,
        RT_TRACE_MATH_FIX,
        RT_TRACE_MATH_ENVELOPE,
        RT_TRACE_MATH_AVERAGE,
        RT_TRACE_MATH_MIN,
        RT_TRACE_MATH_MAX,
        RT_TRACE_MATH_FIT_GAUSSIAN,
        RT_TRACE_MATH_FIT_LORENTZIAN,
        RT_TRACE_MATH_FIT_POLYNOMIAL,
        RT_TRACE_MATH_DERIVATIVE_FD,
        RT_TRACE_MATH_DERIVATIVE_SG,
        RT_TRACE_MATH_ABSORBANCE,
        RT_TRACE_MATH_TRANSMISSION,
        RT_TRACE_MATH_ADDITION,
        RT_TRACE_MATH_SUBTRACTION,
        RT_TRACE_MATH_MULTIPLICATION,
        RT_TRACE_MATH_DIVISION,
        RT_TRACE_MATH_STITCH,
        RT_TRACE_MATH_LOGARITHM,
        RT_TRACE_MATH_SQUARE_ROOT,
        RT_TRACE_MATH_EXP,
        RT_TRACE_MATH_SCALAR_ADDITION,
        RT_TRACE_MATH_SCALAR_SUBTRACTION,
        RT_TRACE_MATH_SCALAR_DIVISION,
        RT_TRACE_MATH_SCALAR_MULTIPLICATION,
        RT_TRACE_MATH_SCALAR_POWER,
        RT_TRACE_MATH_NEGATE,
    }
}

namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;
    using System;

    /// <summary>
    /// Base class for real-time trace calculations that use their own output trace as reference input
    /// </summary>
    public abstract class TraceRealTimeUpdateOption_KeepReference : TraceRealTimeUpdateOption_Binary
    {
        /// <summary>
        /// Generates an appropriate trace math operator for this operation
        /// </summary>
        /// <returns>A valid trace math operator</returns>
        public override TraceMath GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)
        {
            // The factory must return a binary operator, because slots 0, 1 and 2 are filled
            // below; any other type becomes null here.
            TraceMath_BinaryOperator operation = GetFactory().Generate(GetMathEnum()) as TraceMath_BinaryOperator;

            if (null == operation)
            {
                // A factory result that is not binary is reported as an exception, not returned as
                // null, so callers never get a half-built operator.
                throw new ArgumentOutOfRangeException(
                    "m_factory->Generate(GetMathEnum()) returned nullptr in TraceRealTimeUpdateOption_Binary::GenerateOperator for type: " +
                    string.Format("{0:D}", GetMathEnum()) + ".");
            }

            Update_Argument arg = this.Argument;
            // With no argument set, the new spectrum itself becomes the first input.
            if (null == arg)
            {
                operation.SetInputTrace(updatedSpectrum);
            }
            else
            {
                // With an argument set, that argument fills slot 0 of the operator.
                arg.SetOperatorArgument(operation, traces, updatedSpectrum, 0);
            }

            // The output trace is also used as the second input and as the output
            output.SetOperatorArgument(operation, traces, updatedSpectrum, 1);
            // Slot 2 receives the same output argument as slot 1, so each update reads the
            // previous result and overwrites it with the new one.
            output.SetOperatorArgument(operation, traces, updatedSpectrum, 2);

            // The returned operator is fully wired, with all three slots set.
            return (operation);
        }
    }
}

namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;
    using System.Globalization;

    /// <summary>
    /// This class represents the Square Root calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Sqrt : TraceRealTimeUpdateOption_Unary
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get
            {
                return (TraceCalculationOption.TRACE_OPTION_SQUARE_ROOT);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString_Compact()
        {
            // The argument's own compact label is nested inside, so chained operations read as
            // nested calls.
            return (string.Format(CultureInfo.InvariantCulture,
                "SQRT({0:S})", 
                this.Argument.ToString_Compact()));
        }

        /// <summary>
        /// Readable description shown for this trace; it uses the argument's compact label.
        /// </summary>
        public override string ToString_Operation()
        {
            return (string.Format(CultureInfo.InvariantCulture, 
                "This trace is the Square Root of {0:S}", 
                this.Argument.ToString_Compact()));
        }


        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the math operator that the factory builds for this option.
            return RT_MATH_OPTION.RT_TRACE_MATH_SQUARE_ROOT;
        }
    }
}

namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;

    /// <summary>
    /// This class represents the Absorbance calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Absorbance : TraceRealTimeUpdateOption_Binary
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get
            {
                return (TraceCalculationOption.TRACE_OPTION_ABSORBANCE);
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
            // Both arguments are read without a null check, so both must be set before a label is
            // asked for.
            Update_Argument arg1 = this.Argument;

            // The first argument is the numerator inside the logarithm.
            return (string.Format("A({0:S}, {1:S})", arg1.ToString_Compact(), this.Argument2.ToString_Compact()));
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString_Operation()
        {
            // Both arguments must be set before this is called.
            Update_Argument arg1 = this.Argument;

            // For example, a ratio of 0.1 gives an absorbance of 1 and a ratio of 0.01 gives 2.
            return (string.Format("This trace is calculated as -Log10({0:S} / {1:S})",
                arg1.ToString_Compact(),
                this.Argument2.ToString_Compact()));
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the math operator that the factory builds for this option.
            return RT_MATH_OPTION.RT_TRACE_MATH_ABSORBANCE;
        }
    }
}

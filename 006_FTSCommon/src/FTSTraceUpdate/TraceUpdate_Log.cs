namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;
    using System;
    using System.Globalization;

    /// <summary>
    /// This class represents the Log calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Log : TraceRealTimeUpdateOption_Unary
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get
            {
                return (TraceCalculationOption.TRACE_OPTION_LOGARITHM);
            }
        }

        /// <summary>
        /// Contains the logarithm base for this operation
        /// </summary>
        public double Base;

        /// <summary>
        /// The operator made by the factory, given this option's base.
        /// </summary>
        public override TraceMath GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)
        {
            TraceMath newOperator = base.GenerateOperator(traces, updatedSpectrum, output);
            ((TraceMath_LogX)newOperator).Base = Base;
            return newOperator;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString_Compact()
        {
            // Base is compared with a tolerance of 0.00001, not with ==, so a base of 10.000001
            // still gets the short Log10 label.
            if (Math.Abs(Base - 10) < 0.00001)
            {
                return (string.Format(CultureInfo.InvariantCulture, 
                    "Log10({0:S})", 
                    this.Argument.ToString_Compact()));
            }

            // Same tolerance check for the natural base, which gives the Ln label.
            if (Math.Abs(Base - Math.E) < 0.00001)
            {
                return (string.Format(CultureInfo.InvariantCulture, "Ln({0:S})", this.Argument.ToString_Compact()));
            }

            // For any other base, the F format gives two decimals in the invariant culture, so
            // base 2 shows as "Log2.00(...)".
            return (string.Format(CultureInfo.InvariantCulture, 
                "Log{0:F}({1:S})", 
                Base,
                this.Argument.ToString_Compact()));
        }

        /// <summary>
        /// The long description always shows the base with two decimals, even for 10 and e, unlike
        /// the compact label.
        /// </summary>
        public override string ToString_Operation()
        {
            return (string.Format(CultureInfo.InvariantCulture, 
                "This trace is the Base {0:F} Logarithm of {1:S}", 
                Base,
                this.Argument.ToString_Compact()));
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the math operator that the factory builds for this option.
            return RT_MATH_OPTION.RT_TRACE_MATH_LOGARITHM;
        }
    }
}

namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;

    /// <summary>
    /// This class represents the Min Hold calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Min : TraceRealTimeUpdateOption_KeepReference
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get
            {
                return (TraceCalculationOption.TRACE_OPTION_MIN);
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
            // The label is "Min", or "Min (arg)" when an argument is set.
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                return (string.Format("Min"));
            }
            else
            {
                Update_Argument arg1 = arg;
                return (string.Format("Min" + " (" + arg1.ToString_Compact() + ")"));
            }
        }

        /// <summary>
        /// Describes the min hold, naming the source when an argument is set.
        /// </summary>
        public override string ToString_Operation()
        {
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                // With no argument, the hold applies to the incoming data itself.
                return ("This trace is set to min hold");
            }
            else
            {
                Update_Argument arg1 = arg;
                return ("This trace is set to min hold of " + arg1.ToString_Compact());
            }
        }


        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the math operator that the factory builds; it must be binary for the
            // base class wiring.
            return RT_MATH_OPTION.RT_TRACE_MATH_MIN;
        }
    }
}

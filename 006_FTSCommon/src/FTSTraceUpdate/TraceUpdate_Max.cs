namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;

    /// <summary>
    /// This class represents the Max Hold calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Max : TraceRealTimeUpdateOption_KeepReference
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get
            {
                return (TraceCalculationOption.TRACE_OPTION_MAX);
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
            // The label is "Max", or "Max (arg)" when an argument is set.
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                return (string.Format("Max"));
            }
            else
            {
                Update_Argument arg1 = arg;
                return (string.Format("Max" + " (" + arg1.ToString_Compact() + ")"));
            }
        }

        /// <summary>
        /// Describes the max hold, naming the source when an argument is set.
        /// </summary>
        public override string ToString_Operation()
        {
            Update_Argument arg = this.Argument;
            if (null == arg)
            {
                // With no argument, the hold applies to the incoming data itself.
                return ("This trace is set to max hold");
            }
            else
            {
                Update_Argument arg1 = arg;
                return ("This trace is set to max hold of " + arg1.ToString_Compact());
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
            return RT_MATH_OPTION.RT_TRACE_MATH_MAX;
        }
    }
}

namespace FTSTraceUpdate
{
    using FTSCommon;
    using FTSTraceMath;

    /// <summary>
    /// This class represents the Subtraction calculation method for real-time traces
    /// </summary>
    public class TraceUpdate_Scalar_Subtraction : TraceRealTimeUpdateOption_Scalar
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            // The value returned here decides which calculation option this object stands for.
            get { return TraceCalculationOption.TRACE_OPTION_SCALAR_SUBTRACT; }
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            // This enum picks the scalar math operator that the factory builds.
            return RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_SUBTRACTION;
        }

        /// <summary>
        /// The symbol returned here is used by the scalar base class when it builds the label.
        /// </summary>
        protected override string GetOperator()
        {
 	        return "-";
        }
    }
    /// <summary>
    /// Adds a scalar value to a trace.
    /// </summary>
    public class TraceUpdate_Scalar_Addition : TraceRealTimeUpdateOption_Scalar
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            get { return TraceCalculationOption.TRACE_OPTION_SCALAR_ADD; }
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            return RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_ADDITION;
        }

        /// <summary>
        /// The symbol returned here is used by the scalar base class when it builds the label.
        /// </summary>
        protected override string GetOperator()
        {
 	        return "+";
        }
    }

    /// <summary>
    /// Divides by a scalar value; the base class decides which side the scalar is on.
    /// </summary>
    public class TraceUpdate_Scalar_Division : TraceRealTimeUpdateOption_Scalar
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            get { return TraceCalculationOption.TRACE_OPTION_SCALAR_DIVIDE; }
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            return RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_DIVISION;
        }

        /// <summary>
        /// The symbol returned here is used by the scalar base class when it builds the label.
        /// </summary>
        protected override string GetOperator()
        {
            return "/";
 	        
        }
    }
    /// <summary>
    /// Multiplies a trace by a scalar value.
    /// </summary>
    public class TraceUpdate_Scalar_Multiplication : TraceRealTimeUpdateOption_Scalar
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            get { return TraceCalculationOption.TRACE_OPTION_SCALAR_MULTIPLY; }
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            return RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_MULTIPLICATION;
        }

        /// <summary>
        /// The symbol returned here is used by the scalar base class when it builds the label.
        /// </summary>
        protected override string GetOperator()
        {
            return "*";
        }
    }
    /// <summary>
    /// Raises to a scalar power.
    /// </summary>
    public class TraceUpdate_Scalar_Power : TraceRealTimeUpdateOption_Scalar
    {
        /// <summary>
        /// Gets which option this class is for
        /// </summary>
        public override TraceCalculationOption option
        {
            get { return TraceCalculationOption.TRACE_OPTION_SCALAR_POWER; }
        }

        /// <summary>
        /// Gets the math enum.
        /// </summary>
        /// <returns></returns>
        protected override RT_MATH_OPTION GetMathEnum()
        {
            return RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_POWER;
        }

        /// <summary>
        /// The symbol returned here is used by the scalar base class when it builds the label.
        /// </summary>
        protected override string GetOperator()
        {
            return "^";
        }
    }
}

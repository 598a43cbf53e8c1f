/*
 * Applies the exponential function to a unary operator's trace: a functional input is wrapped in
 * an Exp expression and given no y unit, while an array trace is handed to native code.
 */
namespace FTSTraceMath
{
    using FTSCommon;
    using DortaTo;

    public class TraceMath_Exp : TraceMath_UnaryOperator
    {
        public TraceMath_Exp()
        {
        }

        protected override void CheckParameters() { }

        protected override void DoMath()
        {
            if (m_term1.IsFunction())
            {
                // concatenate function with exponential
                TraceData_FunctionalData output = this.PrepareOutputFunction();
                // The argument reads the displayed function before SetFunction clears it, so a
                // unit-converted view is the one that gets wrapped.
                output.SetFunction((DortaTo.MathFunction)new DortaTo.Exp(output.GetDisplayedFunction()));
                // ok, since calling with no parameters and "no unit"
                output.ReInterpretYAxisUnit((FTSCommon.Unit)new FTSCommon.Unit_No_Unit());
            }
            else
            {
                unsafe
                {
                    spectrum_t* outputTrace = this.GetOutputTrace();
                    // Any non-zero status from the native call counts as failure.
                    if (0 != Module1.FTS_SpectrumUnaryMath(outputTrace, math_operator.OPERATOR_EXP))
                    {
                        throw new CalculationFailureException("Failed to calculate exp on the given trace.");
                    }
                }
            }
        }
    }
}

/*
 * Takes the square root of a trace: a functional input is wrapped in a Sqrt expression and given
 * no y unit, while an array trace is processed by native code on the output's spectrum.
 */
namespace FTSTraceMath
{
    using FTSCommon;
    using DortaTo;

    public class TraceMath_Sqrt : TraceMath_UnaryOperator
    {
        public TraceMath_Sqrt()
        {
        }

        protected override void CheckParameters() { }

        protected override void DoMath()
        {
            if (m_term1.IsFunction())
            {
                // concatenate function with square root
                TraceData_FunctionalData output = this.PrepareOutputFunction();
                // GetDisplayedFunction is evaluated as the argument, before SetFunction throws the
                // displayed copy away.
                output.SetFunction((DortaTo.MathFunction)new DortaTo.Sqrt(output.GetDisplayedFunction()));
                // ok, since calling with no parameters and "no unit"
                output.ReInterpretYAxisUnit((FTSCommon.Unit)new FTSCommon.Unit_No_Unit());
            }
            else
            {
                unsafe
                {
                    spectrum_t* outputTrace = this.GetOutputTrace();
                    // Any non-zero native status aborts the operation with a
                    // CalculationFailureException.
                    if (0 != Module1.FTS_SpectrumUnaryMath(outputTrace, math_operator.OPERATOR_SQRT))
                    {
                        throw new CalculationFailureException("Failed to calculate Log on the given trace.");
                    }
                }
            }
        }

    }
}

/*
 * Negates a trace by multiplying it by -1, either symbolically for a functional input or through
 * native code for an array trace.
 */
namespace FTSTraceMath
{
    using FTSCommon;
    using DortaTo;

    public class TraceMath_Negate : TraceMath_UnaryOperator
    {
        public TraceMath_Negate()
        {
        }

        protected override void CheckParameters() { }

        // negating a spectrum = w * ( -1 )
        protected override void DoMath()
        {
            if (m_term1.IsFunction())
            {
                // concatenate function with scalar
                TraceData_FunctionalData output = this.PrepareOutputFunction();
                // Only the values change sign, so unlike the other unary operators the y unit is
                // kept as it is. The return skips the array path.
                output.SetFunction((DortaTo.MathFunction)new DortaTo.Multiplication((DortaTo.MathFunction)new DortaTo.Scalar(-1.0), output.GetDisplayedFunction()));
                return;
            }

            unsafe
            {
                spectrum_t* outputTrace = this.GetOutputTrace();
                if (0 != Module1.FTS_MultiplyScalar(outputTrace, -1.0f))
                {
                    throw new CalculationFailureException("Failed to negate the given trace.");
                }
            }
        }
    }
}

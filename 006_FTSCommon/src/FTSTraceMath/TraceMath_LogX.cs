/*
 * Takes the logarithm of a trace to the configurable Base: a functional input becomes a LogX
 * expression with a logarithmic y unit, and an array trace is handed to native code.
 */
namespace FTSTraceMath
{
    using FTSCommon;
    using DortaTo;

    public partial class TraceMath_LogX : TraceMath_UnaryOperator
    {
        /// <summary>
        /// Log( x )
        /// </summary>
        public double Base;

        public TraceMath_LogX()
        {
            // With Base 10 the result is the common logarithm, unless the caller changes Base
            // before DoOperation.
            Base = 10.0;
        }

        protected override void CheckParameters() { }

        /// <summary>
        /// Logarithm to Base: of the function, or in place on the output spectrum.
        /// </summary>
        protected unsafe override void DoMath()
        {
            if (m_term1.IsFunction())
            {
                TraceData_FunctionalData output = this.PrepareOutputFunction();
                // Base is wrapped as a Scalar, so its value at this moment becomes part of the
                // stored expression.
                output.SetFunction(new DortaTo.LogX(output.GetDisplayedFunction(), new DortaTo.Scalar(Base)));
                output.ReInterpretYAxisUnit(new FTSCommon.Unit_Y_Log());
            }
            else if (0 != Module1.FTS_LogSpectrum(this.GetOutputTrace(), Base))
            {
                throw new CalculationFailureException("Failed to calculate the logarithm of the given trace.");
            }
        }
    }
}

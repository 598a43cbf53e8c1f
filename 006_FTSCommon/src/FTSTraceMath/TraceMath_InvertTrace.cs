/*
 * Inverts a trace. A functional trace gets its displayed function wrapped symbolically, and an
 * array trace is inverted in place by the native routine.
 */
namespace FTSTraceMath
{
	public class TraceMath_InvertTrace : TraceMath_UnaryOperator
	{
		public TraceMath_InvertTrace()
		{

		}

		protected override void CheckParameters()
		{
			if (m_term1.IsEmpty())
			{
				throw new CalculationFailureException("Cannot invert an empty trace.");
			}
		}

		unsafe protected override void DoMath()
		{
			if (m_term1.IsFunction())
			{
				FTSCommon.TraceData_FunctionalData output = PrepareOutputFunction();

				// With a logarithmic y unit, inversion is negation (0 - f), because log(1/x) =
				// -log(x). With any other unit it is 1/f.
				if (FTSCommon.UnitProperties.IsLogUnit(output.GetYAxisUnit()))
					output.SetFunction(new DortaTo.Subtraction(new DortaTo.Scalar(0.0), output.GetDisplayedFunction()));
				else
					output.SetFunction(new DortaTo.Division(new DortaTo.Scalar(1.0), output.GetDisplayedFunction()));

			}
			else
			{
				spectrum_t* output = GetOutputTrace();

				if (Module1.FTS_InvertSpectrum(output) != 0)
				{
					throw new CalculationFailureException("Failed to invert the given trace.");
				}
			}
		}
	}
}

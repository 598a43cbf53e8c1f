namespace FTSTraceMath
{
	/// <summary>
	/// Zeros out a trace between the set upper and lower limits.
	/// </summary>
	/// <remarks>
	///  \ingroup zero_out
	/// </remarks>
	public class TraceMath_ZeroOutTrace : TraceMath_UnaryOperatorOnXAxisRegion
	{
		protected override void CheckParameters()
		{
			if (m_term1.IsFunction())
				throw new CalculationFailureException("Cannot zero out a function");

			// Equal limits are allowed; only a reversed range fails.
			if (m_lowerLimit > m_upperLimit)
				throw new CalculationFailureException("Zero out failed, stop index is smaller than start index.");
		}
	}

}

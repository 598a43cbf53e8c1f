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
		public TraceMath_ZeroOutTrace(double lowLimit, double upperLimit, FTSCommon.Unit limitUnit)
		{
			SetXAxisRegion(lowLimit, upperLimit, limitUnit);
		}

		/// <summary>
		/// The samples within the limits are set to zero in place on the output trace.
		/// </summary>
		protected override unsafe void DoMath()
		{
			spectrum_t* output = GetOutputTrace();
			uint from = 0, to = 0;
			GetIndexRangeInTrace(GetOutputArray(), ref from, ref to);
			if (0 != Module1.FTS_ZeroOutSpectrum(output, from, to))
				throw new CalculationFailureException("Failed to zero out the given trace.");
		}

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

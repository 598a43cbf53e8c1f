namespace FTSTraceMath
{
	/// <summary>
	/// Phase corrects the given interferogram.
	/// </summary>
	/// <remarks>
	///  \ingroup phase_correction
	/// </remarks>
	public class TraceMath_PhaseCorrectInterferogram : TraceMath_UnaryOperator
	{
		//note that m_term1 is the input trace, m_output is the output trace
		protected float m_minWavenr;
		protected float m_maxWavenr;

		public TraceMath_PhaseCorrectInterferogram()
		{

		}

	
		/// <summary>
		/// The wavenumber limits are write-only here, and no check in this class orders minimum
		/// against maximum.
		/// </summary>
		public float MinimumWavenumber
		{
			set
			{
				m_minWavenr = value;
			}
		}

		public float MaximumWavenumber
		{
			set
			{
				m_maxWavenr = value;
			}
		}

		/// <summary>
		/// Corrects the phase of the output interferogram in place over the wavenumber band.
		/// </summary>
		protected override unsafe void DoMath()
		{
			spectrum_t* output = GetOutputTrace();
			FTSCommon.FTSpectrum spectrum = GetOutputArray().GetFTSpectrum();
			double samplingDistance_cm = (null == spectrum) ? 0.0 : spectrum.SamplingDistance_cm;
			float offset = (null == spectrum) ? 0.0f : (float)spectrum.InterferogramOffset;
			double* phaseCoefficients = stackalloc double[3];
			double residual;
			int shift;
			if (0 != Module1.FTS_PhaseCorrectInterferogram_Array(output->I, output->length, samplingDistance_cm, m_minWavenr, m_maxWavenr, offset, phaseCoefficients, &residual, &shift, 1))
				throw new CalculationFailureException("Failed to phase correct the given interferogram.");
		}

		protected override void CheckParameters()
		{
			// Only interferograms pass: functions and spectra are both rejected.
			if (m_term1.IsFunction())
				throw new CalculationFailureException("Cannot phase correct a function");
			
			if( m_term1.IsSpectrum())
				throw new CalculationFailureException("PhaseCorrectInterferogram called with a spectrum as input.");
		}
	}
}

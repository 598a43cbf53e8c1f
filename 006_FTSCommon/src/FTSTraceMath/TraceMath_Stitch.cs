/*
 * Joins two array traces into one output trace. CheckParameters rejects functions, empty inputs, a
 * mix of interferogram and non-interferogram, and unit pairs that cannot be converted. Both DoMath
 * variants where the output is one of the inputs delegate to DoMath_OutputDisjointFromInput. That
 * method copies both inputs into scratch spectra, brings the second into the first's units, and
 * calls the native stitch routine with the overlap option. It then copies the environmental
 * properties of the first input to the output.
 */
namespace FTSTraceMath
{
	/// <summary>
	/// Stitches two overlapping traces together.
	/// </summary>
	/// <remarks>
	///  \ingroup stitching
	/// </remarks>
	public class TraceMath_Stitch : TraceMath_BinaryOperator
	{
		/// <summary>
		/// These values are cast directly to STITCH_OPTION in the native call, so their numbers
		/// must match that enum.
		/// </summary>
		public enum OVERLAPPING_REGION_OPTION
		{
			OVERLAP_REGION_KEEP_ORIGINALS = 0,
			OVERLAP_REGION_AVERAGE = 1
		}

		/// <summary>
		/// Defaults to averaging in the constructor.
		/// </summary>
		protected OVERLAPPING_REGION_OPTION m_overlapOption;

		public OVERLAPPING_REGION_OPTION OverlapRegionOption
		{
			set
			{
				m_overlapOption = value;
			}
		}

		/// <summary>
		/// Scratch copies of the two inputs, replaced on every stitch.
		/// </summary>
		private FTSCommon.FTSpectrum m_tempSpec1 = null;
		private FTSCommon.FTSpectrum m_tempSpec2 = null;

		public TraceMath_Stitch()
		{
			m_overlapOption = OVERLAPPING_REGION_OPTION.OVERLAP_REGION_AVERAGE;
			
		}


		protected override void CheckParameters()
		{
			// Runs first so that both terms exist before they are dereferenced below.
			base.CheckParametersExists();

			if (m_term1.IsFunction())
					throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
						+ ". Input one is not an array trace.");
			if (m_term2.IsFunction())
				throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
					+ ". Input two is not an array trace.");


			if (m_term1.IsEmpty())
				throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
					+ ". Input one is empty.");
			if (m_term2.IsEmpty())
				throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
					+ ". Input two is empty.");

			// Both inputs must be interferograms, or neither may be.
			if (m_term1.IsInterferogram() != m_term2.IsInterferogram())
				throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
					+ ". Inputs have different type.");
			
			FTSCommon.TraceData_ArrayData data1 = m_term1.GetData() as FTSCommon.TraceData_ArrayData;
			FTSCommon.TraceData_ArrayData data2 = m_term2.GetData() as FTSCommon.TraceData_ArrayData;
			
			// Units only need to be convertible, not equal; the second input is converted to the
			// first's units during the math step.
			if (!AreConvertableUnits(data1.GetYAxisUnit(), data2.GetYAxisUnit()))
					throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
						+ ". Inputs have different y-axis units.");

			if (!AreConvertableUnits(data1.GetXAxisUnit(), data2.GetXAxisUnit()))
					throw new CalculationFailureException("Could not calculate trace " + m_output.ToString()
						+ ". Inputs have different x-axis units.");
		}

		/// <summary>
		/// Works for an aliased output because both inputs are copied into scratch spectra before
		/// the output is overwritten with term1's data.
		/// </summary>
		protected override void DoMath_OutputIsTerm1()
		{			
			// delegate to DoMath_OutputDisjointFromInput.
			DoMath_OutputDisjointFromInput();

	
		}

		protected override void DoMath_OutputIsTerm2()
		{
			// delegate to DoMath_OutputDisjointFromInput.
			DoMath_OutputDisjointFromInput();


		}

		/// <summary>
		/// Both inputs are copied to the scratch spectra first (the output may be one of them),
		/// the second is brought into the units of the first, and the native routine stitches
		/// them into the output.
		/// </summary>
		protected override unsafe void DoMath_OutputDisjointFromInput()
		{
			FTSCommon.TraceData_ArrayData data1 = GetTerm1Array();
			m_tempSpec1 = new FTSCommon.FTSpectrum(1, false, false);
			m_tempSpec2 = new FTSCommon.FTSpectrum(1, false, false);
			FTSCommon.SpectrumManagement.CopySpectrum(m_tempSpec1.GetRawData(), data1.GetRawData());
			FTSCommon.SpectrumManagement.CopySpectrum(m_tempSpec2.GetRawData(), GetTerm2Array().GetRawData());
			// The x unit is converted first, then the y unit, each built from the first scratch
			// spectrum's unit code.
			m_tempSpec2.ConvertTo(FTSCommon.Unit.Create((int)m_tempSpec1.xAxisUnit));
			m_tempSpec2.ConvertTo(FTSCommon.Unit.Create((int)m_tempSpec1.yAxisUnit));
			// The output first receives term1's data and then serves as the native routine's
			// destination buffer.
			FTSCommon.TraceData_ArrayData output = m_output.CopyDataToTrace(data1) as FTSCommon.TraceData_ArrayData;
			int ret = Module1.FTS_StitchSpectra(output.GetRawData(), m_tempSpec1.GetRawData(), m_tempSpec2.GetRawData(), (STITCH_OPTION)m_overlapOption);
			if (0 != ret)
			{
				// The native error code is included so that failures can be told apart.
				throw new CalculationFailureException(System.String.Format("Failed to stitch trace {0:S}, error code: {1:D}", m_output.ToString(), ret));
			}
			// Only term1 supplies the copied properties; term2's are dropped.
			SetPropertiesOfOutputTrace(data1);
		}

		protected override void SetPropertiesOfOutputTrace(FTSCommon.TraceData src)
		{

			FTSCommon.ISpectrum output = (m_output.GetData() as FTSCommon.TraceData_ArrayData).GetSpectrum();
			FTSCommon.ISpectrum source = (src as FTSCommon.TraceData_ArrayData).GetSpectrum();

			output.Temperature = source.Temperature;
			output.Pressure = source.Pressure;
			output.RelativeHumidity = source.RelativeHumidity;
			output.Air_measureOptions = source.Air_measureOptions;

			output.HasHumiditySensor = source.HasHumiditySensor;
			output.HasTemperatureSensor = source.HasTemperatureSensor;
			output.HasPressureSensor = source.HasPressureSensor;
			// The average count is reset to 1, whatever the averaging counts of the sources.
			output.AverageNum = 1;
		}
	}
}

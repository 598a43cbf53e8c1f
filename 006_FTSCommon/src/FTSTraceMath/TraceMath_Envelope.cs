namespace FTSTraceMath
{
	public class TraceMath_Envelope : TraceMath_UnaryOperator
	{
		/// <summary>
		/// No input checks are made, so empty traces and functions reach the calculation.
		/// </summary>
		protected override void CheckParameters()
		{
		}

		/// <summary>
		/// The envelope of the input trace (an interferogram) is calculated natively into the
		/// output trace.
		/// </summary>
		protected unsafe override void DoMath()
		{
			if (m_term1.IsFunction())
			{
				throw new CalculationFailureException("Cannot calculate the envelope of a function.");
			}
			FTSCommon.TraceData_ArrayData input = GetTerm1Array();
			FTSCommon.TraceData_ArrayData output = m_output.CopyDataToTrace(input) as FTSCommon.TraceData_ArrayData;
			if (0 != Module1.FTS_CalculateEnvelope(input.GetRawData(), output.GetRawData()))
			{
				throw new CalculationFailureException("Failed to calculate the envelope of the given trace.");
			}
		}
	}
}

using System;

namespace FTSTraceMath
{
	/// <summary>
	/// This operator smoothes a trace using the given smoothing method.
	/// </summary>
	/// <remarks>
	///  \ingroup smooth
	/// </remarks>
	public class TraceMath_SmoothTrace : TraceMath_UnaryOperatorOnXAxisRegion
	{
		protected int m_type;
		protected int m_param1;
		protected int m_param2;

		public TraceMath_SmoothTrace(int type, int param1, int param2)
		{
			m_type = type;
			m_param1 = param1;
			m_param2 = param2;
		}

		/// <summary>
		/// Smooths the samples within the limits in place on the output trace.
		/// </summary>
		protected override unsafe void DoMath()
		{
			spectrum_t* output = GetOutputTrace();
			uint from = 0, to = 0;
			GetIndexRangeInTrace(GetOutputArray(), ref from, ref to);
			if (0 != Module1.FTS_Smooth(output, m_type, m_param1, m_param2, from, to))
				throw new CalculationFailureException("Failed to smooth the given trace.");
		}

		public int Type
		{
			set
			{
				m_type = value;
			}
		}

		/// <summary>
		/// The meaning of both parameters depends on Type, and neither is range-checked in this
		/// class.
		/// </summary>
		public int Parameter1
		{
			set
			{
				m_param1 = value;
			}
		}

		public int Parameter2
		{
			set
			{
				m_param2 = value;
			}
		}

		protected override void CheckParameters()
		{
			if (m_term1.IsFunction())
				throw new CalculationFailureException("Cannot smooth a function");
			// Types 0 to 5 are accepted; negative values are not rejected by this check.
			if (m_type >= 0x6)
				throw new CalculationFailureException("Illegal type argument to TraceMath_SmoothTrace::DoOperation.");
		} 
	}
}

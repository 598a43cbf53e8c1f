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

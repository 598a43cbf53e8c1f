using System;

namespace FTSTraceMath
{
	/// <summary>
	/// Class: TraceMath_Derivative
	/// </summary>
	public abstract class TraceMath_Derivative : TraceMath_UnaryOperator
	{
		/// <summary>
		/// The numeric values of these members are fixed, so a stored or cast value keeps mapping
		/// to the same kind of derivative.
		/// </summary>
		public enum DerivativeType
		{
			FINITE_DIFFERENCE = 0,
			SAVITSKY_GOLAY = 1,
		}

		public TraceMath_Derivative()
		{
		}

		/// <summary>
		///  Creates a derivative object of the given type.
		/// </summary>
		public static TraceMath_Derivative Create(DerivativeType type)
		{
			// Both kinds start at first order; callers change Order afterwards if they need a
			// higher one.
			switch (type)
			{
				case DerivativeType.FINITE_DIFFERENCE:
					return new TraceMath_FiniteDifferenceDerivative((byte)1);
				case DerivativeType.SAVITSKY_GOLAY:
					return new TraceMath_SavitskyGolayDerivative((byte)1);
				default:
					throw new ArgumentException("Illegal type of derivative given");
			}
		}

		/// <summary>
		/// degree of derivative. 1= first derivative. 2 = second deriv. Max deriv is 5th order.
		/// </summary>
		protected byte m_order;
		public byte Order
		{
			// Only values above 5 are rejected; 0 passes this setter unchanged.
			set
			{
				if (value > 5)
				{
					throw new ArgumentException("Cannot calculate orders of derivatives higher than 5. ");
				}
				m_order = value;
			}
			get
			{
				return m_order;
			}
		}

		protected byte m_type;

		/// <summary>
		/// Takes the derivative in place on the output trace, over its x values.
		/// </summary>
		protected override unsafe void DoMath()
		{
			spectrum_t* output = GetOutputTrace();
			FTSCommon.SpectrumManagement.AddXArrayToSpectrum(output);
			if (0 != Module1.FTS_Derivative_Array(output->X, output->I, output->length, (uint)FTSCommon.ValueFormat.VALUE_FORMAT_ARRAY, m_order, m_type))
			{
				throw new CalculationFailureException("Failed to calculate the derivative of the given trace.");
			}
		}

		protected override void CheckParameters()
		{
			// Empty traces and functions are rejected before any derivative is attempted, so
			// DoMath never sees either.
			if (m_term1.IsEmpty())
			{
				throw new CalculationFailureException("Cannot calculate the derivative of an empty trace.");
			}

			if (m_term1.IsFunction())
			{
				throw new CalculationFailureException("Cannot calculate the derivative of a function.");
			}
		}
	}
}

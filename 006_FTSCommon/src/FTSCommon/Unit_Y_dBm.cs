/*
 * Logarithmic power in dBm, code 0x8003, plus a normalized variant, code 0x8004, that inherits its
 * conversions. Both dBm codes pass through unchanged, while mW and normalized mW (0x8005, 0x8006)
 * become 10·log10 of the value. GetEquivalentLinearUnit returns the matching mW unit.
 */
using System;
using DortaTo;

namespace FTSCommon
{
	public class Unit_Y_dBm : Unit_Power
	{
		public Unit_Y_dBm ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_dBm ();
		}
		public override bool CanUseSIPrefix()
		{
			return false;
		}
		public override int PrefixOrder ()
		{
			return 0;
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			switch(previousUnit)
			{
				case 0x8004:
				case 0x8003:
				return value;
				case 0x8005:
				case 0x8006:
				// Zero and negative powers give -150 instead of a logarithm. For example, 1 mW
				// gives 0, 100 mW gives 20, and 0 mW gives -150.
				return value <= 0 ?  -150 : Math.Log10(value) * 10;
			}
			throw new ConversionException(string.Format("Illegal unit conversion from {0:d} to dBm",Create(previousUnit).ToString()));
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			int yAxisUnit = ToYAxisUnit();
			// Nothing changes when the output unit already has the code that ToYAxisUnit()
			// returns.
			if(function.OutputUnit.ToInt() != yAxisUnit)
			{
				if((function.OutputUnit.ToInt()) == 0x8005 || (function.OutputUnit.ToInt()) == 0x8006)
				{
					function.function = new Multiplication(new Log10(function.function),new Scalar(10));
					function.OutputUnit = Copy ();
				}
				else if((function.OutputUnit.ToInt()) == 0x8004 || (function.OutputUnit.ToInt()) == 0x8003)
				{
					// Plain and normalized dBm share one scale, so only the label changes.
					function.OutputUnit = Copy ();
				}
				else
				{
					// Any other output unit is handed to Unit_Y_Log's ConvertFunctionTo, and this
					// method does not relabel it.
					new Unit_Y_Log().ConvertFunctionTo(function);
				}
			}
		}
		public override Unit Differentiate ()
		{
			return new Unit_Y_dB ();
		}
		public override int ToInt ()
		{
			return 0x8003;
		}
		public override bool IsLinear ()
		{
			return false;
		}
		public override Unit GetEquivalentLinearUnit ()
		{
			return new Unit_Y_mW ();
		}
		public override string ToString ()
		{
			return "dBm";
		}
		public override string ToString_NoPrefix ()
		{
			return "dBm";
		}
		public override string ToString_Description ()
		{
			return "Power";
		}
		public override bool IsLogPower()
		{
			return true;
		}
	}
	/// <summary>
	/// Keeps the dBm maths unchanged; only the code, IsNormalized and the linear partner differ.
	/// </summary>
	public class Unit_Y_dBm_norm : Unit_Y_dBm
	{
		public Unit_Y_dBm_norm ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_dBm_norm ();
		}
		public override int ToInt ()
		{
			return 0x8004;
		}
		public override bool IsNormalized ()
		{
			return true;
		}
		public override Unit GetEquivalentLinearUnit ()
		{
			return new Unit_Y_mW_norm ();
		}
	}
}

/*
 * Linear power in mW, code 0x8005, plus a normalized variant, code 0x8006, forming the inverse
 * pair of the dBm classes. Values in either mW code pass through unchanged, while either dBm code
 * becomes 10^(0.1·value). PrefixOrder -3 relates mW to W, and GetEquivalentLogUnit returns the
 * matching dBm unit.
 */
using System;
using DortaTo;

namespace FTSCommon
{
	public class Unit_Y_mW : Unit_Power
	{
		public Unit_Y_mW ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_mW ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			switch (previousUnit)
			{
				case 0x8006:
				case 0x8005:
					return value;
				case 0x8003:
				case 0x8004:
					// Inverse of the dBm formula: 0 gives 1 mW, 20 gives 100 mW, and -150 gives
					// 1e-15 mW rather than 0.
					return Math.Pow(10,(0.1*value));
			}
			throw new ConversionException("Illegal unit conversion, cannot convert a value in '"+Create(previousUnit).ToString()+"' to mW");
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			Unit OutputUnit = function.OutputUnit;
			// Compares against ToInt(), which the normalized subclass overrides, so each variant
			// skips conversion only for its own code.
			if(ToInt() != OutputUnit.ToInt())
			{
				if((function.OutputUnit.ToInt()) == 0x8003 || (function.OutputUnit.ToInt()) == 0x8004)
				{
					// Scales the old function by Scalar(0.1) and then wraps it in Pow10, matching
					// the 10^(0.1·value) in ConvertValueTo.
					function.function = new Pow10(new Multiplication(function.function,new Scalar(0.1)));
					function.OutputUnit = Copy ();
				}
				else if((function.OutputUnit.ToInt()) == 0x8006)
				{
					function.OutputUnit = Copy ();
				}
				else if((function.OutputUnit.ToInt()) == 0x8005)
				{
					function.OutputUnit = Copy ();
				}
				else
				{
					// Other output units go to Unit_No_Unit's ConvertFunctionTo instead of
					// throwing here.
					new Unit_No_Unit().ConvertFunctionTo(function);
				}
			}
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return -3;
		}
		public override int ToInt ()
		{
			return 0x8005;
		}
		public override Unit GetEquivalentLogUnit ()
		{
			return new Unit_Y_dBm ();
		}
		public override string ToString ()
		{
			return "mW";
		}
		public override string ToString_NoPrefix ()
		{
			return "W";
		}
		public override string ToString_Description()
		{
			return "Power";
		}
		public override bool IsLinearPower()
		{
			return true;
		}
	}
	/// <summary>
	/// Reuses ConvertFunctionTo and the prefix settings of mW. Its ConvertValueTo override has the
	/// same cases and formula and differs only in the error text.
	/// </summary>
	public class Unit_Y_mW_norm : Unit_Y_mW
	{
		public Unit_Y_mW_norm ()
		{
		}
		public override Unit Copy()
		{
			return new Unit_Y_mW_norm();
		}
		public override int ToInt ()
		{
			return 0x8006;
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			switch(previousUnit)
			{
				case 0x8006:
				case 0x8005:
				return value;
				case 0x8003:
				case 0x8004:
				return Math.Pow(10,0.1*value);
			}
			throw new ConversionException("Illegal unit conversion, cannot convert a value in '"+Create(previousUnit).ToString()+"' to mW_norm");
		}
		public override bool IsNormalized ()
		{
			return true;
		}
		public override Unit GetEquivalentLogUnit ()
		{
			return new Unit_Y_dBm_norm ();
		}
	}
}

/*
 * Percentages, code 0x8007, as a Unit_Fraction. ConvertValueTo and ConvertFunctionTo accept the
 * same sources: percent itself, code 0x8011 scaled by 100, and codes 0x8012 and 0x800e raised as
 * powers of ten before scaling. Differentiate maps percent to percentage points.
 */
using System;
using DortaTo;

namespace FTSCommon
{
	public class Unit_Y_Percent : Unit_Fraction
	{
		public Unit_Y_Percent ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_Percent ();
		}
		public override Unit Differentiate()
		{
			return new Unit_Y_PercentagePoints();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == 0x8007) {
				return value;
			} else if (previousUnit == 0x8011) {
				// A 0x8011 value of 0.25 becomes 25.
				return value * 100;
			} else {
				switch (previousUnit) {
				case 0x8012:
				case 0x800e:
					// Ten to the value, then times 100: a value of -1 gives 0.1 * 100 = 10, and 0
					// gives 100.
					return Math.Pow (10, value) * 100;
				}
			}
			throw new ConversionException ("Cannot convert a spectrum with y-axis unit: '" + Create(previousUnit).ToString() + "' to percent. ");
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			// The output is already percent, so the function and its output unit are left alone.
			if((function.OutputUnit.ToInt()) == 0x8007)
			{
				
			}
			else if((function.OutputUnit.ToInt()) == 0x8011)
			{
				function.function = new Multiplication(function.function,new Scalar(100));
				function.OutputUnit = Copy ();
			}
			else if((function.OutputUnit.ToInt()) == 0x8012 || (function.OutputUnit.ToInt()) == 0x800e)
			{
				// Uses the same maths as ConvertValueTo, built as a tree: Pow10 of the old
				// function times Scalar(100). The output unit is then set to percent.
				function.function = new Multiplication(new Pow10(function.function),new Scalar(100));
				function.OutputUnit = Copy ();
			}
			else
			{
				throw new ConversionException("Cannot convert a spectrum with y-axis unit: '" + function.OutputUnit.ToString() + "' to percent. ");
			}
		}
		public override bool CanUseSIPrefix()
		{
			return false;
		}
		public override int PrefixOrder ()
		{
			return 0;
		}
		public override int ToInt ()
		{
			return 0x8007;
		}
		public override string ToString ()
		{
			return "%";
		}
		public override string ToString_NoPrefix ()
		{
			return "%";
		}
		public override string ToString_Description()
		{
			return "Percentage";
		}
		public override bool IsLogPower()
		{
			return false;
		}
	}
}

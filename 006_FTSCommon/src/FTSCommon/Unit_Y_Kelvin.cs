/*
 * Temperature in Kelvin, code 0x800b, as a Unit_Temperature. ConvertValueTo accepts only Kelvin
 * and Celsius (0x800a) sources and uses the ABSOLUTE_ZERO offset it shares with the Celsius class.
 */
namespace FTSCommon
{
	public class Unit_Y_Kelvin : Unit_Temperature
	{
		public Unit_Y_Kelvin ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_Kelvin ();
		}
		public override int ToInt ()
		{
			return 0x800b;
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == 0x800b) {
				return value;
			} else if (previousUnit == 0x800a) {
				// This is the exact inverse of the Celsius conversion, which subtracts ABSOLUTE_ZERO.
				return value + ABSOLUTE_ZERO;
			} else {
				// Any other source, such as a pressure or angle code, throws, and the message
				// names that source through Create.
				throw new ConversionException ("Illegal unit conversion. Cannot convert value from " + Create (previousUnit).ToString () + " to Kelvin.");
			}
		}
		public override string ToString ()
		{
			return "K";
		}
		public override string ToString_NoPrefix ()
		{
			return "K";
		}
	}
}

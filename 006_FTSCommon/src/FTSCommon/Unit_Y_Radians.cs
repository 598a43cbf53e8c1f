/*
 * Angles in radians, code 0x8008, as a Unit_Angle. ConvertValueTo mirrors the degrees class: it
 * returns radians unchanged, converts degrees (0x8009), and throws for any other code.
 */
namespace FTSCommon
{
	public class Unit_Y_Radians : Unit_Angle
	{
		public Unit_Y_Radians ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_Radians ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if(previousUnit == 0x8009)
			{
				// Uses the same 3.141592 as the degrees class, so 180 deg gives 3.141592 rad and a
				// round trip returns the input up to rounding.
				return value * 3.141592 /180;
			}
			else if(previousUnit == 0x8008)
			{
				return value;
			}
			throw new ConversionException("Illegal unit conversion. Cannot convert value from "+Create(previousUnit).ToString() + " to radians");
		}
		public override int ToInt ()
		{
			return 0x8008;
		}
		public override string ToString ()
		{
			return "rad";
		}
		public override string ToString_NoPrefix ()
		{
			return "rad";
		}
	}
}

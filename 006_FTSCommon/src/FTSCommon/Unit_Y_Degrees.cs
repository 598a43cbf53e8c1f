/*
 * Angles in degrees, code 0x8009, as a Unit_Angle. ConvertValueTo returns degrees unchanged,
 * converts radians (0x8008), and throws a ConversionException for any other code.
 */
namespace FTSCommon
{
	public class Unit_Y_Degrees : Unit_Angle
	{
		public Unit_Y_Degrees ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_Degrees ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if(previousUnit == 0x8009)
			{
				return value;
			}
			else if(previousUnit == 0x8008)
			{
				// Multiplies by 180 and then divides by 3.141592, so 3.141592 rad gives exactly
				// 180 deg.
				return (value * 180) / 3.141592;
			}
			throw new ConversionException("Illegal unit conversion. Cannot convert value from "+Create(previousUnit).ToString() + " to degrees");
		}
		public override int ToInt ()
		{
			return 0x8009;
		}
		public override string ToString ()
		{
			return "deg";
		}
		public override string ToString_NoPrefix ()
		{
			return "deg";
		}
	}
}

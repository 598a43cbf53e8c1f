namespace FTSCommon
{
	/// <summary>
	/// Celsius temperature, id 0x800a. It converts only from itself or from Kelvin (0x800b).
	/// </summary>
	public class Unit_Y_Celsius : Unit_Temperature
	{
		public Unit_Y_Celsius ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_Celsius ();
		}
		public override int ToInt ()
		{
			return 0x800a;
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == 0x800a) {
				return value;
			} else if (previousUnit == 0x800b) {
				// ABSOLUTE_ZERO is subtracted from a Kelvin value here. Kelvin adds it, so the two
				// methods stay inverse.
				return value - ABSOLUTE_ZERO;
			} else {
				throw new ConversionException ("Illegal unit conversion. Cannot convert value from " + Create (previousUnit).ToString () + " to degrees Celsius.");
			}
		}
		public override string ToString ()
		{
			return "°C";
		}
		public override string ToString_NoPrefix ()
		{
			return "°C";
		}
	}
}

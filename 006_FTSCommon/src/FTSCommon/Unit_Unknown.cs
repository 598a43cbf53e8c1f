/*
 * Fallback unit for an unknown unit, code 0xffff; all three text forms return the same string.
 */
namespace FTSCommon
{
	public class Unit_Unknown : Unit
	{
		public Unit_Unknown ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Unknown ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			// Returns the value untouched for any previousUnit, even codes that every other unit
			// rejects, so converting to this unit never throws.
			return value;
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
			return 0xffff;
		}
		public override string ToString ()
		{
			return "Unknown unit";
		}
		public override string ToString_NoPrefix ()
		{
			return "Unknown unit";
		}
		public override string ToString_Description ()
		{
			return "Unknown unit";
		}
	}
}

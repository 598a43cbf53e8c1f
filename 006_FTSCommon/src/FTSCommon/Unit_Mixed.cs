/*
 * Marker unit for mixed units, code 0x8010. It takes no SI prefix, and ConvertValueTo returns its
 * input unchanged whatever the source code is, so converting to it neither scales nor rejects a
 * value.
 */
namespace FTSCommon
{
	public class Unit_Mixed : Unit
	{
		public Unit_Mixed ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Mixed ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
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
			return 0x8010;
		}
		public override string ToString ()
		{
			return "Mixed Units";
		}
		public override string ToString_NoPrefix ()
		{
			return "Mixed Units";
		}
		public override string ToString_Description ()
		{
			// Unlike the other two text forms, the description is padded with a space on each
			// side.
			return " Mixed Units ";
		}
	}
}

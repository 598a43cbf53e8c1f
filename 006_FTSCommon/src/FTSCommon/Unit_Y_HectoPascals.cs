/*
 * Pressure in hPa, code 0x800c, as a Unit_Pressure. PrefixOrder 2 relates the shown hPa to the Pa
 * of ToString_NoPrefix, and conversion comes from the base class.
 */
namespace FTSCommon
{
	public class Unit_Y_HectoPascals : Unit_Pressure
	{
		public Unit_Y_HectoPascals ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_HectoPascals ();
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return 2;
		}
		public override int ToInt ()
		{
			return 0x800c;
		}
		public override string ToString ()
		{
			return "hPa";
		}
		public override string ToString_NoPrefix ()
		{
			return "Pa";
		}
	}
}

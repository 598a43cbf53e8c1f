/*
 * Pixel-number x axis, code 0x0009, built on Unit_X_AxisUnit like the index unit. It takes no SI
 * prefix, and value conversion is left to the base class.
 */
namespace FTSCommon
{
	public class Unit_X_Pixel: Unit_X_AxisUnit
	{
		public Unit_X_Pixel ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_Pixel();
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
			return 0x0009;
		}
		public override string ToString ()
		{
			return "Pixel";
		}
		public override string ToString_NoPrefix ()
		{
			return "Pixel";
		}
		public override string ToString_Description()
		{
			return "Pixel number";
		}
	}
}

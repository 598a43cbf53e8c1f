/*
 * Percentage points, code 0x800f, which is the unit Unit_Y_Percent.Differentiate returns. It is a
 * plain Unit_Y_AxisUnit with no SI prefix and no conversion of its own, and it returns false from
 * IsLogPower.
 */
namespace FTSCommon
{
	public class Unit_Y_PercentagePoints: Unit_Y_AxisUnit
	{
		public Unit_Y_PercentagePoints ():
			base()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_PercentagePoints ();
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
			return 0x800f;
		}
		public override string ToString ()
		{
			return "pp";
		}
		public override string ToString_NoPrefix ()
		{
			return "pp";
		}
		public override string ToString_Description ()
		{
			return "Percentage Points";
		}
		public override bool IsLogPower()
		{
			return false;
		}
	}
}

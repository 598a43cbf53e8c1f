/*
 * Arbitrary y unit, code 0x8001, derived directly from Unit. It has no ConvertValueTo of its own,
 * takes no SI prefix, and returns false from IsLogPower.
 */
namespace FTSCommon
{
	public class Unit_Y_AU : Unit
	{
		public Unit_Y_AU ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_Y_AU();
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
			return 0x8001;
		}
		public override string ToString ()
		{
			return "A.U.";
		}
		public override string ToString_NoPrefix ()
		{
			return "A.U.";
		}
		public override string ToString_Description ()
		{
			return "Arbitrary Unit";
		}
		public override bool IsLogPower()
		{
			return false;
		}
	}
}

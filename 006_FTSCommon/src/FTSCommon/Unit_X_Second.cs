/*
 * Time in seconds, code 0x0008, as a Unit_Time. Unlike the index and pixel units it allows an SI
 * prefix, and PrefixOrder 0 means ToString already is the unprefixed form.
 */
namespace FTSCommon
{
	public class Unit_X_Second : Unit_Time
	{
		public Unit_X_Second ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_Second();
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return 0;
		}
		public override int ToInt ()
		{
			return 0x0008;
		}
		public override string ToString ()
		{
			return "s";
		}
		public override string ToString_NoPrefix ()
		{
			return "s";
		}
		public override string ToString_Description()
		{
			return "Time";
		}
	}
}

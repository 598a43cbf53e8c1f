/*
 * Optical path difference in cm, code 0x01, on Unit_X_AxisUnit. PrefixOrder -2 relates the shown
 * cm to the metre form that ToString_NoPrefix returns.
 */
namespace FTSCommon
{
	public class Unit_X_cm : Unit_X_AxisUnit
	{
		public Unit_X_cm(): base()
		{

		}
		public override Unit Copy ()
		{
			return new Unit_X_cm();
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return (-2);
		}
		public override int ToInt ()
		{
			return 0x01;
		}
		public override string ToString ()
		{
			return "cm";
		}
		public override string ToString_NoPrefix ()
		{
			return "m";
		}
		public override string ToString_Description()
		{
			return "Optical Path Difference";
		}
	}
}

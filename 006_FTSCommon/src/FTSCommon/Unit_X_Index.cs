/*
 * Unitless index x axis, code 0x0007, whose value conversion comes from Unit_X_AxisUnit. It takes
 * no SI prefix, prints as a dash, and its description reads Index.
 */
using System;

namespace FTSCommon
{
	public class Unit_X_Index : Unit_X_AxisUnit
	{
		public Unit_X_Index ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_Index();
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
			return 0x0007;
		}
		public override string ToString ()
		{
			return "-";
		}
		public override string ToString_NoPrefix ()
		{
			return "-";
		}
		public override string ToString_Description ()
		{
			return "Index";
		}
	}
}

/*
 * Power-analysis settings that reuse the x-range limits, defaults and XML layout of
 * XLimitedAnalysisSettings, and differ only in the element name PowerAnalysis and in cloning to
 * their own type.
 */
namespace FTSCommon
{
	public class PowerAnalysisSettings : XLimitedAnalysisSettings
	{
		public PowerAnalysisSettings()
			:base()
		{ }

		public override object Clone()
		{
			PowerAnalysisSettings clonedObject = new PowerAnalysisSettings();
			clonedObject.SetTo(this);

			return (object)clonedObject;
		}

		public override string SerializedName()
		{
			return "PowerAnalysis";
		}

		public PowerAnalysisSettings op_Assign(PowerAnalysisSettings other)
		{
			base.SetTo(other);
			return this;
		}
    }
}

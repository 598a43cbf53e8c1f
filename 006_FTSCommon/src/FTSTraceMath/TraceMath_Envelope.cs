namespace FTSTraceMath
{
	public class TraceMath_Envelope : TraceMath_UnaryOperator
	{
		/// <summary>
		/// No input checks are made, so empty traces and functions reach the calculation.
		/// </summary>
		protected override void CheckParameters()
		{
		}
	}
}

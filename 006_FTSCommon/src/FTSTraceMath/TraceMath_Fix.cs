/*
 * Unary trace operator that adds no parameter check and no math step of its own.
 */
namespace FTSTraceMath
{
	public class TraceMath_Fix : TraceMath_UnaryOperator
	{
		public TraceMath_Fix()
		{

		}

		protected override void CheckParameters()
		{
	
		}

		protected override void DoMath()
		{
			
		}
	}
}

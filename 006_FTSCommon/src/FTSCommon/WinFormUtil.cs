using System.Windows.Forms;

namespace FTSCommon
{
	public class WinFormUtil
	{
		public WinFormUtil()
		{
		}

		/// <summary>
		/// Assigning a Value outside Minimum..Maximum throws, so out-of-range values are clamped.
		/// An equal value is skipped, so ValueChanged is not raised.
		/// </summary>
		public static void SetValueOfNud(NumericUpDown nud, decimal newValue)
		{
			// Check so the value is not outside the Min or Max boundaries
			if (newValue != nud.Value)
			{
				if (newValue >= nud.Maximum)
				{
					nud.Value = nud.Maximum;
				}
				else if (newValue <= nud.Minimum)
				{
					nud.Value = nud.Minimum;
				}
				else
				{
					nud.Value = newValue;
				}
			}
		}

	}

}

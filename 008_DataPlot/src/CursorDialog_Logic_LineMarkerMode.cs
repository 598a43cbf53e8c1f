using System.Windows.Forms;

namespace DataPlot
{
	public partial class CursorDialog_Logic_LineMarkerMode
	{
		/// <summary>
		/// The absolute position may range over the full display area; a marker outside it is
		/// clamped by SetNudValue.
		/// </summary>
		public override void InitControls_AbsolutePosition(NumericUpDown nudAbsolutePosition, Label lblUnit)
		{
			nudAbsolutePosition.Minimum = (decimal)FullDisplayArea1.Left;
			nudAbsolutePosition.Maximum = (decimal)FullDisplayArea1.Right;
			SetNudValue(nudAbsolutePosition, (decimal)m_markerPosition);
			lblUnit.Text = XAxisUnit.ToString();
		}
	}
}

using System.Windows.Forms;

namespace ChromaticityPlot
{
    public partial class ChromaticityPlotControl
    {
	/// <summary>
	/// Copies the diagram that Resize, zoom and pan painted off-screen, then marks the selected colour on top.
	/// Before the first Resize there is no diagram yet and only the marker is drawn.
	/// </summary>
	private void ChromaticityPlotControl_Paint(object sender, PaintEventArgs e)
	{
	    if (bmpDiagram != null)
		e.Graphics.DrawImageUnscaled(bmpDiagram, 0, 0);
	    m_colorPlot.DrawSelectedColor(e.Graphics, Width, Height, selectedColor);
	}
    }
}

/*
 * Hosts a chromaticity plot in a WinForms control and lets the user zoom with the wheel and pan by
 * dragging. Resizing rebuilds an offscreen bitmap, copies the control's colours to the plot and
 * repaints into that bitmap. Wheel and drag handlers change the plot's coordinate range and then
 * repaint the same bitmap. Setting the selected point, or calling PrintDisplay, draws the selected
 * colour on top of the diagram.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ChromaticityPlot
{
    public partial class ChromaticityPlotControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.Container components = null;

	/// <summary>
	/// Offscreen copy of the diagram, sized to the control; it and gDiagram are replaced together
	/// on every resize with a positive size.
	/// </summary>
	private Bitmap bmpDiagram = null;
	private Graphics gDiagram = null;

	private ColorPlot m_colorPlot = null;
	private Color lineColor = System.Drawing.Color.Black;
	private Color fontColor;
	/// <summary>
	/// Holds the boxed PointF from SelectedPoint; it stays null until that setter runs, and is
	/// passed as-is to DrawSelectedColor.
	/// </summary>
	private ValueType selectedColor = null;
	private bool m_inMouseDrag = false;
	private Point m_mouseDownPosition = new Point();
	/// <summary>
	/// Set while a drag step is being applied, so that a MouseMove dispatched by
	/// Application.DoEvents inside that step is ignored.
	/// </summary>
	private bool m_inMouseMove= false;

	public ChromaticityPlotControl()
        {
	    m_colorPlot = new CIE1931Plot();

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

	    m_inMouseDrag = false;
	    m_inMouseMove = false;

	    // Enable the OnPaint method and turn on double buffering in so that the
	    // form does not flicker.
	    this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,
		true);   

	    selectedColor = null;
	}

	[
	Description("The selected colors chromaticity coordinates"),
	Category("Properties")
	]
	public System.Drawing.PointF SelectedPoint
	{
	    set
	    {
		selectedColor = value;

		Invalidate(true);
	    }
	}

	/// <summary>
	/// The uint sizes are cast to int, so values above int.MaxValue wrap to negative and the plot's
	/// zero-size check then skips the diagram.
	/// </summary>
	public void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
	{
	    m_colorPlot.PaintDiagram(g, (int)plotWidth, (int)plotHeight);
	    m_colorPlot.DrawSelectedColor(g, (int)plotWidth, (int)plotHeight, selectedColor);
	}


	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
	    if( disposing )
	    {
		if(components != null)
		{
		    components.Dispose();
		}
	    }
	    base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	    this.SuspendLayout();
	    // 
	    // ChromaticityPlotControl
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.DoubleBuffered = true;
	    this.Name = "ChromaticityPlotControl";
	    this.Size = new System.Drawing.Size(157, 150);

	    this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ChromaticityPlotControl_WheelEvent);
	    this.Paint += new System.Windows.Forms.PaintEventHandler(this.ChromaticityPlotControl_Paint);
	    this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChromaticityPlotControl_MouseMove);
	    this.BackColorChanged += new System.EventHandler(this.ChromaticityPlotControl_BackColorChanged);
	    this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChromaticityPlotControl_MouseDown);
	    this.Resize += new System.EventHandler(this.ChromaticityPlotControl_Resize);
	    this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChromaticityPlotControl_MouseUp);
	    this.ResumeLayout(false);

	}
	#endregion

	private void ChromaticityPlotControl_Resize(object sender, System.EventArgs e)
	{
	    if (this != null && m_colorPlot != null
		&& Width > 0 && Height > 0)
	    {
		// The Graphics is disposed before the bitmap it draws on, then both are rebuilt at the new
		// size.
		if (gDiagram != null) gDiagram.Dispose();
		if (bmpDiagram != null) bmpDiagram.Dispose();
		bmpDiagram = new System.Drawing.Bitmap(Width, Height);
		gDiagram = Graphics.FromImage(bmpDiagram);

		m_colorPlot.BackColor = BackColor;
		m_colorPlot.lineColor = lineColor;

		m_colorPlot.PaintDiagram(gDiagram, Width, Height);
		Invalidate(true);
	    }
	}

	private void ChromaticityPlotControl_WheelEvent(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    // A negative Delta widens the visible range by 1.25; a positive one narrows it by 0.8. The
	    // plot's Zoom keeps the range inside 0 to 1.
	    if (e.Delta < 0)
	    {
	    m_colorPlot.Zoom(1.25f);
	    }
	    else
	    {
	    m_colorPlot.Zoom(0.8f);
	    }

	    m_colorPlot.PaintDiagram(gDiagram, Width, Height);
	    Invalidate(true);
	}

	private void ChromaticityPlotControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    m_inMouseDrag = true;
	    m_mouseDownPosition = new Point(e.X, e.Y);
	}

	private void ChromaticityPlotControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    m_inMouseDrag = false;
	}

	private void ChromaticityPlotControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	    if (IsInMouseDrag() && CanDragGraph(e) && IsSignificantMove(e))
	    {
		m_inMouseMove = true;
		float deltaX, deltaY, xNonLinearScale, yNonLinearScale;

		float xScale = m_colorPlot.GetXScale(Width);
		yNonLinearScale = m_colorPlot.GetYScale(Height);

		xNonLinearScale = (m_mouseDownPosition.X - e.X);
		deltaY = (float)(e.Y - m_mouseDownPosition.Y);

		// Turns the pixel offset into chromaticity units. With xScale 500 and the mouse moved 10
		// px right, deltaX is -10/500 = -0.02, so the range shifts left and the content follows
		// the mouse.
		deltaX = xNonLinearScale / xScale;

		m_colorPlot.XMin = m_colorPlot.XMin + deltaX;
		m_colorPlot.XMax = m_colorPlot.XMax + deltaX;

		deltaY = (float)(deltaY / (double)yNonLinearScale);

		m_colorPlot.YMin = (float)(m_colorPlot.YMin + deltaY);
		m_colorPlot.YMax = (float)(m_colorPlot.YMax + deltaY);
Trace.WriteLine("colorPlot (x_min, x_max)=" + m_colorPlot.XMin + ", " + m_colorPlot.XMax);
Trace.WriteLine("colorPlot (y_min, y_max)=" + m_colorPlot.YMin + ", " + m_colorPlot.YMax);

		// The anchor moves to the current point, so each step applies only the movement since the
		// previous step.
		m_mouseDownPosition.X = e.X;
		m_mouseDownPosition.Y = e.Y;

		m_colorPlot.PaintDiagram(gDiagram, Width, Height);
		Invalidate(true);
		Application.DoEvents();

		m_inMouseMove = false;
	    }
	}

	private bool CanDragGraph(System.Windows.Forms.MouseEventArgs e)
	{
	    // Refuses a drag that would push a range edge past 0 or 1. For example, with XMin at 0,
	    // moving right would lower XMin.
	    if (m_colorPlot.XMin <= 0.0 && m_mouseDownPosition.X < e.X) return false;
	    if (m_colorPlot.XMax >= 1.0 && m_mouseDownPosition.X > e.X) return false;

	    if (m_colorPlot.YMin <= 0.0 && m_mouseDownPosition.Y > e.Y) return false;
	    if (m_colorPlot.YMax >= 1.0 && m_mouseDownPosition.Y < e.Y) return false;

	    return true;
	}


	private bool IsInMouseDrag()
	{
	    return (m_inMouseDrag && !m_inMouseMove);
	}

	private bool IsSignificantMove(System.Windows.Forms.MouseEventArgs e)
	{
	    // Moves of 0 or 1 pixel on both axes are ignored and the anchor is kept, so small moves
	    // add up until one exceeds a pixel.
	    return (Math.Abs(m_mouseDownPosition.X - e.X) > 1
		    || Math.Abs(m_mouseDownPosition.Y - e.Y) > 1);
	}

	private void ChromaticityPlotControl_BackColorChanged(object sender, EventArgs e)
	{

	}
    }
}

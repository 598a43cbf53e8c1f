using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSGUI
{
	/// <summary>
	/// Base class for a single large value drawn by a subclass's PrintDisplay. Screen painting goes
	/// through a back-buffer bitmap that matches the control size.
	/// </summary>
	public abstract class AnalysisValueLabel : System.Windows.Forms.UserControl, FTSCommon.IPrintableUserControl
	{
		#region private and protected fields

		protected SolidBrush m_labelBrush;
		protected SolidBrush m_fadedBrush;
		protected SolidBrush m_illegalValueBrush;

		protected double m_value;
		protected int m_unit;
		protected bool m_error;
		protected string m_errorMessage;
		Bitmap bmpDsp;
		Graphics mdcDsp;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructors, Destructors, and Initializer

		public AnalysisValueLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Init Back Buffer
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			// Built from the size the control has at construction. A Bitmap with zero width or
			// height throws, which is why SizeChanged guards against zero.
			bmpDsp = new Bitmap(this.Width, this.Height);
			mdcDsp = Graphics.FromImage(bmpDsp);

			m_labelBrush = new SolidBrush(this.ForeColor);
			m_fadedBrush = new SolidBrush(Color.Gray);

			m_illegalValueBrush = new SolidBrush(Color.Firebrick);

			m_value = 0.0;
			m_unit = 0;

			m_error = false;
			m_errorMessage = "";

			// The text may fill 90% of the width and 80% of the height.
			m_FontScaleFactorWidth = 0.1f;
			m_FontScaleFactorHeight = 0.2f;

			// Paint is handled here rather than by the default painting; UserPaint and
			// AllPaintingInWmPaint are set above.
			this.Paint += new PaintEventHandler(On_Paint);
		}
		#endregion

		public void UpdateValue(double value, int unit, Boolean error, string errorMessage)
		{
			m_value = value;
			m_unit = unit;
			m_error = error;
			m_errorMessage = errorMessage;
			this.Invalidate();
		}

		public void UpdateValue(double value, int unit)
		{
			// With no error flag, the error message is null rather than an empty string.
			UpdateValue(value, unit, false, null);
		}

		#region Event Handlers

		public void AnalysisValueLabel_SizeChanged(object sender, System.EventArgs e)
		{
			// Keep the old buffer while the control is collapsed to zero size, since a zero-sized
			// Bitmap cannot be created.
			if (this.Width != 0 && this.Height != 0)
			{
				//Init Back Buffer
				bmpDsp = new Bitmap(this.Width, this.Height);
				mdcDsp = Graphics.FromImage(bmpDsp);
				this.Invalidate();
			}
		}

		public void AnalysisValueLabel_Load(object sender, System.EventArgs e)
		{
		}

		public void On_BackColorChanged(object sender, EventArgs e)
		{
		}

		#endregion
		#region Destructors and Intializers

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		/// <summary>
		/// Paint the graph to the analysis screen.
		/// </summary>
		protected void On_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				if (!IsZeroSize())
				{
					// The same PrintDisplay serves both printing and the screen. Here it draws
					// into the back buffer, which is then copied unscaled at the top-left corner.
					PrintDisplay(mdcDsp, (uint)this.Width, (uint)this.Height);
					Point tl = new Point(0, 0);
					e.Graphics.DrawImageUnscaled(bmpDsp, tl);
				}
			}
			catch (Exception)
			{
			}
		}

		public abstract void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight);

		protected void PrepareGraphics(Graphics g)
		{
			// Subclasses call this first so a redraw into the reused buffer starts on the
			// control's own background.
			g.Clear(this.BackColor);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
		}

		//Protected fonts		
		protected float m_FontScaleFactorWidth;
		protected float m_FontScaleFactorHeight;

		/// <summary>
		/// The centred part of a print area of the given size that the text may fill: the factors
		/// are the parts of the width and height kept free.
		/// </summary>
		protected RectangleF GetDrawingRegion(uint plotWidth, uint plotHeight)
		{
			float width = plotWidth * (1f - m_FontScaleFactorWidth);
			float height = plotHeight * (1f - m_FontScaleFactorHeight);
			return new RectangleF((plotWidth - width) * 0.5f, (plotHeight - height) * 0.5f, width, height);
		}

		/// <summary>
		/// The largest font of the control's family in which the text fits the rectangle.
		/// </summary>
		public static Font GetFontSizeThatFillsRectangle(string text, RectangleF region)
		{
			const float referenceSize = 100f;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font reference = new Font(DefaultFont.FontFamily, referenceSize, GraphicsUnit.Pixel))
			{
				SizeF size = g.MeasureString(text, reference, new PointF(0f, 0f), new StringFormat(StringFormatFlags.NoClip));
				float scale = Math.Min(region.Width / Math.Max(size.Width, 1f), region.Height / Math.Max(size.Height, 1f));
				return new Font(DefaultFont.FontFamily, Math.Max(1f, referenceSize * scale), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Writes the error message, or "---" without one, in the colour for illegal values.
		/// </summary>
		protected void DisplayInvalidValue(Graphics g, uint plotWidth, uint plotHeight)
		{
			string text = String.IsNullOrEmpty(m_errorMessage) ? "---" : m_errorMessage;
			RectangleF region = GetDrawingRegion(plotWidth, plotHeight);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(text, GetFontSizeThatFillsRectangle(text, region), m_illegalValueBrush, region, format);
		}

		private bool IsZeroSize()
		{
			if (this.Width != 0 && this.Height != 0 && bmpDsp != null && mdcDsp != null)
				return false;
			else
				return true;
		}
	}
}

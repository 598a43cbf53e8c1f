/*
 * Draws the wavelength meter reading, its unit, an averaging note and any error message into a
 * value label; font fitting and brushes come from AnalysisValueLabel. PrintDisplay is the entry
 * point. It copies the controller's error message, then either shows the invalid-value display or
 * paints the value and the averaging note. The significant digits and the unit are drawn with the
 * normal label brush. Any extra digits of the longer value string use the faded brush. Each part
 * is drawn at the position measured for it within the whole string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    internal class WavelengthMeterValueLabel : AnalysisValueLabel
	{
		private System.ComponentModel.Container components = null;
		private AnalysisController_InterferogramAnalysis m_controller;
		/// <summary>
		/// Shared by every measurement and draw of the value parts; its measurable character ranges
		/// are replaced on each paint.
		/// </summary>
		private StringFormat m_strFormat;

		public WavelengthMeterValueLabel() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Font sizing ratios handed to the base class for fitting the text to the control: the
            // text keeps 1/12 of the width and half of the height free.
            m_FontScaleFactorWidth = 1.0f / 12.0f;
            m_FontScaleFactorHeight = 0.5f;
            m_value = -1;

			// Set up measuring string format
			m_strFormat = new StringFormat(StringFormat.GenericTypographic);
			m_strFormat.FormatFlags  = StringFormatFlags.NoWrap;
			m_strFormat.Alignment	 = StringAlignment.Center;
			m_strFormat.LineAlignment= StringAlignment.Center;
		}

		public void AddController(AnalysisController_InterferogramAnalysis c)
		{
			m_controller = c;
		}

		public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight) 
		{
			PrepareGraphics(g);
			// Copied on every paint so the error text stays in step with the controller.
			m_errorMessage = m_controller.m_errorMessage;
			if (!m_controller.IsValidValue())
				DisplayInvalidValue(g, plotWidth, plotHeight);
			else
			{
				Paint_ExtendedDecimals(g, plotWidth, plotHeight);
				Paint_AverageNum(g, plotWidth, plotHeight);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WavelenghMeterValueLabel
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
            this.Name = "WavelenghMeterValueLabel";
            this.Size = new System.Drawing.Size(427, 206);
            this.Load += new System.EventHandler(this.AnalysisValueLabel_Load);
            this.BackColorChanged += new System.EventHandler(this.On_BackColorChanged);
            this.SizeChanged += new System.EventHandler(this.On_SizeChanged);
			this.ResumeLayout(false);
			
		}
        /// <summary>
        /// Marks the controller's display as needing a redraw before the base class handles the
        /// resize. The controller is left alone while none is attached.
        /// </summary>
        private void On_SizeChanged(object sender, System.EventArgs e)
        {
            if (null!=m_controller)
                m_controller.m_displayNeedsRedraw = true;
            AnalysisValueLabel_SizeChanged(sender, e);
        }
        private void Paint_ExtendedDecimals(Graphics g, uint plotWidth, uint plotHeight) 
        {
            #region Display string setup
            // Get the string to display and format it
            string longValueString = m_controller.GetLongValueString();
            string unitText = m_controller.GetUnitString();
            string valueString = m_controller.GetValueString();
            string displayString = longValueString+unitText;
            CharacterRange[] CharacterRanges;

            // Example: valueString "1550.12" and longValueString "1550.1234" give 2. The ranges
            // are then (0,7) for the significant digits, (7,2) for the faded digits and (9, unit
            // length) for the unit. Only lengths are compared, so the extra digits are taken to be
            // the tail of the long string.
            uint insertAtIdx = GetNumberOfDigitsAdded(longValueString, valueString);
            if (insertAtIdx > 0)
            {
                CharacterRanges = new CharacterRange[3];
                CharacterRanges[0] = new CharacterRange(0, valueString.Length);
                CharacterRanges[1] = new CharacterRange(valueString.Length, (int)insertAtIdx);
                CharacterRanges[2] = new CharacterRange(longValueString.Length, unitText.Length);
            }
            else
            {
                CharacterRanges = new CharacterRange[2];
                CharacterRanges[0] = new CharacterRange(0, valueString.Length);
                CharacterRanges[1] = new CharacterRange(longValueString.Length, unitText.Length);
            }
            m_strFormat.SetMeasurableCharacterRanges(CharacterRanges);

            // Get font size that fits into the control
            System.Drawing.Font font = GetFontSizeThatFillsRectangle(displayString, GetDrawingRegion(plotWidth, plotHeight));
            // Regions come back in the order of the ranges, each placed where that part falls when
            // the whole string is centred in the plot area.
            Region[] stringRegions = g.MeasureCharacterRanges(displayString, font, new RectangleF(0, 0, plotWidth, plotHeight), m_strFormat);
            #endregion


            // Draw the significant digits with the normal label color
            RectangleF rectangleFirstPart = stringRegions[0].GetBounds(g);
            g.DrawString(displayString.Substring(CharacterRanges[0].First, CharacterRanges[0].Length),
                font,
                m_labelBrush, rectangleFirstPart, m_strFormat);

            // Now draw the extended decimals with low contrast color
            int rectangleCounter = 1;
            if (insertAtIdx > 0)
            {
                RectangleF rectangleSecondPart = stringRegions[1].GetBounds(g);
                g.DrawString(displayString.Substring(CharacterRanges[1].First, CharacterRanges[1].Length),
                font,
                m_fadedBrush, rectangleSecondPart, m_strFormat);
                rectangleCounter++;
            }

            // rectangleCounter is 2 when a faded part was drawn and 1 otherwise, so here it always
            // points at the unit range.
            RectangleF rectangleThirdPart = stringRegions[rectangleCounter].GetBounds(g);
            g.DrawString(displayString.Substring(CharacterRanges[rectangleCounter].First, CharacterRanges[rectangleCounter].Length),
                font,
                m_labelBrush, rectangleThirdPart, m_strFormat);

            // Display any error message at the bottom of the plot
            if (m_controller.IsLowerLimitValue() && m_errorMessage != null)
                DrawErrorMessage(g, plotWidth * 0.5f, plotHeight);
        }

        /// <summary>
        /// Returns 0 when the long string is not longer, including when it is shorter, and the
        /// faded part is then left out.
        /// </summary>
        private uint GetNumberOfDigitsAdded(string longValueString, string significantValueString)
        {
            if (longValueString.Length > significantValueString.Length)
                return (uint)(longValueString.Length - significantValueString.Length);
            return 0;
        }

        private void Paint_AverageNum(Graphics g, uint plotWidth, uint plotHeight)
        {
            // Shown only for an average over more than one reading. It is centred horizontally and
            // placed two text heights above the bottom edge.
            if (m_controller.AverageNum() > 1)
            {
                Font font = new Font("Courier New", 12, FontStyle.Bold, GraphicsUnit.Pixel);

                string averageString = String.Format("Average of {0:D}", m_controller.AverageNum());
                SizeF size = g.MeasureString(averageString, font, new PointF(0, 0), new StringFormat(StringFormatFlags.NoClip));
                g.DrawString(averageString, font, m_labelBrush, (float)plotWidth * 0.5f - size.Width * 0.5f,
                    (float) plotHeight - size.Height*2.0f);
            }
        }
 		
        /// <summary>
        /// The string is measured only to find its height, which sets the vertical position two
        /// text heights above the bottom.
        /// </summary>
        private void DrawErrorMessage(Graphics g, float center_x, uint plotHeight)
		{
            Font font = new Font("Courier New", 12, FontStyle.Bold, GraphicsUnit.Pixel);

			// Find error string size and draw it near the bottom of the display
            SizeF size = g.MeasureString(m_errorMessage, font, new PointF(0, 0), new StringFormat(StringFormatFlags.NoClip));
            g.DrawString(m_errorMessage, font, m_labelBrush, center_x,
				(float) plotHeight - size.Height*2.0f);
		}
	}
}

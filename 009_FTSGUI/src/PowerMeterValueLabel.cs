using System;
using System.Drawing;

namespace FTSGUI
{
    public partial class PowerMeterValueLabel : AnalysisValueLabel
    {
        public PowerMeterValueLabel() : base()
		{
			InitializeComponent();

            m_FontScaleFactorWidth = 0.083333336f;      // We don't allow too much sideways growth.
            m_FontScaleFactorHeight = 0.5f;
		}

        public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight) {
            PrepareGraphics(g);
            string labelText;                           // 'Invalid Value' if NaN.
            Font fillDrawRegion;
            PointF origin = new PointF(0.0f, 0.0f);     // Origin and
            SizeF sizef;                                // ... current string size.
            
            // We draw into a box that fills the screen.
            float cCenterX = (float)((double)plotWidth / 2.0);
            // With plotWidth 427 and plotHeight 206 the centre is (213.5, 103).
            float cCenterY = (float)((double)plotHeight / 2.0);

            // NaN is replaced before formatting, so FormatValue never receives NaN.
            if (Double.IsNaN(m_value)) {
                labelText = "Invalid Value";
            }
            else {
                labelText = FTSCommon.NumberFormat.FormatValue((float)m_value, FTSCommon.Unit.Create(m_unit));  // No trailing spaces.
            }

            // The font is recomputed on every call from the text actually shown, so "Invalid
            // Value" gets its own size.
            fillDrawRegion = AnalysisValueLabel.GetFontSizeThatFillsRectangle(labelText, GetDrawingRegion(plotWidth, plotHeight));
            sizef = g.MeasureString(labelText, fillDrawRegion, origin, new StringFormat(StringFormatFlags.NoClip));

            // An error changes only the brush; the text and its position stay the same. The
            // message line is drawn only when m_errorMessage is not null.
            if (m_error) {
                // In this case, we simply print it with the illegal value brush.
                g.DrawString(labelText, fillDrawRegion, m_illegalValueBrush, (float)(cCenterX - sizef.Width * 0.5), (float)(cCenterY - sizef.Height * 0.5));

                // A descriptive message goes at the bottom of the screen.
                if(m_errorMessage != null)
                    DrawErrorMessage(g, cCenterX, plotHeight);
            }
            else {
                g.DrawString(labelText, fillDrawRegion, m_labelBrush, (float)(cCenterX - sizef.Width * 0.5), (float)(cCenterY - sizef.Height * 0.5));
            }
        }

        private void DrawErrorMessage(Graphics g, float center_x, uint plotHeight) {
            
            // Fixed 12-pixel bold font, independent of the plot size.
            Font fixedDrawRegion = new Font(FontFamily.GenericMonospace, 12.0f, FontStyle.Bold, GraphicsUnit.Pixel);
            PointF origin = new PointF(0.0f, 0.0f);             // Origin and
            SizeF sizef;                                        // ... current string size.
            
            // The measured height sets the vertical place: plotHeight 206 and a 14-pixel line give
            // y = 206 - 28 = 178. The left edge is center_x.
            sizef = g.MeasureString(m_errorMessage, fixedDrawRegion, origin, new StringFormat(StringFormatFlags.NoClip));

            // Two line heights above the bottom.
            g.DrawString(m_errorMessage, fixedDrawRegion, m_labelBrush, center_x, (float)((double)plotHeight - sizef.Height * 2));
        }
    }
}

/*
 * Draws the measured value and, on a second line after "@", a position in centimetres. The text is
 * scaled to fill the drawing region and centred in the plot. The position starts at zero and is
 * changed only by UpdatePosition.
 */
using System.Drawing;

namespace FTSGUI
{
    public partial class IntensityValueLabel : AnalysisValueLabel
    {
        private float position;

        public IntensityValueLabel() : base()
        {
            position = 0.0f;

            InitializeComponent();
        }

        public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            PrepareGraphics(g);

            string s = FTSCommon.NumberFormat.FormatValue((float)m_value, FTSCommon.Unit.Create(m_unit))
                + "\r\n @ "
                + FTSCommon.NumberFormat.FormatValue(position, new FTSCommon.Unit_X_cm());

            Font f = AnalysisValueLabel.GetFontSizeThatFillsRectangle(s, base.GetDrawingRegion(plotWidth, plotHeight));

            PointF p = new PointF(0.0f, 0.0f);
            SizeF sizeInGraphics = g.MeasureString(s, f, p, new StringFormat(StringFormatFlags.NoClip));
            // Centres the text block: a 400 by 200 plot with a 120 by 40 measured string draws at
            // (140, 80).
            g.DrawString(s, f, base.m_labelBrush, (float)((float)(double)plotWidth * 0.5) - sizeInGraphics.Width * 0.5f, (float)((float)(double)plotHeight * 0.5) - sizeInGraphics.Height * 0.5f);
        }

        /// <summary>
        /// Only stores the value; it appears the next time PrintDisplay runs.
        /// </summary>
        public void UpdatePosition(float position)
        {
            this.position = position;
        }
    }
}

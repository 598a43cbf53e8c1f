/*
 * Base class for working out where axis labels, units and tick text go and what font sizes they
 * use, with a derived class supplying UpdateDimensions for a given drawing surface and size. It
 * keeps the AxesProperties passed to the constructor and a DisplayString set later through
 * SetDisplayString, and exposes its results as public fonts, rectangles, offsets and translations.
 * Two helpers measure text with GDI+: one searches for a pixel font size that fits an area, the
 * other checks whether text at a given font fits.
 */
using System.Drawing;

namespace GraphAxes
{
    internal abstract class LayoutCalculator
    {
        public float m_labelFontSize;
        public float m_unitFontSize;
        public float m_titleOffset;
        public float m_supOffset;
        public float m_labelOffset;
        public StringFormat m_formatVertical;
        public StringFormat m_formatCenterLR;
        public StringFormat m_formatRightLR;
        public StringFormat m_formatLeftLR;
        public System.Drawing.Font m_axisLabelFont;
        public System.Drawing.Font m_axisLabelFontSup;
        public System.Drawing.Font m_axisUnitFont;
        public System.Drawing.Font m_axisUnitFontSup;
        public System.Drawing.RectangleF m_unitRect;
        public System.Drawing.RectangleF m_tickRect;
        public System.Drawing.RectangleF m_divRect;
        public System.Drawing.PointF m_unitTranslation;
        public System.Drawing.PointF m_divTranslation;
        protected AxesProperties m_properties;
        protected DisplayString m_stringGenerator;
        protected bool m_isRightAligned;
        protected int m_calcPlotWidth;
        protected int m_calcPlotHeight;

        /// <summary>
        /// Prepares one vertical and three horizontal string formats. The horizontal ones differ
        /// only in alignment (center, far, near) and all three use NoClip. The vertical one uses
        /// right-to-left vertical direction with centered alignment.
        /// </summary>
        public LayoutCalculator(AxesProperties properties) {
            m_calcPlotWidth = 0;
            m_calcPlotHeight = 0;
            m_properties = properties;
            m_formatVertical = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical);
            m_formatVertical.Alignment = StringAlignment.Center;
            m_formatCenterLR = new StringFormat(StringFormatFlags.NoClip);
            m_formatCenterLR.Alignment = StringAlignment.Center;
            m_formatRightLR = new StringFormat(StringFormatFlags.NoClip);
            m_formatRightLR.Alignment = StringAlignment.Far;
            m_formatLeftLR = new StringFormat(StringFormatFlags.NoClip);
            m_formatLeftLR.Alignment = StringAlignment.Near;
            m_unitTranslation = new PointF(0f, 0f);
            m_divTranslation = new PointF(0f, 0f);
        }

        public abstract void UpdateDimensions(System.Drawing.Graphics g, int newWidth, int newHeight);

        public void SetDisplayString(DisplayString g) {
            m_stringGenerator = g;
        }

        public bool IsRightAligned {
            get {
                return m_isRightAligned;
            }
            set {
                m_isRightAligned = value;
            }
        }

        /// <summary>
        /// Binary search over pixel sizes between 0 and 72, starting at 36. A guess whose measured
        /// text is under 99% of both the area's width and height raises the lower bound, any other
        /// guess lowers the upper bound, and the next guess is the midpoint. If 36 fits, the next
        /// guess is (36+72)/2 = 54; if not, it is 36/2 = 18. The loop stops once the bounds are at
        /// most 2 apart or after 51 rounds, and returns the font of the last measured guess.
        /// </summary>
        protected System.Drawing.Font GetSuitableFontSize(string @string, System.Drawing.Graphics graphics, System.Drawing.RectangleF area, System.Drawing.Font originalFont) {
            // Minimum font size for which I prefer to start the search
            const int MIN_FONT_SIZE = 36;
            const int NOT_FOUND = 0;
            // Maximum number of times we try to get a bracketing pair
            const int MAX_BINARY_SEARCH_RANGE = 50;
            const float APPROX_MATCH = 0.99F;
            int nGuess;
            int nLowerBound = NOT_FOUND;
            int nUpperBound = 72;
            int nMinSize = MIN_FONT_SIZE;
            SizeF sizeRequired = new SizeF();
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);
            System.Drawing.Font font;
            int nCounter = 0;
            while (true) {
                nGuess = nMinSize;
                font = new Font(originalFont.FontFamily, nGuess, originalFont.Style, GraphicsUnit.Pixel, 0);
                PointF pt = new PointF(0, 0);
                sizeRequired = graphics.MeasureString(@string, font, pt, format);
                if ((nUpperBound - nLowerBound) <= 2)
                    break;

                if ((sizeRequired.Width < (area.Width * APPROX_MATCH)) && (sizeRequired.Height < (area.Height * APPROX_MATCH))) {
                    nLowerBound = nMinSize;
                    nMinSize = ((nMinSize + nUpperBound) / 2);
                } else {
                    nUpperBound = nMinSize;
                    nMinSize = ((nMinSize + nLowerBound) / 2);
                }

                if (nCounter++ >= MAX_BINARY_SEARCH_RANGE)
                    break;
            }
            return font;
        }

        /// <summary>
        /// Unlike the search above, this test is inclusive and uses the full area, so text exactly
        /// as wide and tall as the area counts as fitting.
        /// </summary>
        protected bool TextDoFit(string stringToDraw, System.Drawing.Font fontToDrawWith, System.Drawing.Graphics graphics, System.Drawing.RectangleF area) {
            bool fits_in_result;
            PointF origin = new PointF(0, 0);
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);
            SizeF textSize = graphics.MeasureString(stringToDraw, fontToDrawWith, origin, format);
            if ((textSize.Width <= area.Width) && (textSize.Height <= area.Height))
                fits_in_result = true;
            else
                fits_in_result = false;
            return fits_in_result;
        }
    }
}

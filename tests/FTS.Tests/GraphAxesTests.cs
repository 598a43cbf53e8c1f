/*
 * Checks how the axis classes turn a value range into text and rectangles. DisplayString_General
 * and DisplayString_SI format the limit, unit and division labels, and LayoutCalculator_Vertical
 * places the tick, unit and division areas inside a 100 x 300 bitmap. The string objects are
 * reused, so each SetMinMax or flag change recomputes the strings that the following asserts read.
 */
using System.Drawing;
using GraphAxes;
using NUnit.Framework;

namespace FTS.Tests
{
    [TestFixture]
    public class GraphAxesTests
    {
        [Test]
        public void LabelsOfAGeneralAxis()
        {
            var s = new DisplayString_General();
            s.SetDescription("Wavelength"); s.SetUnit("nm"); s.SetDifferentialUnit("nm");
            s.SetGridDensity(10);
            s.SetMinMax(1500, 1600);
            // A grid density of 10 over a span of 100 gives 10 nm per division. The span rule
            // gives 2 - floor(log10 100) = 0 decimals, so 1512.3 prints as 1512, like the limits.
            Assert.That(new[] { s.GetMinString(), s.GetMaxString(), s.GetUnitString(), s.GetDivString(), s.GetValueString(1512.3) },
                Is.EqualTo(new[] { "1500", "1600", "Wavelength [nm]", "10 nm/D", "1512" }));
            s.SetMinMax(0.5, 1.0);   // span 0.5 -> 2 - floor(log10 0.5) = 3 decimals
            Assert.That(s.GetMaxString(), Is.EqualTo("1.000"));
            s.SetMinMax(0, 1e6);     // above 100000 -> scientific
            // The expected text is built with the invariant culture, so the check does not depend
            // on the machine's decimal separator.
            Assert.That(s.GetMaxString(), Is.EqualTo(1e6.ToString("E2", System.Globalization.CultureInfo.InvariantCulture)));
            s.IntegerDivision = true;
            s.SetMinMax(0.5, 1.0);
            // Integer division drops the three decimals that the 0.5 span gave before.
            Assert.That(s.GetMaxString(), Is.EqualTo("1"));
            s.BooleanDivision = true;
            // Boolean division shows the limits as False and True with no unit. Setting it clears
            // the integer flag, which the next assert checks.
            Assert.That(new[] { s.GetMinString(), s.GetMaxString(), s.GetUnitString() }, Is.EqualTo(new[] { "False", "True", "" }));
            Assert.That(s.IntegerDivision, Is.False);
            // The control keeps its division kind when it is given a unit.
            using (var axis = new GraphAxesControl())
            {
                axis.IntegerDivision = true;
                // Both SetAxisUnit overloads are called in turn, and neither may reset the integer
                // division set just before.
                axis.SetAxisUnit("W", null, true, 0);
                axis.SetAxisUnit("dBm", "dB");
                Assert.That(axis.IntegerDivision, Is.True);
                axis.BooleanDivision = true;
                axis.SetAxisUnitToTime();
                Assert.That(axis.BooleanDivision, Is.True);
            }
        }

        [Test]
        public void SIPrefixFollowsTheRange()
        {
            var nm = new DisplayString_SI(-9);   // values in nm
            nm.SetDescription("Wavelength"); nm.SetUnit("m"); nm.SetDifferentialUnit("m"); nm.SetGridDensity(10);
            nm.SetMinMax(1500, 1600);
            // 1500..1600 nm stays in nanometres. Here the division label carries one decimal,
            // unlike the general formatter's 10 nm/D.
            Assert.That(new[] { nm.GetMaxString(), nm.GetUnitString(), nm.GetDivString() },
                Is.EqualTo(new[] { "1600", "Wavelength [nm]", "10.0 nm/D" }));

            var w = new DisplayString_SI(0);
            w.SetUnit("W");
            w.SetMinMax(0, 0.002);               // half of 0.002 -> 10^-3 -> milli
            Assert.That(new[] { w.GetMaxString(), w.GetUnitString() }, Is.EqualTo(new[] { "2.00", "mW" }));
            w.SetMinMax(0, 0.0004);              // 10^-4 steps down to the multiple of 3 below: micro
            // 0.0004 W shown at 10^-6 reads 400, and GetPrefixOrder reports that -6.
            Assert.That(new[] { w.GetMaxString(), w.GetUnitString() }, Is.EqualTo(new[] { "400", "µW" }));
            Assert.That(w.GetPrefixOrder(), Is.EqualTo(-6));
            w.SetMinMax(0, 1e30);                // clamped to 10^18
            Assert.That(w.GetPrefixOrder(), Is.EqualTo(18));
        }

        [Test]
        public void VerticalLayoutRectangles()
        {
            var props = new AxesProperties();
            var layout = new LayoutCalculator_Vertical(props);
            var strings = new DisplayString_General();
            strings.SetUnit("dBm");
            layout.SetDisplayString(strings);
            using (var g = Graphics.FromImage(new Bitmap(100, 300)))
            {
                layout.IsRightAligned = true;
                layout.UpdateDimensions(g, 100, 300);
                // Right-aligned, the ticks take the right 60 px (x 40..100) over the full 300 px
                // height.
                Assert.That(layout.m_tickRect, Is.EqualTo(new RectangleF(40, 0, 60, 300)));
                // unit strip x 0..20, division strip x 20..40, in the frame rotated by -90 degrees
                Assert.That(new[] { layout.m_unitTranslation, layout.m_divTranslation }, Is.EqualTo(new[] { new PointF(-300, 0), new PointF(-300, 20) }));
                // The unit rectangle is sized in the rotated frame: 300 long along the axis and 20
                // across.
                Assert.That(layout.m_unitRect, Is.EqualTo(new RectangleF(0, 0, 300, 20)));
                Assert.That(layout.m_axisUnitFont.Size, Is.LessThan(layout.m_labelFontSize));   // shrunk towards the 20 px strip

                layout.IsRightAligned = false;
                layout.UpdateDimensions(g, 100, 300);
                // Left-aligned, the tick area starts 2 px in and is 58 px wide. The unit and
                // division strips move to the far side, at 80 and 60 in the rotated frame.
                Assert.That(layout.m_tickRect, Is.EqualTo(new RectangleF(2, 0, 58, 300)));
                Assert.That(new[] { layout.m_unitTranslation, layout.m_divTranslation }, Is.EqualTo(new[] { new PointF(-300, 80), new PointF(-300, 60) }));

                props.CompactLayout = true;
                layout.UpdateDimensions(g, 100, 300);
                // Compact layout widens the tick area to 98 of the 100 px.
                Assert.That(layout.m_tickRect.Width, Is.EqualTo(98));
            }
        }
    }
}

/*
 * Checks that `DynaSliderControl` keeps its two thumbs inside the range, in order and a minimum
 * distance apart. It raises `PositionChanged` only for notified calls that actually change
 * something.
 */
using System.Drawing;
using System.Windows.Forms;
using DynaSlider;
using NUnit.Framework;

namespace FTS.Tests
{
    [TestFixture]
    public class DynaSliderTests
    {
        [Test]
        public void SetThumbClampsAndNotifies()
        {
            int events = 0;
            var s = new DynaSliderControl { Size = new Size(400, 20) };
            s.PositionChanged += () => events++;
            s.SetRange(0, 1000);
            s.SetThumb(200, 400, true);
            // Position index 2 is the thumb centre: (200 + 400)/2 = 300.
            Assert.That(new[] { s.ThumbLow, s.ThumbHigh, s.GetPosition(2) }, Is.EqualTo(new[] { 200.0, 400.0, 300.0 }));
            s.SetThumb(400, 200, true);          // reversed: ignored
            s.SetThumb(200, 400, true);          // unchanged: no event
            Assert.That(events, Is.EqualTo(1));
            // −50 to 2000 is clamped to the 0–1000 range. Since notify is false, no event is
            // raised.
            s.SetThumb(-50, 2000, false);
            Assert.That(new[] { s.ThumbLow, s.ThumbHigh }, Is.EqualTo(new[] { 0.0, 1000.0 }));
            Assert.That(events, Is.EqualTo(1));
            // `SetRange` returns false for the range 5 to 5.5.
            Assert.That(s.SetRange(5, 5.5), Is.False);
        }

        [Test]
        public void SetPositionKeepsThumbInsideAndApart()
        {
            int events = 0;
            var s = new DynaSliderControl { Size = new Size(400, 20) };
            s.PositionChanged += () => events++;
            s.SetRange(0, 1000);
            s.SetThumb(200, 400, false);
            // The thumb is 200 wide, so centring it at 950 would end at 1050. It stops at 1000
            // instead, giving 800–1000 with its centre at 900.
            s.SetPosition(2, 950, true);         // centre move keeps the width, stops at the end
            Assert.That(new[] { s.ThumbLow, s.ThumbHigh, s.GetPosition(2) }, Is.EqualTo(new[] { 800.0, 1000.0, 900.0 }));
            s.SetPosition(0, -5, true);
            Assert.That(s.ThumbLow, Is.EqualTo(0.0));
            Assert.That(events, Is.EqualTo(2));

            // an end moved within 10 rail pixels of the other pushes it away
            int rail = s.Width - 2 * SystemInformation.HorizontalScrollBarHeight - 3;
            // Converts 10 rail pixels into range units. For example, with a scroll-bar height of
            // 17 the rail is 400 − 34 − 3 = 363 px, so the gap is 10/(363/1000) ≈ 27.5.
            double gap = 10.0 / ((float)rail / 1000f);
            s.SetNewPosition(1, 3);
            Assert.That(s.ThumbHigh, Is.EqualTo(3.0));
            Assert.That(s.ThumbLow, Is.EqualTo(0.0));   // 3 - gap is clamped to the range
            s.SetThumb(500, 600, false);
            s.SetNewPosition(0, 598);
            // Moving the low end to 598, within the gap of 600, pushes the high end to 598 + gap.
            // `SetNewPosition` raises no events, so the count stays at 2.
            Assert.That(s.ThumbHigh - s.ThumbLow, Is.EqualTo(gap).Within(1e-6));
            Assert.That(events, Is.EqualTo(2));
        }
    }
}

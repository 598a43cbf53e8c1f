/*
 * Checks the CIE 1931 chromaticity plot's mapping from (x, y) to pixels, the marker drawn at the
 * selected point, zoom clamping, and two points of the Planckian locus.
 */
using System.Drawing;
using ChromaticityPlot;
using NUnit.Framework;

namespace FTS.Tests
{
    [TestFixture]
    public class ChromaticityPlotTests
    {
        [Test]
        public void ChromaticityToPixels()
        {
            var plot = new CIE1931Plot();
            using (var g = Graphics.FromImage(new Bitmap(400, 300)))
                plot.PaintDiagram(g, 400, 300);   // margins: left 30, right 10, top 10, bottom 15
            // Horizontally, 400 − 30 − 10 = 360 px span 0.8 chromaticity units, i.e. 450 px per
            // unit. Vertically, 300 − 10 − 15 = 275 px span 0.9.
            Assert.That(plot.GetXScale(400), Is.EqualTo(360 / 0.8f).Within(1e-3));
            Assert.That(plot.GetYScale(300), Is.EqualTo(275 / 0.9f).Within(1e-3));

            var control = new ChromaticityPlotControl { BackColor = Color.White };
            var bmp = new Bitmap(400, 300);
            control.SelectedPoint = new PointF(0.3f, 0.3f);
            control.PrintDisplay(Graphics.FromImage(bmp), 400, 300);
            // (0.3, 0.3) maps to px = 30 + 0.3·450 = 165 and py = 285 − 0.3·275/0.9 ≈ 193.3,
            // truncated to 193, with y running upward from the bottom margin.
            int px = (int)(30 + 0.3 * 450), py = (int)(300 - 15 - 0.3 * 275 / 0.9);
            Assert.That(bmp.GetPixel(px, py).ToArgb(), Is.EqualTo(Color.DarkSlateGray.ToArgb()));
            control.SelectedPoint = new PointF(-1, -1);   // "no colour"
            control.PrintDisplay(Graphics.FromImage(bmp), 400, 300);
            // Redrawing on the same bitmap with the (−1, −1) point has to paint over the marker,
            // so that pixel no longer shows its colour.
            Assert.That(bmp.GetPixel(px, py).ToArgb(), Is.Not.EqualTo(Color.DarkSlateGray.ToArgb()));
        }

        [Test]
        public void ZoomIsClampedToUnitSquareAndMinimumSpan()
        {
            var plot = new CIE1931Plot();
            // The full view starts at 0–0.8 by 0–0.9. Scaling each span by 0.8 gives 0.64 and
            // 0.72, centred on 0.4 and 0.45.
            plot.Zoom(0.8f);                       // about the centre (0.4, 0.45)
            Assert.That(new[] { plot.XMin, plot.XMax, plot.YMin, plot.YMax },
                Is.EqualTo(new[] { 0.08f, 0.72f, 0.09f, 0.81f }).Within(1e-5));
            // Spans of 2.56 and 2.88 would exceed the unit square, so both axes are clamped to
            // 0–1.
            plot.Zoom(4f);
            Assert.That(new[] { plot.XMin, plot.XMax, plot.YMin, plot.YMax }, Is.EqualTo(new[] { 0f, 1f, 0f, 1f }));
            plot.Zoom(0.01f);
            // Zooming to 1% would give spans smaller than 0.1, which is the smallest span kept.
            Assert.That(plot.XMax - plot.XMin, Is.EqualTo(0.1f).Within(1e-5));
            Assert.That(plot.YMax - plot.YMin, Is.EqualTo(0.1f).Within(1e-5));
        }

        [Test]
        public void PlanckianLocusMatchesPublishedPoints()
        {
            PointF a = CIE1931Plot.PlanckianLocus(2856);   // illuminant A
            PointF d = CIE1931Plot.PlanckianLocus(6500);
            Assert.That(new[] { a.X, a.Y, d.X, d.Y }, Is.EqualTo(new[] { 0.4476f, 0.4074f, 0.3135f, 0.3236f }).Within(0.001));
        }
    }
}

/*
 * Exercises the line plot control from start to finish. Arrays registered through unmanaged
 * pointers are printed into bitmaps, and the tests check that pixels appear where the values map.
 * Other tests call the scale calculator, zoom and drag handling and legend layout directly.
 * Register and Print are the shared path: Register builds a 201 x 101 plot with one red channel,
 * and Print renders a plot into a fresh bitmap of the given size. The pixel coordinates in the
 * assertions follow from that size and the data ranges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LinePlot;
using NUnit.Framework;

namespace FTS.Tests
{
    public unsafe class LinePlotTests
    {
        // Exposes the plot's legend.
        class Plot : LinePlotControl
        {
            /// <summary>
            /// Gives the legend test the font and screen rectangle that the plot laid out.
            /// </summary>
            public Legend Legend { get { return m_legend; } }
        }

        // The plot keeps pointers to the caller's arrays, so they live in unmanaged memory.
        static float* Native(params float[] v)
        {
            // Four bytes per float, the in-memory size of a float, for each value copied in by
            // Marshal.Copy.
            float* p = (float*)Marshal.AllocHGlobal(v.Length * 4);
            Marshal.Copy(v, 0, (IntPtr)p, v.Length);
            return p;
        }

        // 201 x 101 pixels: the x range maps onto 0..200, the y range onto 100..0.
        static Plot Register(float[] x, float[] y, float[] scale = null, float[] offset = null)
        {
            var plot = new Plot { Size = new Size(201, 101) };
            // Only these pointer arrays are pinned by fixed, and only for the call. The data they
            // point to is unmanaged, so it outlives the block.
            float*[] xs = { Native(x) }, ys = { Native(y) };
            fixed (float** px = xs, py = ys)
                plot.RegisterData(px, py, 1, new[] { (uint)x.Length }, new short[] { 0 }, new[] { Color.Red },
                                  new uint[] { 0 }, scale, offset, true, true, true);
            return plot;
        }

        static Bitmap Print(LinePlotControl plot, int w, int h)
        {
            var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp))
                plot.PrintDisplay(g, (uint)w, (uint)h);
            return bmp;
        }

        static float[] Ramp(int n, float step)
        {
            var v = new float[n];
            for (int i = 0; i < n; i++) v[i] = i * step;
            return v;
        }

        [Test]
        public void PlotDrawsArraysAndCurvesWhereTheirValuesMap()
        {
            // With x and y both running 0..10, one unit is 20 pixels across and 10 pixels up, so
            // (5, 5) lands on column 100, row 50.
            var plot = Register(Ramp(11, 1), Ramp(11, 1));
            Assert.AreEqual(new[] { 0.0, 10, 0, 10 }, new[] { plot.MinX(), plot.MaxX(), plot.MinY(0), plot.MaxY(0) });
            // 2.5 falls between two samples, yet the value read there equals x, as on the straight
            // line y = x.
            Assert.AreEqual(2.5, plot.GetActiveChannelValueAt(2.5), 1e-6);
            plot.RegisterCurves(new DortaTo.MathFunction[] { new DortaTo.Scalar(8) { xMin = 0, xMax = 10 } },
                                new short[] { 0 }, new[] { Color.Blue }, 1);
            var bmp = Print(plot, 201, 101);
            Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(100, 50).ToArgb(), "y = x at x = 5");
            Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(2, 99).ToArgb(), "range minimum on the first pixels");
            // The curve y = 8 sits at row 100 - 8 * 10 = 20, and column 61 is just past x = 3.
            Assert.AreEqual(Color.Blue.ToArgb(), bmp.GetPixel(61, 20).ToArgb(), "curve y = 8");
            // Column 63, row 45 is about x = 3.15, y = 5.5. That is away from the red line (near
            // row 68) and from the curve, so it shows the background.
            Assert.AreEqual(Color.White.ToArgb(), bmp.GetPixel(63, 45).ToArgb());
            // Making the curve active switches the value lookup from the channel to the constant
            // function, which gives 8 everywhere.
            plot.ActiveCurve = 0;
            Assert.AreEqual(8, plot.GetActiveChannelValueAt(3));
        }

        [Test]
        public void DenseDataIsDrawnAsJoinedPixelColumns()
        {
            // 2001 points on 201 pixels: a step from 0 to 10 at x = 5 must be one unbroken
            // vertical run, and each flat half a line at its level.
            var y = new float[2001];
            for (int i = 1000; i < 2001; i++) y[i] = 10;
            // x runs 0..10 in steps of 0.005, so about ten samples share each pixel column, and
            // the jump at sample 1000 (x = 5) lands on column 100.
            var bmp = Print(Register(Ramp(2001, 0.005f), y), 201, 101);
            for (int row = 1; row < 100; row++)
                Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(100, row).ToArgb(), "row " + row);
            // y = 0 maps to the bottom row 100 and y = 10 to row 0.
            Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(50, 100).ToArgb());
            Assert.AreEqual(Color.Red.ToArgb(), bmp.GetPixel(150, 0).ToArgb());
        }

        [Test]
        public void NiceRangesCoverTheData()
        {
            var calc = new PlotScaleCalculator();
            // Only row 0 is filled and checked; the call widens it in place to rounded limits.
            var r = new double[3, 2] { { 0, 97 }, { 0, 0 }, { 0, 0 } };
            calc.MakeReasonableDivisionSpacing(r, 0, new Point(4, 4));
            Assert.AreEqual(new[] { 0.0, 100 }, new[] { r[0, 0], r[0, 1] });
            // With few divisions the next step (25) still fell short: -25..25 cut off the top.
            r = new double[3, 2] { { -6.6, 31.99 }, { 0, 0 }, { 0, 0 } };
            calc.MakeReasonableDivisionSpacing(r, 0, new Point(1, 1));
            Assert.AreEqual(new[] { -50.0, 50 }, new[] { r[0, 0], r[0, 1] });
            r = new double[3, 2] { { 0, 7 }, { 0, 0 }, { 0, 0 } };
            calc.MakeIntegerDivisionSpacing(r, 0, new Point(2, 2));
            // The integer variant widens 0..7 on both sides, to -1..8, rather than only rounding
            // the top.
            Assert.AreEqual(new[] { -1.0, 8 }, new[] { r[0, 0], r[0, 1] });
        }

        [Test]
        public void ExtentsFollowScaledDataAndALoneFixedMarker()
        {
            // shown values are (y - offset) * scale: 0, 4, 10
            var plot = Register(new float[] { 0, 1, 2 }, new float[] { 1, 3, 6 }, new[] { 2f }, new[] { 1f });
            // (1 - 1) * 2 = 0 and (6 - 1) * 2 = 10 give the full y extent; at x = 1 the sample 3
            // shows as (3 - 1) * 2 = 4.
            Assert.AreEqual(new[] { 0.0, 10 }, new[] { plot.get_FullPlotMinY(0), plot.get_FullPlotMaxY(0) });
            Assert.AreEqual(4, plot.GetActiveChannelValueAt(1), 1e-6);

            var marked = new Plot { Size = new Size(201, 101) };
            // The marker is registered before the data. With data at 100..110 and a marker at 150,
            // the y extent runs from the data minimum up to the marker rather than to 110.
            marked.RegisterFixedMarkers(new List<double> { 1 }, new List<double> { 150 }, new List<ushort> { 0 });
            float*[] xs = { Native(0, 1, 2) }, ys = { Native(100, 105, 110) };
            fixed (float** px = xs, py = ys)
                marked.RegisterData(px, py, 1, new uint[] { 3 }, new short[] { 0 }, new[] { Color.Red }, new uint[] { 0 }, true, true);
            Assert.AreEqual(new[] { 100.0, 150 }, new[] { marked.MinY(0), marked.MaxY(0) });
        }

        [Test]
        public void ZoomHalvesAroundTheCentreAndDragMovesBothAxesWithThePointer()
        {
            var plot = Register(Ramp(11, 1), Ramp(11, 1));
            int dragged = 0;
            plot.HorizontalDrag += () => dragged++;
            // Half of the 0..10 width around its centre 5 is 2.5..7.5, and the zoom raises
            // HorizontalDrag once.
            plot.Zoom_X(0.5f);
            Assert.AreEqual(new[] { 2.5, 7.5, 1 }, new[] { plot.MinX(), plot.MaxX(), dragged });

            // left axis 0..10 and right axis 0..1000 on 100 pixels: a 10 pixel drag moves them by
            // 1 and 100.
            var p = new PlotProperties();
            // The full range is set far wider than the ranges reached here, so the dragged ranges
            // lie well inside it.
            p.fullPlotRange[0, 0] = p.fullPlotRange[1, 0] = -1e4;
            p.fullPlotRange[0, 1] = p.fullPlotRange[1, 1] = 1e4;
            p.SetExtents(0, 10, 0, 1000, 0, 10);
            p.Height = 100;
            var handler = new UserEventHandler(null);
            handler.SetPlotProperties(p);
            handler.OnVerticalAxisChanged = () => { };
            handler.OnMouseButtonDown_Left(new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
            // The drag is measured from the press above. Both zoom ranges shift by the same tenth
            // of their span: 0..10 becomes 1..11 and 0..1000 becomes 100..1100.
            Assert.IsTrue(handler.DragGraph(new MouseEventArgs(MouseButtons.Left, 1, 50, 60, 0)));
            Assert.AreEqual(new[] { 1.0, 11, 100, 1100 }, new[] { p.zoomRange[0, 0], p.zoomRange[0, 1], p.zoomRange[1, 0], p.zoomRange[1, 1] });
        }

        [Test]
        public void LegendSizesToItsLabelsAndShowsEveryRow()
        {
            var plot = Register(Ramp(11, 1), Ramp(11, 1));
            var colors = new[] { Color.Red, Color.Green, Color.Blue };
            plot.RegisterLegendLabels(colors, new[] { "first", "second trace", "third" }, 3);
            var bmp = Print(plot, 400, 300);
            Font font = plot.Legend.LegendFont;
            Rectangle rect = plot.Legend.GetScreenRect(400, 300);
            // Each row takes the font height plus 2 pixels, and 2 more are added once; the
            // tolerance allows one pixel of rounding.
            Assert.AreEqual(3 * (font.Height + 2) + 2, rect.Height, 1);
            using (var g = Graphics.FromImage(bmp))
                Assert.Greater(rect.Width, g.MeasureString("second trace", font).Width + font.SizeInPoints);
            for (int row = 0; row < 3; row++)
                Assert.AreEqual(colors[row].ToArgb(), bmp.GetPixel(rect.Left + 4, rect.Top + 2 + row * (font.Height + 2) + font.Height / 2).ToArgb());
        }
    }
}

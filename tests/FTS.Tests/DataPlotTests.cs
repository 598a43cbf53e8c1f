/*
 * Exercises `DataPlotControl` through a subclass that registers one straight-line trace directly
 * with its line plot. The subclass also exposes the protected axis, slider and zoom members. The
 * tests cover zoom limits, changing the y unit, the events raised when an axis changes, and the
 * clamping of a marker position in the cursor dialog.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DataPlot;
using LinePlot;
using NUnit.Framework;

namespace FTS.Tests
{
    public unsafe class DataPlotTests
    {
        // The display with one trace registered straight with its plot: y = x over 0..100.
        class Plot : DataPlotControl
        {
            public Plot() : base(null, null)
            {
                // Both arrays of 101 floats live in unmanaged memory, and x[i] = y[i] = i gives
                // the line y = x from 0 to 100. The pointer arrays are pinned only for the
                // duration of the `RegisterData` call.
                float* x = (float*)Marshal.AllocHGlobal(101 * 4), y = (float*)Marshal.AllocHGlobal(101 * 4);
                for (int i = 0; i <= 100; i++) { x[i] = i; y[i] = i; }
                float*[] xs = { x }, ys = { y };
                fixed (float** px = xs, py = ys)
                    ((LinePlotControl)lpGraph).RegisterData(px, py, 1, new uint[] { 101 }, new short[] { 0 },
                        new[] { Color.Red }, new uint[] { 0 }, true, true, true);
            }
            public GraphAxes.GraphAxesControl YAxis { get { return yAxisCtrl; } }
            public DynaSlider.DynaSliderControl YSlider { get { return dscYAxis1; } }
            public void Zoom(ushort axis, float min, float max) { UpdateZoomRange(axis, min, max); }
            public void MoveYSlider() { dscY1AxisChanged(); }
        }

        [Test]
        public void ZoomPastAnActiveLimitIsClampedInSettingsAndPlot()
        {
            var plot = new Plot();
            DisplayRangeLimit limit = plot.m_displaySettings.zoomRangeLimitY[0];
            // Only the upper limit is active, so a zoom of −20 to 80 keeps −20 and cuts 80 down to
            // 50, both in the stored settings and in the drawn range.
            limit.isMaxLimitOn = true;   // the min limit stays off
            limit.max = 50;
            plot.Zoom(0, -20, 80);
            DisplayRange zoom = plot.m_displaySettings.zoomRangeY[0];
            Assert.AreEqual(new[] { -20.0, 50 }, new[] { zoom.min, zoom.max });
            Assert.AreEqual(new[] { -20f, 50 }, new[] { plot.MinY(0), plot.MaxY(0) });
        }

        [Test]
        public void YUnitChangeRelabelsTheAxisAndKeepsMarkersAndZoom()
        {
            var plot = new Plot();
            // The left axis, a level marker at 20 and line marker 1 at 30 are set before the unit
            // changes. The asserts check that the range and both markers keep their numbers and
            // that only the label follows the new unit.
            plot.SetLeftAxis(10, 60, true);
            plot.m_levelMarker[0].EnableAt(20, 0);
            plot.m_lineMarker[1].MoveTo(30);
            plot.set_YAxisUnit(0, 32771);   // dBm
            // The axis label is the new unit's text without a prefix.
            Assert.AreEqual(FTSCommon.Unit.Create(32771).ToString_NoPrefix(), plot.YAxis.GetUnit());
            Assert.AreEqual(new[] { 10.0, 60, 20, 30 }, new[] { plot.MinY(0), plot.MaxY(0),
                plot.m_levelMarker[0].Value1, plot.m_lineMarker[1].Position });
            Assert.AreEqual(new[] { 10.0, 60 }, new[] { plot.m_displaySettings.zoomRangeY[0].min, plot.m_displaySettings.zoomRangeY[0].max });
        }

        [Test]
        public void AxisChangesRaiseTheScaleChangeHandles()
        {
            var plot = new Plot();
            int horizontal = 0;
            var vertical = new List<uint>();
            plot.HorizontalChanged += () => horizontal++;
            plot.VerticalChanged += axis => vertical.Add(axis);
            plot.SetBottomAxis(20, 40, true);
            // The thumb is set without notification, so it is `MoveYSlider` that applies it. The
            // thumb 200–800 ends up as y 20–80 on the 0–100 trace.
            plot.YSlider.SetThumb(200, 800, false);   // the Y slider runs top-down over the full range 0..100
            plot.MoveYSlider();
            Assert.AreEqual(1, horizontal);
            // `SetBottomAxis` raises one horizontal event, and the slider move raises one vertical
            // event for axis 0.
            Assert.AreEqual(new uint[] { 0 }, vertical);
            Assert.That(new[] { plot.MinX(), plot.MaxX(), plot.MinY(0), plot.MaxY(0) },
                Is.EqualTo(new[] { 20f, 40, 20, 80 }).Within(1e-3));
        }

        [Test]
        public void CursorDialogClampsALineMarkerOutsideTheFullArea()
        {
            var dlg = new CursorDialog(CursorDialog.Mode.LINE_MARKER_MODE);   // reads its icon resource
            dlg.SetUnits(FTSCommon.Unit.Create(4), FTSCommon.Unit.Create(32771), FTSCommon.Unit.Create(32771));
            // The full display area runs from x 1500 to 1600.
            dlg.SetFullDisplayArea(new RectangleF(1500, 0, 100, 10), new RectangleF(1500, 0, 100, 10));
            dlg.MarkerPosition = 1700;
            var nud = new NumericUpDown();
            var lbl = new Label();
            dlg.m_logic.InitControls_AbsolutePosition(nud, lbl);
            // A marker position of 1700 lies outside that area, so the position box shows it
            // clamped to 1600. The label shows the x unit.
            Assert.AreEqual(1600m, nud.Value);
            Assert.AreEqual(FTSCommon.Unit.Create(4).ToString(), lbl.Text);
        }
    }
}

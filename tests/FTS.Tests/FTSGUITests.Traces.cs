/*
 * Tests the trace label menus, live trace calculations and Math strip tools on the shared main
 * window. A click that opens a modal dialog blocks until the dialog closes, so each test calls
 * Answer before the click. Answer starts a UI-thread Timer that finds the matching visible form
 * and fills it from inside the dialog's own loop. Press clicks a button by its text, and Menu
 * walks a trace label's context menu by item texts. Status and SelectMode reach private members of
 * the window through reflection. Each test first makes sure trace A holds a spectrum from the 1550
 * nm virtual laser.
 */
extern alias gui;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTSCommon;
using gui::FTSGUI;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// T1-T3: the trace label bar, live trace calculations and the Math strip's tools, on spectra
    /// and interferograms from virtual OSAs, with their dialogs answered as a user would.
    /// </summary>
    public partial class FTSGUITests
    {
        // Answers the next dialog that opens while the caller's click runs.
        static void Answer(Func<Form, bool> which, Action<Form> answer)
        {
            // A WinForms Timer ticks on the UI thread, so it keeps firing inside the modal loop
            // that the caller's click starts; it polls every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Takes the first visible open form that which accepts; ticks with no match leave
                // the timer running.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f));
                if (dialog == null) return;
                // The timer is stopped and disposed before answer runs, so a dialog that answer
                // itself opens needs its own Answer call, as the phase correction case does.
                timer.Stop();
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// Message boxes are recognized by the runtime type name alone.
        /// </summary>
        static bool IsMessageBox(Form f) { return f.GetType().Name == "MessageBoxForm"; }

        static void Press(Form form, string text)
        {
            // Ampersands are removed and case is ignored, so a button text "&Yes" matches "Yes";
            // First throws if no button matches.
            AllControls(form).OfType<Button>().First(b => string.Equals(b.Text.Replace("&", ""), text, StringComparison.OrdinalIgnoreCase)).PerformClick();
        }

        // Clicks an item of a trace label's context menu, e.g. Menu(3, "Transmission", "T(A, B)").
        static void Menu(ushort trace, params string[] path)
        {
            // Takes the trace-th TraceLabelControl in the depth-first walk of the main window.
            TraceLabelControl label = AllControls(s_form).OfType<TraceLabelControl>().ElementAt(trace);
            // The menu is shown at the label's origin and closed again after the click.
            label.ContextMenuStrip.Show(label, System.Drawing.Point.Empty);
            ToolStripItemCollection items = label.ContextMenuStrip.Items;
            ToolStripMenuItem item = null;
            // Each text picks the menu item at the current level and descends into its drop-down;
            // the item found last is clicked.
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
            label.ContextMenuStrip.Close();
        }

        /// <summary>
        /// Scans from index 1 and replaces best only on a strictly larger sample, so ties keep the
        /// earliest index and a length of 0 or 1 gives 0.
        /// </summary>
        static uint MaxIndex(ISpectrum s)
        {
            uint best = 0;
            for (uint i = 1; i < s.Length; i++) if (s[i] > s[best]) best = i;
            return best;
        }

        static string Status()
        {
            // Reads the text of Form1's private statusLabel field through reflection.
            return ((ToolStripItem)typeof(Form1).GetField("statusLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s_form)).Text;
        }

        /// <summary>
        /// item names a private ToolStripMenuItem field of SettingsRow, clicked as a user would
        /// pick it.
        /// </summary>
        static void SelectMode(string item)
        {
            ((ToolStripMenuItem)typeof(SettingsRow).GetField(item, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s_form.m_settingsView)).PerformClick();
        }

        [Test, Order(1400)]
        public void T1_TraceLabels_MinHoldAddRemove_InvertUndoRedo()
        {
            AcquireFromVirtualLaser();
            // Trace B keeps the minimum of its spectra from now on.
            Menu(1, "Min hold");
            Assert.AreEqual(TraceCalculationOption.TRACE_OPTION_MIN, Traces.GetOption(1));
            Sweep();
            // With one laser line, B's displayed peak stays at 1550 nm within 1 nm.
            Assert.AreEqual(1550.0, Traces.GetDisplayedSpectrum(1).GetXAtIndex(MaxIndex(Traces.GetDisplayedSpectrum(1))), 1.0);
            // Freezes trace B so later sweeps leave it alone.
            Menu(1, "Fix");

            // The Add button raises the trace count from 4 to 5.
            AllControls(s_form).OfType<Button>().First(b => b.Text == "Add").PerformClick();
            Assert.AreEqual(5, Traces.Count());
            // Removing a trace asks for confirmation, answered Yes.
            Answer(IsMessageBox, f => Press(f, "Yes"));
            // Label 4 is the fifth trace, the one just added.
            Menu(4, "Remove trace");
            Assert.AreEqual(4, Traces.Count());

            // The trace restored by Undo is shown in the display's units again.
            s_form.m_menu.tsbMath.PerformClick();
            // Invert asks a question first, answered Yes.
            Answer(IsMessageBox, f => Press(f, "Yes"));
            s_form.m_menu.tsbInvert.PerformClick();
            Assert.AreEqual("Spectrum inverted.", Status());
            s_form.m_menu.tsbUndo.PerformClick();
            Assert.IsInstanceOf<Unit_X_nm_air>(Traces.GetTraceData(0).GetXAxisUnit());
            Assert.AreEqual(1550.0, PeakX(), 1.0);
            // Redo moves the peak more than 1 nm away from 1550, and the second Undo brings it
            // back.
            s_form.m_menu.tsbRedo.PerformClick();
            Assert.Greater(Math.Abs(PeakX() - 1550.0), 1.0);
            s_form.m_menu.tsbUndo.PerformClick();
            Assert.AreEqual(1550.0, PeakX(), 1.0);
        }

        [Test, Order(1410)]
        public void T2_LiveCalculations_FollowTheirSourcesOnTheNextSpectrum()
        {
            AcquireFromVirtualLaser();
            ISpectrumDevice laser = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            // B becomes a frozen copy of A, the reference for the calculations below.
            Traces.CopyTrace(1, 0);
            Traces.SetToFix(1);
            // The Calculate dialog on trace C gets the formula A-B.
            Answer(f => f is AdvancedMathWindow, f => { Find<TextBox>(f, null).Text = "A-B"; Press(f, "OK"); });
            Menu(2, "Calculate...");
            // Trace D becomes the transmission of A over B.
            Menu(3, "Transmission", "T(A, B)");
            Assert.AreEqual("A - B", Traces.GetTraceInfo(2).UpdateOption().ToString_Compact());
            // With B equal to A, the transmission at A's peak is 100 * a / a = 100, within 1e-3.
            Assert.AreEqual(100, Traces.GetSpectrum(3)[MaxIndex(Traces.GetSpectrum(0))], 1e-3);

            // A broadband source at 2000 nm on a second virtual OSA203 takes trace A.
            Assert.IsTrue(new VirtualDeviceDialog_Logic().AddOSAVirtualInstrument("OSA203", "ASE", "2000.0 nm"));
            // Last picks the newest OSA203, the ASE source just added, rather than the 1550 nm
            // laser's instrument.
            GlobalData.DeviceManager().SetActiveInstrument(GlobalData.DeviceManager().GetAllSpectrumDevices().Last(dev => dev.GetDeviceModel() == "Virtual OSA203"));
            // Only A is updated by the sweep; B stays frozen, while C and D are recalculated from
            // A and B.
            Sweep();
            ISpectrum a = Traces.GetSpectrum(0), b = Traces.GetSpectrum(1), c = Traces.GetSpectrum(2), d = Traces.GetSpectrum(3);
            uint i = MaxIndex(a);
            Assert.AreEqual(2000.0, Traces.GetDisplayedSpectrum(0).GetXAtIndex(MaxIndex(Traces.GetDisplayedSpectrum(0))), 100.0);
            // C must equal A - B at A's new peak, within a millionth of A there.
            Assert.AreEqual(a[i] - b[i], c[i], 1e-6 * a[i]);
            // D must equal 100 * A / B at the same index, with relative tolerance 1e-3.
            Assert.AreEqual(100 * a[i] / b[i], d[i], 1e-3 * Math.Abs(d[i]));

            // A held maximum keeps its last result as its reference: max(B, A - B) on the next spectrum.
            Answer(f => f is AdvancedMathWindow, f => { Find<TextBox>(f, null).Text = "Max_hold(B)"; Press(f, "OK"); });
            Menu(2, "Calculate...");
            Sweep();
            // At B's own peak, B exceeds A - B, so C must read B's value there.
            Assert.AreEqual(b[MaxIndex(b)], Traces.GetSpectrum(2)[MaxIndex(b)], 1e-9);
            // a formula of numbers alone scales the incoming spectrum, and says so
            Answer(f => f is AdvancedMathWindow, f => { Find<TextBox>(f, null).Text = "2*3"; Press(f, "OK"); });
            Menu(2, "Calculate...");
            // A formula made only of numbers is shown with "Spectrum" in its compact text.
            StringAssert.Contains("Spectrum", Traces.GetTraceInfo(2).UpdateOption().ToString_Compact());
            // C and D are frozen before clearing, so no later spectrum recalculates them.
            foreach (ushort t in new ushort[] { 2, 3 }) { Traces.SetToFix(t); Traces.Clear(t); }
            GlobalData.DeviceManager().SetActiveInstrument(laser);
            // Clearing A makes the next call acquire again, because its early return needs a
            // non-empty trace A.
            Traces.Clear(0);
            AcquireFromVirtualLaser();
        }

        [Test, Order(1420)]
        public void T3_MathStrip_SpectrumToolsWithTheirDialogs()
        {
            AcquireFromVirtualLaser();
            Traces.SetToFix(0);
            s_form.m_menu.tsbMath.PerformClick();
            // A's peak height, the yardstick for the smoothing and zeroing checks.
            float peak = Traces.GetDisplayedSpectrum(0)[MaxIndex(Traces.GetDisplayedSpectrum(0))];

            // Smoothing parameter 20, result written to output index 1, trace B.
            Answer(f => f is SmoothOptionDialog, f => { Find<NumericUpDown>(f, "nudParam1").Value = 20; Find<ComboBox>(f, "cbOutputTrace").SelectedIndex = 1; Press(f, "OK"); });
            s_form.m_menu.tsbSmooth.PerformClick();
            StringAssert.StartsWith("Gaussian smoothing applied", Status());
            // The smoothed line peak in B drops below half of A's peak.
            Assert.Less(Traces.GetDisplayedSpectrum(1)[MaxIndex(Traces.GetDisplayedSpectrum(1))], peak / 2);

            // In place, between the line markers, given in nm while the trace is kept in cm-1.
            Traces.ActiveTraceIdx = 0;
            // The line markers sit at 1540 and 1560, around the 1550 line.
            s_form.m_display.m_lineMarker[0].EnableAt(1540);
            s_form.m_display.m_lineMarker[1].EnableAt(1560);
            Answer(f => f is QueryMathRegionDialog, f => { AllControls(f).OfType<RadioButton>().First(r => r.Text == "Between line markers").Checked = true; Press(f, "OK"); });
            s_form.m_menu.tsbZeroOut.PerformClick();
            // Zeroing between the markers must leave A's maximum below a tenth of the old peak.
            Assert.Less(Traces.GetDisplayedSpectrum(0)[MaxIndex(Traces.GetDisplayedSpectrum(0))], peak / 10);
            s_form.m_menu.tsbUndo.PerformClick();

            // Curve type index 1, a fit over 1545 to 1555, written to output index 3, trace D.
            Answer(f => f is CurveFitDialog, f =>
            {
                Find<ComboBox>(f, "cb_curveType").SelectedIndex = 1;
                Find<RadioButton>(f, "rb_data5").Checked = true;
                Find<NumericUpDown>(f, "nud_from").Value = 1545;
                Find<NumericUpDown>(f, "nud_to").Value = 1555;
                Find<ComboBox>(f, "cb_outputTrace").SelectedIndex = 3;
                Press(f, "OK");
            });
            s_form.m_menu.tsbCurveFit.PerformClick();
            // Trace D now holds a function rather than sampled data.
            Assert.IsTrue(Traces.IsFunction(3));
            Assert.AreEqual(1545, Traces.GetTraceData(3).XMin(), 0.5);
            // The fitted Lorentzian is centred on the 1550 nm line within 1 nm.
            Assert.AreEqual(1550, ((DortaTo.Lorentzian)((TraceData_FunctionalData)Traces.GetTraceData(3)).GetFunction()).center, 1.0);
            // Over the entire trace the function covers the trace's whole x range.
            Traces.ActiveTraceIdx = 0;
            Answer(f => f is CurveFitDialog, f => { Find<RadioButton>(f, "rb_data1").Checked = true; Find<ComboBox>(f, "cb_outputTrace").SelectedIndex = 3; Press(f, "OK"); });
            s_form.m_menu.tsbCurveFit.PerformClick();
            Assert.AreEqual(Traces.GetTraceData(0).XMax(), Traces.GetTraceData(3).XMax(), 1.0);

            Traces.ActiveTraceIdx = 0;
            // A 5000 K black body is written to output index 2, trace C, from the first quick-set
            // item.
            Answer(f => f is BlackBodySpectrumDialog, f => { Find<NumericUpDown>(f, "nud_Temperature").Value = 5000; Find<ComboBox>(f, "combo_OutputTrace").SelectedIndex = 2; Press(f, "OK"); });
            s_form.m_menu.tsbSyntheticSpectrum_QuickSetItem[0].PerformClick();
            Assert.AreEqual("Black body spectrum generated successfully.", Status());
            // The generated spectrum has as many points as trace A.
            Assert.AreEqual(Traces.GetSpectrum(0).Length, Traces.GetSpectrum(2).Length);

            Traces.ActiveTraceIdx = 0;
            // The first combo box is set to index 1, with the formula 2|A| + C, and the result is
            // checked in trace B.
            Answer(f => f is AdvancedMathWindow, f => { Find<ComboBox>(f, null).SelectedIndex = 1; Find<TextBox>(f, null).Text = "Sqrt(A*A)*2+C"; Press(f, "OK"); });
            s_form.m_menu.tsbSpectrumMath.PerformClick();
            uint p = MaxIndex(Traces.GetSpectrum(0));
            // At A's peak p, B must equal 2 * A[p] + C[p], since A is positive there.
            Assert.AreEqual(Traces.GetSpectrum(0)[p] * 2 + Traces.GetSpectrum(2)[p], Traces.GetSpectrum(1)[p], 1e-6);

            Traces.ActiveTraceIdx = 0;
            Answer(f => f is ResamplingDialog, f => { Find<NumericUpDown>(f, "nud_FinalLength").Value = 1000; Press(f, "OK"); });
            s_form.m_menu.tsbResample.PerformClick();
            Assert.AreEqual(1000u, Traces.GetSpectrum(0).Length);
            // Undo restores the original samples, so the peak returns to 1550 nm.
            s_form.m_menu.tsbUndo.PerformClick();
            Assert.AreEqual(1550.0, PeakX(), 1.0);
            // A trace shorter than the 20-point minimum is offered 20 points, twice its length.
            FTSpectrum tenPoints = new FTSpectrum(10, false, false);
            // Ten points from 1500 to 1600 nm, in vacuum nm and mW.
            tenPoints.XMin = 1500; tenPoints.XMax = 1600; tenPoints.Type = SpectrumType.TYPE_EMISSION;
            tenPoints.xAxisUnit = (uint)new Unit_X_nm_vac().ToInt(); tenPoints.yAxisUnit = (uint)new Unit_Y_mW().ToInt();
            Traces.CopySpectrumToTrace(2, tenPoints, false);
            Traces.ActiveTraceIdx = 2;
            // OK accepts the dialog's default length.
            Answer(f => f is ResamplingDialog, f => Press(f, "OK"));
            s_form.m_menu.tsbResample.PerformClick();
            Assert.AreEqual(20u, Traces.GetSpectrum(2).Length);
            // B, C and D are cleared, and A goes back to following new sweeps.
            foreach (ushort t in new ushort[] { 1, 2, 3 }) Traces.Clear(t);
            Traces.SetToWrite(0);
        }

        [Test, Order(1430)]
        public void T3_MathStrip_InterferogramTools_AndIntToSpec()
        {
            AcquireFromVirtualLaser();
            // Switches the display to interferograms through the settings row's quick-select item.
            SelectMode("tsbd_QuickSelectIntMode");
            TraceCollection igrams = s_form.m_data.m_inteferogramTraces;
            // The sweep yields an interferogram, which Sweep counts through its second event.
            Sweep();
            Menu(1, "Envelope");
            // Interferogram trace B keeps the envelope of its input.
            Assert.AreEqual(TraceCalculationOption.TRACE_OPTION_ENVELOPE, igrams.GetOption(1));
            Menu(1, "Fix");
            igrams.ActiveTraceIdx = 0;
            s_form.m_menu.tsbMath.PerformClick();
            // In interferogram mode the Math strip shows both interferogram tools.
            Assert.IsTrue(s_form.m_menu.tsbPhaseCorrectInterferogram.Visible && s_form.m_menu.tsbApodise.Visible);

            // Apodization index 4, reported in the status line as Triangular.
            Answer(f => f is ApodizationOptionDialog, f => { Find<ComboBox>(f, null).SelectedIndex = 4; Press(f, "OK"); });
            s_form.m_menu.tsbApodise.PerformClick();
            Assert.AreEqual("Triangular applied on entire interferogram", Status());
            // The message box comes first; its answer sets up a second Answer for the instrument
            // properties dialog that follows.
            Answer(IsMessageBox, f => { Press(f, "OK"); Answer(g => g is QueryInstrumentPropertiesDlg, g => Press(g, "OK")); });
            s_form.m_menu.tsbPhaseCorrectInterferogram.PerformClick();
            Assert.AreEqual("Interferogram phase corrected.", Status());
            s_form.m_menu.tsbUndo.PerformClick();

            // Spectrum trace A is cleared so that the calculated spectrum is what fills it.
            Traces.Clear(0);
            s_form.m_menu.tsbCalculateSpectrum.PerformClick();
            Assert.AreEqual("Spectrum calculated into spectrum trace A", Status());
            SelectMode("tsbd_QuickSelectSpecMode");
            // The spectrum calculated from the interferogram peaks at 1550 nm again.
            Assert.AreEqual(1550.0, PeakX(), 1.0);
            Traces.Clear(0);
            // Clearing A first makes the next call acquire a fresh spectrum.
            AcquireFromVirtualLaser();
        }
    }
}

/*
 * Drives the analysis panels of the main form s_form in a fixed order (1300–1310), on spectra
 * acquired from virtual lasers. Each test acquires a spectrum, switches its analysis on from the
 * Analysis strip, works the panel through its controls, context menu and controller, and checks
 * the results against the displayed trace. It then switches the analysis off and restores the
 * thresholds and markers it changed, because the form and settings carry over to the next test.
 * Some steps pump the message loop for a fixed time so that asynchronous results can arrive.
 */
extern alias gui;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FTSCommon;
using gui::FTSGUI;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The analyses of the Analysis strip (A1-A10) on spectra from virtual OSAs: each panel is
    /// switched on by its button, fed by an acquisition and driven through its own options panel
    /// and context menu.
    /// </summary>
    public partial class FTSGUITests
    {
        // Designer fields that carry no control name.
        static T Field<T>(object owner, string name)
        {
            // `GetField` does not return private fields declared in base classes, so each type in
            // the inheritance chain is searched in turn. A missing field throws
            // `MissingFieldException`.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        static ToolStripButton AnalysisButton(Type analysis)
        {
            // The Analysis strip is opened first. The button is then found by the analysis type
            // held in its `Tag`, and `First` throws if no button matches.
            s_form.m_menu.tsbAnalysis.PerformClick();
            return s_form.m_menu.tb_Analysis.Items.OfType<ToolStripButton>().First(b => analysis.Equals(b.Tag));
        }

        // Switches an analysis on (or off) from its strip button and lets the asynchronous ones finish.
        static void Analysis(Type analysis, bool on)
        {
            ToolStripButton button = AnalysisButton(analysis);
            // A click toggles the button, so it is clicked only when its state differs from the
            // one wanted. The never-true condition makes `Pump` wait the full 400 ms.
            if (button.Checked != on) button.PerformClick();
            Pump(() => false, 400);
        }

        /// <summary>
        /// The highest y value of displayed trace 0, in the trace's own y unit.
        /// </summary>
        static double PeakY() { ISpectrum s = Traces.GetDisplayedSpectrum(0); return Enumerable.Range(0, (int)s.Length).Max(i => s[(uint)i]); }

        static ThorlabsGridView Table(Control panel) { return Find<ThorlabsGridView>(panel, "dataTable"); }

        // Types a range into a panel's From/To boxes, in the shown unit.
        static void TypeRange(Control panel, double from, double to)
        {
            // From is set before To, and each assignment goes through the control's own events.
            // The pump afterwards lets the panel react.
            Find<NumericUpDown>(panel, "nud_From").Value = (decimal)from;
            Find<NumericUpDown>(panel, "nud_To").Value = (decimal)to;
            Pump(() => false, 200);
        }

        [Test, Order(1300)]
        public void A1_PeakAndValleyTrack_TablesOptionsAndMarkerActions()
        {
            AcquireFromVirtualLaser();
            PeakFindSettings peakFind = (PeakFindSettings)Settings.m_analysisSettings[typeof(PeakTrackAnalysis)];
            // The threshold is saved here and restored at the end of the test, since the settings
            // carry over to later tests.
            double threshold = peakFind.threshold;
            Analysis(typeof(PeakTrackAnalysis), true);
            Analysis(typeof(ValleyTrackAnalysis), true);
            AnalysisPanel_PeakTrack panel = s_form.m_analysisViews.peakTrack;
            ThorlabsGridView peaks = Table(panel), valleys = Table(s_form.m_analysisViews.valleyTrack);
            Assert.Greater(valleys.Rows.Count, 0, "valley table filled while the peak track ran too");
            // An unset search range shows the trace's range. The threshold shown in nW is taken
            // from level marker 3 as it is, a typed one in the shown prefix (uW after that).
            Assert.AreEqual(Traces.GetDisplayedSpectrum(0).XMin, (double)Find<NumericUpDown>(panel, "nud_From").Value, 0.01);
            Assert.AreEqual("nW", Find<Label>(panel, "lbl_ThresholdUnit").Text);
            // The level marker is placed at half the peak height and registered with the
            // controllers. After that, the "from marker" button copies its level into the
            // threshold.
            s_form.m_display.m_levelMarker[0].EnableAt(PeakY() / 2, 0);
            s_form.m_analysisControllers.RegisterLevelMarkers(s_form.m_display.m_levelMarker);
            Find<Button>(panel, "btnGetThresholdFromMarker").PerformClick();
            Assert.AreEqual(PeakY() / 2, peakFind.threshold, 1e-6);
            s_form.m_display.m_levelMarker[0].Show = false;
            Pump(() => false, 300);
            // Once the marker is hidden, the unit label changes to µW. The replacement lets either
            // the Greek mu or the micro sign match.
            Assert.AreEqual("µW", Find<Label>(panel, "lbl_ThresholdUnit").Text.Replace('\u03bc', '\u00b5'));
            Find<NumericUpDown>(panel, "nud_Threshold").Value = 5;
            Pump(() => peaks.Rows.Count == 1, 3000);
            Assert.AreEqual(1, peaks.Rows.Count);
            // 5 typed in µW is stored as 5e-3 mW. The pump waits up to 3 s for the table to settle
            // on the single laser line.
            Assert.AreEqual(5e-3, peakFind.threshold, 1e-9);
            Assert.AreEqual(PeakX(), (double)peaks.Rows[0].Cells[1].Value, 0.5);
            // Cell 1 holds the peak position and cell 2 its level, which is shown in µW, hence
            // PeakY·1000.
            Assert.AreEqual(PeakY() * 1000, (double)peaks.Rows[0].Cells[2].Value, 2);   // uW
            Pump(() => false, 300);   // a result still on its way refills the table and drops the selection
            peaks.CurrentCell = peaks.Rows[0].Cells[1];
            Field<ToolStripMenuItem>(panel, "dtcm_MoveMovableMarkersHere").PerformClick();
            // "Move movable markers here" puts line marker 0 on the selected row's position.
            Assert.AreEqual((double)peaks.Rows[0].Cells[1].Value, s_form.m_display.m_lineMarker[0].Position, 1e-3);
            Field<ToolStripMenuItem>(panel, "dtcm_AddFixedMarkereHere").PerformClick();
            Assert.IsTrue(s_form.m_analysisViews.fixedMarker.Visible);
            Assert.AreEqual(1, s_form.m_analysisControllers.GetFixedMarkerController().GetMarkerData().Count);
            s_form.m_menu.tsbMarker.PerformClick();
            s_form.m_menu.tsbClearFixedMarkers.PerformClick();
            peakFind.threshold = threshold;
            Analysis(typeof(ValleyTrackAnalysis), false);
            Field<Button>(panel, "btn_Close").PerformClick();
            // The close button both hides the panel and unchecks its strip button.
            Assert.IsFalse(panel.Visible || AnalysisButton(typeof(PeakTrackAnalysis)).Checked);
        }

        [Test, Order(1301)]
        public void A2_OSNR_LevelNoiseAndRatioOfTheLaserLine()
        {
            AcquireFromVirtualLaser();
            ((PeakFindSettings)Settings.m_analysisSettings[typeof(PeakTrackAnalysis)]).threshold = 1e-3;   // 1000 nW: the laser alone
            Analysis(typeof(OSNRAnalysis), true);
            DataGridViewRow line = Table(s_form.m_analysisViews.OSNR).Rows[0];
            Assert.AreEqual(PeakX(), (double)line.Cells[1].Value, 0.5);
            // Cell 3 is the power in dBm: a 0.1 mW peak gives 10·log10(0.1) = −10 dBm. The noise
            // in cell 5 must be at least 40 dB lower and above −100 dBm.
            Assert.AreEqual(10 * Math.Log10(PeakY()), (double)line.Cells[3].Value, 0.5);   // dBm
            double noise = (double)line.Cells[5].Value;
            Assert.That(noise, Is.GreaterThan(-100).And.LessThan((double)line.Cells[3].Value - 40));
            // Cell 6 is the OSNR, i.e. cell 3 minus cell 5.
            Assert.AreEqual((double)line.Cells[3].Value - noise, (double)line.Cells[6].Value, 1e-4);
            Analysis(typeof(OSNRAnalysis), false);
            // 10 nW: the side lobes count. The peaks come sorted by power; each one's noise points lie between it
            // and its nearest peaks in x, and no level is clamped (-300 dBm).
            ((PeakFindSettings)Settings.m_analysisSettings[typeof(PeakTrackAnalysis)]).threshold = 1e-5;
            Analysis(typeof(OSNRAnalysis), true);
            // The analysis manager is read through its designer-style field so that the raw
            // position and noise-point arrays can be checked.
            OSNRData osnr = Field<AnalysisManager>(s_form.m_analysisControllers, "m_models").m_osnrData;
            Assert.Greater(osnr.Number, 1, "several peaks");
            Assert.That(Table(s_form.m_analysisViews.OSNR).Rows.Cast<DataGridViewRow>().Select(r => (double)r.Cells[3].Value), Is.All.GreaterThan(-100));
            for (int i = 0; i < osnr.Number; i++)
            {
                // lo and hi are the nearest peak positions below and above this peak. 0 and 1e4
                // stand in at either end, and `Take` limits the search to the first `Number`
                // entries.
                double x = osnr.Position[i], lo = osnr.Position.Take(osnr.Number).Where(p => p < x).DefaultIfEmpty(0).Max();
                double hi = osnr.Position.Take(osnr.Number).Where(p => p > x).DefaultIfEmpty(1e4).Min();
                // `NA_Pos` holds two noise positions per peak, at 2i and 2i + 1, and both must
                // fall between the neighbouring peaks with a 0.3 nm margin.
                Assert.That(new[] { osnr.NA_Pos[2 * i], osnr.NA_Pos[2 * i + 1] }, Is.All.InRange(lo - 0.3, hi + 0.3), "noise of the peak at {0} nm", x);
            }
            ((PeakFindSettings)Settings.m_analysisSettings[typeof(PeakTrackAnalysis)]).threshold = 1e-3;
            Analysis(typeof(OSNRAnalysis), false);
        }

        [Test, Order(1302)]
        public void A3_Power_OverTypedRangeLineMarkersAndDisplayRange()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(PowerAnalysis), true);
            AnalysisPanel_Power panel = s_form.m_analysisViews.power;
            AnalysisController_Power power = s_form.m_analysisControllers.GetPowerController();
            // The laser line's height is its power (about 0.1 mW), with Hamming and with Hann.
            foreach (int apodisation in new[] { 7, 6 })
            {
                // Each apodisation is applied and followed by a new sweep, so the power is
                // measured on a spectrum made with that window.
                s_form.m_settingsView.OnChangeApodisationType(apodisation);
                Sweep();
                TypeRange(panel, 1540, 1560);
                Assert.AreEqual(PeakY(), power.GetPowerValue(), PeakY() * 0.1);
            }
            double line = power.GetPowerValue();   // mW
            TypeRange(panel, 1600, 1700);
            // From 1600 to 1700 nm, away from the line, the power has to fall below a twentieth of
            // the line's power.
            Assert.That(Math.Abs(power.GetPowerValue()), Is.LessThan(line / 20));
            s_form.m_display.m_lineMarker[0].EnableAt(1540);
            s_form.m_display.m_lineMarker[1].EnableAt(1560);
            // Registering the line markers lets the "from markers" button read 1540 and 1560 nm.
            // That is the same range typed earlier, so the power matches to 1e-6 relative.
            s_form.m_analysisControllers.RegisterLineMarkers(s_form.m_display.m_lineMarker);
            Find<Button>(panel, "btn_GetFromMarkers").PerformClick();
            Assert.AreEqual(1540, (double)Find<NumericUpDown>(panel, "nud_From").Value, 0.01);
            Assert.AreEqual(line, power.GetPowerValue(), line * 1e-6);
            // The whole trace, in Absolute Power and in Power Density alike.
            Find<Button>(panel, "btn_GetFromDisplayRange").PerformClick();
            // "From display range" takes the ends of the current zoom area, so To becomes its
            // right edge.
            Assert.AreEqual(s_form.m_display.get_ZoomArea(0).Right, (double)Find<NumericUpDown>(panel, "nud_To").Value, 0.01);
            Assert.AreEqual(line, power.GetPowerValue(), line * 0.1);
            double whole = power.GetPowerValue();
            s_form.m_settingsView.OnChangePowerMode(AXIS_POWER_MODE.POWER_DENSITY);
            Find<Button>(panel, "btn_GetFromDisplayRange").PerformClick();
            // Switching to power density must not change the integrated power by more than 0.1%.
            Assert.AreEqual(whole, power.GetPowerValue(), whole * 1e-3);
            s_form.m_settingsView.OnChangePowerMode(AXIS_POWER_MODE.ABSOLUTE_POWER);
            // A range typed in THz stays, and is the same range in nm once switched back.
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_THz().ToInt());
            TypeRange(panel, 192, 194);
            Assert.AreEqual(192, (double)Find<NumericUpDown>(panel, "nud_From").Value, 1e-3);
            Assert.AreEqual(194, (double)Find<NumericUpDown>(panel, "nud_To").Value, 1e-3);
            Assert.AreEqual(line, power.GetPowerValue(), line * 0.1);
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_nm_air().ToInt());
            // 194 THz is 299792.458/194 ≈ 1545.32 nm in vacuum, or about 1544.90 nm in air with n
            // ≈ 1.00027. 192 THz gives about 1561.0 nm. The ends swap because frequency falls as
            // wavelength rises.
            Assert.AreEqual(1544.9, (double)Find<NumericUpDown>(panel, "nud_From").Value, 0.1);
            Assert.AreEqual(1561.0, (double)Find<NumericUpDown>(panel, "nud_To").Value, 0.1);
            s_form.m_display.m_lineMarker[0].Show = s_form.m_display.m_lineMarker[1].Show = false;
            Analysis(typeof(PowerAnalysis), false);
        }

        [Test, Order(1303)]
        public void A4_Colour_OfAGreenLaser_OnTheSpectralLocus()
        {
            GlobalData.DeviceManager().SetActiveInstrument(VirtualLaser("OSA201", "543.0 nm"));
            Traces.Clear(0);
            s_form.m_menu.tsbSingle.PerformClick();
            // The trace is cleared first so the wait, up to 10 s, ends only once a new spectrum is
            // shown and the acquisition has stopped.
            Pump(() => !Traces.IsEmpty(0) && !GlobalData.DeviceManager().GetActiveIAcquisitionDevice().IsRunningAcquisition(), 10000);
            Analysis(typeof(ColorAnalysis), true);
            AnalysisPanel_Color panel = s_form.m_analysisViews.color;
            // The threshold from level marker 3, half way up the line, leaves the noise out.
            s_form.m_display.m_levelMarker[0].EnableAt(PeakY() / 2, 0);
            s_form.m_analysisControllers.RegisterLevelMarkers(s_form.m_display.m_levelMarker);
            Find<Button>(panel, "btnGetFromMarkers").PerformClick();
            ListView list = Field<ListView>(panel, "lv_Parameters");
            // Row values are parsed with the invariant culture, so '.' is read as the decimal
            // mark.
            Func<int, double> value = row => double.Parse(list.Items[row].SubItems[1].Text, System.Globalization.CultureInfo.InvariantCulture);
            // CIE 1931 at 543 nm: between the tabulated 540 nm (0.2296, 0.7543) and 550 nm (0.3016, 0.6923).
            Assert.AreEqual(0.251, value(0), 0.005);
            Assert.AreEqual(0.736, value(1), 0.005);
            Assert.AreEqual(PeakX(), value(3), 1.0);
            Assert.AreEqual(1.0, value(4), 0.02);
            // The plot's private selectedColor field has to hold the same x as the table's first
            // row.
            Assert.AreEqual(value(0), Field<System.Drawing.PointF>(Find<ChromaticityPlot.ChromaticityPlotControl>(panel, "colorPlot"), "selectedColor").X, 1e-4);
            s_form.m_display.m_levelMarker[0].Show = false;
            Analysis(typeof(ColorAnalysis), false);
        }

        [Test, Order(1304)]
        public void A5_Statistics_OverATypedRange()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(StatisticsAnalysis), true);
            AnalysisPanel_Statistics panel = s_form.m_analysisViews.statistics;
            TypeRange(panel, 1.54, 1.56);   // um
            ISpectrum s = Traces.GetDisplayedSpectrum(0);
            // The range typed in µm is compared with samples between 1540 and 1560 nm of the
            // displayed trace.
            float[] inRange = Enumerable.Range(0, (int)s.Length).Where(i => s.GetXAtIndex((uint)i) >= 1540 && s.GetXAtIndex((uint)i) <= 1560).Select(i => s[(uint)i]).ToArray();
            ListView list = Field<ListView>(panel, "lv_Result");
            Func<int, double> value = row => double.Parse(list.Items[row].SubItems[1].Text, System.Globalization.CultureInfo.InvariantCulture);
            // Row 7 holds the number of values, within one sample, and row 6 the maximum in µW.
            Assert.AreEqual(inRange.Length, value(7), 1);
            Assert.AreEqual(inRange.Max() * 1000, value(6), 0.1);   // uW
            Assert.AreEqual(inRange.Average(), s_form.m_analysisModels.m_statisticsData.mean, Math.Abs(inRange.Average()) * 0.01);
            Func<string> shown = () => string.Join(";", list.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
            string before = shown();
            Sweep();   // the next spectrum's noise gives other values
            // The comparison joins every shown value, so any change after the next sweep makes the
            // strings differ.
            Assert.AreNotEqual(before, shown());
            Analysis(typeof(StatisticsAnalysis), false);
        }

        [Test, Order(1305)]
        public void A6_WavelengthMeter_ValueDecimalsAverageAndClear()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(WavemeterAnalysis), true);
            AnalysisPanel_WavelengthMeter panel = s_form.m_analysisViews.wavemeter;
            AnalysisController_WavelengthMeter meter = s_form.m_analysisControllers.GetWavelengthMeterController();
            // The value is parsed with the invariant culture and must lie within 0.3 of the peak
            // position, shown in nm (air).
            Assert.AreEqual(PeakX(), double.Parse(meter.GetValueString(), System.Globalization.CultureInfo.InvariantCulture), 0.3);
            Assert.AreEqual("nm (air)", meter.GetUnitString());
            Find<ComboBox>(panel, "cbDecimals").SelectedIndex = 4;   // 3 decimals
            // Decimals index 4 gives exactly three digits after the point, followed by one
            // trailing space.
            StringAssert.IsMatch(@"^\d+\.\d{3} $", meter.GetLongValueString());
            Find<NumericUpDown>(panel, "nud_AverageNum").Value = 3;
            for (int i = 0; i < 3; i++) Sweep();
            // Three sweeps with an averaging count of 3 fill the average. Clearing it resets the
            // count to 0.
            Assert.AreEqual(3, meter.AverageNum());
            Find<Button>(panel, "btnClearAverage").PerformClick();
            Assert.AreEqual(0, meter.AverageNum());
            // The averaging count and decimals are put back for later tests.
            Find<NumericUpDown>(panel, "nud_AverageNum").Value = 1;
            Find<ComboBox>(panel, "cbDecimals").SelectedIndex = 0;
            Analysis(typeof(WavemeterAnalysis), false);
        }

        [Test, Order(1306)]
        public void A7_CoherenceLength_InMillimetres()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(CoherenceAnalysis), true);
            AnalysisController_Coherence coherence = s_form.m_analysisControllers.GetCoherenceLengthController();
            // The coherence result must be valid with no error message, and shown as a positive
            // number of millimetres.
            Assert.IsTrue(coherence.IsValidValue());
            Assert.IsNull(coherence.m_errorMessage);
            Assert.AreEqual("mm", coherence.GetUnitString());
            Assert.Greater(double.Parse(coherence.GetValueString(), System.Globalization.CultureInfo.InvariantCulture), 0);
            Analysis(typeof(CoherenceAnalysis), false);
        }

        [Test, Order(1307)]
        public void A8_InterferogramSignal_PeakToPeakAndGainLevels()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(DetectorSignalAnalysis), true);
            AnalysisPanel_Intensity panel = s_form.m_analysisViews.signal;
            DetectorSignalData signal = s_form.m_analysisControllers.GetSignalController().GetData();
            CheckBox auto = Find<CheckBox>(panel, "check_AutoGain");
            ComboBox gains = Find<ComboBox>(panel, "cb_NextGainLevels");
            Assert.IsTrue(auto.Checked);
            Sweep();
            double autoSignal = signal.MaxPeakToPeakSignal_percent, autoGain = signal.LastUsedGainLevel;
            Assert.Greater(autoSignal, 0);
            // The largest peak-to-peak signal lies at 0 cm, the centre burst of the interferogram.
            Assert.AreEqual(0, signal.MaxPeakToPeakPosition_cm, 0.01);   // the centre burst
            // With auto gain off, the next sweep keeps the gain level that auto gain last used.
            auto.Checked = false;   // keeps the level in use
            Sweep();
            Assert.AreEqual(autoGain, signal.LastUsedGainLevel, 1e-6);
            gains.SelectedIndex = 0;
            Sweep();
            // Choosing the first entry of the gain list sets that level for the next sweep, and
            // the label shows it.
            Assert.AreEqual(float.Parse(gains.Items[0].ToString(), System.Globalization.CultureInfo.InvariantCulture), signal.LastUsedGainLevel, 1e-6);
            Assert.AreEqual("Current Gain: " + gains.Items[0], Find<Label>(panel, "lbl_CurGain").Text);
            // The signal is expected to scale with the gain. For example, 40% at gain 2 should
            // become about 20% at gain 1, within 20% of the auto-gain signal.
            Assert.AreEqual(autoSignal * signal.LastUsedGainLevel / autoGain, signal.MaxPeakToPeakSignal_percent, autoSignal * 0.2);
            auto.Checked = true;
            Sweep();
            // Turning auto gain back on returns to the level it chose before.
            Assert.AreEqual(autoGain, signal.LastUsedGainLevel, 1e-6);
            Analysis(typeof(DetectorSignalAnalysis), false);
        }

        static double[] Column(ThorlabsGridView table, int column)
        {
            return table.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToDouble(r.Cells[column].Value)).ToArray();
        }

        static void ClickRow(ThorlabsGridView table, int row, AnalysisPanel_Main panel, string menuItem)
        {
            // The row is selected through its cell in column 2 before the context-menu item acts
            // on it. A short pump lets the table refresh.
            table.CurrentCell = table.Rows[row].Cells[2];
            Field<ToolStripMenuItem>(panel, menuItem).PerformClick();
            Pump(() => false, 50);
        }

        [Test, Order(1308)]
        public void A9_FixedMarkerTable_AddLoadOrderFirstRemoveSave()
        {
            AcquireFromVirtualLaser();
            s_form.m_menu.tsbMarker.PerformClick();
            s_form.m_display.m_lineMarker[0].EnableAt(PeakX());
            s_form.m_menu.tsbAddFixedMarker.PerformClick();
            AnalysisPanel_FixedMarker panel = s_form.m_analysisViews.fixedMarker;
            AnalysisController_FixedMarker controller = s_form.m_analysisControllers.GetFixedMarkerController();
            ThorlabsGridView table = Table(panel);
            Assert.IsTrue(panel.Visible);
            // Adding a fixed marker at line marker 0 opens the panel with one row, whose column 2
            // holds the peak position.
            Assert.That(Column(table, 2), Is.EqualTo(new[] { PeakX() }).Within(1e-3));
            // Positions from a file made here, ';'-separated under a "Position ..." header.
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "Number;Position [nm (air)];Level\r\n0;1545.5;0\r\n1;" + PeakX().ToString(System.Globalization.CultureInfo.InvariantCulture) + ";0\r\n2;1560.25;0\r\n");
            // Loading the file leaves exactly its three positions in the table, including the peak
            // position, which is not duplicated.
            Assert.IsTrue(controller.ReadFixedMarkerDataFile(file));
            Assert.That(Column(table, 2), Is.EqualTo(new[] { 1545.5, PeakX(), 1560.25 }).Within(1e-3));
            // Ordering by intensity puts the laser line first, since it is the brightest of the
            // three. Its level in column 3 is shown in µW.
            ClickRow(table, 0, panel, "dtcm_OrderByIntensity");
            Assert.AreEqual(PeakX(), Column(table, 2)[0], 1e-3);
            Assert.AreEqual(PeakY() * 1000, Column(table, 3)[0], 1);   // uW
            ClickRow(table, 0, panel, "dtcm_OrderByPosition");
            Assert.That(Column(table, 2), Is.EqualTo(new[] { 1545.5, PeakX(), 1560.25 }).Within(1e-3));
            ClickRow(table, 2, panel, "dtcm_UseAsMainMarker");
            Assert.AreEqual(1560.25, Column(table, 2)[0], 1e-3);
            // After 1560.25 becomes the main marker, it heads the table. Column 5 of the next row
            // holds the offset from it: 1545.5 − 1560.25 = −14.75.
            Assert.AreEqual(1545.5 - 1560.25, Column(table, 5)[1], 1e-3);   // offset from the first marker
            ClickRow(table, 1, panel, "dtcm_RemoveCurMarker");
            // Removing row 1 (1545.5) leaves the main marker followed by the peak position.
            Assert.That(Column(table, 2), Is.EqualTo(new[] { 1560.25, PeakX() }).Within(1e-3));
            // What the table saves, with ';', loads back as the same positions.
            System.IO.File.WriteAllText(file, controller.GetDataTableController().GetTableText(table, ";"));
            Assert.IsTrue(controller.ReadFixedMarkerDataFile(file));
            Assert.That(Column(table, 2), Is.EqualTo(new[] { 1560.25, PeakX() }).Within(1e-3));
            s_form.m_menu.tsbClearFixedMarkers.PerformClick();
            // Clearing the fixed markers hides the panel.
            Assert.IsFalse(panel.Visible);
        }

        [Test, Order(1309)]
        public void A10_DataTable_CopyFontSizeAndColumnChoice()
        {
            AcquireFromVirtualLaser();
            Analysis(typeof(PeakTrackAnalysis), true);
            AnalysisPanel_PeakTrack panel = s_form.m_analysisViews.peakTrack;
            ThorlabsGridView table = Table(panel);
            DataTableController columns = ((AnalysisController_DataTable)s_form.m_analysisControllers.GetPeakTrackController()).GetDataTableController();
            float size = table.Rows[0].Cells[1].InheritedStyle.Font.Size;
            Field<ToolStripMenuItem>(panel, "dtcm_IncreaseFontSize").PerformClick();
            // Each font-size step changes the cell font by 2 points.
            Assert.AreEqual(size + 2, table.Rows[0].Cells[1].InheritedStyle.Font.Size);
            Field<ToolStripMenuItem>(panel, "dtcm_DecreaseFontSize").PerformClick();
            Assert.AreEqual(size, table.Rows[0].Cells[1].InheritedStyle.Font.Size);
            // Column choice: FWHM unticked in the dialog is hidden in the grid and left out of the text.
            SelectColumnsDialog dialog = new SelectColumnsDialog();
            dialog.SetColumnCollection(columns.columnCollection);
            dialog.Show();
            CheckedListBox list = Field<CheckedListBox>(dialog, "clb_Columns");
            // Item 4 of the dialog's list is the FWHM column. Only after OK and `UpdateTable` is
            // it hidden in the grid and left out of the text.
            list.SetItemChecked(4, false);
            Field<Button>(dialog, "btn_Ok").PerformClick();
            s_form.m_analysisControllers.GetPeakTrackController().UpdateTable(table);
            Assert.IsFalse(table.Columns[4].Visible);
            StringAssert.DoesNotContain("FWHM", columns.GetTableText(table, "\t"));
            // Showing the column again by setting the flag directly, without the dialog, also
            // takes effect after `UpdateTable`.
            columns.columnCollection.Columns[4].showing = true;
            s_form.m_analysisControllers.GetPeakTrackController().UpdateTable(table);
            Assert.IsTrue(table.Columns[4].Visible);
            table.CurrentCell = table.Rows[0].Cells[0];
            Field<ToolStripMenuItem>(panel, "dtcm_CopyToClipBoard").PerformClick();
            // Copying to the clipboard gives the same tab-separated text that `GetTableText`
            // builds, header first.
            Assert.AreEqual(columns.GetTableText(table, "\t"), Clipboard.GetText());
            StringAssert.StartsWith("Number\tWavelength [nm (air)]\tLevel [", Clipboard.GetText());
            Analysis(typeof(PeakTrackAnalysis), false);
        }

        [Test, Order(1310)]
        public void A10_EveryPanelPrints_TitleAndContentOnThePage()
        {
            AcquireFromVirtualLaser();
            AnalysisPanelCollection v = s_form.m_analysisViews;
            Type[] analyses = { typeof(PeakTrackAnalysis), typeof(ValleyTrackAnalysis), typeof(OSNRAnalysis), typeof(PowerAnalysis), typeof(StatisticsAnalysis),
                                typeof(WavemeterAnalysis), typeof(CoherenceAnalysis), typeof(DetectorSignalAnalysis), typeof(ColorAnalysis) };
            // All nine analyses are switched on, and a fixed marker is added so the tenth panel,
            // the fixed-marker table, also has content.
            foreach (Type a in analyses) Analysis(a, true);
            s_form.m_display.m_lineMarker[0].EnableAt(PeakX());
            s_form.m_menu.tsbAddFixedMarker.PerformClick();
            Pump(() => false, 500);
            foreach (AnalysisPanel_Main panel in new AnalysisPanel_Main[] { v.peakTrack, v.valleyTrack, v.OSNR, v.power, v.statistics, v.wavemeter, v.coherence, v.signal, v.color, v.fixedMarker })
            {
                using (System.Drawing.Bitmap page = new System.Drawing.Bitmap(800, 500))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(page))
                {
                    g.Clear(System.Drawing.Color.White);
                    panel.PrintDisplay(g, 800, 500);
                    // Counts pixels darker than half brightness in columns 5–794 over rows y0 to
                    // y1 − 1.
                    Func<int, int, int> dark = (y0, y1) => Enumerable.Range(y0, y1 - y0).Sum(y => Enumerable.Range(5, 790).Count(x => page.GetPixel(x, y).GetBrightness() < 0.5f));
                    // The band from row 5 to 44 must hold the title, more than 50 dark pixels, and
                    // rows 60–494 the content, more than 200.
                    Assert.Greater(dark(5, 45), 50, panel.Title + ": title");
                    Assert.Greater(dark(60, 495), 200, panel.Title + ": content");
                }
            }
            // Everything is switched off and the fixed markers cleared, so later tests start from
            // a plain display.
            foreach (Type a in analyses) Analysis(a, false);
            s_form.m_menu.tsbMarker.PerformClick();
            s_form.m_menu.tsbClearFixedMarkers.PerformClick();
        }
    }
}


/*
 * Builds the one main window that every FTSGUITests test shares, and holds the helpers the test
 * files use. One-time setup points XDG_CONFIG_HOME at a new temp folder and writes a truncated
 * UserSettings.xml there. It then builds and shows the window and makes it the control that Mono's
 * WindowsFormsSynchronizationContext posts to; teardown closes the window and restores that
 * control. Nothing calls Application.Run, so every wait goes through Pump, which runs the message
 * loop until a condition holds or time runs out. The tests here cover start-up, device selection,
 * sweeping, menus, zoom, markers, unit and scaling changes, and saving on exit.
 */
extern alias gui;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FTSCommon;
using gui::FTSGUI;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// FTSGUI's main window as Module1.Main builds it (Module1.CreateMainWindow, shown without
    /// Application.Run), driven through its menu buttons, settings-row callbacks and dialog logic.
    /// The settings folder is a fresh one holding a broken UserSettings.xml. One window serves every
    /// test of the program (the parts of this partial class, one file per group of jobs); the
    /// Order numbers keep the tests of one job group together and the exit last.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public partial class FTSGUITests
    {
        /// <summary>
        /// Made once in Start and closed by the exit test.
        /// </summary>
        static Form1 s_form;
        /// <summary>
        /// Path of the settings file, read back by the exit test.
        /// </summary>
        static string s_settingsFile;

        [OneTimeSetUp]
        public void Start()
        {
            // A new folder per run, so no earlier settings can be picked up.
            string home = Path.Combine(Path.GetTempPath(), "ftsgui-tests-" + Guid.NewGuid().ToString("N"));
            // Must be set before the settings folder is looked up on the next line.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            s_settingsFile = Path.Combine(ApplicationData.GetApplicationDataFolder(), "UserSettings.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(s_settingsFile));
            // Cut off mid-element, so loading fails and the start-up test can check the defaults.
            File.WriteAllText(s_settingsFile, "<UserSettings><FTSSettings><Display>broken");
            // Built as the program builds it, then shown with Show instead of Application.Run.
            s_form = gui::Module1.CreateMainWindow();
            s_form.Show();
            // The original control is kept to be put back in Stop.
            s_firstInvokeControl = s_invokeControl.GetValue(null);
            s_invokeControl.SetValue(null, s_form);
            // Runs queued start-up messages for 300 ms before any test starts.
            Pump(() => false, 300);
        }

        [OneTimeTearDown]
        public void Stop()
        {
            // The exit test may already have closed and disposed the window.
            if (!s_form.IsDisposed) s_form.Close();
            s_invokeControl.SetValue(null, s_firstInvokeControl);
        }

        // Background workers report back through WindowsFormsSynchronizationContext, whose Mono
        // version posts to one control made on the first thread that used it: in the test process
        // another fixture's thread. While these tests run it is the main window, as under
        // Application.Run.
        static readonly FieldInfo s_invokeControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
        static object s_firstInvokeControl;

        /// <summary>
        /// Checks done before each pass, then runs DoEvents and sleeps 10 ms; it returns silently
        /// on timeout, so callers assert afterwards, and Pump(() =&gt; false, n) simply pumps
        /// messages for n ms.
        /// </summary>
        static void Pump(Func<bool> done, int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>
        /// Pre-order, depth-first walk through nested iterators: each control comes before its
        /// children.
        /// </summary>
        static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c)) yield return d;
            }
        }

        // The first control of type T below parent named name (any name when null).
        static T Find<T>(Control parent, string name) where T : Control
        {
            return AllControls(parent).OfType<T>().First(c => name == null || c.Name == name);
        }

        /// <summary>
        /// Shortcut to the global user settings.
        /// </summary>
        static UserSettings Settings { get { return GlobalData.UserSettings(); } }
        /// <summary>
        /// Shortcut to the spectrum traces.
        /// </summary>
        static TraceCollection Traces { get { return s_form.m_data.m_spectrumTraces; } }

        /// <summary>
        /// x of the first largest sample of displayed trace A, in the display's current x unit, so
        /// the THz test compares it in THz.
        /// </summary>
        static double PeakX()
        {
            ISpectrum s = Traces.GetDisplayedSpectrum(0);
            uint best = 0;
            for (uint i = 1; i < s.Length; i++) if (s[i] > s[best]) best = i;
            return s.GetXAtIndex(best);
        }

        // The serial of the virtual OSA made for each model and laser line: the library holds
        // eight instruments at most, so each is made once and used again.
        static readonly Dictionary<string, string> s_virtualLasers = new Dictionary<string, string>();

        // D2: a virtual OSA of this model with a laser at this wavelength, added as the Devices
        // dialog adds it (once).
        static ISpectrumDevice VirtualLaser(string model, string wavelength)
        {
            // The key joins model and wavelength, for example "OSA203" and "1550.0 nm".
            string serial;
            ISpectrumDevice osa = null;
            if (s_virtualLasers.TryGetValue(model + wavelength, out serial))
                osa = GlobalData.DeviceManager().GetAllSpectrumDevices().FirstOrDefault(d => d.GetSerial() == serial);
            if (osa != null) return osa;
            Assert.IsTrue(new VirtualDeviceDialog_Logic().AddOSAVirtualInstrument(model, "Laser", wavelength));
            // Last takes the newest device of this model, the one just added.
            osa = GlobalData.DeviceManager().GetAllSpectrumDevices().Last(d => d.GetDeviceModel() == "Virtual " + model);
            s_virtualLasers[model + wavelength] = osa.GetSerial();
            return osa;
        }

        // One Single sweep of the active device from the Sweep strip, until its spectrum (or
        // interferogram) has arrived.
        static void Sweep()
        {
            // The device active now is the one waited on, even if a handler switches devices
            // later.
            IAcquisitionDevice osa = GlobalData.DeviceManager().GetActiveIAcquisitionDevice();
            int arrived = 0;
            // Both events are counted, since interferogram mode delivers interferograms instead of
            // spectra.
            TraceArrivalNotification count = delegate { arrived++; };
            s_form.m_data.NewSpectrumArrived += count;
            s_form.m_data.NewInterferogramArrived += count;
            // The Sweep strip is shown first; Single sits on it.
            s_form.m_menu.tsbSweep.PerformClick();
            s_form.m_menu.tsbSingle.PerformClick();
            // Waits up to 10 s for at least one arrival and an idle device.
            Pump(() => arrived > 0 && !osa.IsRunningAcquisition(), 10000);
            // Unsubscribed before asserting, so a failed sweep leaves no handler attached.
            s_form.m_data.NewSpectrumArrived -= count;
            s_form.m_data.NewInterferogramArrived -= count;
            Assert.Greater(arrived, 0);
            // Another 100 ms for work posted after the arrival.
            Pump(() => false, 100);
        }

        // D2 + D3: a virtual OSA203 with its 1550 nm laser, made active, acquired once.
        static void AcquireFromVirtualLaser()
        {
            // Returns early when spectra are shown, trace A has data and the active device is any
            // Virtual OSA203.
            if (Settings.IsShowingSpectrum && !Traces.IsEmpty(0) && GlobalData.DeviceManager().GetActiveISpectrumDevice().GetDeviceModel() == "Virtual OSA203") return;
            ISpectrumDevice osa = VirtualLaser("OSA203", "1550.0 nm");
            GlobalData.DeviceManager().SetActiveInstrument(osa);
            // Clearing A lets the wait below tell when the new spectrum has arrived.
            Traces.Clear(0);
            s_form.m_menu.tsbSingle.PerformClick();
            Pump(() => !Traces.IsEmpty(0) && !((IAcquisitionDevice)osa).IsRunningAcquisition(), 10000);
            Assert.IsFalse(Traces.IsEmpty(0));
        }

        [Test, Order(1)]
        public void S1_Start_ShowsEveryPart_WithDefaultsForBrokenSettings()
        {
            // Each part must be hosted by the main window itself.
            foreach (Control part in new Control[] { s_form.m_display, s_form.m_secondaryDisplay, s_form.m_settingsView, s_form.m_cursorPanel, s_form.m_menu })
                Assert.AreSame(s_form, part.FindForm(), part.GetType().Name);
            Assert.IsTrue(s_form.m_display.Visible && s_form.m_cursorPanel.Visible && s_form.m_menu.tb_Sweep.Visible);
            AnalysisPanelCollection v = s_form.m_analysisViews;
            foreach (Control panel in new Control[] { v.fixedMarker, v.OSNR, v.peakTrack, v.valleyTrack, v.color, v.wavemeter, v.coherence, v.signal, v.power, v.statistics })
                Assert.AreSame(s_form, panel.FindForm(), panel.GetType().Name);
            // The broken settings file leaves the default x unit and trace count in place.
            Assert.IsInstanceOf<Unit_X_nm_air>(Settings.xAxisUnit);
            Assert.AreEqual(UserSettings.DEFAULT_TRACE_NUM, Settings.trace.Number);
        }

        [Test, Order(2)]
        public void D1_DeviceDialog_ListsInstrumentAndPlugin_AndSelects()
        {
            DeviceDialog_Logic logic = new DeviceDialog_Logic(Settings, GlobalData.DeviceManager());
            // The tree needs an ImageList because the logic assigns icons to its nodes.
            TreeView tree = new TreeView { ImageList = new ImageList() };
            // A 1x1 bitmap is enough as the default icon.
            logic.SetDefaultIcon(new System.Drawing.Bitmap(1, 1));
            logic.PopulateDeviceList(tree);
            string[] groups = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
            CollectionAssert.IsSupersetOf(groups, new[] { "OSA", "CCS" });
            // First throws if no device has serial M00312345.
            SpectrumDevice osa202 = logic.GetAllSpectrumDevices().First(d => d.device.GetSerial() == "M00312345");
            Assert.AreEqual("OSA202", osa202.device.GetDeviceModel());
            logic.SelectThisDevice(osa202);
            Assert.AreEqual("M00312345", GlobalData.DeviceManager().GetActiveISpectrumDevice().GetSerial());
            // The settings row's instrument list shows the model followed by the serial in
            // parentheses.
            Assert.AreEqual("OSA202(M00312345)", s_form.m_settingsView.Controls.Find("InstrumentList", true).OfType<ToolStrip>().First().Items[0].Text);
        }

        [Test, Order(3)]
        public void D2D3_VirtualLaser_SingleSweep_PeakAt1550nmInPlotAndOverview()
        {
            int before = GlobalData.DeviceManager().SpectrumDeviceNum;
            AcquireFromVirtualLaser();
            // Exactly one device is added, which holds only when this call creates the laser
            // rather than reusing it.
            Assert.AreEqual(before + 1, GlobalData.DeviceManager().SpectrumDeviceNum);
            Assert.AreEqual(1550.0, PeakX(), 1.0);
            Assert.Greater(s_form.m_display.DisplayedArrayNum, 0u);
            // The zoom centre lies within 800 of the 1550 nm line.
            Assert.AreEqual(1550.0, (s_form.m_display.m_displaySettings.zoomRangeX.min + s_form.m_display.m_displaySettings.zoomRangeX.max) / 2, 800);
            // Split view index 1 brings up the secondary display, and index 0 removes it again.
            s_form.m_menu.cbSplitView.SelectedIndex = 1;
            Pump(() => s_form.m_secondaryDisplay.NumChannels > 0, 2000);
            Assert.Greater(s_form.m_secondaryDisplay.NumChannels, 0u);
            s_form.m_menu.cbSplitView.SelectedIndex = 0;
        }

        [Test, Order(4)]
        public void D3_RepeatSweep_RunsUntilStopped()
        {
            AcquireFromVirtualLaser();
            IAcquisitionDevice osa = GlobalData.DeviceManager().GetActiveIAcquisitionDevice();
            int spectra = 0;
            s_form.m_data.NewSpectrumArrived += delegate { spectra++; };
            // Repeat toggles: the first click starts continuous acquisition and relabels the
            // button "Sto&p", and the second click stops it.
            s_form.m_menu.tsbRepeat.PerformClick();
            Pump(() => spectra >= 2, 10000);
            Assert.IsTrue(osa.IsRunningContinuousAcquisition());
            Assert.AreEqual("Sto&p", s_form.m_menu.tsbRepeat.Text);
            s_form.m_menu.tsbRepeat.PerformClick();
            Pump(() => !osa.IsRunningAcquisition(), 5000);
            Assert.IsFalse(osa.IsRunningAcquisition());
            Assert.GreaterOrEqual(spectra, 2);
        }

        [Test, Order(5)]
        public void S2_MenuStrips_SwitchAndFollowTheState()
        {
            AcquireFromVirtualLaser();
            // The Math strip takes the place of the Sweep strip.
            s_form.m_menu.tsbMath.PerformClick();
            Assert.IsTrue(s_form.m_menu.tb_Math.Visible);
            Assert.IsFalse(s_form.m_menu.tb_Sweep.Visible);
            Assert.IsTrue(s_form.m_menu.tsbSmooth.Enabled);
            s_form.m_menu.tsbSweep.PerformClick();
            Assert.IsTrue(s_form.m_menu.tb_Sweep.Visible && s_form.m_menu.tsbSingle.Enabled);
        }

        [Test, Order(6)]
        public void S4_ZoomFromLineMarkers_AndZoomOut()
        {
            AcquireFromVirtualLaser();
            DataPlot.DisplayRange x = s_form.m_display.m_displaySettings.zoomRangeX;
            // Width of the full x range, the yardstick for both zoom checks.
            double full = x.max - x.min;
            s_form.m_menu.tsbMarker.PerformClick();
            // The marker buttons toggle, so each is clicked only when its marker is off.
            if (!s_form.m_display.m_lineMarker[0].Show) s_form.m_menu.tsbMarker1.PerformClick();
            if (!s_form.m_display.m_lineMarker[1].Show) s_form.m_menu.tsbMarker2.PerformClick();
            s_form.m_menu.tsbDisplay.PerformClick();
            s_form.m_menu.tsbGetXRangeFromMarkers.PerformClick();
            x = s_form.m_display.m_displaySettings.zoomRangeX;
            // Zooming to the markers must narrow the range below 90% of the full width.
            Assert.Less(x.max - x.min, full * 0.9);
            s_form.m_menu.tsbGetFullXRange.PerformClick();
            x = s_form.m_display.m_displaySettings.zoomRangeX;
            // Zooming out restores the full width within 1%.
            Assert.AreEqual(full, x.max - x.min, full * 0.01);
            // A range limit pasted with a decimal comma reads as one typed with a point.
            ToolStripNumericInputBox box = new ToolStripNumericInputBox();
            // Character 0x16, the one Ctrl+V produces, sent through the non-public OnKeyPress as a
            // paste would be.
            typeof(ToolStripControlHost).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs('\x16') });
            box.Text = "-2,5";
            double limit = 0;
            Assert.IsTrue(box.TryGetValue(ref limit));
            Assert.AreEqual(-2.5, limit);
            // An emptied box leaves the caller's value alone.
            typeof(ToolStripControlHost).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs('\b') });
            box.Text = "";
            Assert.IsFalse(box.TryGetValue(ref limit));
            Assert.AreEqual(-2.5, limit);
        }

        [Test, Order(7)]
        public void S5_Marker1_PeakSearch_MovesToTheLaserLine()
        {
            AcquireFromVirtualLaser();
            s_form.m_menu.tsbMarker.PerformClick();
            // The peak search moves line marker 1 and switches it on.
            s_form.m_menu.tsbPeakFindMovableMarker.PerformClick();
            Assert.IsTrue(s_form.m_display.m_lineMarker[0].Show);
            Assert.AreEqual(1550.0, s_form.m_display.m_lineMarker[0].Position, 1.0);
        }

        [Test, Order(8)]
        public void S3_SettingsRow_LogScaling_ConvertsTheTraces()
        {
            AcquireFromVirtualLaser();
            // Log scaling turns the y unit of trace 0 into a log unit, and linear scaling turns it
            // back.
            s_form.m_settingsView.OnSwitchDisplayScaling(AXIS_SCALING.LOG);
            Assert.IsTrue(UnitProperties.IsLogUnit(Settings.get_yAxisUnit(0)));
            s_form.m_settingsView.OnSwitchDisplayScaling(AXIS_SCALING.LINEAR);
            Assert.IsFalse(UnitProperties.IsLogUnit(Settings.get_yAxisUnit(0)));
        }

        [Test, Order(9)]
        public void S6_XUnitTHz_TracesFollow()
        {
            AcquireFromVirtualLaser();
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_THz().ToInt());
            Assert.IsInstanceOf<Unit_X_THz>(Settings.xAxisUnit);
            // 299792.458 / 1550 is about 193.41 THz; the tolerance is 0.2 THz.
            Assert.AreEqual(299792.458 / 1550.0, PeakX(), 0.2);
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_nm_air().ToInt());
            Assert.AreEqual(1550.0, PeakX(), 1.0);
        }

        [Test, Order(10)]
        public void S6_LogAndPowerDensity_TracesAndAxisFollow()
        {
            AcquireFromVirtualLaser();
            // Power density: per x unit, over the bandwidth one sample stands for (resolution
            // times apodization power compensation, in cm^-1; in nm times lambda^2 / 1e7).
            ISpectrum stored = ((TraceData_ArrayData)Traces.GetTraceData(0)).GetSpectrum();
            double bandwidth = stored.Resolution * ((IFourierTransformSpectrum)stored).ApodizationPowerCompensation;
            // Converts the per-sample bandwidth from cm^-1 to nm; at 1550 nm a 0.1 cm^-1 bandwidth
            // is 0.1 * 1550 * 1550 / 1e7 = 0.024 nm.
            double peak = PeakY(), perNm = peak / (bandwidth * PeakX() * PeakX() / 1e7);
            s_form.m_settingsView.OnChangePowerMode(AXIS_POWER_MODE.POWER_DENSITY);
            Assert.AreEqual(Unit.Y_mW_norm, Traces.GetTraceData(0).GetYAxisUnit().ToInt());
            Assert.AreEqual(perNm, PeakY(), perNm * 0.01);
            s_form.m_settingsView.OnSwitchDisplayScaling(AXIS_SCALING.LOG);
            Assert.AreEqual(Unit.Y_dBm_norm, Settings.get_yAxisUnit(0).ToInt());
            Assert.AreEqual(Unit.Y_dBm_norm, Traces.GetTraceData(0).GetYAxisUnit().ToInt());
            Assert.AreEqual(10 * Math.Log10(perNm), PeakY(), 0.05);
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_THz().ToInt());
            // In THz the same bandwidth is scaled by 0.0299792458, since 1 cm^-1 corresponds to
            // about 0.03 THz.
            Assert.AreEqual(10 * Math.Log10(peak / (bandwidth * 0.0299792458)), PeakY(), 0.05);
            s_form.m_settingsView.OnChangeXAxisUnit(new Unit_X_nm_air().ToInt());
            // On start the settings row reads the saved mode before the window shows.
            ToolStripDropDownButton mode = Field<ToolStripDropDownButton>(s_form.m_settingsView, "tsdb_PowerModeQuickSelect");
            // Hiding, blanking the text and showing again makes the settings row refill the mode
            // label.
            s_form.m_settingsView.Hide();
            mode.Text = "";
            s_form.m_settingsView.Update();
            s_form.m_settingsView.Show();
            Assert.AreEqual("Power Density", mode.Text);
            s_form.m_settingsView.OnChangePowerMode(AXIS_POWER_MODE.ABSOLUTE_POWER);
            s_form.m_settingsView.OnSwitchDisplayScaling(AXIS_SCALING.LINEAR);
            Assert.AreEqual(Unit.Y_mW, Traces.GetTraceData(0).GetYAxisUnit().ToInt());
            // Back in absolute linear power, the peak matches its first value within one part per
            // million.
            Assert.AreEqual(peak, PeakY(), peak * 1e-6);
        }

        [Test, Order(11)]
        public void S5_LevelMarkerReadsBothAxes_SearchLeftWithoutPeakStays()
        {
            AcquireFromVirtualLaser();
            s_form.m_menu.tsbMarker.PerformClick();
            // Level marker 1 is turned off first when it is on, so the next toggle turns it on
            // again.
            if (s_form.m_display.m_levelMarker[0].Show) s_form.m_menu.tsbMarker3.PerformClick();
            s_form.m_menu.tsbMarker3.PerformClick();
            Assert.AreNotEqual(0.0, s_form.m_display.m_levelMarker[0].Value2);
            // At the display's left edge there is no peak to the left, so the search must leave
            // the marker where it is.
            s_form.m_display.m_lineMarker[0].EnableAt(s_form.m_display.MinX());
            Assert.DoesNotThrow(() => s_form.m_menu.tsbMovableMarkerSearchLeft.PerformClick());
            Assert.AreEqual(s_form.m_display.MinX(), s_form.m_display.m_lineMarker[0].Position, 1e-9);
        }

        [Test, Order(12)]
        public void S5_FixedMarkerAndPeakTables_FillAndUpdateInPlace()
        {
            AcquireFromVirtualLaser();
            s_form.m_menu.tsbMarker.PerformClick();
            // Marks every peak with a fixed marker, and the next click adds one more at line
            // marker 1.
            s_form.m_menu.tsbPeakFindMarker.PerformClick();
            s_form.m_menu.tsbAddFixedMarker.PerformClick();
            // The analysis button whose Tag is PeakTrackAnalysis toggles peak tracking; the second
            // click turns it off.
            s_form.m_menu.tb_Analysis.Items.OfType<ToolStripButton>().First(b => typeof(PeakTrackAnalysis).Equals(b.Tag)).PerformClick();
            Assert.DoesNotThrow(() => s_form.m_analysisControllers.OnTraceChange());
            DataGridView markers = s_form.m_analysisViews.fixedMarker.Controls.Find("dataTable", true).OfType<DataGridView>().First();
            DataGridView peaks = s_form.m_analysisViews.peakTrack.Controls.Find("dataTable", true).OfType<DataGridView>().First();
            // Peak rows fill in asynchronously; this waits up to 3 s.
            Pump(() => peaks.Rows.Count > 0, 3000);
            Assert.DoesNotThrow(() => { s_form.m_analysisControllers.OnTraceChange(); Pump(() => false, 300); });
            // Mark Peaks puts a marker at every peak, Add Fixed one more at line marker 1.
            Assert.Greater(markers.Rows.Count, 1);
            // Cell 2 of some marker row holds an x within 1 nm of the laser line.
            Assert.IsTrue(markers.Rows.Cast<DataGridViewRow>().Any(r => r.Cells[2].Value is double x && Math.Abs(x - 1550.0) < 1.0));
            Assert.Greater(peaks.Rows.Count, 0);
            Assert.Greater(s_form.m_analysisViews.fixedMarker.Width, 0);
            s_form.m_menu.tb_Analysis.Items.OfType<ToolStripButton>().First(b => typeof(PeakTrackAnalysis).Equals(b.Tag)).PerformClick();
            s_form.m_menu.tsbClearFixedMarkers.PerformClick();
            // Clearing the fixed markers hides their table and empties the controller's list.
            Assert.IsFalse(s_form.m_analysisViews.fixedMarker.Visible);
            Assert.AreEqual(0, s_form.m_analysisControllers.GetFixedMarkerController().GetMarkerData().Count);
        }

        [Test, Order(10000)]
        public void S1_Exit_SavesSettings()
        {
            // 37 marks this run's value in the saved file.
            Settings.graph.gridDensityX = 37;
            // Closing the window saves the settings.
            s_form.Close();
            StringAssert.Contains("<GridDensityX>37</GridDensityX>", File.ReadAllText(s_settingsFile));
            StringAssert.Contains("<Plugin_CCS.CCSDevicePlugin>", File.ReadAllText(s_settingsFile), "the devices' settings");
        }
    }
}

/*
 * Drives the device dialogs, the setup window, acquisition presets and the pulsed script through
 * the main window's buttons, with NUnit running the tests in the order 1500 to 1505 on the shared
 * main form, settings and traces. InDialog handles modal dialogs: a 50 ms WinForms timer ticks
 * inside the dialog's own message loop, finds the newly shown form and runs the test's work in it,
 * so open() returns only once the work has closed the dialog. Acquire counts spectra through
 * NewSpectrumArrived. Thermometer is registered with the device manager as a single-value sensor
 * plug-in. Several tests end by putting the OSA's sensitivity mode or settings back to their
 * defaults for the tests that follow.
 */
extern alias gui;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSCommon;
using gui::FTSGUI;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Devices, device setup, acquisition presets and the pulsed script (D1, D3-D6), through the
    /// main window's buttons and the dialogs they open.
    /// </summary>
    public partial class FTSGUITests
    {
        /// <summary>
        /// Looks the OSA up by serial on every access; First throws InvalidOperationException if no
        /// OSA has that serial.
        /// </summary>
        static OSADevice OSA202 { get { return GlobalData.DeviceManager().GetAllOSAs().First(d => d.GetSerial() == "M00312345"); } }

        /// <summary>
        /// Opens a modal dialog with open() and works the new form of type T with work(form) from
        /// inside its message loop; work must close it. A failure in work closes the dialog and
        /// fails the test.
        /// </summary>
        static void InDialog<T>(Action open, Action<T> work) where T : Form
        {
            // A snapshot of the forms already open, so a form that is open when open() runs (such
            // as the setup window when a message box opens from inside it) is not taken for the
            // new dialog.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Exception failure = null;
            bool worked = false;
            // The fully qualified name is needed because System.Threading is also imported and has
            // a Timer of its own.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Only a visible form counts, so a form that has been created but is not yet shown
                // is not worked on.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !before.Contains(f));
                if (null == form) return;
                // The timer is disposed before work runs, because work may open a nested dialog
                // whose message loop would otherwise tick this timer again and run work a second
                // time.
                timer.Dispose();
                // This is set before work runs, so a work that throws still counts as shown and
                // its own exception is what surfaces.
                worked = true;
                // On a failure the form is closed so the modal loop ends and open() returns; the
                // exception is kept and rethrown afterwards on the test's stack.
                try { work(form); }
                catch (Exception e) { failure = e; form.Close(); }
            };
            timer.Start();
            // This blocks until the modal dialog closes; every tick of the timer runs inside that
            // dialog's message loop.
            open();
            // A second dispose covers the case where no matching form ever appeared and the tick
            // never disposed the timer.
            timer.Dispose();
            if (null != failure) throw failure;
            Assert.IsTrue(worked, typeof(T).Name + " was not shown");
        }

        static void ClickYes(Form messageBox)
        {
            // Takes the first direct child button of the message box whose text contains "Yes";
            // First throws if there is none.
            messageBox.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick();
        }

        /// <summary>
        /// With 1 it starts a single scan; with any larger count it starts continuous acquisition
        /// and cancels it once that many spectra have come (for example, 6 means continuous
        /// acquisition is cancelled after the sixth arrival).
        /// </summary>
        static void Acquire(IAcquisitionDevice device, int spectra)
        {
            int arrived = 0;
            TraceArrivalNotification count = delegate { arrived++; };
            s_form.m_data.NewSpectrumArrived += count;
            if (spectra == 1) device.StartSingleAcquisition(); else device.StartContinuousAcquisition();
            // The wait is bounded by Pump's limit of 20000; the assertion below reports a
            // shortfall if the limit is reached.
            Pump(() => arrived >= spectra, 20000);
            if (spectra > 1) device.CancelAcquisition();
            Pump(() => !device.IsRunningAcquisition(), 5000);
            // The handler is detached only after the device has stopped, so spectra still arriving
            // during cancellation are counted; this is why the check is at least, not exactly.
            s_form.m_data.NewSpectrumArrived -= count;
            Assert.GreaterOrEqual(arrived, spectra);
        }

        // A single-value sensor plug-in as a plug-in DLL would bring one.
        class Thermometer : ISingleValueDevicePlugin, ISingleValueDevice
        {
            /// <summary>
            /// When this is false the plug-in reports no device, which is how the D1 test removes
            /// the sensor again.
            /// </summary>
            public bool connected = true;
            /// <summary>
            /// Holds whatever control the application hands over through SetPanel; D1 checks that
            /// this control sits in the SingleValueDeviceDialog.
            /// </summary>
            public Control panel;
            public string Name => "Sensors";
            public Image Icon => null;
            public string Description => "Sensors";
            public string Group => "Sensors";
            public string SubGroup => "";
            public XElement Configuration { get; set; }
            /// <summary>
            /// Initialising finds no hardware; it only reports the count that the connected flag
            /// gives.
            /// </summary>
            public uint InitializeDevices() => GetDeviceNum();
            public uint GetDeviceNum() => connected ? 1u : 0u;
            /// <summary>
            /// The plug-in offers itself as its only device, and only while it is connected.
            /// </summary>
            public ISingleValueDevice[] GetAllConnectedDevices() => connected ? new ISingleValueDevice[] { this } : new ISingleValueDevice[0];
            public uint GetNumberOfMeasuredParameters() => 1;
            public string GetParameterDescription(uint i) => "Temperature";
            /// <summary>
            /// Reports a single parameter, Temperature, with the same 21.5 for any index.
            /// </summary>
            public object GetParameter(uint i) => 21.5;
            public void SetPanel(Control p) { panel = p; }
            public DateTime GetCalibrationDate() => DateTime.Today;
            public string GetDeviceName() => "Thermometer";
            public string GetSerial() => "T1";
            public string GetFirmwareRevision() => "1";
            public DeviceHealthLevel GetInstrumentHealth() => DeviceHealthLevel.Good;
            public DeviceStatus GetDeviceStatus() => DeviceStatus.DeviceStatus_Idle;
            public string GetErrorMessage() => "";
            public void ResetDevice() { }
            public void ResetToDefaultSettings() { }
        }

        [Test, Order(1500)]
        public void D1_DeviceInfo_Reboot_CalibrationPlots()
        {
            DeviceDialog_Logic devices = new DeviceDialog_Logic(Settings, GlobalData.DeviceManager());
            // Matches on the wrapped device instance, not on the serial.
            SpectrumDevice osa202 = devices.GetAllSpectrumDevices().First(d => d.device == OSA202);
            SpectrumDeviceInfoDialog info = new SpectrumDeviceInfoDialog(devices.GetAllSpectrumDevices()) { InitialSelection = osa202 };
            info.Show();
            // Reads the value column (sub-item 1) of every property row while the dialog is shown,
            // then closes it.
            string[] values = Find<ListView>(info, "propertiesList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            info.Close();
            // Name, serial, wavelength range and firmware must all appear among the values, in any
            // order.
            CollectionAssert.IsSubsetOf(new[] { "OSA202", "M00312345", "600 nm (air)", "1700 nm (air)", OSA202.GetFirmwareRevision() }, values);
            StringAssert.Contains("2019", values[4]);

            // The controller reboots the OSA without any dialog being shown; the new ListView only
            // satisfies its registration.
            SpectrumDeviceInfoDialogController reboot = new SpectrumDeviceInfoDialogController(devices.GetAllSpectrumDevices());
            reboot.RegisterPropertiesListView(new ListView());
            reboot.SelectedDevice = osa202;
            reboot.RebootInstrument();
            // One single scan after the reboot shows the OSA still delivers spectra.
            Acquire(OSA202, 1);

            // Power calibration of the OSA (power scale 10000 x 1e-7 mW per count), wavelength
            // calibration of a virtual CCS (pixel -> nm).
            Assert.IsTrue(new VirtualDeviceDialog_Logic().AddVirtualInstrument("Virtual_CCS_Device"));
            // Takes the last wavelength-calibrated device in the list; the test treats this as the
            // virtual CCS it has just added.
            ISpectrumDevice ccs = GlobalData.DeviceManager().GetAllSpectrumDevices().Last(d => d is IWavelengthCalibratedDevice);
            SpectrometerPowerCalibrationDialog_Logic power = new SpectrometerPowerCalibrationDialog_Logic();
            power.SetDevice(OSA202);
            SpectrometerWavelengthCalibrationDialog_Logic wavelength = new SpectrometerWavelengthCalibrationDialog_Logic();
            wavelength.SetDevice((IWavelengthCalibratedDevice)ccs);
            foreach (SpectrometerCalibrationDialogLogic logic in new SpectrometerCalibrationDialogLogic[] { power, wavelength })
            {
                logic.SetTraceCollection(new TraceCollection(1));
                // Each logic was given a collection of one trace, so trace index 2 must be
                // rejected.
                Assert.Throws<ArgumentOutOfRangeException>(() => logic.LoadCalibration(2));
            }
            TraceCollection traces = new TraceCollection(1);
            power.SetTraceCollection(traces);
            power.LoadCalibration(0);
            ISpectrum curve = traces.GetDisplayedSpectrum(0);
            // The power curve has 1000 points from 600 to 1700 nm, so the step is 1100 / 999,
            // about 1.101 nm.
            Assert.AreEqual(1000u, curve.Length);
            Assert.AreEqual(600.0, curve.GetXAtIndex(0), 1e-3);
            Assert.AreEqual(1700.0, curve.GetXAtIndex(999), 1e-3);
            // 10000 counts x 1e-7 mW per count = 1e-3 mW, the value expected mid-curve at point
            // 500.
            Assert.AreEqual(1e-3, curve[500], 1e-9);
            wavelength.SetTraceCollection(traces);
            wavelength.LoadCalibration(0);
            curve = traces.GetDisplayedSpectrum(0);
            // One point per pixel of the CCS; the curve maps pixel to nm, so it rises from pixel 0
            // to pixel 3647.
            Assert.AreEqual(3648u, curve.Length);
            Assert.Less(curve[0], curve[3647]);

            // The same plot dialog is shown once with the OSA's power calibration and once with
            // the CCS's wavelength calibration; a positive DisplayedArrayNum means something was
            // drawn.
            foreach (Action<SpectrometerCalibrationDialog> setDevice in new Action<SpectrometerCalibrationDialog>[] { d => d.SetDevice((IPowerCalibratedDevice)OSA202), d => d.SetDevice((IWavelengthCalibratedDevice)ccs) })
            {
                SpectrometerCalibrationDialog plot = new SpectrometerCalibrationDialog();
                setDevice(plot);
                plot.Show();
                Assert.Greater(Find<DataPlot.DataPlotControl>(plot, "m_display").DisplayedArrayNum, 0u);
                plot.Close();
            }
        }

        [Test, Order(1501)]
        public void D1_AdditionalDevices_ListedAndShown_ScanKeepsTheDevices()
        {
            Thermometer sensor = new Thermometer();
            // Registering the fake plug-in makes its connected sensor known to the device manager.
            GlobalData.DeviceManager().RegisterSingleValueDevicePlugins(new LinkedList<ISingleValueDevicePlugin>(new[] { sensor }));
            try
            {
                DeviceDialog_Logic logic = new DeviceDialog_Logic(Settings, GlobalData.DeviceManager());
                TreeView tree = new TreeView { ImageList = new ImageList() };
                logic.SetDefaultIcon(new Bitmap(1, 1));
                logic.PopulateDeviceList(tree);
                // Single also requires that exactly one top-level node carries this text.
                TreeNode additional = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Additional Devices");
                // The device node sits one level below a group node under Additional Devices.
                Assert.AreEqual("Thermometer", additional.Nodes[0].Nodes[0].Text);

                // The toolbar is refreshed so that the sensor-dialog button's Available state
                // follows the new device.
                s_form.m_mainView.UpdateAcquisitionControls();
                Assert.IsTrue(s_form.m_menu.tsbViewSingleValueDeviceDialog.Available);
                s_form.m_menu.tsbViewSingleValueDeviceDialog.PerformClick();
                // The dialog is found right after the click with no InDialog, so the click must
                // have shown it modelessly.
                SingleValueDeviceDialog shown = Application.OpenForms.OfType<SingleValueDeviceDialog>().Single();
                Assert.AreSame(shown, sensor.panel.FindForm());
                shown.Close();

                int before = GlobalData.DeviceManager().SpectrumDeviceNum;
                s_form.m_menu.tsbSearchForSpectrometers.PerformClick();
                // A new search for spectrometers must neither lose nor duplicate the spectrum
                // devices already known.
                Assert.AreEqual(before, GlobalData.DeviceManager().SpectrumDeviceNum);
            }
            finally
            {
                // The sensor is disconnected and registered again, so it reports zero devices and
                // the button below disappears.
                sensor.connected = false;
                GlobalData.DeviceManager().RegisterSingleValueDevicePlugins(new LinkedList<ISingleValueDevicePlugin>(new[] { sensor }));
                s_form.m_mainView.UpdateAcquisitionControls();
            }
            Assert.IsFalse(s_form.m_menu.tsbViewSingleValueDeviceDialog.Available);
        }

        static float MaxOfTrace0()
        {
            ISpectrum s = Traces.GetDisplayedSpectrum(0);
            // Starts at float.MinValue, so an empty trace returns float.MinValue.
            float max = float.MinValue;
            for (uint i = 0; i < s.Length; i++) max = Math.Max(max, s[i]);
            return max;
        }

        [Test, Order(1502)]
        public void D3_Background_RollingAverage_AutoSave()
        {
            AcquireFromVirtualLaser();
            OSADevice osa = GlobalData.DeviceManager().GetActiveOSA();
            float peak = MaxOfTrace0();
            // With background collection checked, the next spectrum must show less than half the
            // earlier peak.
            s_form.m_menu.tsbCollectBackground.PerformClick();
            Assert.IsTrue(s_form.m_menu.tsbCollectBackground.Checked);
            Acquire(osa, 1);
            Assert.Less(MaxOfTrace0(), peak * 0.5);
            s_form.m_menu.tsbCollectBackground.PerformClick();
            Assert.IsFalse(s_form.m_menu.tsbCollectBackground.Checked);

            // Trace A averages the last 4 spectra (its label's Average 4).
            Traces.Clear(0);
            // Trace A keeps a rolling average of the last 4 spectra from this serial; the six
            // acquired next fill the average and then roll it on.
            Traces.SetToAverage(0, 4, false, osa.GetSerial());
            Acquire(osa, 6);
            Assert.AreEqual(4u, Traces.GetDisplayedSpectrum(0).AverageNum);
            // Averaging must not change the peak by more than 10 %.
            Assert.AreEqual(peak, MaxOfTrace0(), peak * 0.1);
            Traces.SetToWrite(0);

            // Auto save as the Auto Save page sets it (the folder as its Browse button gives it).
            string folder = Path.Combine(Path.GetTempPath(), "autosave-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            InDialog<SetupWindow>(() => s_form.m_menu.tsbSetup.PerformClick(), w =>
            {
                Find<CheckBox>(w, "cbSpecEnable").Checked = true;
                // The output folder is stored in the label, ending in a backslash, in the same
                // form the Browse button would give it.
                Find<Label>(w, "lblSpecOutputDir").Text = folder + "\\";
                Find<ComboBox>(w, "cbSpecFileFormat").SelectedIndex = 1;
                Find<TextBox>(w, "tbSpecPrefix").Text = "run_";
                Find<TextBox>(w, "tbSpecSuffix").Text = "_a";
                Find<Button>(w, "btnOK").PerformClick();
            });
            // Two spectra means continuous acquisition, so each spectrum is saved to a file of its
            // own.
            Acquire(osa, 2);
            Pump(() => false, 500);   // a spectrum read while stopping is still saved
            InDialog<SetupWindow>(() => s_form.m_menu.tsbSetup.PerformClick(), w =>
            {
                // Reopening the window shows that the prefix was kept; auto save is then switched
                // off.
                Assert.AreEqual("run_", Find<TextBox>(w, "tbSpecPrefix").Text);
                Find<CheckBox>(w, "cbSpecEnable").Checked = false;
                Find<Button>(w, "btnOK").PerformClick();
            });
            string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.GreaterOrEqual(files.Length, 2);
            // The lowest-sorted file must be named like run_00001_a.csv: the prefix, five digits,
            // the suffix, and csv for format index 1.
            StringAssert.IsMatch(@"^run_\d{5}_a\.csv$", files[0]);
            Assert.Greater(File.ReadAllLines(Path.Combine(folder, files[0])).Length, 1000);
            Acquire(osa, 1);
            // With auto save off, a further acquisition must add no file.
            Assert.AreEqual(files.Length, Directory.GetFiles(folder).Length);
        }

        [Test, Order(1503)]
        public void D4_SetupWindow_ValuesReachTheInstrument_ReadBack_Reset()
        {
            AcquireFromVirtualLaser();
            OSADevice osa = GlobalData.DeviceManager().GetActiveOSA();
            // The options object is created before the dialog and read after it, so its properties
            // must reflect what the dialog stored.
            FTSAcquisitionSettings options = new FTSAcquisitionSettings(osa.SpecIndex);
            InDialog<SetupWindow>(() => s_form.m_menu.tsbSetup.PerformClick(), w =>
            {
                // Switches to advanced mode first when the user level is basic.
                if (Settings.basicSettings.userXPMode == USER_XP_LEVEL.BASIC) Find<Button>(w, "btn_AdvSimpleMode").PerformClick();
                Find<NumericUpDown>(w, "nud_acqInterval").Value = 250;
                Find<ComboBox>(w, "cb_sensitivity").SelectedIndex = 3;
                Find<RadioButton>(w, "rb_ManuallySet_Pressure").Checked = true;
                Find<NumericUpDown>(w, "nud_Pressure").Value = 990;
                Find<ComboBox>(w, "cbApodisation").SelectedIndex = 3;
                Find<NumericUpDown>(w, "nud_zeroFill").Value = 2;
                Find<NumericUpDown>(w, "nudLineWidth").Value = 3;
                Find<NumericUpDown>(w, "nud_minPeakHeight").Value = 5;
                Find<Button>(w, "btnOK").PerformClick();
            });
            Assert.AreEqual(250u, options.AcquisitionInterval_ms);
            Assert.AreEqual(3, osa.SensitivityMode);
            Assert.AreEqual(3, options.ApodisationType);
            Assert.AreEqual(2, options.ZeroFillFactor);
            Assert.AreEqual(3u, Settings.graph.LineWidth);
            Assert.AreEqual(5.0, ((PeakFindSettings)Settings.m_analysisSettings[typeof(PeakTrackAnalysis)]).minPeakHeight_dB);

            InDialog<SetupWindow>(() => s_form.m_menu.tsbSetup.PerformClick(), w =>
            {
                Assert.AreEqual(250, Find<NumericUpDown>(w, "nud_acqInterval").Value);
                Assert.AreEqual(990, Find<NumericUpDown>(w, "nud_Pressure").Value);
                Assert.IsTrue(Find<RadioButton>(w, "rb_ManuallySet_Pressure").Checked);
                Assert.AreEqual(3, Find<ComboBox>(w, "cbApodisation").SelectedIndex);
                Assert.AreEqual(2, Find<NumericUpDown>(w, "nud_zeroFill").Value);
                Assert.AreEqual(3, Find<NumericUpDown>(w, "nudLineWidth").Value);
                // The Reset tab is made the selected page before its button is used.
                TabPage reset = Find<TabPage>(w, "tabPage_Reset");
                ((TabControl)reset.Parent).SelectedTab = reset;
                // The nested dialog works because the outer timer was disposed before this work
                // ran, and the snapshot inside InDialog already holds the setup window, so only
                // the confirmation box matches Form.
                InDialog<Form>(() => Find<Button>(w, "btn_RestoreDefaultSettings").PerformClick(), ClickYes);
                // After the reset the mode button offers advanced mode again, so the window is
                // back in basic mode.
                Assert.AreEqual("Switch to Advanced Mode", Find<Button>(w, "btn_AdvSimpleMode").Text);
                // InDialog's work must close its dialog itself.
                w.Close();
            });
            // Defaults after the reset are interval 0, sensitivity 1, apodisation 6 and line width
            // 1.
            Assert.AreEqual(0u, options.AcquisitionInterval_ms);
            Assert.AreEqual(1, osa.SensitivityMode);
            Assert.AreEqual(6, options.ApodisationType);
            Assert.AreEqual(1u, Settings.graph.LineWidth);

            // The small setup panel in the settings row.
            ToolStrip strip = Find<Control>(s_form.m_settingsView, "OSASmallDeviceSetupPanel").Controls.OfType<ToolStrip>().First();
            // Finds a quick-select item by name among the drop-down items of every drop-down
            // button on the strip; First throws if there is no such item.
            Func<string, ToolStripItem> item = name => strip.Items.OfType<ToolStripDropDownButton>().SelectMany(b => b.DropDownItems.Find(name, false)).First();
            item("tsbd_QuickSelectSensitivity_Medium_Low").PerformClick();
            item("tsbd_QuickSelectResolution_High").PerformClick();
            item("tsbd_QuickSelectApodisation_Triangular").PerformClick();
            // Medium_Low gives sensitivity mode 0, High resolution gives mode 1, and Triangular
            // gives apodisation type 4.
            Assert.AreEqual(0, osa.SensitivityMode);
            Assert.AreEqual(1, osa.ResolutionMode);
            Assert.AreEqual(4, options.ApodisationType);
            item("tsbd_QuickSelectResolution_Low").PerformClick();
            // Resolution and the device defaults are set back for the tests that follow.
            osa.ResetToDefaultSettings();
        }

        [Test, Order(1504)]
        public void D5_Preset_SavedWithoutUncheckedNodes_Loaded_Renamed_Deleted()
        {
            AcquireFromVirtualLaser();
            OSADevice osa = GlobalData.DeviceManager().GetActiveOSA();
            string folder = ApplicationData.GetApplicationDataFolder();
            // Presets are the .sml files in the application data folder; the snapshot singles out
            // the file this save creates.
            string[] before = Directory.GetFiles(folder, "*.sml");
            osa.SetSensitivityMode(3);
            InDialog<SaveAcquisitionSettingsDialog>(() => s_form.m_menu.tsbSaveAcquisitionSettings.PerformClick(), d =>
            {
                d.tb_Description.Text = "Preset D5";
                // The first settings node is unchecked; the saved file must then contain no
                // spec_DisplaySettings element.
                d.tv_Settings.Nodes[0].Checked = false;
                d.btn_Save.PerformClick();
            });
            string file = Directory.GetFiles(folder, "*.sml").Except(before).Single();
            XElement saved = XElement.Load(file);
            Assert.AreEqual("Preset D5", saved.Element("UserSettings_Name").Value);
            Assert.IsFalse(saved.Descendants("spec_DisplaySettings").Any());
            // Device settings are stored under an element named after the serial; this one holds
            // the sensitivity mode 3 set above.
            Assert.AreEqual("3", saved.Descendants(osa.GetSerial()).Single().Element("SensitivityMode").Value);

            // Mode 1 is set before loading, so the load is seen to restore mode 3.
            osa.SetSensitivityMode(1);
            ToolStripSplitButton load = s_form.m_menu.tsbLoadAcquisitionSettings;
            // The drop-down is closed and reopened before each lookup, so it lists the presets as
            // they are at that moment.
            Func<string, ToolStripItem> item = text => { load.HideDropDown(); load.ShowDropDown(); return load.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text); };
            item("Preset D5").PerformClick();
            Assert.AreEqual(3, osa.SensitivityMode);
            // Index before.Length is taken to be the new preset, listed after the presets that
            // were already there.
            InDialog<QuerySelectionDialog>(() => ((ToolStripMenuItem)item("Rename")).DropDownItems[before.Length].PerformClick(), q =>
            {
                Find<TextBox>(q, "textBox").Text = "Renamed D5";
                Find<Button>(q, "btn_OK").PerformClick();
            });
            Assert.AreEqual("Renamed D5", item("Renamed D5").Text);
            // Deleting asks for confirmation in a message box, which is answered Yes.
            InDialog<Form>(() => ((ToolStripMenuItem)item("Delete")).DropDownItems[before.Length].PerformClick(), ClickYes);
            load.HideDropDown();
            Assert.IsFalse(File.Exists(file));
            osa.SetSensitivityMode(1);
        }

        [Test, Order(1505)]
        public void D6_Pulsed_VisitsEachSensitivityModeInOrder_UntilStopped()
        {
            AcquireFromVirtualLaser();
            OSADevice osa = GlobalData.DeviceManager().GetActiveOSA();
            List<int> modes = new List<int>();
            int spectra = 0;
            // Records the mode at each change; the list is locked here and again when it is read
            // at the end.
            DeviceEvent record = delegate { lock (modes) modes.Add(osa.SensitivityMode); };
            TraceArrivalNotification count = delegate { spectra++; };
            osa.OnSensitivityChanged += record;
            s_form.m_data.NewSpectrumArrived += count;
            try
            {
                s_form.m_menu.tsbPulsedAcquisition.PerformClick();
                Pump(() => spectra >= 5, 20000);
                // After five spectra the script must still be running.
                Assert.IsTrue(GlobalData.ScriptEngine().IsBusy);
                // Single stays enabled as Cancel while one of the script's sweeps runs
                Assert.IsFalse(s_form.m_menu.tsbRepeat.Enabled);
            }
            finally
            {
                // Stop ends the script, also when an assertion above failed.
                ScriptInformationDialog progress = Application.OpenForms.OfType<ScriptInformationDialog>().Single();
                Find<Button>(progress, "btn_StopScript").PerformClick();
                // Waits until the script is idle and its progress dialog has been disposed.
                Pump(() => !GlobalData.ScriptEngine().IsBusy && progress.IsDisposed, 10000);
                osa.OnSensitivityChanged -= record;
                s_form.m_data.NewSpectrumArrived -= count;
            }
            Assert.IsFalse(GlobalData.ScriptEngine().IsBusy);
            Assert.IsTrue(s_form.m_menu.tsbSingle.Enabled);
            // The first five mode changes must be 1, 0, 2, 3 and then 1 again, the start of the
            // next round.
            lock (modes) CollectionAssert.AreEqual(new[] { 1, 0, 2, 3, 1 }, modes.Take(5));
            Assert.GreaterOrEqual(spectra, 5);
            // Sets the sensitivity mode back to 1 for the tests that follow.
            osa.SetSensitivityMode(1);
        }
    }
}

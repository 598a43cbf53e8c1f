extern alias gui;
using System;
using System.Linq;
using System.Windows.Forms;
using FTSCommon;
using gui::FTSGUI;
using Plugin_CCS;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The CCS plug-in's jobs in the main window: FTSGUI loaded it from bin/Plugins at start; its
    /// virtual CCS and the CCS200 of the driver's stand-in are driven through the virtual device
    /// dialog's logic, the sweep buttons, the settings row's small panel and the setup window.
    /// </summary>
    public partial class FTSGUITests
    {
        [OneTimeSetUp]
        public void BindThePluginCCS()
        {
            PluginCCSTests.BindToThePluginsCopy();
        }

        // No signature here names a plug-in type (see PluginCCSTests): the bodies cast.
        static ISpectrumDevice DeviceWithSerial(string serial)
        {
            return GlobalData.DeviceManager().GetAllSpectrumDevices().First(d => d.GetSerial() == serial);
        }

        // The Single button of the sweep strip; trace A shows what came. A single scan still
        // running would be cancelled by the button: it is waited for first.
        static ISpectrum SingleSweep(IAcquisitionDevice device)
        {
            Pump(() => !device.IsRunningAcquisition(), 5000);
            // spectra of the device active before may still be on their way to the traces
            Pump(() => false, 300);
            Traces.Clear(0);
            s_form.m_menu.tsbSingle.PerformClick();
            Pump(() => !Traces.IsEmpty(0) && !device.IsRunningAcquisition(), 10000);
            Assert.IsFalse(Traces.IsEmpty(0), "no spectrum in trace A");
            return Traces.GetDisplayedSpectrum(0);
        }

        // Repeat runs until two spectra came, Repeat (now Stop) again ends it.
        static void RepeatSweep(IAcquisitionDevice device)
        {
            int spectra = 0;
            TraceArrivalNotification count = delegate { spectra++; };
            s_form.m_data.NewSpectrumArrived += count;
            s_form.m_menu.tsbRepeat.PerformClick();
            Pump(() => spectra >= 2, 10000);
            Assert.IsTrue(device.IsRunningContinuousAcquisition());
            s_form.m_menu.tsbRepeat.PerformClick();
            Pump(() => !device.IsRunningAcquisition(), 5000);
            // a scan read while stopping still comes in, as it does between a user's clicks
            Pump(() => false, 300);
            s_form.m_data.NewSpectrumArrived -= count;
            Assert.GreaterOrEqual(spectra, 2);
            Assert.IsFalse(device.IsRunningAcquisition());
        }

        [Test, Order(1800)]
        public void C1_VirtualCCS_AddedAsThePluginOffersIt_AcquiresSingleAndRepeat()
        {
            ISpectrumDevice before = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            VirtualDeviceDialog_Logic add = new VirtualDeviceDialog_Logic();
            CollectionAssert.Contains(add.GetVirtualDeviceTypes(), "Virtual_CCS_Device");
            Assert.AreEqual("200 - 1112 [nm]", add.GetWavelengthRange("Virtual_CCS_Device"));
            Assert.IsNull(add.GetAvailableSources("Virtual_CCS_Device"), "no source to choose: the plain device is added");
            Assert.IsTrue(add.AddVirtualInstrument("Virtual_CCS_Device"));
            CCSDeviceBase ccs = (CCSDeviceBase)DeviceWithSerial("VCCS1234567890");
            GlobalData.DeviceManager().SetActiveInstrument(ccs);
            try
            {
                ccs.IntegrationTime_ms = 20;
                ISpectrum s = SingleSweep(ccs);
                Assert.AreEqual(3648, s.Length);
                // the strongest of its four lines lies at pixel 600 = 200 nm + 600 * 0.25 nm (its noise
                // of up to 0.01 moves the top of that broad line by a few pixels)
                Assert.AreEqual(350.0, PeakX(), 3);
                RepeatSweep(ccs);
            }
            finally
            {
                ccs.IntegrationTime_ms = 210;
                GlobalData.DeviceManager().SetActiveInstrument(before);
            }
        }

        // the stand-in's strongest line (546.1 nm) lies near this pixel of its factory calibration
        const uint CCS200_LinePixel = 1532;

        static double LineTop(ISpectrum s, out uint index)
        {
            index = CCS200_LinePixel - 20;
            for (uint i = index; i < CCS200_LinePixel + 20; i++) if (s[i] > s[index]) index = i;
            return s[index];
        }

        [Test, Order(1801)]
        public void C2_CCS200_SmallPanel_IntegrationTimeTriggerAndAmplitudeCorrection_ReachTheStandIn()
        {
            ISpectrumDevice before = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            CCSDeviceBase ccs = (CCSDeviceBase)DeviceWithSerial("M00123456");
            GlobalData.DeviceManager().SetActiveInstrument(ccs);
            Control panel = Find<Control>(s_form.m_settingsView, "CCSSmallDeviceSetupPanel");
            NumericUpDown integration = Find<NumericUpDown>(panel, "Integration_Time_NumericUpDown");
            CheckBox correction = Find<CheckBox>(panel, "AmplCorrActivation_CheckBox");
            ToolStripDropDownButton trigger = (ToolStripDropDownButton)Find<ToolStrip>(panel, "ts_CCS_Settings").Items[0];
            uint line;
            try
            {
                integration.Value = 5;
                Assert.AreEqual(5.0, ccs.IntegrationTime_ms);
                double weak = LineTop(SingleSweep(ccs), out line);
                integration.Value = 20;
                ISpectrum raw = SingleSweep(ccs);
                // the stand-in's signal grows with the integration time
                Assert.AreEqual(4.0, LineTop(raw, out line) / weak, 0.4);
                Assert.AreEqual(546.1, raw.GetXAtIndex(line), 0.3);
                Assert.AreEqual(Unit.Y_Intensity, Traces.GetTraceData(0).GetYAxisUnit().ToInt());
                double rawLine = raw[line], rawBlue = raw[(uint)raw.GetIndexAtX(435.8)];

                trigger.DropDownItems[1].PerformClick();
                Assert.AreEqual(CCSDeviceBase.TRIGGER_MODE.External, ccs.TriggerMode);
                StringAssert.EndsWith("External", trigger.Text);
                correction.Checked = true;
                Assert.IsTrue(ccs.GetCCSSpectrumCalculator().EnableAmplitudeCorrection);
                ISpectrum corrected = SingleSweep(ccs);
                Assert.AreEqual(Unit.Y_CalibratedIntensity, Traces.GetTraceData(0).GetYAxisUnit().ToInt());
                // each pixel times its correction factor; outside the correction window (here the
                // 435.8 nm line) the factor is 0
                Assert.AreEqual(rawLine * ccs.GetCCSSpectrumCalculator().GetAmplitudeCorrectionForIndex(line), corrected[line], 0.05 * rawLine);
                Assert.Greater(rawBlue, 0.1);
                Assert.AreEqual(0.0, corrected[(uint)corrected.GetIndexAtX(435.8)]);
                RepeatSweep(ccs);
            }
            finally
            {
                correction.Checked = false;
                trigger.DropDownItems[0].PerformClick();
                integration.Value = 10;
                GlobalData.DeviceManager().SetActiveInstrument(before);
            }
        }

        // Opens a modal dialog with the given button and works in it once it shows (a timer runs
        // inside the dialog's own message loop); a failure there closes the dialog and is rethrown.
        static void InModalDialog<T>(ToolStripItem opener, Action<T> work) where T : Form
        {
            Exception failure = null;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    try { work(dialog); }
                    catch (Exception e) { failure = e; dialog.Close(); }
                };
                timer.Start();
                opener.PerformClick();
            }
            if (failure != null) throw new Exception("in the dialog", failure);
        }

        [Test, Order(1802)]
        public void C3_SetupWindowPanelAndWavelengthCalibration_ReachTheCCS200_AndTheAxisFollows()
        {
            ISpectrumDevice before = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            CCSDeviceBase ccs = (CCSDeviceBase)DeviceWithSerial("M00123456");
            GlobalData.DeviceManager().SetActiveInstrument(ccs);
            SingleSweep(ccs);
            double factoryX = PeakX();
            try
            {
                InModalDialog<SetupWindow>(s_form.m_menu.tsbSetup, delegate (SetupWindow setup)
                {
                    Control panel = Find<Control>(setup, "CCSDeviceSetupPanel");
                    Find<NumericUpDown>(panel, "Integration_Time_NumericUpDown").Value = 15;
                    Find<ComboBox>(panel, "TriggerMode_ComboBox").SelectedIndex = 1;
                    Find<ComboBox>(panel, "AmplCorrSetupmode_ComboBox").SelectedIndex = 1;
                    Find<NumericUpDown>(panel, "MinWavelength_NumericUpDown").Value = 500;
                    Assert.AreEqual(500.0, ccs.GetCCSSpectrumCalculator().MinWavelengthLimitAmplCorr, 0.01);
                    // the calibration view: the chart shows the last scan per pixel; points 2 nm
                    // above the factory calibration are entered, saved in the device and switched on
                    Find<TabControl>(panel, "CCS_Main_TabControl").SelectedIndex = 2;
                    Control view = Find<Control>(panel, "wavelengthCalibrationView1");
                    Assert.AreEqual(3648, Find<System.Windows.Forms.DataVisualization.Charting.Chart>(view, "WavelengthCalibration_Chart").Series[0].Points.Count);
                    double[] factory = ccs.GetWavelengthData();
                    foreach (int pixel in new[] { 500, 1500, 2500, 3500 })
                    {
                        Find<TextBox>(view, "Pixel_TextBox").Text = pixel.ToString();
                        Find<TextBox>(view, "Wavelength_TextBox").Text = (factory[pixel] + 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        Find<Button>(view, "Add_Update_Button").PerformClick();
                    }
                    Find<Button>(view, "Save_Button").PerformClick();
                    StringAssert.Contains("saved", Find<Label>(view, "Status_Label").Text);
                    Find<CheckBox>(view, "EnableWavelengthCal_CheckBox").Checked = true;
                    Find<Button>(setup, "btnOK").PerformClick();
                });
                Assert.AreEqual(15.0, ccs.IntegrationTime_ms);
                Assert.AreEqual(CCSDeviceBase.TRIGGER_MODE.External, ccs.TriggerMode);
                Assert.AreEqual(15m, Find<NumericUpDown>(s_form.m_settingsView, "Integration_Time_NumericUpDown").Value, "read back in the small panel");
                Assert.IsTrue(ccs.EnableUserWavelengthCalibration);
                SingleSweep(ccs);
                Assert.AreEqual(factoryX + 2, PeakX(), 0.05);
            }
            finally
            {
                // switching the calibration back starts one scan: it comes before the next test
                ccs.EnableUserWavelengthCalibration = false;
                Pump(() => false, 300);
                ccs.GetCCSSpectrumCalculator().AmplCorrSetupMode = CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE.NoiseAmplification;
                ccs.ResetToDefaultSettings();
                ccs.IntegrationTime_ms = 10;
                GlobalData.DeviceManager().SetActiveInstrument(before);
            }
        }
    }
}

extern alias gui;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSCommon;
using gui::FTSGUI;
using gui::FTSScripting;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Devices, device setup, acquisition presets and the pulsed script (D1, D3-D6), through the
    /// main window's buttons and the dialogs they open.
    /// </summary>
    public partial class FTSGUITests
    {
        static OSADevice OSA202 { get { return GlobalData.DeviceManager().GetAllOSAs().First(d => d.GetSerial() == "M00312345"); } }

        /// <summary>
        /// Opens a modal dialog with open() and works it with work(form) from inside its message
        /// loop; work must close it. A failure in work closes the dialog and fails the test.
        /// </summary>
        static void InDialog<T>(Action open, Action<T> work) where T : Form
        {
            Exception failure = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (null == form) return;
                timer.Dispose();
                try { work(form); }
                catch (Exception e) { failure = e; form.Close(); }
            };
            timer.Start();
            open();
            if (null != failure) throw failure;
        }

        static void ClickYesInMessageBox()
        {
            InDialogLater<Form>(box => box.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());
        }

        static void InDialogLater<T>(Action<T> work) where T : Form
        {
            Form shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f != shown);
                if (null == form) return;
                timer.Dispose();
                work(form);
            };
            timer.Start();
        }

        static void Acquire(IAcquisitionDevice device, int spectra)
        {
            int arrived = 0;
            TraceArrivalNotification count = delegate { arrived++; };
            s_form.m_data.NewSpectrumArrived += count;
            if (spectra == 1) device.StartSingleAcquisition(); else device.StartContinuousAcquisition();
            Pump(() => arrived >= spectra, 20000);
            if (spectra > 1) device.CancelAcquisition();
            Pump(() => !device.IsRunningAcquisition(), 5000);
            s_form.m_data.NewSpectrumArrived -= count;
            Assert.GreaterOrEqual(arrived, spectra);
        }

        // A single-value sensor plug-in as a plug-in DLL would bring one.
        class Thermometer : ISingleValueDevicePlugin, ISingleValueDevice
        {
            public bool connected = true;
            public Control panel;
            public string Name => "Sensors";
            public Image Icon => null;
            public string Description => "Sensors";
            public string Group => "Sensors";
            public string SubGroup => "";
            public XElement Configuration { get; set; }
            public uint InitializeDevices() => GetDeviceNum();
            public uint GetDeviceNum() => connected ? 1u : 0u;
            public ISingleValueDevice[] GetAllConnectedDevices() => connected ? new ISingleValueDevice[] { this } : new ISingleValueDevice[0];
            public uint GetNumberOfMeasuredParameters() => 1;
            public string GetParameterDescription(uint i) => "Temperature";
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
            SpectrumDevice osa202 = devices.GetAllSpectrumDevices().First(d => d.device == OSA202);
            SpectrumDeviceInfoDialog info = new SpectrumDeviceInfoDialog(devices.GetAllSpectrumDevices()) { InitialSelection = osa202 };
            info.Show();
            string[] values = Find<ListView>(info, "propertiesList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            info.Close();
            CollectionAssert.IsSubsetOf(new[] { "OSA202", "M00312345", "600 nm (air)", "1700 nm (air)", OSA202.GetFirmwareRevision() }, values);
            StringAssert.Contains("2019", values[4]);

            SpectrumDeviceInfoDialogController reboot = new SpectrumDeviceInfoDialogController(devices.GetAllSpectrumDevices());
            reboot.RegisterPropertiesListView(new ListView());
            reboot.SelectedDevice = osa202;
            reboot.RebootInstrument();
            Acquire(OSA202, 1);

            // Power calibration of the OSA (power scale 10000 x 1e-7 mW per count), wavelength
            // calibration of a virtual CCS (pixel -> nm).
            Assert.IsTrue(new VirtualDeviceDialog_Logic().AddVirtualInstrument("Virtual_CCS_Device"));
            ISpectrumDevice ccs = GlobalData.DeviceManager().GetAllSpectrumDevices().Last(d => d is IWavelengthCalibratedDevice);
            SpectrometerPowerCalibrationDialog_Logic power = new SpectrometerPowerCalibrationDialog_Logic();
            power.SetDevice(OSA202);
            SpectrometerWavelengthCalibrationDialog_Logic wavelength = new SpectrometerWavelengthCalibrationDialog_Logic();
            wavelength.SetDevice((IWavelengthCalibratedDevice)ccs);
            foreach (SpectrometerCalibrationDialogLogic logic in new SpectrometerCalibrationDialogLogic[] { power, wavelength })
            {
                logic.SetTraceCollection(new TraceCollection(1));
                Assert.Throws<ArgumentOutOfRangeException>(() => logic.LoadCalibration(2));
            }
            TraceCollection traces = new TraceCollection(1);
            power.SetTraceCollection(traces);
            power.LoadCalibration(0);
            ISpectrum curve = traces.GetDisplayedSpectrum(0);
            Assert.AreEqual(1000u, curve.Length);
            Assert.AreEqual(600.0, curve.GetXAtIndex(0), 1e-3);
            Assert.AreEqual(1700.0, curve.GetXAtIndex(999), 1e-3);
            Assert.AreEqual(1e-3, curve[500], 1e-9);
            wavelength.SetTraceCollection(traces);
            wavelength.LoadCalibration(0);
            curve = traces.GetDisplayedSpectrum(0);
            Assert.AreEqual(3648u, curve.Length);
            Assert.Less(curve[0], curve[3647]);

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
            GlobalData.DeviceManager().RegisterSingleValueDevicePlugins(new LinkedList<ISingleValueDevicePlugin>(new[] { sensor }));
            try
            {
                DeviceDialog_Logic logic = new DeviceDialog_Logic(Settings, GlobalData.DeviceManager());
                TreeView tree = new TreeView { ImageList = new ImageList() };
                logic.SetDefaultIcon(new Bitmap(1, 1));
                logic.PopulateDeviceList(tree);
                TreeNode additional = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Additional Devices");
                Assert.AreEqual("Thermometer", additional.Nodes[0].Nodes[0].Text);

                s_form.m_mainView.UpdateAcquisitionControls();
                Assert.IsTrue(s_form.m_menu.tsbViewSingleValueDeviceDialog.Available);
                s_form.m_menu.tsbViewSingleValueDeviceDialog.PerformClick();
                SingleValueDeviceDialog shown = Application.OpenForms.OfType<SingleValueDeviceDialog>().Single();
                Assert.AreSame(shown, sensor.panel.FindForm());
                shown.Close();

                int before = GlobalData.DeviceManager().SpectrumDeviceNum;
                s_form.m_menu.tsbSearchForSpectrometers.PerformClick();
                Assert.AreEqual(before, GlobalData.DeviceManager().SpectrumDeviceNum);
            }
            finally
            {
                sensor.connected = false;
                GlobalData.DeviceManager().RegisterSingleValueDevicePlugins(new LinkedList<ISingleValueDevicePlugin>(new[] { sensor }));
                s_form.m_mainView.UpdateAcquisitionControls();
            }
            Assert.IsFalse(s_form.m_menu.tsbViewSingleValueDeviceDialog.Available);
        }
    }
}

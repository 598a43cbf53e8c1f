/*
 * Tests the CCS spectrometer plug-in through its device interfaces. It covers loading by the
 * plug-in loader, acquiring spectra from the virtual device and from a connected device, amplitude
 * correction, saving and restoring settings, device health, and the wavelength calibration view.
 * The assembly is bound from the Plugins folder by a resolver installed once before the tests run.
 * Acquire is the shared acquisition path: it starts a single scan, waits for the device's
 * retrieval event and then reads the spectrum. Tests that open a connected device dispose it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FTSCommon;
using NUnit.Framework;
using Plugin_CCS;

namespace FTS.Tests
{
    [TestFixture]
    public class PluginCCSTests
    {
        /// <summary>
        /// Full path under the test's base directory, since Assembly.LoadFile needs an absolute
        /// path.
        /// </summary>
        static readonly string PluginFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "Plugin_CCS.dll");

        // The plug-in lives in Plugins only: this test assembly binds to that file. Until the resolver is
        // set no method signature here may name a Plugin_CCS type (NUnit reflects on them first).
        [OneTimeSetUp]
        public static void BindToThePluginsCopy()
        {
            // The prefix includes the comma that ends the simple name in a full assembly name, so
            // only Plugin_CCS itself is redirected. Returning null for any other name leaves the
            // normal resolution failure in place.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                e.Name.StartsWith("Plugin_CCS,") ? Assembly.LoadFile(PluginFile) : null;
        }


        static ISpectrum Acquire(ISpectrumAcquisitionDevice device)
        {
            var retrieved = new ManualResetEventSlim();
            // The handler is attached before the scan starts, so a spectrum that arrives quickly
            // still sets the event.
            device.OnRetrievedSpectrum += d => retrieved.Set();
            Assert.That(device.StartSingleAcquisition(), Is.EqualTo(0));
            // Wait returns false after 5 s without a spectrum, which fails the test instead of
            // blocking it.
            Assert.That(retrieved.Wait(5000), Is.True, "no spectrum arrived");
            // Once the event has fired, the single acquisition is expected to have ended.
            Assert.That(device.IsRunningAcquisition(), Is.False);
            var trace = new TraceData_Spectrum();
            ((ISpectrumDevice)device).GetSpectrum(trace);
            return trace.GetSpectrum();
        }

        [Test]
        public void PluginLoaderFindsThePluginWithItsVirtualDevice()
        {
            // Single fails if no loaded plug-in, or more than one, is named CCS.
            ISpectrumDevicePlugin plugin = new PluginLoader<ISpectrumDevicePlugin>().LoadPlugins().Single(p => p.Name == "CCS");
            Assert.That(plugin.Description, Is.EqualTo("CCS Spectrometer"));
            Assert.That(plugin.Icon, Is.Not.Null);
            ISpectrumDevice device = plugin.GetAllPotentialVirtualDevices().Single();
            Assert.That(device.GetSerial(), Is.EqualTo("VCCS1234567890"));
            Assert.That(plugin.AddVirtualDevice(device), Is.True);
            // Adding the same device twice returns true both times, but the connected list holds
            // it only once.
            Assert.That(plugin.AddVirtualDevice(device), Is.True);
            Assert.That(plugin.GetAllConnectedDevices().Count(d => d == device), Is.EqualTo(1));
        }

        [Test]
        public void VirtualDeviceAcquiresASpectrumThroughItsEvent()
        {
            var device = (CCSDeviceBase)new CCSDevicePlugin().GetAllPotentialVirtualDevices()[0];
            device.IntegrationTime_ms = 20;
            var spectrum = (CCSSpectrum)Acquire(device);
            Assert.That(spectrum.Length, Is.EqualTo(3648));
            Assert.That(spectrum.XMin, Is.EqualTo(200.0));
            // 3648 points from 200 nm to 1111.75 nm means a spacing of 0.25 nm: 200 + 3647 * 0.25
            // = 1111.75.
            Assert.That(spectrum.XMax, Is.EqualTo(1111.75));
            // pixel 600: the peak there (0.75) plus the tails of the peaks at 1300, 1650 and 2360 and noise below 0.01
            double lines = 0.75 + 0.5 / (1 + Math.Pow(700 / 220.0, 2)) + 0.45 / (1 + Math.Pow(1050 / 175.0, 2)) + 0.3 / (1 + Math.Pow(1760 / 30.0, 2));
            // Each tail is a peak height divided by 1 + (distance in pixels / a width)^2. The
            // range accepts the computed lines plus up to 0.01 of noise, and nothing below them.
            Assert.That(spectrum.get_Value(600), Is.InRange(lines - 1e-6, lines + 0.01));
        }

        [Test]
        public void CCSDeviceThroughTheDriverStandInConnectsAndScansWithItsIntegrationTime()
        {
            var plugin = new CCSDevicePlugin();
            Assert.That(plugin.InitializeDevices(), Is.EqualTo(1));
            // The first call finds one resource; the second finds the same one and still reports
            // one device.
            Assert.That(plugin.InitializeDevices(), Is.EqualTo(1), "a known resource is not added twice");
            var device = (CCSDeviceBase)plugin.GetAllConnectedDevices()[0];
            try
            {
                Assert.That(device.IsConnected(), Is.True);
                Assert.That(device.GetDeviceModel(), Is.EqualTo("CCS200"));
                Assert.That(device.GetSerial(), Is.EqualTo("M00123456"));
                device.IntegrationTime_ms = 5;
                var weak = (CCSSpectrum)Acquire(device);
                device.IntegrationTime_ms = 20;
                var strong = (CCSSpectrum)Acquire(device);
                uint peak = 0;
                // The peak index is found in the strong scan, and the same index is read in the
                // weak one.
                for (uint i = 0; i < 3648; i++)
                    if (strong.get_Value(i) > strong.get_Value(peak)) peak = i;
                // 20 ms against 5 ms should give about four times the height at that pixel, within
                // 10%.
                Assert.That(strong.get_Value(peak) / weak.get_Value(peak), Is.EqualTo(4.0).Within(0.4));
                Assert.That(strong.XMin, Is.LessThan(strong.XMax));
                // The spectrum keeps the integration time in seconds: 20 ms becomes 0.02.
                Assert.That(strong.IntegrationTime_s, Is.EqualTo(0.02).Within(1e-9));
                // an integration time set while a single scan runs: the scan still ends
                var retrieved = new ManualResetEventSlim();
                device.OnRetrievedSpectrum += d => retrieved.Set();
                // 300 ms is set before the scan and 20 ms while it runs. The retrieval event must
                // still arrive within the 5 s wait, and the device must stay healthy.
                device.IntegrationTime_ms = 300;
                Assert.That(device.StartSingleAcquisition(), Is.EqualTo(0));
                device.IntegrationTime_ms = 20;
                Assert.That(retrieved.Wait(5000), Is.True, "no spectrum arrived");
                Assert.That(device.GetInstrumentHealth(), Is.EqualTo(DeviceHealthLevel.Good));
            }
            finally
            {
                // Disposed in finally, so the connected device is released even when an assertion
                // fails.
                device.Dispose();
            }
        }

        [Test]
        public void AmplitudeCorrectionScalesByTheMinimumInsideTheWindow()
        {
            double[] wavelengths = { 500, 501, 502, 503, 504 };
            double[] user = { 8, 2, 4, 6, 3 };
            // Five pixels, with the correction window set to the full 500..504 nm range.
            var calculator = new CCSSpectrumCalculator(5, user, wavelengths, 500, 504);
            Func<double[]> factors = () => Enumerable.Range(0, 5).Select(i => calculator.GetAmplitudeCorrectionForIndex((uint)i)).ToArray();
            // With correction off, index 0 gets factor 1.
            Assert.That(calculator.GetAmplitudeCorrectionForIndex(0), Is.EqualTo(1.0), "off: factor 1");
            calculator.EnableAmplitudeCorrection = true;
            // The noise-amplification factors are kept so they can be compared after the
            // wavelength-range limit changes.
            double[] noiseWindow = factors();
            // each mode keeps its window: a limit of the wavelength-range mode (the user wavelength
            // calibration sets them) leaves the noise-amplification curve alone, and back
            calculator.MinWavelengthLimitAmplCorr = 502;
            Assert.That(factors(), Is.EqualTo(noiseWindow));
            calculator.AmplCorrSetupMode = CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE.WavelengthRange;
            // The window 502..504 nm covers the user values 4, 6 and 3. Each is divided by the
            // minimum 3, and pixels outside the window get 0.
            Assert.That(factors(), Is.EqualTo(new[] { 0, 0, 4.0 / 3, 2, 1 }).Within(1e-12));
            calculator.NoiseAmplificationValue = 3;
            // The noise-amplification value belongs to the other mode, so the range-mode factors
            // stay the same.
            Assert.That(factors(), Is.EqualTo(new[] { 0, 0, 4.0 / 3, 2, 1 }).Within(1e-12));
            // max 6 over min 3 inside 502..504 nm
            Assert.That(calculator.GetNoiseAmplificationValueWlRange(), Is.EqualTo(10 * Math.Log10(2)).Within(1e-12));
            // a maximum beyond the last pixel ends the window there
            calculator.MaxWavelengthLimitAmplCorr = 510;
            // The limit is clamped to 504 nm, so the window and its minimum are unchanged.
            Assert.That(factors(), Is.EqualTo(new[] { 0, 0, 4.0 / 3, 2, 1 }).Within(1e-12));
        }

        [Test]
        public void CCSSettingsGoIntoThePluginConfigurationUnderTheSerialAndComeBack()
        {
            var plugin = new CCSDevicePlugin();
            plugin.InitializeDevices();
            var device = (CCSDeviceBase)plugin.GetAllConnectedDevices()[0];
            CCSSpectrumCalculator calculator = device.GetCCSSpectrumCalculator();
            try
            {
                device.IntegrationTime_ms = 25;
                device.TriggerMode = CCSDeviceBase.TRIGGER_MODE.External;
                calculator.AmplCorrSetupMode = CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE.WavelengthRange;
                calculator.MinWavelengthLimitAmplCorr = 500;
                calculator.EnableAmplitudeCorrection = true;
                // XElement's copy constructor takes a deep copy, so later setting changes cannot
                // alter the saved configuration.
                var saved = new System.Xml.Linq.XElement(plugin.Configuration);
                // Each device's settings sit in an element named by its serial.
                Assert.That(saved.Element("M00123456").Attribute("InstrumentModel").Value, Is.EqualTo("CCS200"));
                device.ResetToDefaultSettings();
                // These two calculator settings are also changed by hand after the reset, so
                // restoring must bring them back too.
                calculator.AmplCorrSetupMode = CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE.NoiseAmplification;
                calculator.MinWavelengthLimitAmplCorr = device.MinimumWavelength();
                // Assigning the saved element puts the saved values back on the connected device,
                // as the assertions below check.
                plugin.Configuration = saved;
                Assert.That(device.IntegrationTime_ms, Is.EqualTo(25.0));
                Assert.That(device.TriggerMode, Is.EqualTo(CCSDeviceBase.TRIGGER_MODE.External));
                Assert.That(calculator.AmplCorrSetupMode, Is.EqualTo(CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE.WavelengthRange));
                Assert.That(calculator.MinWavelengthLimitAmplCorr, Is.EqualTo(500.0));
                Assert.That(calculator.EnableAmplitudeCorrection, Is.True);
            }
            finally
            {
                device.Dispose();
            }
        }

        [Test]
        public void SaturatedScansAndRefusedCalibrationPointsShowInTheDeviceHealth()
        {
            var plugin = new CCSDevicePlugin();
            plugin.InitializeDevices();
            var device = (CCSDeviceBase)plugin.GetAllConnectedDevices()[0];
            try
            {
                // ten times the 10 ms signal: the strongest lines clip at the full scale 1.0
                device.IntegrationTime_ms = 100;
                // The scan is run for its effect on the device health; its spectrum is not used.
                Acquire(device);
                Assert.That(device.GetInstrumentHealth(), Is.EqualTo(DeviceHealthLevel.Warning));
                Assert.That(device.GetErrorMessage(), Does.EndWith("Spectrum is Saturated"));
                // wavelengths falling with the pixel: the driver refuses them, the axis stays
                double first = device.GetWavelengthData()[0];
                // Pixel 200 gets a shorter wavelength than pixel 100, so the wavelengths do not
                // rise with the pixel index.
                device.SetWavelengthCalibrationPoints(new List<PixelWavelengthData> {
                    new PixelWavelengthData(100, 300), new PixelWavelengthData(200, 290),
                    new PixelWavelengthData(300, 310), new PixelWavelengthData(400, 320) });
                Assert.That(device.GetInstrumentHealth(), Is.EqualTo(DeviceHealthLevel.Error));
                StringAssert.Contains("Invalid user wavelength adjustment data", device.GetErrorMessage());
                device.EnableUserWavelengthCalibration = true;
                // Enabling the user calibration after the refusal leaves the wavelength axis as it
                // was.
                Assert.That(device.GetWavelengthData()[0], Is.EqualTo(first));
            }
            finally
            {
                device.Dispose();
            }
        }

        [Test]
        public void CalibrationPointEditsKeepPixelsSortedAndRespectTheLimits()
        {
            var device = (CCSDeviceBase)new CCSDevicePlugin().GetAllPotentialVirtualDevices()[0];
            var view = new WavelengthCalibrationView();
            view.SetCCSDevice(device);
            view.Update();
            var pixel = Control<TextBox>(view, "Pixel_TextBox");
            var wavelength = Control<TextBox>(view, "Wavelength_TextBox");
            var add = Control<Button>(view, "Add_Update_Button");
            // The point list is a private field, read by reflection to see the order in which the
            // view keeps the points.
            var points = (System.ComponentModel.BindingList<PixelWavelengthData>)view.GetType()
                .GetField("m_PixelWavelengthData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            foreach (int p in new[] { 3000, 100, 1500 })
            {
                pixel.Text = p.ToString();
                // Invariant culture and two decimals, so pixel 100 gives "225.00" with a point as
                // the decimal separator on any machine.
                wavelength.Text = (200 + 0.25 * p).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                add.PerformClick();
            }
            pixel.Text = "100";
            wavelength.Text = "224.5";
            // Pixel 100 is already listed, so this updates its wavelength instead of adding a
            // fourth point.
            add.PerformClick();
            var pixels = new List<int>();
            foreach (PixelWavelengthData point in points)
                pixels.Add(point.Pixel);
            // The points were entered as 3000, 100, 1500 but are kept sorted by pixel.
            Assert.That(pixels, Is.EqualTo(new[] { 100, 1500, 3000 }));
            Assert.That(points[0].Wavelength, Is.EqualTo(224.5));
            pixel.Text = "3648";
            // 3648 is one past the last index of the 3648-point spectrum.
            Assert.That(add.Enabled, Is.False, "pixel beyond the detector");
            // The wavelength box still holds 224.5, so points are added at pixels 1, 2 and so on
            // until the list reaches 10.
            for (int p = 1; points.Count < 10; p++)
            {
                pixel.Text = p.ToString();
                add.PerformClick();
            }
            pixel.Text = "3500";
            Assert.That(add.Enabled, Is.False, "a new point beyond the maximum of 10");
            pixel.Text = "1500";
            Assert.That(add.Enabled, Is.True, "an existing point can still be updated");
            view.Dispose();
        }

        static T Control<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too; Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}

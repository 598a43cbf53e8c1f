/*
 * Fixture tests for instrument handling through DeviceManager and OSADevice. One-time setup
 * creates a virtual OSA configured with a single line at 1550 nm, and every test shares it through
 * the two fields; teardown releases all devices. Tests cover the device listing, single and
 * continuous acquisition delivered through OnRetrievedSpectrum, peak analysis of the collected
 * trace, sensitivity mode changes, and acquisition options written and read back through the
 * library.
 */
using System;
using System.Linq;
using System.Threading;
using FTSCommon;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Instruments as the program joins them: DeviceManager, OSADevice, a virtual OSA of the FTSLib
    /// stand-in, and DataCollection receiving what the device acquired.
    /// </summary>
    [TestFixture]
    public class InstrumentTests
    {
        /// <summary>
        /// Created once in setup and shared by every test, so a test that changes the instrument
        /// restores what it changed.
        /// </summary>
        DeviceManager m_manager;
        OSADevice m_osa;

        [OneTimeSetUp]
        public void CreateVirtualOSAWithALaserAt1550nm()
        {
            // Devices dropped by other tests close their instrument when finalized; that is done first.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            m_manager = new DeviceManager();
            m_manager.InitializeDeviceList();
            ushort index = m_manager.CreateVirtualOSA(2);
            // One source; the arrays are indexed by source, so index 0 sets the single laser.
            VirtualSpectrometerConfiguration conf = new VirtualSpectrometerConfiguration(1);
            conf.centerWavelength_nm[0] = 1550; conf.fwhm_nm[0] = 0.05; conf.peakAmplitude[0] = 0.5;
            m_manager.ConfigureVirtualOSA(index, conf);
            // Selects the OSA whose SpecIndex is the index returned when the virtual OSA was
            // created.
            m_osa = m_manager.GetAllOSAs().First(o => o.SpecIndex == index);
        }

        [OneTimeTearDown]
        public void Cleanup()
        {
            m_manager.CleanupAllDevices();
        }

        [Test]
        public void DeviceManager_ListsTheConnectedInstrument()
        {
            Assert.IsTrue(m_manager.GetAllSpectrumDevices().Any(d => d.GetSerial() == "M00312345" && d.GetDeviceModel() == "OSA202"));
            // The first listed device must be the same object as the active OSA.
            Assert.AreSame(m_manager.GetAllSpectrumDevices().First(), m_manager.GetActiveOSA());
        }

        [Test]
        public void SingleAcquisition_OfVirtualLaser_ReachesDataCollectionWithPeakAt1550nm()
        {
            ManualResetEvent done = new ManualResetEvent(false);
            DeviceEvent handler = d => done.Set();
            m_osa.OnRetrievedSpectrum += handler;
            try
            {
                Assert.AreEqual(0, m_osa.StartSingleAcquisition());
                Assert.IsTrue(done.WaitOne(5000));
            }
            finally { m_osa.OnRetrievedSpectrum -= handler; }
            Assert.IsFalse(m_osa.IsRunningAcquisition());

            DataCollection data = new DataCollection(4);
            data.RegisterUserSettings(new UserSettings());
            Assert.AreEqual(1, data.OnNewSpectrum(m_osa));   // one trace updated: A, the one written by default
            PeakTrackAnalysis peaks = new PeakTrackAnalysis();
            peaks.Setup.inputData = data.m_spectrumTraces.GetTraceData(0);
            peaks.Threshold = new PhyscialValue { Value = 0.01, Unit = new Unit_Y_mW() };   // above the noise
            peaks.RunAnalysis();

            PeakTrackData result = peaks.peakData;
            Assert.AreEqual(1ul, data.NumberOfCollectedSpectra(m_osa));
            Assert.AreEqual(1, result.Number);
            // With exactly one line found, index Number - 1 is that line.
            double line = result.Position[result.Number - 1];
            Console.WriteLine("DBG idx {0} serial {1} n {2} " + string.Join(" ", Enumerable.Range(0, result.Number).Select(i => result.Position[i] + ":" + result.Power[i])), m_osa.SpecIndex, m_osa.GetSerial(), result.Number);   // sorted by increasing power
            // Converts the position from the result's x unit to vacuum nanometres using the
            // result's environment, with a tolerance of 0.1 nm.
            Assert.AreEqual(1550, new Unit_X_nm_vac().ConvertValueTo(line, result.xAxisUnit, result.SpectrumEnvironment), 0.1);
        }

        [Test]
        public void ContinuousAcquisition_DeliversSpectraUntilCancelled()
        {
            int count = 0;
            DeviceEvent handler = d => Interlocked.Increment(ref count);
            m_osa.OnRetrievedSpectrum += handler;
            try
            {
                Assert.AreEqual(0, m_osa.StartContinuousAcquisition());
                // Polls at most 100 times at 50 ms, about 5 s in all, until three spectra have
                // arrived.
                for (int i = 0; i < 100 && Volatile.Read(ref count) < 3; i++) Thread.Sleep(50);
                Assert.GreaterOrEqual(Volatile.Read(ref count), 3);
                Assert.IsTrue(m_osa.IsRunningContinuousAcquisition());
                m_osa.CancelAcquisition();
                // Waits 100 ms for any spectrum already in flight, takes the count, then checks
                // that 400 ms later no further spectrum has arrived.
                Thread.Sleep(100);
                int stopped = Volatile.Read(ref count);
                Thread.Sleep(400);
                Assert.AreEqual(stopped, Volatile.Read(ref count));
                Assert.IsFalse(m_osa.IsRunningAcquisition());
            }
            finally { m_osa.OnRetrievedSpectrum -= handler; }
        }

        [Test]
        public void SensitivityChange_ReachesTheInstrumentAndRaisesItsEvent()
        {
            int events = 0;
            DeviceEvent handler = d => events++;
            m_osa.OnSensitivityChanged += handler;
            try
            {
                Assert.AreEqual(0, m_osa.SetSensitivityMode((ushort)OSADevice.SensitivityCommandType.MODE_HIGH_SENSITIVITY));
                Assert.AreEqual(1, events);
                // A newly created settings object for the same index must report the
                // high-sensitivity mode.
                Assert.AreEqual(Spectrum.OSA2_HIGH_SENSITIVITY, new FTSAcquisitionSettings(m_osa.SpecIndex).SensitivityMode);
            }
            finally
            {
                m_osa.OnSensitivityChanged -= handler;
                // Puts the shared OSA back in low-resolution mode for the other tests.
                m_osa.SetSensitivityMode((ushort)OSADevice.SensitivityCommandType.MODE_LOW_RESOLUTION);
            }
        }

        [Test]
        public void AcquisitionOption_WrittenReadsBack()
        {
            // The settings write the library's option block; the library's own getters read it.
            FTSAcquisitionSettings settings = new FTSAcquisitionSettings(m_osa.SpecIndex);
            settings.ApodisationType = 3;
            settings.AcquisitionInterval_ms = 250;
            Assert.AreEqual(3, Module1.FTS_GetAcquisitionOption_ApodisationType(m_osa.SpecIndex));
            Assert.AreEqual(250, Module1.FTS_GetAcquisitionOption_AcquisitionInterval(m_osa.SpecIndex));
            // After the library resets its options, the existing settings object reports 0, so its
            // property reads the library's value on each access rather than a cached copy.
            Module1.FTS_SetAcquisitionOptions_Default(m_osa.SpecIndex);
            Assert.AreEqual(0u, settings.AcquisitionInterval_ms);
        }
    }
}

/*
 * Checks FTSCommon's analyses against spectra whose answers are known in advance. Synthetic traces
 * are built with Gaussian lines on flat floors, so each expected power, OSNR, statistic or valley
 * position can be worked out by hand. Each analysis gets its input through `Setup.inputData`, is
 * configured through its range or threshold, and is run with `RunAnalysis`; its result is then
 * read from a public field. The last test builds a virtual OSA through `DeviceManager`, waits for
 * one acquisition, and runs the wavelength meter and coherence analyses on that device. It
 * releases the devices in `finally`.
 */
using System;
using System.Linq;
using System.Threading;
using FTSCommon;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// FTSCommon's analyses on spectra made here (power, OSNR, statistics, valley track) and, on a
    /// virtual OSA, the wavelength meter and coherence length.
    /// </summary>
    [TestFixture]
    public class AnalysisTests
    {
        /// <summary>
        /// Builds a vacuum-nm emission spectrum of n evenly spaced samples, x_i = xMin + (xMax −
        /// xMin)·i/(n − 1), so 2001 points over 1540–1560 nm are 0.01 nm apart. The y values come
        /// from f at each sample's x.
        /// </summary>
        static TraceData_ArrayData MakeSpectrum(uint n, double xMin, double xMax, Unit y, Func<double, double> f)
        {
            FTSpectrum s = new FTSpectrum(n, true, false);
            s.XMin = xMin; s.XMax = xMax;
            s.xAxisUnit = (uint)new Unit_X_nm_vac().ToInt(); s.yAxisUnit = (uint)y.ToInt();
            s.Type = SpectrumType.TYPE_EMISSION;
            for (uint i = 0; i < n; i++) s.set_X(i, (float)(xMin + (xMax - xMin) * i / (n - 1)));
            // The x axis has to be filled first, because f is evaluated at `GetXAtIndex`. f is
            // called once per index, in ascending order, which a stateful f can rely on.
            for (uint i = 0; i < n; i++) s[i] = (float)f(s.GetXAtIndex(i));
            return TraceData_ArrayData.Create(s);
        }

        /// <summary>
        /// A unit-height Gaussian given by its full width at half maximum: at x = c ± fwhm/2 the
        /// exponent is −4·ln2·¼ = −ln2, so the value is 0.5.
        /// </summary>
        static double Gauss(double x, double c, double fwhm) { return Math.Exp(-4 * Math.Log(2) * Math.Pow((x - c) / fwhm, 2)); }

        static XAxisRange Nm(double low, double high) { return new XAxisRange { Low = low, High = high, Unit = new Unit_X_nm_vac() }; }

        [Test]
        public void LineOverNoiseFloor_GivesKnownPowerAndOSNR()
        {
            // 1 mW/nm peak, FWHM 0.2 nm (integral 0.2129 mW) over 1e-4 mW/nm: 10 nm of floor adds 0.001 mW.
            PowerAnalysis power = new PowerAnalysis();
            power.Setup.inputData = MakeSpectrum(2001, 1540, 1560, new Unit_Y_mW_norm(), x => 1e-4 + Gauss(x, 1550, 0.2));
            power.Range = Nm(1545, 1555);
            power.RunAnalysis();
            Assert.AreEqual(0.2129 + 0.001, power.m_result.Power, 2e-4);

            // The same line in mW, sampled every 0.01 nm: 1 mW over a floor of 1e-4 mW per 0.01 nm,
            // i.e. -30 dBm in the 0.1 nm reference bandwidth, gives OSNR 30 dB.
            TraceData_ArrayData trace = MakeSpectrum(2001, 1540, 1560, new Unit_Y_mW(), x => 1e-4 + Gauss(x, 1550, 0.2));
            PeakTrackAnalysis peaks = new PeakTrackAnalysis();
            peaks.Setup.inputData = trace;
            // 0.01 mW sits well above the 1e-4 mW floor, so only the single line at 1550 nm
            // crosses it.
            peaks.Threshold = new PhyscialValue { Value = 0.01, Unit = new Unit_Y_mW() };   // above the floor
            peaks.RunAnalysis();
            Assert.AreEqual(1, peaks.peakData.Number);
            Assert.AreEqual(0.2, peaks.peakData.FWHM[0], 0.01);
            OSNRAnalysis osnr = new OSNRAnalysis();
            osnr.Setup.inputData = trace;
            // The OSNR analysis takes its list of lines from the peak-track result, so the peak
            // track has to run first.
            osnr.m_osnrData = new OSNRData(peaks.peakData);
            osnr.RunAnalysis();
            // A 1 mW peak is 10·log10(1) = 0 dBm, and the OSNR is that power minus the −30 dBm
            // noise.
            Assert.AreEqual(0, osnr.m_osnrData.Power_dBm[0], 0.05);
            Assert.AreEqual(-30, osnr.m_osnrData.Noise_dBm[0], 0.1);
            Assert.AreEqual(30, osnr.m_osnrData.OSNR_dB[0], 0.1);
        }

        [Test]
        public void Statistics_OfAlternatingValues_InRange()
        {
            // 1, 3, 1, 3, ... : mean 2, RMS sqrt(5), sample variance 100/99 over the 100 values in range.
            int k = 0;
            StatisticsAnalysis stat = new StatisticsAnalysis();
            // The captured counter k alternates 1, 3, 1, 3… by sample index, because MakeSpectrum
            // calls f once per index in order. 201 points over 100 nm are 0.5 nm apart.
            stat.Setup.inputData = MakeSpectrum(201, 1500, 1600, new Unit_Y_mW(), x => (k++ % 2 == 0) ? 1 : 3);
            // 1549.75 falls between index 99 (1549.5) and index 100 (1550), so indices 0–99 are
            // counted: fifty 1s and fifty 3s.
            stat.Range = Nm(1500, 1549.75);
            stat.RunAnalysis();
            StatisticsData r = stat.statData;
            Assert.AreEqual(100u, r.numberOfValues);
            Assert.AreEqual(2, r.mean, 1e-9);
            Assert.AreEqual(Math.Sqrt(5), r.RMS, 1e-9);
            // Every value lies 1 from the mean of 2, so the squared deviations sum to 100, and
            // dividing by n − 1 = 99 gives the sample variance.
            Assert.AreEqual(100.0 / 99, r.variance, 1e-9);
            Assert.AreEqual(1, r.minValue); Assert.AreEqual(3, r.maxValue);
            // a range that ends on a sample (index 100, a 1) counts it
            stat.Range = Nm(1500, 1550);
            stat.RunAnalysis();
            Assert.AreEqual(101u, stat.statData.numberOfValues);
            // Index 100 is even, so it adds a 1: the sum is 50·1 + 50·3 + 1 = 201 over 101 values.
            Assert.AreEqual(201.0 / 101, stat.statData.mean, 1e-9);
        }

        [Test]
        public void ValleyTrack_FindsTheNotchesDeepestFirst()
        {
            ValleyTrackAnalysis valleys = new ValleyTrackAnalysis();
            // Two notches: 1530 nm dips by 0.5 (minimum 0.5), and 1560 nm dips by 0.99 (minimum
            // 0.01). Samples are 0.03 nm apart, so neither centre falls exactly on a sample, which
            // is why the position tolerance is 0.02 nm.
            valleys.Setup.inputData = MakeSpectrum(2001, 1520, 1580, new Unit_Y_mW(),
                x => 1 - 0.5 * Gauss(x, 1530, 0.5) - 0.99 * Gauss(x, 1560, 1.0));
            valleys.Threshold = new PhyscialValue { Value = 0.9, Unit = new Unit_Y_mW() };   // valleys lie below it
            valleys.RunAnalysis();
            ValleyTrackData r = valleys.valleyData;
            Assert.AreEqual(2, r.Number);
            // The deeper 1560 nm notch comes first, even though it lies at the larger x.
            Assert.AreEqual(1560, r.Position[0], 0.02);
            Assert.AreEqual(0.01, r.lowestPoint[0], 1e-3);
            Assert.AreEqual(1530, r.Position[1], 0.02);
            Assert.AreEqual(0.5, r.lowestPoint[1], 1e-3);
        }

        [Test]
        public void ValleyTrack_RunsThroughTheAnalysisManager()
        {
            UserSettings settings = new UserSettings();
            // Valleys use the peak-find settings (threshold 0.5 mW: the notch lies below it).
            ((PeakFindSettings)settings.m_analysisSettings[typeof(PeakTrackAnalysis)]).threshold = 0.5;
            // Trace 0 of the collection holds the single 1560 nm notch. The manager reads its
            // input from this collection and its threshold from the settings registered with both
            // objects.
            DataCollection data = new DataCollection(4);
            data.RegisterUserSettings(settings);
            data.m_spectrumTraces.SetData(0, MakeSpectrum(2001, 1520, 1580, new Unit_Y_mW(), x => 1 - 0.99 * Gauss(x, 1560, 1.0)));
            AnalysisManager manager = new AnalysisManager();
            manager.RegisterUserSettings(settings);
            manager.RegisterDataCollection(data);
            manager.EnableAnalysis(typeof(ValleyTrackAnalysis), true);
            Assert.IsTrue(manager.IsEnabled_ValleyTrack());
            manager.Update_ValleyTrack();
            // The manager keeps its results by data type, so the valley result is looked up by
            // `typeof(ValleyTrackData)`.
            ValleyTrackData r = manager.m_result.GetResult(typeof(ValleyTrackData)) as ValleyTrackData;
            Assert.AreEqual(1, r.Number);
            Assert.AreEqual(1560, r.Position[0], 0.02);
            // the marker search steps to it in the shown x unit
            MovableMarkerSearch search = new MovableMarkerSearch(manager, settings);
            search.SetXAxisUnit(new Unit_X_THz());
            // In THz the valley at 1560 nm is c/λ = 299792.458/1560 ≈ 192.175 THz.
            Assert.AreEqual(299792.458 / 1560, search.FindNextValley(), 0.01);
        }

        [Test]
        public void WavelengthMeterAndCoherence_OfVirtualLaser()
        {
            // Forces a collection and runs pending finalizers before a new `DeviceManager` is
            // made, so finalizers of earlier tests' objects do not run in the middle of this one.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            DeviceManager manager = new DeviceManager();
            try
            {
                manager.InitializeDeviceList();
                ushort index = manager.CreateVirtualOSA(2);
                VirtualSpectrometerConfiguration conf = new VirtualSpectrometerConfiguration(1);
                // The configuration is built for one line, so index 0 describes it: 1550 nm, 0.05
                // nm wide.
                conf.centerWavelength_nm[0] = 1550; conf.fwhm_nm[0] = 0.05; conf.peakAmplitude[0] = 0.5;
                manager.ConfigureVirtualOSA(index, conf);
                OSADevice osa = manager.GetAllOSAs().First(o => o.SpecIndex == index);
                ManualResetEvent done = new ManualResetEvent(false);
                // The handler is attached before the acquisition starts so the completion cannot
                // be missed. The wait below gives up after 5 s.
                osa.OnRetrievedSpectrum += d => done.Set();
                Assert.AreEqual(0, osa.StartSingleAcquisition());
                Assert.IsTrue(done.WaitOne(5000));

                UserSettings settings = new UserSettings();
                SpectrumDeviceAnalysisSettings setup = new SpectrumDeviceAnalysisSettings { Device = osa };
                WavemeterAnalysis wm = new WavemeterAnalysis { Setup = setup, m_wavemeterData = new WavemeterData() };
                wm.RegisterUserSettings(settings);
                wm.RunAnalysis();
                Assert.AreEqual(0u, wm.m_wavemeterData.errorFlag);
                // The wavemeter reports a vacuum wavenumber in m⁻¹; 1550 nm corresponds to
                // 1/1550e-9 ≈ 645,161 m⁻¹, and converting back to vacuum nm should give 1550
                // within 0.05.
                Assert.AreEqual(1550, new Unit_X_nm_vac().ConvertValueTo(wm.m_wavemeterData.value_wavenumber, new Unit_Wavenumber_InverseVacuumMeters(), new AtmosphericEnvironment()), 0.05);

                CoherenceAnalysis cl = new CoherenceAnalysis { Setup = setup, m_coherenceData = new CoherenceLengthData() };
                cl.RegisterUserSettings(settings);
                cl.RunAnalysis();
                // Accepted only while the error is at most half the value.
                Assert.AreEqual(0u, cl.m_coherenceData.errorFlag);
                Assert.Greater(cl.m_coherenceData.value_cm, 0);
                Assert.LessOrEqual(cl.m_coherenceData.valueError_cm, 0.5 * cl.m_coherenceData.value_cm);
            }
            finally { manager.CleanupAllDevices(); }
        }
    }
}

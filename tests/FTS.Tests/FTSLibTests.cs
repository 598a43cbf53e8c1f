/*
 * Exercises FTSCommon's computing classes end to end: unit conversion, the
 * interferogram-to-spectrum transform, Gaussian fitting, peak tracking, file round trips and
 * colour analysis. Most tests build a synthetic spectrum with MakeSpectrum, hand it to an analysis
 * or calculation object, run it, and compare the result with the value the input was built to
 * give. The interferogram test also reads SpectrumManagement's count of deleted spectra. It takes
 * that count after forcing finalizers, so that recalculating and disposing the transform can be
 * measured against it.
 */
using System;
using System.IO;
using FTSCommon;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The computing side of the FTSLib stand-in, through FTSCommon's own classes.
    /// </summary>
    [TestFixture]
    public class FTSLibTests
    {
        /// <summary>
        /// The 1550 nm test line as a wavenumber: 1e7 nm per cm divided by 1550 nm. Every x unit
        /// below is converted to and from this common base.
        /// </summary>
        const double Wn1550 = 1e7 / 1550;   // 6451.613 cm-1

        // A spectrum with an x array from xMin to xMax and values y(x), as spectra shown in wavelength units are.
        static TraceData_ArrayData MakeSpectrum(uint n, double xMin, double xMax, Unit x, Unit y, Func<double, double> f)
        {
            FTSpectrum s = new FTSpectrum(n, true, false);
            s.XMin = xMin; s.XMax = xMax;
            s.xAxisUnit = (uint)x.ToInt(); s.yAxisUnit = (uint)y.ToInt();
            s.Type = SpectrumType.TYPE_EMISSION;
            // Evenly spaced x points, with point 0 at xMin and point n-1 at xMax. For n = 401 over
            // 1540..1560 the step is 20/400 = 0.05 nm. n must be at least 2, or the divisor n - 1
            // is zero.
            for (uint i = 0; i < n; i++) s.set_X(i, (float)(xMin + (xMax - xMin) * i / (n - 1)));
            // y is computed from the x the spectrum reports back, so f sees the float-rounded x
            // that is stored, not the exact double.
            for (uint i = 0; i < n; i++) s[i] = (float)f(s.GetXAtIndex(i));
            return TraceData_ArrayData.Create(s);
        }

        /// <summary>
        /// Unit-height Gaussian given by its full width at half maximum. At x = c ± fwhm/2 the
        /// exponent is -4 ln2 · 1/4 = -ln 2, which gives 0.5.
        /// </summary>
        static double Gauss(double x, double c, double fwhm) { return Math.Exp(-4 * Math.Log(2) * Math.Pow((x - c) / fwhm, 2)); }

        [Test]
        public void Units_EachXAndYUnit_ToAndFromItsBase()
        {
            // x base: wavenumber (cm-1); air at 1013.25 hPa, 15 degC, dry: n(1550 nm) = 1.00027326 (Edlen / Birch-Downs).
            var x = new Tuple<Unit, double>[] { Tuple.Create<Unit, double>(new Unit_X_nm_vac(), 1550), Tuple.Create<Unit, double>(new Unit_X_THz(), 193.414),
                Tuple.Create<Unit, double>(new Unit_X_eV(), 0.79990), Tuple.Create<Unit, double>(new Unit_X_nm_air(), 1549.5766) };
            // Each x unit is checked both ways against 6451.613 cm-1, within a relative 5e-6. The
            // last three arguments give pressure, temperature and humidity, as the air-wavelength
            // case needs. 193.414 THz is c · 6451.613 cm-1, 0.79990 eV is 1239.84/1550, and
            // 1549.5766 nm is 1550 divided by the air index 1.00027326.
            foreach (var u in x)
            {
                Assert.AreEqual(u.Item2, u.Item1.ConvertValueTo(Wn1550, 2, 1013.25, 15, 0), u.Item2 * 5e-6, u.Item1.ToString());
                Assert.AreEqual(Wn1550, new Unit_X_wavenumbers().ConvertValueTo(u.Item2, u.Item1.ToInt(), 1013.25, 15, 0), Wn1550 * 5e-6, u.Item1.ToString());
            }
            // y bases: mW (dBm), mW/nm (dBm/nm), degC (K), rad (deg).
            var y = new Tuple<Unit, Unit, double, double>[] { Tuple.Create<Unit, Unit, double, double>(new Unit_Y_dBm(), new Unit_Y_mW(), 20, 100),
                Tuple.Create<Unit, Unit, double, double>(new Unit_Y_dBm_norm(), new Unit_Y_mW_norm(), -30, 0.001),
                Tuple.Create<Unit, Unit, double, double>(new Unit_Y_Kelvin(), new Unit_Y_Celsius(), 293.15, 20),
                Tuple.Create<Unit, Unit, double, double>(new Unit_Y_Degrees(), new Unit_Y_Radians(), 180, 3.141592) };
            // Each entry converts a log or alternate unit to its base and back: 20 dBm =
            // 10^(20/10) = 100 mW, -30 dBm/nm = 0.001 mW/nm, 293.15 K = 20 degC, and 180 degrees =
            // π rad.
            foreach (var u in y)
            {
                Assert.AreEqual(u.Item4, u.Item2.ConvertValueTo(u.Item3, u.Item1.ToInt(), 1013.25, 15, 0), 1e-9, u.Item1.ToString());
                Assert.AreEqual(u.Item3, u.Item1.ConvertValueTo(u.Item4, u.Item2.ToInt(), 1013.25, 15, 0), 1e-9, u.Item1.ToString());
            }
        }

        [Test]
        public unsafe void Interferogram_OfA1550nmLine_GivesSpectrumPeakAt1550nm()
        {
            const uint n = 65536;
            // dx is about 1.5825e-5 cm, which puts the highest resolvable wavenumber, 1/(2 dx),
            // near 31596 cm-1, well above the line at 6452 cm-1.
            double dx = 632.991e-7 / 4;   // OPD step (cm): a quarter of the HeNe reference wavelength
            TraceData_Interferogram igram = new TraceData_Interferogram(n, false);
            ISpectrum s = igram.GetSpectrum();
            // Centres the optical path range on zero: 32768 steps below and 32767 above. Sample
            // 32768 is then at zero path difference, where the cosine peaks.
            s.XMin = -(n / 2) * dx; s.XMax = (n / 2 - 1) * dx;
            // A constant 1000 plus a cosine of amplitude 500 at the 1550 nm wavenumber. That 500
            // is expected back as the height of the spectral peak.
            for (uint i = 0; i < n; i++) s[i] = (float)(1000 + 500 * Math.Cos(2 * Math.PI * Wn1550 * (s.XMin + i * dx)));

            InterferogramToSpectrum transform = new InterferogramToSpectrum();
            transform.SetSpectrometerIndex(0);
            transform.SetData(igram);
            transform.Calculate();
            ISpectrum spectrum = transform.GetCalculateSpectrum().GetSpectrum();

            uint peak = 0;
            // Linear scan for the largest value; on ties the first index is kept.
            for (uint i = 1; i < spectrum.Length; i++) if (spectrum[i] > spectrum[peak]) peak = i;
            // The peak x is converted from whatever unit the transform reports into vacuum nm, so
            // the check does not depend on the result's x unit.
            double nm = new Unit_X_nm_vac().ConvertValueTo(spectrum.GetXAtIndex(peak), (int)spectrum.xAxisUnit, 1013.25, 15, 0);
            Assert.AreEqual(1550, nm, 0.15);   // half the sample spacing
            Assert.AreEqual(500, spectrum[peak], 50);
            // A second calculation frees the first spectrum buffer, and Dispose the last one.
            GC.Collect();
            // Finalizers run before the baseline count is taken, so deletions of earlier
            // unreferenced spectra are not credited to the calls below.
            GC.WaitForPendingFinalizers();
            uint deleted = SpectrumManagement.GetNumberOfDeletedSpectra();
            transform.Calculate();
            transform.Dispose();
            // At least two deletions: the buffer replaced by the second Calculate and the one
            // released by Dispose. The counts are unsigned, so the later count minus the earlier
            // one is compared.
            Assert.GreaterOrEqual(SpectrumManagement.GetNumberOfDeletedSpectra() - deleted, 2u);
        }

        [Test]
        public void GaussianFit_RecoversCentreAndWidth()
        {
            // sigma 0.8 nm (FWHM 1.884 nm) at 1550.3 nm on a baseline of 0.1.
            TraceData_ArrayData trace = MakeSpectrum(401, 1540, 1560, new Unit_X_nm_vac(), new Unit_Y_mW(),
                x => 0.1 + 2 * Math.Exp(-0.5 * Math.Pow((x - 1550.3) / 0.8, 2)));
            CurveFitting fit = new CurveFitting();
            fit.SetArrayData(trace);
            // Fits indices 0 to 400, which is the whole 401-point trace.
            DortaTo.Gaussian g = (DortaTo.Gaussian)fit.FitGaussian(0, 400);
            Assert.AreEqual(1550.3, g.center, 1e-3);
            // Abs is taken because the fitted shape depends only on sigma squared, so either sign
            // of sigma describes the same curve.
            Assert.AreEqual(0.8, Math.Abs(g.sigma), 1e-3);
            Assert.AreEqual(2, g.Amplitude, 1e-3);
        }

        [Test]
        public void PeakTrack_FindsTheKnownPeaks()
        {
            // 2001 points over 60 nm give a 0.03 nm spacing, so the 0.2 and 0.3 nm wide peaks span
            // about 7 and 10 points. The 1e-4 floor keeps every value above zero.
            TraceData_ArrayData trace = MakeSpectrum(2001, 1520, 1580, new Unit_X_nm_vac(), new Unit_Y_mW(),
                x => 1e-4 + 1.0 * Gauss(x, 1530, 0.2) + 0.25 * Gauss(x, 1555.5, 0.3));
            PeakTrackAnalysis analysis = new PeakTrackAnalysis();
            analysis.Setup.inputData = trace;
            // Sorting by position makes index 0 the 1530 nm peak and index 1 the 1555.5 nm peak,
            // whatever their heights.
            analysis.SetSortOption_IncreasingPosition();
            analysis.RunAnalysis();

            PeakTrackData peaks = analysis.peakData;
            Assert.AreEqual(2, peaks.Number);
            Assert.AreEqual(1530, peaks.Position[0], 0.01);
            Assert.AreEqual(1555.5, peaks.Position[1], 0.01);
            Assert.AreEqual(0.25, peaks.Power[1], 0.01);
            Assert.AreEqual(0.3, peaks.FWHM[1], 0.02);
        }

        [Test]
        public void Spectrum_SavedInEachReadableFormat_ReadsBackEqual()
        {
            TraceData_ArrayData saved = MakeSpectrum(64, 1500, 1600, new Unit_X_nm_vac(), new Unit_Y_dBm(), x => -40 + 30 * Gauss(x, 1550, 10));
            foreach (string ext in new[] { ".spf2", ".csv", ".spc", ".jdx", ".txt" })
            {
                // A unique temporary name for each format; the finally block deletes it even when
                // an assertion fails.
                string file = Path.Combine(Path.GetTempPath(), "FTSLibTests_" + Guid.NewGuid().ToString("N") + ext);
                try
                {
                    saved.SaveToFile(file, SpectrumFileFormat.GetFileFormatFromFileName(file));
                    TraceCollection traces = new TraceCollection(1);
                    unsafe { traces.LoadFromFile_Async(0, file, 1, null, null); }
                    ISpectrum read = traces.GetSpectrum(0);
                    Assert.AreEqual(64u, read.Length, ext);
                    Assert.AreEqual((uint)new Unit_X_nm_vac().ToInt(), read.xAxisUnit, ext);
                    // The program reads spectra into linear y units.
                    Assert.AreEqual((uint)new Unit_Y_mW().ToInt(), read.yAxisUnit, ext);
                    for (uint i = 0; i < 64; i++)
                    {
                        Assert.AreEqual(saved.GetSpectrum().GetXAtIndex(i), read.GetXAtIndex(i), 1e-3, ext);
                        // Saved values are in dBm, and the read-back is in mW, so the expected
                        // value is 10^(dBm/10). The -40 dBm floor becomes 1e-4 mW and the -10 dBm
                        // peak at 1550 nm becomes 0.1 mW. The tolerance is 1e-4 of each value.
                        double mW = Math.Pow(10, saved.GetSpectrum()[i] / 10);
                        Assert.AreEqual(mW, read[i], mW * 1e-4, ext);
                    }
                }
                finally { File.Delete(file); }
            }
        }

        [Test]
        public void Colour_OfEqualEnergySpectrum_IsTheWhitePoint()
        {
            // Illuminant E: x = y = 1/3, correlated colour temperature about 5455 K.
            TraceData_ArrayData trace = MakeSpectrum(801, 370, 790, new Unit_X_nm_air(), new Unit_Y_mW_norm(), x => 1e-3);
            ColorAnalysis analysis = new ColorAnalysis();
            analysis.Setup.inputData = trace;
            analysis.RunAnalysis();
            ColorData c = (ColorData)analysis.Result;
            Assert.AreEqual(1 / 3.0, c.CIE1932_x, 2e-3);
            Assert.AreEqual(1 / 3.0, c.CIE1932_y, 2e-3);
            Assert.AreEqual(5455, c.correlatedColorTemperature, 60);
        }
    }
}

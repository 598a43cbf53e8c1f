/*
 * Feeds three synthetic spectra, in order, into a seven-trace collection where each trace uses a
 * different update option. Each trace is then compared with values computed directly from the
 * inputs. RegisterNewData's return value is checked after every spectrum, and it drops once the
 * average-and-stop trace is complete.
 */
using System;
using System.Linq;
using FTSCommon;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Live updates (FTSTraceUpdate): each update option as TraceCollection drives it on new spectra.
    /// </summary>
    [TestFixture]
    public class TraceUpdateTests
    {
        // A cosine of amplitude a under a wide Gaussian, on an offset.
        static FTSpectrum Spectrum(double offset, double a)
        {
            FTSpectrum s = new FTSpectrum(64, false, false);
            s.XMin = 1500; s.XMax = 1600; s.Type = SpectrumType.TYPE_EMISSION; s.AverageNum = 1;
            s.xAxisUnit = (uint)new Unit_X_nm_vac().ToInt(); s.yAxisUnit = (uint)new Unit_Y_mW().ToInt();
            // cos(iπ/2) runs 1, 0, -1, 0 repeatedly, so even samples sit at the offset plus or
            // minus the Gaussian and odd samples sit at the offset.
            for (uint i = 0; i < s.Length; i++) s[i] = (float)(offset + a * Math.Exp(-Math.Pow((i - 32) / 16.0, 2)) * Math.Cos(Math.PI * i / 2));
            return s;
        }

        static float[] Values(ISpectrum s) { return Enumerable.Range(0, (int)s.Length).Select(i => s[(uint)i]).ToArray(); }

        [Test]
        public void EachUpdateOption_FollowsTheNewSpectra()
        {
            FTSpectrum[] spectra = { Spectrum(5, 1), Spectrum(3, 2), Spectrum(4, 3) };
            float[][] v = spectra.Select(Values).ToArray();
            TraceCollection traces = new TraceCollection(7);
            traces.SetToWrite(0);
            traces.SetOption(1, TraceCalculationOption.TRACE_OPTION_MIN);
            traces.SetOption(2, TraceCalculationOption.TRACE_OPTION_MAX);
            traces.SetOption(3, TraceCalculationOption.TRACE_OPTION_ENVELOPE);
            traces.SetToAverage(4, 2, false, "");
            traces.SetToAverage(5, 2, true, "");
            // A flat 9 (amplitude 0) is copied in before the trace is fixed, so the later spectra
            // must leave it at 9.
            traces.CopySpectrumToTrace(6, Spectrum(9, 0), false);
            traces.SetToFix(6);

            Assert.AreEqual(6, traces.RegisterNewData(spectra[0]));
            Assert.AreEqual(6, traces.RegisterNewData(spectra[1]));
            Assert.AreEqual(5, traces.RegisterNewData(spectra[2]));   // average-and-stop has its 2 spectra

            for (uint i = 0; i < 64; i++)
            {
                Assert.AreEqual(v[2][i], traces.GetSpectrum(0)[i], 1e-6, "write");
                Assert.AreEqual(v.Min(s => s[i]), traces.GetSpectrum(1)[i], 1e-6, "min hold");
                Assert.AreEqual(v.Max(s => s[i]), traces.GetSpectrum(2)[i], 1e-6, "max hold");
                // Averaging over 2 gives the newest spectrum half the weight and the earlier
                // average the other half: (v0/2 + v1/2)/2 + v2/2.
                Assert.AreEqual((v[0][i] + v[1][i]) / 4 + v[2][i] / 2, traces.GetSpectrum(4)[i], 1e-5, "average 2");
                // Average-and-stop kept only the first two spectra and ignored the third.
                Assert.AreEqual((v[0][i] + v[1][i]) / 2, traces.GetSpectrum(5)[i], 1e-5, "average and stop");
                Assert.AreEqual(9, traces.GetSpectrum(6)[i], "fix");
            }
            Assert.AreEqual(2u, traces.GetSpectrum(5).AverageNum);
            // The envelope of the last spectrum: its Gaussian of height 3 without the offset.
            Assert.AreEqual(3, traces.GetSpectrum(3)[32], 0.05, "envelope");
            // At i = 48 the Gaussian is 3 · exp(-((48 - 32)/16)^2) = 3/e ≈ 1.10.
            Assert.AreEqual(3 * Math.Exp(-1), traces.GetSpectrum(3)[48], 0.05, "envelope");
        }

        [Test]
        public void Average_IsAOneTraceOption()
        {
            Assert.IsTrue(TraceOption.IsUnaryOption(TraceCalculationOption.TRACE_OPTION_AVERAGE));
            Assert.IsFalse(TraceOption.IsBinaryOption(TraceCalculationOption.TRACE_OPTION_AVERAGE));
        }
    }
}

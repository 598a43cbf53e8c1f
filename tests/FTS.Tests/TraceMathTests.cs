/*
 * Builds two traces on the same axis, A (1 + i) and B (2), in a four-trace collection, then writes
 * trace-math results into trace 2 or 3. Parse turns an expression string into a tree,
 * TraceMathExpressionCreator.Convert binds that tree to an output trace index as a TraceMath
 * operation, and DoOperation evaluates it. Malformed strings must throw MathParseException from
 * Parse itself.
 */
using System;
using FTSCommon;
using FTSTraceMath;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Trace math over two traces: FTSTraceMath's formula parser and expression creator.
    /// </summary>
    [TestFixture]
    public class TraceMathTests
    {
        // Traces A and B over the same axis, A = 1 + i, B = 2.
        static TraceCollection TwoTraces()
        {
            TraceCollection traces = new TraceCollection(4);
            for (ushort t = 0; t < 2; t++)
            {
                // 11 points over 1500..1600 nm, so x steps by 10 nm.
                FTSpectrum s = new FTSpectrum(11, false, false);
                s.XMin = 1500; s.XMax = 1600; s.Type = SpectrumType.TYPE_EMISSION;
                s.xAxisUnit = (uint)new Unit_X_nm_vac().ToInt(); s.yAxisUnit = (uint)new Unit_Y_mW().ToInt();
                for (uint i = 0; i < s.Length; i++) s[i] = t == 0 ? 1 + i : 2;
                // The loop fills traces 0 and 1, which the expressions name A and B.
                traces.CopySpectrumToTrace(t, s, false);
            }
            return traces;
        }

        [Test]
        public void Expressions_OverTwoTraces_ComputeAndMalformedIsRefused()
        {
            TraceCollection traces = TwoTraces();
            TraceMathExpressionParser parser = new TraceMathExpressionParser();
            TraceMath op = new TraceMathExpressionCreator(traces).Convert(parser.Parse("SQRT(A*B)+B"), 2);
            op.DoOperation();
            ISpectrum c = traces.GetSpectrum(2);
            Assert.AreEqual(11u, c.Length);
            // At i = 0 the expected value is sqrt(2 · 1) + 2 ≈ 3.414.
            for (uint i = 0; i < c.Length; i++) Assert.AreEqual(Math.Sqrt(2 * (1 + i)) + 2, c[i], 1e-5);

            // Each string fails in a different way: a dangling operator, an unclosed bracket, two
            // arguments to a one-argument function, a missing operator, a stray closing bracket,
            // and a bare comma.
            foreach (string bad in new[] { "A+", "(A+B", "SQRT(A,B)", "A B", "A)", "A,B" })
                Assert.Throws<MathParseException>(() => parser.Parse(bad), bad);
        }

        [Test]
        public void TwoFunctions_IntoATraceHoldingAnArray_GiveAFunction()
        {
            TraceCollection traces = TwoTraces();
            // Arrays are copied into traces 2 and 3 first, so the outputs start as array traces.
            // The test then checks that function inputs turn them into functions.
            traces.CopySpectrumToTrace(2, traces.GetSpectrum(0), false);
            traces.CopySpectrumToTrace(3, traces.GetSpectrum(1), false);
            traces.SetData(0, TraceData_FunctionalData.Create(new DortaTo.Gaussian(2, 1550, 10, 0.5)));
            traces.SetData(1, TraceData_FunctionalData.Create(new DortaTo.Gaussian(1, 1560, 10, 1)));
            // a and b are the first and second Gaussian evaluated 10 nm from their centres, one
            // width of 10 away: 2e^-0.5 + 0.5 ≈ 1.71 and e^-0.5 + 1 ≈ 1.61.
            double a = 2 * Math.Exp(-0.5) + 0.5, b = Math.Exp(-0.5) + 1;

            TraceMath_Max max = new TraceMath_Max();
            max.SetInputTrace(traces, 0);
            max.SetInputTrace2(traces, 1);
            max.SetOutputTrace(traces, 2);
            max.DoOperation();
            Assert.IsTrue(traces.IsFunction(2));
            // At 1550 the first Gaussian gives its peak, 2.5, against b ≈ 1.61, so the maximum is
            // 2.5. At 1560 the second gives its peak, 2, against a ≈ 1.71.
            Assert.AreEqual(2.5, traces.GetTraceData(2).GetValueAtX(1550), 1e-9);
            Assert.AreEqual(2, traces.GetTraceData(2).GetValueAtX(1560), 1e-9);

            new TraceMathExpressionCreator(traces).Convert(new TraceMathExpressionParser().Parse("A+B"), 3).DoOperation();
            Assert.IsTrue(traces.IsFunction(3));
            Assert.AreEqual(2.5 + b, traces.GetTraceData(3).GetValueAtX(1550), 1e-9);
            Assert.AreEqual(a + 2, traces.GetTraceData(3).GetValueAtX(1560), 1e-9);
        }
    }
}

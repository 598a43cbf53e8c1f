using System;
using System.Linq;
using FTSCommon;
using FTSTimeSeries;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The timing rules of a long-term test (FTSTimeSeries.LongTermTest) fed with analysis results.
    /// </summary>
    [TestFixture]
    public class LongTermTests
    {
        [Test]
        public void LongTermTest_TakesEachSpectrumOnce_KeepsTheInterval_StopsAtTheDurationLimit()
        {
            ParameterMonitor_AnalysisResult monitor = new ParameterMonitor_AnalysisResult(new PowerData(), false);
            monitor.Setup(monitor.GetPossibleParameters().Where(p => p.parameterName == "Power").ToArray());
            LongTermTest test = new LongTermTest();
            test.AddMonitorGroup(new ParameterMonitor[] { monitor });
            test.SetTimeLimit(1.0);
            int finished = 0;
            test.OnLongTermTestFinished += delegate { finished++; };
            test.Running = true;

            PowerAnalysis power = new PowerAnalysis();
            DateTime t0 = new DateTime(2024, 1, 1, 12, 0, 0);
            Action<double> result = s => { power.Result = new PowerData { Power = s, TimeStamp = t0.AddSeconds(s) }; test.OnUpdatedAnalysis(power); };
            // No interval: the same spectrum analysed twice gives one value.
            result(0);
            result(0);
            // A 500 ms interval: too soon, in time, then past the one-minute limit.
            test.SetMinimumUpdateInterval(500);
            result(0.2);
            result(0.6);
            result(61);
            Assert.AreEqual(2u, test[0]);
            Assert.AreEqual(0.6, test.GetParameter(0).get_Value(1));
            Assert.IsFalse(test.Running);
            Assert.IsTrue(test.HasReachedDurationLimit);
            Assert.AreEqual(1, finished);

            test.ClearData();
            test.Running = true;
            result(61);
            Assert.AreEqual(1u, test[0]);
            Assert.IsFalse(test.HasReachedDurationLimit);
            // Saving into a folder that is not there tells the caller.
            string missing = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "data.csv");
            Assert.Throws<System.IO.DirectoryNotFoundException>(() => test.WriteToDisk(missing, ';'));
        }
    }
}

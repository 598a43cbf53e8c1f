/*
 * Checks the time series storage and the CSV writer. One test appends 1500 entries, each a scalar
 * and a variable-length array, to a group and reads back the values, dimensions and time offsets.
 * The other feeds two analysis results through a parameter monitor and compares the written header
 * and rows line by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTSCommon;
using FTSTimeSeries;
using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// Time series (FTSTimeSeries): storage of values and arrays with their time stamps, and the
    /// CSV writer of a long-term test.
    /// </summary>
    [TestFixture]
    public class TimeSeriesTests
    {
        [Test]
        public void Group_StoresValuesArraysAndTimeOffsets_BeyondItsFirstBuffers()
        {
            TimeSeriesGroup group = new TimeSeriesGroup(2);
            TimeSeries power = new TimeSeries(typeof(double), group);
            TimeSeriesArray peaks = new TimeSeriesArray(typeof(double), group, 2048);
            group.AddTimeSeries(power);
            group.AddTimeSeries(peaks);
            DateTime t0 = new DateTime(2024, 1, 1, 12, 0, 0);
            // Entry k holds 0.5k and the first k % 3 + 1 of {k, true, 2.5}, stamped 2k seconds
            // after t0.
            for (int k = 0; k < 1500; k++)
                group.Append(new object[] { 0.5 * k, new object[] { k, true, 2.5 }.Take(k % 3 + 1).ToArray() }, t0.AddSeconds(2 * k));

            Assert.AreEqual(1500u, power.Length);
            Assert.AreEqual(1500u, peaks.Length);
            Assert.AreEqual(749.5, power.get_Value(1499));
            // The indexer gives the time offset in seconds as a float: 2 * 1499 = 2998.
            Assert.AreEqual(2998f, power[1499]);
            Assert.AreEqual(2998f, peaks.get_TimeOffset(1499));
            Assert.AreEqual(3u, peaks.GetMaximumDimension());
            // 1201 % 3 = 1 gives two values, 1202 % 3 = 2 gives three, and 1200 % 3 = 0 gives one.
            Assert.AreEqual(1, peaks.get_Value(1, 1201));        // true is stored as 1
            Assert.AreEqual(2.5, peaks.get_Value(2, 1202));
            Assert.IsNaN(peaks.get_Value(1, 1200));              // that entry holds one value only
            Assert.AreEqual(1499, peaks.get_Value(1499));        // one-dimensional access: first value of the entry
        }

        [Test]
        public void CSVWriter_WritesHeaderAndOneRowPerUpdate()
        {
            ParameterMonitor_AnalysisResult monitor = new ParameterMonitor_AnalysisResult(new PowerData(), false);
            string[] names = { "Power", "saturatedInterferogram" };   // a double and a bool
            monitor.Setup(names.Select(n => monitor.GetPossibleParameters().First(p => p.parameterName == n)).ToArray());
            DateTime t0 = new DateTime(2024, 1, 1, 12, 0, 0);
            for (int k = 0; k < 2; k++)
                monitor.Update(new PowerData { Power = 0.25 * (k + 1), saturatedInterferogram = k == 1, TimeStamp = t0.AddSeconds(1.5 * k) });

            // Invariant culture keeps a decimal point in the written numbers.
            StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            LongTermTest_CSVFileWriter writer = new LongTermTest_CSVFileWriter(text, new LinkedList<ParameterMonitorGroup>(new[] { new ParameterMonitorGroup(new ParameterMonitor[] { monitor }) }));
            writer.WriteHeader();
            writer.WriteData();
            string[] lines = text.ToString().Split('\n');
            Assert.AreEqual("Power_Analysis_Results; ; ", lines[0]);
            StringAssert.StartsWith("Time [s];Calculated Power[", lines[1]);
            StringAssert.EndsWith(";Is the Interferogram Saturated[-]", lines[1]);
            // Time is the offset from the first update, followed by power, then the bool as 0 or
            // 1. The numbers are in exponent notation with nine decimals.
            Assert.AreEqual("0.000000000E+000;2.500000000E-001;0", lines[2]);
            Assert.AreEqual("1.500000000E+000;5.000000000E-001;1", lines[3]);
        }
    }
}

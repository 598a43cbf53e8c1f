/*
 * Tests the FTSCommon settings, traces and spectra, together with helpers that a
 * TEST_SpectrumManagement fixture calls on raw spectrum_t pointers. UserSettings must survive a
 * write to an XML file and a read back, keep their defaults for parts missing from the XML, fall
 * back from an illegal stored x unit, and copy without shared parts. TraceCollection undo and redo
 * are checked for restored state and for the limits of their stacks. Other tests cover spectrum
 * cloning and growing, function traces saved as XML and reloaded, unit conversions of function
 * traces that keep their values, and the refusal of other file formats or unknown units. Each test
 * writes to its own temporary file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using FTSCommon;
using NUnit.Framework;

namespace UnitTests
{
    /// <summary>
    /// The helpers the first commit's TEST_SpectrumManagement uses.
    /// </summary>
    public partial class TEST_SpectrumManagement
    {
        /// <summary>
        /// Spectra that other tests dropped are freed by their finalizers, which count as well;
        /// waiting for those first keeps the counts a test reads its own.
        /// </summary>
        [SetUp]
        public void FinishPendingFinalizers()
        {
            GC.Collect();
            // GC.Collect queues the unreachable objects first, so the wait afterwards covers their
            // finalizers.
            GC.WaitForPendingFinalizers();
        }

        unsafe void ASSERT_SpectralData_ContainsDebugInfo(spectrum_t* spec, uint length)
        {
            Assert.IsTrue(SpectrumManagement.HasDebugTail(spec->I, length));
        }

        unsafe void ASSERT_XAxisData_ContainsDebugInfo(spectrum_t* spec, uint length)
        {
            Assert.IsTrue(SpectrumManagement.HasDebugTail(spec->X, length));
        }

        /// <summary>
        /// A spectrum of 2048 points whose x array was allocated for 1024.
        /// </summary>
        unsafe spectrum_t* AddXArrayToSpectrum_WithTooSmallPreAllocatedX()
        {
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(1024, true);
            // Grows the spectrum to 2048 points after it was allocated with 1024.
            SpectrumManagement.ResizeSpectrum(spec, 2048, false);
            return spec;
        }

        unsafe spectrum_t* SetupSpectrumWithXArray(double xMin, double xMax, uint length)
        {
            spectrum_t* spec = SpectrumManagement.AllocateOneSpectrum(length, false);
            // The limits are set on the spectrum before AddXArrayToSpectrum runs on it.
            spec->xMin = xMin;
            spec->xMax = xMax;
            SpectrumManagement.AddXArrayToSpectrum(spec);
            return spec;
        }
    }
}

namespace FTS.Tests
{
    [TestFixture]
    public class FTSCommonTests
    {
        private string m_file;

        [SetUp]
        public void Init()
        {
            // A GUID in the name keeps each test's file apart from those of other runs and tests.
            m_file = Path.Combine(Path.GetTempPath(), "FTSCommonTests_" + Guid.NewGuid().ToString("N") + ".xml");
        }

        [TearDown]
        public void Cleanup()
        {
            // File.Delete does not throw for a missing file, which matters for tests that never
            // create one.
            File.Delete(m_file);
        }

        [Test]
        public void UserSettings_WrittenAndReadBack_KeepsUnitsAndValues()
        {
            UserSettings written = new UserSettings();
            written.xAxisUnit = new Unit_X_wavenumbers();
            written.set_yAxisUnit(0, new Unit_Y_dBm());
            written.graph.LineWidth = 3;
            written.environment.manuallySetPressure_hPa = 900.5f;
            // The description "preset" is stored with the settings and comes back from
            // GetDescriptionOfLastReadSettings.
            new UserSettingsFileHandler(written, m_file).WriteSettings("preset");

            UserSettings read = new UserSettings();
            UserSettingsFileHandler handler = new UserSettingsFileHandler(read, m_file);
            handler.ReadSettings();

            // Units are compared by their integer codes.
            Assert.AreEqual(2, read.xAxisUnit.ToInt());
            Assert.AreEqual(new Unit_Y_dBm().ToInt(), read.get_yAxisUnit(0).ToInt());
            Assert.AreEqual(3u, read.graph.LineWidth);
            Assert.AreEqual(900.5f, read.environment.manuallySetPressure_hPa, 0.01f);
            Assert.AreEqual("preset", handler.GetDescriptionOfLastReadSettings());
        }

        [Test]
        public void UserSettings_PartsMissingFromXml_KeepDefaults()
        {
            UserSettings defaults = new UserSettings();
            // Only FTSSettings/Display exists in this XML, so every other part must take its
            // default, and the result is compared against a fresh UserSettings.
            UserSettings read = new UserSettings(new XElement("UserSettings", new XElement("FTSSettings", new XElement("Display"))));

            Assert.AreEqual(defaults.xAxisUnit.ToInt(), read.xAxisUnit.ToInt());
            Assert.AreEqual(defaults.get_yAxisUnit(1).ToInt(), read.get_yAxisUnit(1).ToInt());
            Assert.AreEqual(defaults.graph.LineWidth, read.graph.LineWidth);
            Assert.AreEqual(defaults.trace.Number, read.trace.Number);
        }

        [Test]
        public void UserSettings_ShowSpectrumWithIllegalStoredXUnit_FallsBackToNmAir()
        {
            UserSettings settings = new UserSettings();
            // Switching to the interferogram first lets the stored spectrum x unit be set to cm,
            // which ShowSpectrum then replaces with nm (air).
            settings.ShowInterferogram();
            settings.spectrumDisplay.m_xAxisUnit = new Unit_X_cm();
            settings.ShowSpectrum();
            Assert.AreEqual(new Unit_X_nm_air().ToInt(), settings.xAxisUnit.ToInt());
        }

        [Test]
        public void UserSettings_SetTo_CopiesWithoutSharingParts()
        {
            UserSettings original = new UserSettings();
            original.graph.LineWidth = 5;
            UserSettings copy = new UserSettings(original);
            // Changing the original after the copy leaves the copy at 5, so the two do not share
            // the graph part.
            original.graph.LineWidth = 7;
            Assert.AreEqual(5u, copy.graph.LineWidth);
        }

        private static TraceData_FunctionalData Gaussian(string name, double center)
        {
            // A Gaussian trace with amplitude 2, width 10 and offset 0.5 around the given centre.
            TraceData_FunctionalData trace = TraceData_FunctionalData.Create(new DortaTo.Gaussian(2.0, center, 10.0, 0.5));
            trace.SetName(name);
            return trace;
        }

        [Test]
        public void TraceCollection_UndoRedo_RestoreEarlierAndLaterState()
        {
            TraceCollection traces = new TraceCollection(4);
            traces.SetData(1, Gaussian("first", 500.0));
            // Saves trace 1 as "first" before it is overwritten.
            traces.PushUndo(1);
            traces.SetData(1, Gaussian("second", 600.0));

            // Undo and Redo return the index of the trace they changed.
            Assert.AreEqual(1, traces.Undo());
            Assert.AreEqual("first", traces.GetTraceData(1).GetName());
            Assert.AreEqual(1, traces.Redo());
            Assert.AreEqual("second", traces.GetTraceData(1).GetName());
        }

        [Test]
        public void TraceCollection_UndoRedo_LimitsOfTheStacks()
        {
            TraceCollection traces = new TraceCollection(4);
            // An empty undo stack gives -1.
            Assert.AreEqual(-1, traces.Undo());
            traces.SetData(2, Gaussian("first", 500.0));
            traces.PushUndo(2);
            traces.SetData(2, Gaussian("second", 600.0));
            traces.Undo();
            // The only undo step was used, so a second Undo gives -1 while a redo step stays
            // available.
            Assert.AreEqual(-1, traces.Undo());
            Assert.IsTrue(traces.RedoAvailable());
            // A new change makes the redo history invalid.
            traces.PushUndo(2);
            Assert.IsFalse(traces.RedoAvailable());
            Assert.AreEqual(-1, traces.Redo());
            // The collection has four traces, and index 4 is outside them.
            Assert.Throws<ArgumentException>(() => traces.PushUndo(4));
        }

        [Test]
        public void TraceCollection_UndoOfSpectrum_RestoresValues()
        {
            TraceCollection traces = new TraceCollection(2);
            FTSpectrum spectrum = new FTSpectrum(3, false, false);
            spectrum[0] = 1; spectrum[1] = 2; spectrum[2] = 3;
            traces.CopySpectrumToTrace(1, spectrum, false);
            traces.PushUndo(1);
            spectrum[1] = 20;
            // The changed values are copied in after the push, so the undo step must still hold 2.
            traces.CopySpectrumToTrace(1, spectrum, false);

            traces.Undo();
            Assert.AreEqual(2.0f, traces.GetSpectrum(1)[1]);
        }

        [Test]
        public void Spectrum_Clone_CopiesValuesAndXArrayIntoOwnMemory()
        {
            FTSpectrum spectrum = new FTSpectrum(3, true, false);
            spectrum[0] = 1; spectrum[1] = 2; spectrum[2] = 4;
            spectrum.set_X(2, 7.5f);
            spectrum.Name = "ÄB";
            ISpectrum clone = spectrum.Clone();
            // Zeroing the source after Clone must leave the clone's 4.
            spectrum[2] = 0;

            Assert.IsInstanceOf<FTSpectrum>(clone);
            Assert.AreEqual(4.0f, clone[2]);
            Assert.AreEqual(7.5, clone.GetXAtIndex(2), 1e-9);
            Assert.AreEqual("ÄB", clone.Name);
            // Index 1.5 lies between 2 and 4, so the interpolated value is 3.
            Assert.AreEqual(3.0, clone.GetValueAtIndex(1.5), 1e-9);
        }

        [Test]
        public unsafe void ResizeSpectrum_Growing_KeepsLinearAxisAndValueFormat()
        {
            FTSpectrum spectrum = new FTSpectrum(3, false, true);
            spectrum.XMin = 0; spectrum.XMax = 10;
            spectrum.Allocate(11, true, false);

            Assert.AreEqual(11u, spectrum.Length);
            Assert.AreEqual(ValueFormat.VALUE_FORMAT_ARRAY, spectrum.xValueFormat);
            // Eleven points from 0 to 10 give a step of 1, so x[4] is 4, and the x format is now
            // an array.
            Assert.AreEqual(4.0f, spectrum.GetXArray()[4]);
            // The phase array of the grown spectrum carries the debug tail after its 11 entries.
            Assert.IsTrue(SpectrumManagement.HasDebugTail(spectrum.GetPhaseArray(), 11));
        }

        [Test]
        public unsafe void FunctionTrace_SavedAndReadBack_GivesSameFunction()
        {
            TraceData_FunctionalData saved = Gaussian("gauss", 500.0);
            saved.ReInterpretXAxisUnit(new Unit_X_nm_air());
            saved.ReInterpretYAxisUnit(new Unit_Y_mW());
            saved.SetComment("fit");
            saved.SaveToFile(m_file, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML);

            TraceCollection traces = new TraceCollection(2);
            traces.LoadFromFile_Async(1, m_file, 7, null, null);
            TraceData read = traces.GetTraceData(1);

            Assert.IsInstanceOf<TraceData_FunctionalData>(read);
            Assert.AreEqual("gauss", read.GetName());
            Assert.AreEqual("fit", read.GetComment());
            Assert.AreEqual(new Unit_X_nm_air().ToInt(), read.GetXAxisUnit().ToInt());
            Assert.AreEqual(new Unit_Y_mW().ToInt(), read.GetYAxisUnit().ToInt());
            // Compared 5 nm from the centre, on the flank of the peak.
            Assert.AreEqual(saved.GetValueAtX(505.0), read.GetValueAtX(505.0), 1e-12);
        }

        [Test]
        public void FunctionTrace_ShownInOtherUnits_KeepsItsPeak()
        {
            TraceData_FunctionalData g = Gaussian("g", 1550.0);
            g.ReInterpretXAxisUnit(new Unit_X_nm_vac());
            g.ReInterpretYAxisUnit(new Unit_Y_mW());
            double peak = g.GetValueAtX(1550.0);
            g.ConvertXAxisDataTo(new Unit_X_THz());
            // 299792.458 / λ[nm] is the frequency in THz, so the peak must move to that x within a
            // relative 1e-6.
            Assert.AreEqual(peak, g.GetValueAtX(299792.458 / 1550.0), 1e-6 * peak);
            // a y unit shown before the next x change stays
            g.ConvertYAxisDataTo(new Unit_Y_dBm());
            g.ConvertXAxisDataTo(new Unit_X_wavenumbers());
            Assert.AreEqual(new Unit_Y_dBm().ToInt(), g.GetYAxisUnit().ToInt());
            // 1e7 / λ[nm] is the wavenumber in cm⁻¹, and the dBm value of the mW peak is 10·log10.
            Assert.AreEqual(10 * Math.Log10(peak), g.GetValueAtX(1e7 / 1550.0), 1e-6);
            g.ConvertXAxisDataTo(new Unit_X_eV());
            Assert.AreEqual(new Unit_X_eV().ToInt(), g.GetXAxisUnit().ToInt());
            // 1e7 · 1.23984187433e-4 is 1239.84187433, and 1239.84187433 / λ[nm] is the photon
            // energy in eV.
            Assert.AreEqual(10 * Math.Log10(peak), g.GetValueAtX(1e7 * 1.23984187433e-4 / 1550.0), 1e-6);
        }

        [Test]
        public void FunctionTrace_ValuesShownInOtherYUnits()
        {
            TraceData_FunctionalData kelvin = TraceData_FunctionalData.Create(new DortaTo.Scalar(300));
            kelvin.ReInterpretYAxisUnit(new Unit_Y_Kelvin());
            kelvin.ConvertYAxisDataTo(new Unit_Y_Celsius());
            // 300 K − 273.15 gives 26.85 °C.
            Assert.AreEqual(26.85, kelvin.GetValueAtX(1), 1e-9);
            TraceData_FunctionalData dBm = TraceData_FunctionalData.Create(new DortaTo.Scalar(20));
            dBm.ReInterpretYAxisUnit(new Unit_Y_dBm());
            dBm.ConvertYAxisDataTo(new Unit_No_Unit());
            // 20 dBm is 10^(20/10) = 100 in linear units.
            Assert.AreEqual(100, dBm.GetValueAtX(1), 1e-9);
        }

        [Test]
        public void FunctionTrace_SaveInOtherFormat_IsRejected()
        {
            // Function traces can be saved only as XML. CSV throws, and no file is left behind.
            Assert.Throws<ArgumentException>(() => Gaussian("g", 1.0).SaveToFile(m_file, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV));
            Assert.IsFalse(File.Exists(m_file));
        }

        [Test]
        public void FunctionTrace_UnknownUnitInFile_IsRejected()
        {
            XElement xml = Gaussian("g", 1.0).Serialize();
            // Every Unit element gets the unknown value "furlong", so Create must refuse the
            // document.
            foreach (XElement unit in xml.Descendants("Unit")) unit.SetAttributeValue("Value", "furlong");
            Assert.Throws<ArgumentException>(() => TraceData_FunctionalData.Create(xml));
        }
    }
}

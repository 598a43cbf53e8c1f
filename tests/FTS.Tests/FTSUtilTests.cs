/*
 * Integration tests that drive the FTSUtil program against the FTSLib library and one connected
 * instrument. DeviceManager is initialised before any per-index call. The tests check discovery,
 * firmware update, the settings dialog and the main window's export, reading private controls by
 * reflection and pumping the message loop while a form is shown. The last test bypasses the
 * program and calls FTSLib through P/Invoke, creating a virtual spectrometer with one laser line
 * and locating its peak in the returned spectrum.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FTSUtil;
using NUnit.Framework;

namespace FTS.Tests
{
    [TestFixture]
    public unsafe class FTSUtilTests
    {
        /// <summary>
        /// Reads a private instance field by name through reflection; a misspelt name makes
        /// GetField return null, so the call fails with NullReferenceException rather than a clear
        /// message.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs the Windows Forms message loop for about ms milliseconds, calling DoEvents every 20
        /// ms so that timers and queued handlers of a shown form can run; 1200 ms gives roughly 60
        /// passes.
        /// </summary>
        static void Pump(int ms)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Test]
        public void DiscoversTheConnectedInstrumentAndItsProperties()
        {
            var devices = new DeviceManager();
            devices.Initialize();
            Assert.That(devices.numDevices, Is.GreaterThanOrEqualTo(1));
            Assert.That(devices.GetSerials()[0], Is.EqualTo("M00312345"));
            Assert.That(devices.WavelengthLow(0), Is.EqualTo(600).Within(0.01));   // OSA202
            Assert.That(devices.WavelengthHigh(0), Is.EqualTo(1700).Within(0.01));
        }

        [Test]
        public void FirmwareUpdateTakesAnElfFileAndRefusesOthers()
        {
            var devices = new DeviceManager();
            devices.Initialize();
            string elf = Path.GetTempFileName(), text = Path.GetTempFileName();
            byte[] image = new byte[64];
            // Builds a 64-byte image that starts with the ELF magic bytes and carries the text "fw
            // 4.5.6" at byte 52; the test expects the version reported afterwards to be the number
            // in that text.
            new byte[] { 0x7f, (byte)'E', (byte)'L', (byte)'F' }.CopyTo(image, 0);
            System.Text.Encoding.ASCII.GetBytes("fw 4.5.6").CopyTo(image, 52);
            File.WriteAllBytes(elf, image);
            File.WriteAllText(text, "firmware 7.8.9");
            devices.UpdateFirmware(0, elf);
            Assert.That(devices.FirmwareVersion(0), Is.EqualTo("4.5.6"));
            // A plain text file is rejected with InvalidOperationException, and the next assertion
            // checks that the rejection left the earlier version in place.
            Assert.Throws<InvalidOperationException>(() => devices.UpdateFirmware(0, text));
            Assert.That(devices.FirmwareVersion(0), Is.EqualTo("4.5.6"));
        }

        [Test]
        public void AdjustSettingsDialogReadsTheWrittenParameters()
        {
            var devices = new DeviceManager();
            devices.Initialize();
            // Both parameters are written, each expected to return status 0, before the dialog
            // exists, so the dialog must pick them up from the instrument when shown.
            Assert.That(FTSUtil.Module1.FTS_SetInstrumentParameter_Unsigned_std(0, 9, 2500), Is.EqualTo(0));
            Assert.That(FTSUtil.Module1.FTS_SetInstrumentParameter_Unsigned_std(0, 0x22, 40000), Is.EqualTo(0));
            using (var dialog = new InstrumentSettingsAdjustmentDialog())
            {
                dialog.RegisterDeviceManager(devices);
                dialog.SetActiveInstrument(0);
                dialog.Show();
                Assert.That(Field<NumericUpDown>(dialog, "nud_PowerScaleFactor").Value, Is.EqualTo(2500));
                Assert.That(Field<NumericUpDown>(dialog, "nud_WavelOffset").Value, Is.EqualTo(40000));
                Assert.That(Field<Label>(dialog, "lbl_Error").Visible, Is.False);
            }
            // Restores 10000 and 0, the values the export test expects, so the order the tests run
            // in does not matter.
            FTSUtil.Module1.FTS_SetInstrumentParameter_Unsigned_std(0, 9, 10000);
            FTSUtil.Module1.FTS_SetInstrumentParameter_Unsigned_std(0, 0x22, 0);
        }

        [Test]
        public void MainWindowExportsParametersAndShowsTheLibraryLog()
        {
            string file = Path.GetTempFileName();
            using (var form = new Form1())
            {
                form.Show();
                // Gives the shown window time to fill its spectrometer list and trace log before
                // they are read.
                Pump(1200);
                form.ExportParameters(0, file);
                Assert.That(Field<ListBox>(form, "lp_Spectrometers").Items[0], Is.EqualTo("M00312345"));
                Assert.That(Field<ListBox>(form, "lb_TraceLog").Items.Count, Is.GreaterThan(0));
                form.Close();
            }
            string[] lines = File.ReadAllLines(file);
            Assert.That(lines[0], Is.EqualTo("Serial=M00312345"));
            Assert.That(lines, Does.Contain("Power Scale Factor=10000"));
            Assert.That(lines, Does.Contain("Wavelength Offset=0"));
        }

        // The first fields of the library's spectrum_t (006_FTSCommon/src/FTSLibTypes.cs).
        [StructLayout(LayoutKind.Sequential)]
        struct SpectrumHead
        {
            public float* I, X, phi;
            public uint length, capacityI, capacityX, capacityPhi;
            public int xValueFormat, phiValueFormat;
            public double xMin, xMax;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct Source { public double centerWavelength_nm, fwhm_nm, peakAmplitude; }

        delegate void Callback(ushort specIndex, uint updatedSpec, uint statusCode);

        [DllImport("FTSLib.dll")] static extern int FTS_InitializeSpectrometers();
        [DllImport("FTSLib.dll")] static extern int FTS_CreateVirtualSpectrometer(ushort pos, ushort model);
        [DllImport("FTSLib.dll")] static extern int FTS_SetupVirtualSource(ushort i, ushort n, Source* p);
        [DllImport("FTSLib.dll")] static extern int FTS_StartSingleAcquisition(ushort i, Callback cb);
        [DllImport("FTSLib.dll")] static extern int FTS_GetLastSpectrum(ushort i, SpectrumHead* s, uint* length);

        [Test]
        public void VirtualSpectrometerWithALaserShowsItsLine()
        {
            ushort pos = (ushort)FTS_InitializeSpectrometers();
            Assert.That(FTS_CreateVirtualSpectrometer(pos, 512), Is.EqualTo(0));   // Virtual OSA202
            Source laser = new Source { centerWavelength_nm = 1550, fwhm_nm = 0.01, peakAmplitude = 0.1 };
            Assert.That(FTS_SetupVirtualSource(pos, 1, &laser), Is.EqualTo(0));
            var done = new ManualResetEvent(false);
            // Signals only for this spectrometer with an updatedSpec of 2 and status 0; any other
            // callback is ignored.
            Callback cb = (i, updated, status) => { if (i == pos && updated == 2 && status == 0) done.Set(); };
            Assert.That(FTS_StartSingleAcquisition(pos, cb), Is.EqualTo(0));
            Assert.That(done.WaitOne(10000), Is.True);
            // Keeps the delegate reachable until the wait has ended, so the native side never
            // calls into a collected delegate.
            GC.KeepAlive(cb);
            IntPtr mem = Marshal.AllocHGlobal(4096);
            // The block is zeroed so the head's pointers and counts start as null and zero before
            // the library fills it; 4096 bytes leaves room beyond the fields declared here.
            for (int k = 0; k < 4096; k++) ((byte*)mem)[k] = 0;
            SpectrumHead* s = (SpectrumHead*)mem;
            Assert.That(FTS_GetLastSpectrum(pos, s, null), Is.EqualTo(0));
            uint m = 0;
            for (uint k = 1; k < s->length; k++) if (s->I[k] > s->I[m]) m = k;
            // Maps the index linearly onto the x range: index 0 gives xMin and index length-1
            // gives xMax. A line at 1550 nm lies near 6451.6 cm^-1, and 1e7 divided by that gives
            // back nanometres.
            double wavenumber = s->xMin + m * (s->xMax - s->xMin) / (s->length - 1);
            Assert.That(1e7 / wavenumber, Is.EqualTo(1550).Within(0.5));   // resolution about 0.46 nm
            Assert.That(s->I[m], Is.EqualTo(0.1).Within(0.01));            // mW
            // Frees the intensity buffer the call left in the head, then the head block itself.
            Marshal.FreeHGlobal((IntPtr)s->I);
            Marshal.FreeHGlobal(mem);
        }
    }
}

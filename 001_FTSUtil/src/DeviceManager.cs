using System;
using System.Runtime.InteropServices;

namespace FTSUtil
{
    /// <summary>
    /// The spectrometers the library found at the last Initialize, addressed by their index.
    /// </summary>
    public unsafe class DeviceManager
    {
        public ushort numDevices { get; private set; }

        public void Initialize()
        {
            int num = Module1.FTS_InitializeSpectrometers();
            numDevices = (ushort)(num > 0 ? num : 0);
        }

        public string[] GetSerials()
        {
            string[] serials = new string[numDevices];
            for (ushort i = 0; i < numDevices; i++)
            {
                serials[i] = Serial(i);
            }
            return serials;
        }

        public string Serial(ushort index)
        {
            return new string(Module1.FTS_GetInstrumentData(index));
        }

        public string FirmwareVersion(ushort index)
        {
            sbyte* version = stackalloc sbyte[64];
            version[0] = 0;
            Module1.FTS_GetInstrumentProperty_FirmwareVersion(index, version, 64);
            return new string(version);
        }

        /// <summary>
        /// Vacuum wavelengths in nm of the instrument's wavenumber limits.
        /// </summary>
        public double WavelengthLow(ushort index)
        {
            return 1e7 / Module1.FTS_GetInstrumentProperty_MaxWavenumber(index);
        }

        public double WavelengthHigh(ushort index)
        {
            return 1e7 / Module1.FTS_GetInstrumentProperty_MinWavenumber(index);
        }

        /// <summary>
        /// Blocks until the instrument is flashed; throws if the library refuses the file or fails.
        /// </summary>
        public void UpdateFirmware(ushort index, string elfFileName)
        {
            IntPtr path = Marshal.StringToHGlobalAnsi(elfFileName);
            int error = Module1.FTS_UpdateFirmware(index, (sbyte*)path);
            Marshal.FreeHGlobal(path);
            if (0 != error)
            {
                throw new InvalidOperationException(String.Format("Firmware update of spectrometer {0:D} from {1} failed with error {2:D}.", index, elfFileName, error));
            }
        }
    }
}

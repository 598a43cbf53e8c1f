using System.Runtime.InteropServices;

namespace FTSUtil
{
    /// <summary>
    /// The FTSLib entry points FTSUtil calls: discovery, instrument properties, the persistent
    /// instrument parameters, firmware update and the library's trace log.
    /// </summary>
    internal static unsafe class Module1
    {
        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_InitializeSpectrometers();

        /// <summary>
        /// The instrument record starts with its NUL-terminated serial.
        /// </summary>
        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* FTS_GetInstrumentData(ushort specIndex);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_GetInstrumentProperty_FirmwareVersion(ushort specIndex, sbyte* version, uint size);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern float FTS_GetInstrumentProperty_MinWavenumber(ushort specIndex);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern float FTS_GetInstrumentProperty_MaxWavenumber(ushort specIndex);

        /// <summary>
        /// Flashes the firmware in the ELF file at elfPath (ANSI) into the instrument; 0 = ok.
        /// </summary>
        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_UpdateFirmware(ushort specIndex, sbyte* elfPath);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_SetInstrumentParameter_Unsigned_std(short specIndex, int parameterId, uint value);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_GetInstrumentParameter_Unsigned_std(short specIndex, int parameterId, uint* value);

        [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FTS_GetTraceLog(sbyte* buffer, uint size);
    }
}

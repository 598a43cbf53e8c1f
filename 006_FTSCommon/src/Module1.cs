/*
 * Declares the managed entry points into the native FTSLib.dll spectrometer library, together with
 * a few helpers used by the forms and the device code. Every import uses the C calling convention.
 * Many imports pass raw pointers to native structs, so callers need an unsafe context and buffers
 * that do not move during the call. The helpers convert between mW and dBm, set a read-or-manual
 * radio-button pair, compare devices by serial and model, check trace indices, and allocate or
 * free unmanaged memory through Marshal. The class has no fields, so no managed state is shared
 * between calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

/// <summary>
/// Static and without fields, so it cannot be instantiated and holds nothing between calls. Every
/// member is internal, which keeps the native surface inside this assembly; callers write
/// Module1.Name.
/// </summary>
static class Module1
{
    /// <summary>
    /// Every import here shares this attribute set. Cdecl must match how the DLL exports the
    /// function, or the stack is unbalanced after the call. SetLastError makes the marshaller save
    /// the thread's Win32 error right after return, so Marshal.GetLastWin32Error can read it.
    /// SuppressUnmanagedCodeSecurity skips the code-access security stack walk on each call. The
    /// int result comes back unchanged; nothing in this class interprets it.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_AverageSpectrum(ushort p0);

    /// <summary>
    /// The U1 return marshalling reads a single byte, as a C++ bool is. The default four-byte Win32
    /// BOOL marshalling would read three extra bytes, which could turn a false into true.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FTS_GetAcquisitionOption_RollingAverage(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_AcquisitionInterval(ushort p0);

    /// <summary>
    /// The matching setters further down also take a ContinuousProcessingCallback, so reading these
    /// modes is a plain call while changing them is not.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_ResolutionMode(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_SensitivityMode(ushort p0);

    /// <summary>
    /// Both arguments are raw spectrum_t pointers, so the managed spectrum_t layout must match the
    /// native one field for field. Any pointer into a managed object must be pinned with fixed
    /// until the call returns.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CopySpectrum(spectrum_t* p0, spectrum_t* p1);

    /// <summary>
    /// The math_operator enum is passed by value at its underlying integer width, so its numeric
    /// values must agree with the native enumeration.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_SpectrumUnaryMath(spectrum_t* p0, math_operator p1);

    /// <summary>
    /// FTS_LogSpectrum and FTS_PowSpectrum take a double operand, while FTS_MultiplyScalar and
    /// FTS_AddScalar take a float. Passing a double to the float ones needs an explicit cast, which
    /// rounds to single precision.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_LogSpectrum(spectrum_t* p0, double p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_MultiplyScalar(spectrum_t* p0, float p1);

    /// <summary>
    /// The parameter struct goes by pointer, so it must be filled before the call. A local struct
    /// variable lives on the stack and can be passed as &amp;local without fixed.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_SetupVirtualSource(ushort p0, ushort p1, virtual_source_parameter_t* p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_CreateVirtualSpectrometer(ushort p0, ushort p1);

    /// <summary>
    /// Returns a native pointer, not a managed object. Reads through it see the native memory as it
    /// is at that moment, and a null result must be tested before any field is dereferenced.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FTSData* FTS_GetFTSData();

    /// <summary>
    /// The bool is marshalled as one byte (U1), like a C++ bool. Without it the default marshalling
    /// would pass a four-byte Win32 BOOL.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_CoherenceAnalysis(ushort p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_CycleCounting(ushort p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_AutoGain(ushort p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// The interval is an unsigned 32-bit value here, whereas the getter above returns int.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_AcquisitionInterval(ushort p0, uint p1);

    /// <summary>
    /// These three setters take the option as a byte, and their getters return it widened to int.
    /// Callers therefore cast enum values to byte when setting and back from int when reading.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_PhaseCorrectionType(ushort p0, byte p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_ZeroFillFactor(ushort p0, byte p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_ApodisationType(ushort p0, byte p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FTS_GetAcquisitionOption_AutoGain(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_PhaseCorrectionType(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_ZeroFillFactor(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_ApodisationType(ushort p0);

    /// <summary>
    /// Like FTS_GetFTSData, this hands back a pointer into native memory, and it must be checked
    /// for null before use.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe FTSTraceData* FTS_GetFTSTraceData();

    /// <summary>
    /// The complex_f input and the float output are separate buffers that share one uint count.
    /// Both must stay pinned, or be allocated unmanaged, until the call returns.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Complex_Phase(complex_f* p0, float* p1, uint p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Complex_Abs(complex_f* p0, float* p1, uint p2);

    /// <summary>
    /// The pointer types returned by FTS_GetInstrumentData and FTS_GetAcquisitionOptions are the
    /// types FTS_CalculateSpectrum_ext takes for its third and fourth arguments, so these results
    /// can be passed on without conversion.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe fts_instrument_t* FTS_GetInstrumentData(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe acquisition_option_t* FTS_GetAcquisitionOptions(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_GetRefractiveIndexOfAir(double p0, double p1, double p2);

    /// <summary>
    /// The resolution converters take different numbers of doubles: two for vacuum nm, five for air
    /// nm, and one each for eV and THz. The arguments are positional only, so a swapped pair still
    /// compiles.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_ConvertResolution_WaveNumber_To_nm_vac(double p0, double p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_ConvertResolution_WaveNumber_To_nm_air(double p0, double p1, double p2, double p3, double p4);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_ConvertResolution_WaveNumber_To_eV(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_ConvertResolution_WaveNumber_To_THz(double p0);

    /// <summary>
    /// Each ConvertSpectrum_To_* call acts on the spectrum through its single pointer and takes a
    /// U1-marshalled flag as its second argument. Only FTS_ConvertSpectrum_To_PowerDensity and
    /// FTS_ConvertSpectrum_To_AbsolutePower take no flag.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_eV(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// The point conversions pass and return plain doubles by value, so unlike the spectrum
    /// variants they need no pinning or unsafe context.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_WaveNumber_To_eV(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_nm_vac_To_eV(double p0);

    /// <summary>
    /// The air-wavelength conversions in both directions take four doubles, with the value to
    /// convert first.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_nm_air_To_eV(double p0, double p1, double p2, double p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_THz(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_WaveNumber_To_THz(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_nm_air(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_WaveNumber_To_nm_air(double p0, double p1, double p2, double p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_nm_vac(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_WaveNumber_To_nm_vac(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_WaveNumber(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_THz_To_WaveNumber(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_nm_vac_To_WaveNumber(double p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_nm_air_To_WaveNumber(double p0, double p1, double p2, double p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_Convert_eV_To_WaveNumber(double p0);

    /// <summary>
    /// The operand is a float, and it comes before the operator argument; the binary variant
    /// further down takes the second spectrum in the same position.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_SpectrumScalarMath(spectrum_t* p0, float p1, math_operator p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_PowerDensity(spectrum_t* p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_AbsolutePower(spectrum_t* p0);

    /// <summary>
    /// These act on whole spectra through the native library. The mWtoDBm and dBmTomW helpers at
    /// the end of this class convert single values in managed code instead.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_dBm(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ConvertSpectrum_To_mW(spectrum_t* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_AddScalar(spectrum_t* p0, float p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_PowSpectrum(spectrum_t* p0, double p1);

    /// <summary>
    /// The setter takes the gain as ushort, and the getter FTS_GetAcquisitionOption_SingleGain
    /// returns int, so a cast is needed in one direction.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_SingleGain(ushort p0, ushort p1);

    /// <summary>
    /// Fills the caller's double buffer and returns a uint. No capacity is passed, so the buffer
    /// must already be large enough for everything the library writes into it.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint FTS_GetInstrumentProperty_AvailableGainLevels(ushort p0, double* p1);

    /// <summary>
    /// The two float pointers must each point at writable storage, such as the addresses of two
    /// float locals or pinned arrays. The uint is passed by value after them.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetPowerCalibrationAt(ushort p0, float* p1, float* p2, uint p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_RebootInstrument(ushort p0);

    /// <summary>
    /// The uint* is an out slot; pass the address of a local uint, which needs no pinning because
    /// stack locals do not move.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint FTS_ReadVSEStatus(ushort p0, uint* p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_RelativeHumidity(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_Temperature(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_AtmosphericPressure(ushort p0);

    /// <summary>
    /// The reference wavelength comes back as double, while the neighbouring humidity, temperature,
    /// pressure and wavenumber-limit getters return float.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_GetInstrumentProperty_ReferenceWavelength(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_MaxWavenumber(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_MinWavenumber(ushort p0);

    /// <summary>
    /// The ADC bit count and the model are both returned as ushort.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ushort FTS_GetInstrumentProperty_ADCBits(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern ushort FTS_GetInstrumentProperty_Model(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_GetLastInterferogramProperty_MaxPeakToPeakPosition(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern double FTS_GetLastInterferogramProperty_MaxPeakToPeakSignal(ushort p0);

    /// <summary>
    /// The three Is* interferogram queries all return a U1-marshalled one-byte bool.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FTS_GetLastInterferogramProperty_IsMonochromatic(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FTS_GetLastInterferogramProperty_IsBroadBand(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool FTS_GetLastInterferogramProperty_IsSaturated(ushort p0);

    /// <summary>
    /// Both status getters return a raw uint word, which nothing in this class decodes.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint FTS_GetInstrumentProperty_InstrumentStatus(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint FTS_GetInstrumentProperty_CommunicationStatus(ushort p0);

    /// <summary>
    /// Takes a spectrum_t to fill and a uint* out slot. Both must stay valid for the whole call,
    /// and the spectrum struct must match the native layout.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetLastSpectrum(ushort p0, spectrum_t* p1, uint* p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetLastInterferogram(ushort p0, spectrum_t* p1, uint* p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_StopContinuousAcquisition(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_CloseSpectrometer(ushort p0);

    /// <summary>
    /// The only import here that takes neither a ushort first argument nor any other argument
    /// besides FTS_ClearCallbacks; every per-device call takes a ushort first.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_InitializeSpectrometers();

    /// <summary>
    /// These return void, so there is no status code to check after them.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void FTS_ClearCallbacks();

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void FTS_SetAutoStoreOptions_Default(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void FTS_SetAcquisitionOptions_Default(ushort p0);

    /// <summary>
    /// The peak and valley searches have identical parameter lists except for the result element
    /// type, peak_t or valley_t, in the eleventh position. Arguments are positional, so the many
    /// uint and float values are easy to misorder.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_FindPeaks_ext(float* p0, float* p1, uint p2, int p3, uint p4, uint p5, uint p6, float p7, float p8, uint p9, peak_t* p10, uint p11);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_FindValleys_ext(float* p0, float* p1, uint p2, int p3, uint p4, uint p5, uint p6, float p7, float p8, uint p9, valley_t* p10, uint p11);

    /// <summary>
    /// spectrum_t** is an array of spectrum pointers, and sbyte* is a C char pointer. Text passed
    /// here must therefore be single-byte characters ending in a zero byte, for example from
    /// Marshal.StringToHGlobalAnsi, and that memory must be freed afterwards.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_WriteSpectra(spectrum_t** p0, uint p1, sbyte* p2, int p3);

    /// <summary>
    /// The sbyte* text argument follows the same rule as in FTS_WriteSpectra: zero-terminated
    /// single-byte characters held in memory that does not move during the call.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ReadSpectrum_indexed(spectrum_t* p0, sbyte* p1, uint p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CountSpectraInFile(sbyte* p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_WriteSpectrum(spectrum_t* p0, sbyte* p1, int p2);

    /// <summary>
    /// The option goes as a plain int here, whereas FTS_SetAcquisitionOption_ApodisationType takes
    /// a byte.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Apodisation(spectrum_t* p0, int p1);

    /// <summary>
    /// The two-spectrum operations from here down pass both spectra by pointer, and each must be
    /// pinned or unmanaged for the call.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_UpdateRollingSpectrumAverage(spectrum_t* p0, spectrum_t* p1, uint p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_MaxSpectrum(spectrum_t* p0, spectrum_t* p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_MinSpectrum(spectrum_t* p0, spectrum_t* p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateAbsorbance_2(spectrum_t* p0, spectrum_t* p1, spectrum_t* p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateTransmission_2(spectrum_t* p0, spectrum_t* p1, spectrum_t* p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_MultiplySpectra(spectrum_t* p0, spectrum_t* p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_DivideSpectra(spectrum_t* p0, spectrum_t* p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_InvertSpectrum(spectrum_t* p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_SpectrumBinaryMath(spectrum_t* p0, spectrum_t* p1, math_operator p2);

    /// <summary>
    /// The minimum and maximum come back through the two float pointers; pass the addresses of two
    /// float locals.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateMinMax(float* p0, uint p1, float* p2, float* p3);

    /// <summary>
    /// The two trailing byte parameters are passed as single bytes by value.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Derivative_Array(float* p0, float* p1, uint p2, uint p3, byte p4, byte p5);

    /// <summary>
    /// Phase correction of an interferogram array (p0, p1 values) in place: p2 sampling distance
    /// in cm, p3/p4 the wavenumber band used, p5 the interferogram offset; out p6 the three phase
    /// coefficients, p7 the residual phase, p8 the centre burst shift; p9 1 applies the correction.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_PhaseCorrectInterferogram_Array(float* p0, uint p1, double p2, float p3, float p4, float p5, double* p6, double* p7, int* p8, int p9);

    /// <summary>
    /// Only the spectrum is passed by pointer; the five integer settings go by value.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_Smooth(spectrum_t* p0, int p1, int p2, int p3, uint p4, uint p5);

    /// <summary>
    /// STITCH_OPTION is passed by value at the enum's underlying width, so its numbering must match
    /// the native side.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_StitchSpectra(spectrum_t* p0, spectrum_t* p1, spectrum_t* p2, STITCH_OPTION p3);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateEnvelope(spectrum_t* p0, spectrum_t* p1);

    /// <summary>
    /// The two uint arguments go by value after the spectrum pointer.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ZeroOutSpectrum(spectrum_t* p0, uint p1, uint p2);

    /// <summary>
    /// The sbyte* text is a C char string, so it follows the same zero-terminated single-byte rule
    /// as the file functions above.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_LoadInstrumentInfo(ushort p0, sbyte* p1);

    /// <summary>
    /// Takes five pointers to different native structs, and every struct's managed layout must
    /// match the native one. Pointers from FTS_GetInstrumentData and FTS_GetAcquisitionOptions fit
    /// the third and fourth slots directly.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateSpectrum_ext(spectrum_t* p0, spectrum_t* p1, fts_instrument_t* p2, acquisition_option_t* p3, acquisition_buffer_t* p4);

    /// <summary>
    /// The double* array is passed together with a uint, and the array must stay pinned until the
    /// call returns.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ResampleSpectrum_xArray(spectrum_t* p0, double* p1, uint p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_Trace_Clear(uint p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_ResampleSpectrum(spectrum_t* p0, double p1);

    /// <summary>
    /// The third argument is marshalled as a one-byte bool, like the other flags in this class.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_Trace_Allocate(uint p0, uint p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CopySpectrumProperties(spectrum_t* p0, spectrum_t* p1);

    /// <summary>
    /// The OSNR results come back through float pointers, each of which must point at writable,
    /// non-moving storage.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_OSNR_Ext(spectrum_t* p0, float* p1, float* p2, float* p3, float* p4, uint p5, float p6, float* p7, float* p8);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_OpticalPower_Array(float* p0, float* p1, uint p2, int p3, int p4, uint p5, float p6, float p7, float p8, double* p9);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_OpticalPower(spectrum_t* p0, float p1, float p2, double* p3);

    /// <summary>
    /// The array form of the color call takes raw x/y arrays with a count, while FTS_GetColor below
    /// takes a whole spectrum. Both return their results through six float pointers.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetColor_Array(float* p0, float* p1, uint p2, ushort p3, ushort p4, float p5, float p6, float* p7, float* p8, float* p9, float* p10, float* p11, float* p12);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetColor(spectrum_t* p0, float p1, float* p2, float* p3, float* p4, float* p5, float* p6, float* p7);

    /// <summary>
    /// The Lorentzian and Gaussian fits share one parameter shape, with four double* out slots
    /// after the same array and uint arguments; the polynomial fit takes five uints and one
    /// double*.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_FitPolynomial(float* p0, float* p1, uint p2, uint p3, uint p4, uint p5, uint p6, double* p7);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_FitLorentzian(float* p0, float* p1, uint p2, uint p3, uint p4, uint p5, double* p6, double* p7, double* p8, double* p9);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_FitGaussian(float* p0, float* p1, uint p2, uint p3, uint p4, uint p5, double* p6, double* p7, double* p8, double* p9);

    /// <summary>
    /// Returns the mean directly as float rather than through an out pointer and status code.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe float FTS_CalculateMean(float* p0, uint p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_CalculateInterferogram(spectrum_t* p0, spectrum_t* p1, float p2, float p3, float p4);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern uint FTS_GetNearestHigherPowerOfTwo(uint p0);

    /// <summary>
    /// Starting acquisitions and switching modes: the driver reports the result (and every later
    /// spectrum of a continuous acquisition) through the callback, which must stay referenced for
    /// as long as the driver may call it.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_StartSingleAcquisition(ushort p0, FTSCommon.ContinuousProcessingCallback p1);

    /// <summary>
    /// This uses the same delegate type as the single acquisition start. The delegate is turned
    /// into a native function pointer for the call.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_StartContinuousAcquisition(ushort p0, FTSCommon.ContinuousProcessingCallback p1);

    /// <summary>
    /// Unlike the other option setters, these two take a callback as their third argument together
    /// with the new mode value.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_ResolutionMode(ushort p0, ushort p1, FTSCommon.ContinuousProcessingCallback p2);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_SetAcquisitionOption_SensitivityMode(ushort p0, ushort p1, FTSCommon.ContinuousProcessingCallback p2);

    /// <summary>
    /// Returns the single gain as int, while its setter takes ushort.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern int FTS_GetAcquisitionOption_SingleGain(ushort p0);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern float FTS_GetInstrumentProperty_MotorTravel(ushort p0, uint p1);

    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern uint FTS_GetInstrumentProperty_ResolutionModeNum(ushort p0);

    /// <summary>
    /// Fills a caller-owned sbyte buffer that is passed with a uint. If the text ends in a zero
    /// byte, new string(sbyte*) turns the buffer into a managed string afterwards.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetInstrumentProperty_FirmwareVersion(ushort p0, sbyte* p1, uint p2);

    /// <summary>
    /// The date of the power calibration, packed as YYYYMMDD.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern uint FTS_GetInstrumentProperty_PowerCalibrationDate(ushort p0);

    /// <summary>
    /// Acquisition counters of one spectrometer: total and consecutive timeouts, interferograms
    /// acquired, their acquisition time in s and the data read in MB.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetAcquisitionStatistics(ushort p0, uint* p1, uint* p2, uint* p3, double* p4, double* p5);

    /// <summary>
    /// Last result of the wavelength meter (vacuum wavenumber in 1/m) and of the coherence length
    /// analysis (cm): value, error, status, and date/time in spectrum format.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetLastWavelengthMeterResult(ushort p0, double* p1, double* p2, uint* p3, uint* p4, uint* p5);

    /// <summary>
    /// Has exactly the same parameter shape as the wavelength-meter result, so the out slots are
    /// filled in the same order.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FTS_GetLastCoherenceLengthResult(ushort p0, double* p1, double* p2, uint* p3, uint* p4, uint* p5);

    /// <summary>
    /// The library-owned, writable auto-save options of a spectrometer, for interferograms or for
    /// spectra.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe autostore_option_t* FTS_GetAutoStoreOptions(ushort p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Imported from FTSLib.dll with the same Cdecl attribute set as the rest, and takes a single
    /// uint by value.
    /// </summary>
    [DllImport("FTSLib.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    /// <summary>
    /// Converts a power in mW to dBm as 10·log10(value). For example, 1 mW gives 0 dBm, 10 mW gives
    /// 10 dBm and 0.001 mW gives −30 dBm.
    /// </summary>
    internal static double mWtoDBm(double value)
    {
        // Zero and negative powers have no logarithm: log10(0) is −infinity and log10 of a
        // negative is NaN. These inputs return the fixed −150 instead. A NaN input fails this test
        // and comes out as NaN.
        if (value <= 0)
        {
            return -150;
        }
        // No lower clamp applies to small positive inputs: 1e-20 mW gives −200 dBm, below the −150
        // returned for zero.
        return Math.Log10(value) * 10;
    }

    /// <summary>
    /// The inverse of mWtoDBm, computing 10^(value/10). For example, 0 dBm gives 1 mW and −30 dBm
    /// gives 0.001 mW. The −150 floor maps back to 1e-15 mW, not to zero.
    /// </summary>
    internal static double dBmTomW(double value)
    {
        return Math.Pow(10, value * 0.1);
    }

    /// <summary>
    /// Sets a pair of radio buttons that choose between reading a value from the instrument and
    /// setting it by hand. The call only ever disables controls; nothing here re-enables them, so
    /// once disabled they stay so across later calls.
    /// </summary>
    internal static void EnableDisableRadioButtons([MarshalAs(UnmanagedType.U1)] bool CanReadFromInstrument, [MarshalAs(UnmanagedType.U1)] bool DoReadFromInstrument, RadioButton rb_ReadFromInstrument, RadioButton rb_ManuallySet)
    {
        // When reading is possible, the two buttons are set explicitly to opposite states. This
        // keeps them consistent even if they do not share a container that would uncheck one
        // automatically. Each change can raise CheckedChanged.
        if (CanReadFromInstrument)
        {
            rb_ReadFromInstrument.Checked = DoReadFromInstrument;
            rb_ManuallySet.Checked = !DoReadFromInstrument;
            return;
        }
        // Without instrument access, manual entry is forced on and both buttons are locked. The
        // DoReadFromInstrument argument is then ignored.
        rb_ManuallySet.Checked = true;
        rb_ManuallySet.Enabled = false;
        rb_ReadFromInstrument.Enabled = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreSameDevice(FTSCommon.ISpectrumDevice device1, FTSCommon.ISpectrumDevice device2)
    {
        // The serial is compared first, and its mismatch returns at once, so GetDeviceModel is
        // only called on devices whose serials already match.
        if (!device1.GetSerial().Equals(device2.GetSerial()))
        {
            return false;
        }
        return device1.GetDeviceModel().Equals(device2.GetDeviceModel());
    }

    /// <summary>
    /// Managed stand-ins for the C runtime heap calls (operator new/delete, calloc, free): all use
    /// the process heap through Marshal, so any of them may free what another allocated.
    /// </summary>
    internal static unsafe void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)size); }
    internal static unsafe void* Allocate(uint size) { return @new(size); }
    internal static unsafe void delete(void* p) { Marshal.FreeHGlobal((IntPtr)p); }
    internal static unsafe void free(void* p) { Marshal.FreeHGlobal((IntPtr)p); }
    internal static unsafe void* calloc(uint num, uint size)
    {
        byte* p = (byte*)@new((ulong)num * size);
        // The memory from AllocHGlobal is not guaranteed to be zeroed, so every byte is cleared
        // one at a time before the pointer is returned.
        for (ulong i = 0; i < (ulong)num * size; i++) p[i] = 0;
        return p;
    }

    /// <summary>
    /// Valid indices run from 0 to traceNum − 1. For traceNum 3, the indices 0, 1 and 2 pass and 3
    /// throws. With traceNum 0, every index throws.
    /// </summary>
    internal static void CheckTraceIndex(ushort traceIdx, ushort traceNum)
    {
        if (traceIdx >= traceNum)
        {
            // The {0:D} and {1:D} formats print both ushort values as plain decimal integers in
            // the message.
            throw new ArgumentException(string.Format("Invalid trace index ({0:D}) passed to TraceCollection with size {1:D}", traceIdx, traceNum));
        }
    }

    /// <summary>
    /// The float overload of dBmTomW is chosen whenever the argument is a float. value·0.1 is
    /// computed in double and only the result is cast to float. Very large inputs overflow to
    /// infinity, since 400 dBm gives 1e40, beyond float's range. Very small inputs round to zero,
    /// since −460 dBm gives 1e-46.
    /// </summary>
    internal static float dBmTomW(float value)
    {
        return (float)Math.Pow(10, value * 0.1);
    }
}

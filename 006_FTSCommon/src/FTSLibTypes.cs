using System.Runtime.InteropServices;

// The structs and enums of FTSLib.dll's C interface, as the managed code passes them around. Each
// has sequential layout with the fields the managed code needs; stubs/FTSLib mirrors them in C.

/// <summary>
/// One spectrum or interferogram: intensity I, optional x array X and phase array phi, each with
/// its own allocated capacity (in values), plus the properties the spectrum classes expose.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct spectrum_t
{
    public float* I;
    public float* X;
    public float* phi;
    public uint length;
    public uint capacityI;
    public uint capacityX;
    public uint capacityPhi;
    public int xValueFormat;
    public int phiValueFormat;
    public double xMin;
    public double xMax;
    public float yMin;
    public float yMax;
    public int xAxisUnit;
    public int yAxisUnit;
    public int type;
    public float resolution;
    public uint date;
    public uint time;
    public uint utcTime;
    public float temperature;
    public float pressure;
    public float relativeHumidity;
    public int airMeasureOptions;
    public uint averageNum;
    public ushort adcBitCount;
    public ushort gainLevel;
    public fixed sbyte name[256];
    public fixed sbyte comment[1024];
    public fixed sbyte instrumentSerial[64];
    // Fourier transform spectrometers
    public double opdMin;
    public double opdMax;
    public double samplingDistance_cm;
    public float apodizationPowerCompensation;
    public float interferogramOffset;
    public int apodisation;
    public int zeroFillFactor;
    public int resolutionMode;
    public int sensitivityMode;
    public int smoothType;
    public fixed int smoothParam[2];
    public fixed float gain[2];
    public double xMinWavenr;
    public double xMaxWavenr;
    // grating (CCD) spectrometers
    public double integrationTime_s;
    public int triggerMode;
}

[StructLayout(LayoutKind.Sequential)]
public struct complex_f
{
    public float re;
    public float im;
}

/// <summary>
/// Instrument description, 1008 bytes, starting with the NUL-terminated serial/description.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1008)]
public unsafe struct fts_instrument_t
{
    public fixed sbyte serial[64];
}

/// <summary>
/// Acquisition options of one spectrometer, as FTSAcquisitionSettings and the setup panel read
/// and write them; the first word is interferogram smoothing parameter 0. Flags are bytes (0/1).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct acquisition_option_t
{
    public ushort interferogramSmoothParameter0;
    public ushort interferogramSmoothParameter1;
    public ushort interferogramSmoothType;
    public byte cutInterferogram;
    public double cutMinOPD_cm;
    public double cutMaxOPD_cm;
    public ushort spectrumSmoothType;
    public ushort spectrumSmoothParameter0;
    public ushort spectrumSmoothParameter1;
    public double minWavenumber;
    public double maxWavenumber;
    public byte readTemperature;
    public byte readPressure;
    public byte readRelativeHumidity;
    public double temperature;
    public double pressure;
    public double relativeHumidity;
    public ushort interferogramSmoothParameter2;
    public ushort interferogramSmoothParameter3;
    public ushort spectrumSmoothParameter2;
    public ushort spectrumSmoothParameter3;
    public ushort apodisationType;
    public ushort resolutionMode;
    public ushort sensitivityMode;
    public ushort zeroFillFactor;
    public ushort phaseCorrectionType;
    public int averageNum;
    public byte rollingAverage;
    public byte autoGain;
    public byte singleGain;
    public uint acquisitionInterval_ms;
    public uint airMeasureOption;
}

/// <summary>
/// Where and how acquired interferograms or spectra are saved automatically.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct autostore_option_t
{
    public byte enabled;
    public int fileFormat;
    public uint filesPerSubDirectory;
    public int xAxisUnit;
    public int yAxisUnit;
    public fixed sbyte directory[260];
    public fixed sbyte filePrefix[64];
    public fixed sbyte fileSuffix[64];
}

[StructLayout(LayoutKind.Sequential)]
public struct acquisition_buffer_t
{
    public uint length;
}

[StructLayout(LayoutKind.Sequential)]
public struct FTSData
{
    public ushort spectrometerNum;
}

/// <summary>
/// The library's trace table; its first member is the shared spectrum used as a read buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct FTSTraceData
{
    public spectrum_t* spectrum;
    public static implicit operator spectrum_t*(FTSTraceData traces) { return traces.spectrum; }
}

[StructLayout(LayoutKind.Sequential)]
public struct peak_t
{
    public float position;
    public float value;
    public float fwhm;
    public float leftPt_3dB;
    public float rightPt_3dB;
}

[StructLayout(LayoutKind.Sequential)]
public struct valley_t
{
    public float position;
    public float lowestPoint;
    public float fwhm;
    public float leftPt_3dB;
    public float rightPt_3dB;
}

/// <summary>
/// One emission line of a virtual spectrometer's light source.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct virtual_source_parameter_t
{
    public double centerWavelength_nm;
    public double fwhm_nm;
    public double peakAmplitude;
}

public enum math_operator
{
    add_lin = 0,
    subtract_lin = 1,
    add_log = 2,
    subtract_log = 3,
    MATH_POWER = 4,
    OPERATOR_EXP = 5,
    OPERATOR_SQRT = 6,
}

public enum STITCH_OPTION
{
    STITCH_KEEP_ORIGINALS = 0,
    STITCH_AVERAGE = 1,
}

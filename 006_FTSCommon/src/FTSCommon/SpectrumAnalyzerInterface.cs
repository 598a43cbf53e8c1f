/*
 * Declares the shared contracts for the spectrum analyzer code: stepping through a directory's
 * files, pointer-based analysis and math routines, analysis modes, device plugins and device
 * status. IAnalysisMode is the base for the modes. Two narrower interfaces tie a mode either to a
 * spectrum device or to trace data, each with its own settings type. The threshold, strength-limit
 * and x-range interfaces have no base, so a mode can implement any mix of them. Nothing here holds
 * state or code; all behaviour belongs to the implementers.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace FTSCommon
{
    public interface AutoFileLoader
    {
        /// <summary>
        /// MarshalAs U1 sends the bool result as a single byte across the native boundary; the same
        /// attribute appears on each bool method in this file.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Initialize(string dir);
        void GotoFileIdx(uint index);
        string GetNextFileName();
        string GetPreviousFileName();
        [return: MarshalAs(UnmanagedType.U1)]
        bool ExistsPreviousFile();
        [return: MarshalAs(UnmanagedType.U1)]
        bool ExistsNextFile();
        uint GetTotalMatchingFileNum();
        uint GetCurFileIndex();
    }

    /// <summary>
    /// The pointer parameters make the interface unsafe, so callers must pass fixed or unmanaged
    /// memory that stays valid for the call. The _Array variants take bare buffers with an explicit
    /// length and unit codes in place of a Spectrum object.
    /// </summary>
    public unsafe interface FTSAnalysis
    {
        int GetColor(Spectrum spectrum, float threshold, float* x, float* y, float* z, float* mainWavelength, float* colorPurity, float* correlatedColorTemperature);
        int GetColor_Array(float* lambda, float* spectralData, uint dataLength, ushort xUnit, ushort yUnit, float resolution_wnr, float threshold, float* x, float* y, float* z, float* mainWavelength, float* colorPurity, float* correlatedColorTemperature);
        int OpticalPower(Spectrum spectrum, float xMin, float xMax, double* result);
        int OpticalPower_Array(float* xData, float* yData, uint length, int xAxisUnit, int yAxisUnit, uint xValueOption, float resolution_wnr, float xMin, float xMax, double* result);
        int OSNR_Ext(Spectrum spec, float* peakCenter, float* peakPower_dBm, float* peakNoise_dBm, float* peakOSNR_dB, uint peakNum, float Br, float* noisePt, float* noiseLevel);
    }

    /// <summary>
    /// The same pointer rule holds here. The fit methods take startIdx and stopIdx next to the full
    /// length, so they work on a slice of the buffers.
    /// </summary>
    public unsafe interface FTSMath
    {
        int CalculateMinMax(float* data, uint length, float* minValue, float* maxValue);
        int GetNearestHigherPowerOfTwo(uint value);
        int CalculateInterferogram(ISpectrum spectrum, ISpectrum interferogramBuffer, float phaseError_0, float phaseError_1, float phaseError_2);
        int AddScalar(ISpectrum spectrum, float scalar);
        int MultiplyScalar(ISpectrum spectrum, float scalar);
        float CalculateMean(float* data, uint length);
        int FitGaussian(float* xData, float* yData, uint length, uint startIdx, uint stopIdx, uint xValueOption, double* mu, double* sigma, double* A, double* baseline);
        int FitLorentzian(float* xData, float* yData, uint length, uint startIdx, uint stopIdx, uint xValueOption, double* x0, double* w, double* H, double* baseline);
        int FitPolynomial(float* xData, float* yData, uint length, uint startIdx, uint stopIdx, uint xValueOption, uint polyOrder, double* polynomial);
    }

    /// <summary>
    /// Deriving from IComparable lets a collection of modes be sorted, for example with List.Sort,
    /// in whatever order the implementer defines.
    /// </summary>
    public interface IAnalysisMode : IComparable
    {
        string Name { get; }
        Image Icon { get; }
        string Description { get; }
        AnalysisResult Result { get; set; }
        void RunAnalysis();
    }

    /// <summary>
    /// This interface and IAnalysisOnTraceData both declare a Setup property of a different type. A
    /// class implementing both must implement at least one of the two explicitly.
    /// </summary>
    public interface IAnalysisOnSpectrumDevice : IAnalysisMode
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsValidInputDevice(ISpectrumDevice device);
        SpectrumDeviceAnalysisSettings Setup { get; set; }
    }

    public interface IAnalysisOnTraceData : IAnalysisMode
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsValidInputTrace(TraceData trace);
        TraceAnalysisSettings Setup { get; set; }
    }

    public interface IAnalysisWithStrengthLimit
    {
        PhyscialValue MinStrength { get; set; }
    }

    public interface IAnalysisWithThreshold
    {
        PhyscialValue Threshold { get; set; }
    }

    public interface IAnalysisWithXLimits
    {
        XAxisRange Range { get; set; }
    }

    /// <summary>
    /// Configuration is an XElement that can be read and replaced, so a plugin's settings move in
    /// and out as XML.
    /// </summary>
    public interface IDevicePlugin
    {
        string Name { get; }
        Image Icon { get; }
        string Description { get; }
        string Group { get; }
        string SubGroup { get; }
        XElement Configuration { get; set; }
        uint InitializeDevices();
        uint GetDeviceNum();
    }

    public interface IDeviceStatus
    {
        string GetShortStatusString();
        /// <summary>
        /// The result is one of DeviceHealthLevel's three levels, from Good (1) to Error (3).
        /// </summary>
        DeviceHealthLevel GetDeviceStatusLevel();
    }

    [DeviceClass("Environment Sensing Device")]
    public interface IEnvironmentMeasuringDevice
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasPressureSensor();
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasTemperatureSensor();
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasRelativeHumiditySensor();

        /// <summary>
        /// Each reading carries a label and a numeric code through DeviceStatusAttribute. The
        /// Has...Sensor methods pair with the three readings.
        /// </summary>
        [DeviceStatusAttribute("Atmospheric Pressure", 32780u)]
        float CurrentPressure { get; }

        [DeviceStatusAttribute("Temperature", 32778u)]
        float CurrentTemperature { get; }

        [DeviceStatusAttribute("Relative Humidity", 32775u)]
        float CurrentRelativeHumidity { get; }
    }
}

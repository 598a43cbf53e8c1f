/*
 * Declares the contracts for spectrum data without any implementation. ISpectrum covers the values
 * addressed by index, the x axis, units, acquisition time, environment readings and instrument
 * details, and hands out its arrays as raw float pointers. IFourierTransformSpectrum and
 * IGratingSpectrum extend it with the settings of the two spectrometer kinds, each nesting its own
 * mode enums.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// A spectrum or interferogram: intensity values over an x axis (linear from XMin to XMax, or
    /// an array), with units, acquisition time and environment.
    /// </summary>
    public unsafe interface ISpectrum
    {
        ISpectrum Clone();
        void Allocate(uint length, bool addX, bool addPhi);
        void Clear();
        bool Equals(ISpectrum other);
        void CopyTo(ISpectrum destination);
        void ConvertTo(Unit newUnit);
        void UpdateYLimits();

        uint Length { get; set; }
        uint Capacity { get; }
        /// <summary>
        /// The index is unsigned, so a negative position cannot be passed.
        /// </summary>
        float this[uint index] { get; set; }
        float get_Value(uint index);
        void set_Value(uint index, float value);
        void set_X(uint index, float value);
        /// <summary>
        /// These four take and return double, so an index can lie between two samples; they convert
        /// between x positions and index positions.
        /// </summary>
        double GetValueAtX(double x);
        double GetValueAtIndex(double index);
        double GetIndexAtX(double x);
        double GetXAtIndex(double index);
        /// <summary>
        /// These pointer-returning members are why the interface is declared unsafe; a caller needs
        /// an unsafe context to use them.
        /// </summary>
        float* GetSpectralData();
        float* GetXArray();
        float* GetPhaseArray();

        SpectrumType Type { get; set; }
        ValueFormat xValueFormat { get; set; }
        ValueFormat phiValueFormat { get; set; }
        uint xAxisUnit { get; set; }
        uint yAxisUnit { get; set; }
        double XMin { get; set; }
        double XMax { get; set; }
        double Resolution { get; set; }
        string Name { get; set; }
        string Comment { get; set; }
        string InstrumentSerial { get; set; }
        uint Date { get; set; }
        uint Time { get; set; }
        uint UTCTime { get; set; }
        float Temperature { get; set; }
        float Pressure { get; set; }
        float RelativeHumidity { get; set; }
        bool HasTemperatureSensor { get; set; }
        bool HasPressureSensor { get; set; }
        bool HasHumiditySensor { get; set; }
        int Air_measureOptions { get; set; }
        uint AverageNum { get; set; }
        bool RollingAverage { get; set; }
        ushort ADCBitCount { get; set; }
        string InstrumentModel { get; set; }
        string InstrumentOperator { get; set; }
        double YMin { get; }
        double YMax { get; }
        bool IsSaturated { get; set; }
    }

    /// <summary>
    /// A spectrum calculated from an interferogram by a Fourier transform spectrometer.
    /// </summary>
    public interface IFourierTransformSpectrum : ISpectrum
    {
        /// <summary>
        /// The numeric values do not follow sensitivity order (MEDIUM_LOW is 0, LOW is 1), so
        /// compare modes by name, not by number.
        /// </summary>
        enum OSA_SensitivityMode
        {
            OSA_SENSITIVITY_MEDIUM_LOW = 0,
            OSA_SENSITIVITY_LOW = 1,
            OSA_SENSITIVITY_MEDIUM_HIGH = 2,
            OSA_SENSITIVITY_HIGH = 3,
        }

        /// <summary>
        /// OSA_RESOLUTION_LOW is 0, the value a default-initialised variable of this enum holds.
        /// </summary>
        enum OSA_ResolutionMode
        {
            OSA_RESOLUTION_LOW = 0,
            OSA_RESOLUTION_HIGH = 1,
        }

        float GetGain(int channel);
        double InterferogramOffset { get; set; }
        double ApodizationPowerCompensation { get; set; }
        int ZeroFillFactor { get; set; }
        OSA_SensitivityMode SensitivityMode { get; set; }
        OSA_ResolutionMode ResolutionMode { get; set; }
        bool IsInterferogram();
        byte Apodisation { get; set; }
        int SmoothType { get; set; }
        int get_SmoothParam(int index);
        int PhaseCorrection { get; set; }
    }

    /// <summary>
    /// A spectrum from a grating spectrometer with a CCD line camera.
    /// </summary>
    public interface IGratingSpectrum : ISpectrum
    {
        /// <summary>
        /// TRIGGER_MODE_NONE is 0, so a default-initialised TriggerModeUsed reads as no trigger.
        /// </summary>
        enum TriggerMode
        {
            TRIGGER_MODE_NONE = 0,
            TRIGGER_MODE_HARDWARE = 1,
            TRIGGER_MODE_SOFTWARE = 2,
        }

        double IntegrationTime_s { get; set; }
        TriggerMode TriggerModeUsed { get; set; }
    }
}

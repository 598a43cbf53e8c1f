using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FTSCommon
{
    /// <summary>
    /// A spectrometer the program reads spectra from (an OSA, a CCS, or a virtual device).
    /// </summary>
    public interface ISpectrumDevice : IDisposable
    {
        void GetSpectrum(TraceData_Spectrum spectrum);
        DateTime GetCalibrationDate();
        string GetDeviceModel();
        string GetSerial();
        string GetFirmwareRevision();
        string GetDeviceLabel();
        double MinimumWavelength();
        double MaximumWavelength();
        DeviceHealthLevel GetInstrumentHealth();
        DeviceStatus GetDeviceStatus();
        string GetErrorMessage();
        void ResetDevice();
        void ResetToDefaultSettings();
        DeviceSetupPanel GetDeviceSetupPanel();
        DeviceSetupPanel GetSmallDeviceSetupPanel();
    }

    public interface ISpectrumDevicePlugin : IDevicePlugin
    {
        List<ISpectrumDevice> GetAllConnectedDevices();
        List<ISpectrumDevice> GetAllPotentialVirtualDevices();
        bool AddVirtualDevice(ISpectrumDevice device);
    }

    /// <summary>
    /// A device that measures a few single values (see Example_SingleValueDevice).
    /// </summary>
    public interface ISingleValueDevice
    {
        uint GetNumberOfMeasuredParameters();
        string GetParameterDescription(uint paramIndex);
        object GetParameter(uint paramIndex);
        void SetPanel(Control panel);
        DateTime GetCalibrationDate();
        string GetDeviceName();
        string GetSerial();
        string GetFirmwareRevision();
        DeviceHealthLevel GetInstrumentHealth();
        DeviceStatus GetDeviceStatus();
        string GetErrorMessage();
        void ResetDevice();
        void ResetToDefaultSettings();
    }

    public interface ISingleValueDevicePlugin : IDevicePlugin
    {
        ISingleValueDevice[] GetAllConnectedDevices();
    }

    public interface IWavelengthCalibratedDevice
    {
        double[] GetWavelengthCalibration();
        Unit WavelengthCalibration_yAxisUnit { get; }
    }

    /// <summary>
    /// A DortaTo function with the units of its input (x) and output (y) and its x range.
    /// </summary>
    public interface IFunction
    {
        DortaTo.MathFunction function { get; set; }
        Unit InputUnit { get; set; }
        Unit OutputUnit { get; set; }
        double xMin { get; set; }
        double xMax { get; set; }
        IFunction Clone();
    }

    /// <summary>
    /// A part of the user settings that is stored as one XML element.
    /// </summary>
    public interface UserSettingsElement
    {
        object Clone();
        string SerializedName();
        XElement Serialize();
        void DeSerialize(XElement serialization);
    }

    public interface ISettingsWithThreshold
    {
        double threshold { get; set; }
        Unit thresholdUnit { get; set; }
    }

    public interface ISettingsWithXAxisLimits
    {
        XAxisRange xRange { get; set; }
    }

    public interface IResolutionDependentAnalysis
    {
        void SetSpectralResolution(double resolution);
    }

    public interface IPrintableUserControl
    {
        void PrintDisplay(Graphics graphics, uint width, uint height);
    }

    public struct XAxisRange
    {
        public double Low;
        public double High;
        public Unit Unit;
    }

    public struct PhyscialValue
    {
        public double Value;
        public Unit Unit;
    }

    /// <summary>
    /// What an analysis of trace data runs on: the trace, its x range, the y threshold and the
    /// minimum peak strength.
    /// </summary>
    public class TraceAnalysisSettings
    {
        public TraceData inputData;
        public int TraceIndex;
        public XAxisRange xAxisRange;
        public PhyscialValue yThreshold;
        public PhyscialValue strengthLimit;

        public TraceAnalysisSettings()
        {
            xAxisRange.Unit = new Unit_Unknown();
            yThreshold.Unit = new Unit_Unknown();
            strengthLimit.Unit = new Unit_Y_dB();
        }
    }

    public class SpectrumDeviceAnalysisSettings
    {
        public ISpectrumDevice Device;
    }

    /// <summary>
    /// Base of the spectrum file access classes (FTSFileIOInterface).
    /// </summary>
    public abstract class FTSFileIO
    {
    }
}

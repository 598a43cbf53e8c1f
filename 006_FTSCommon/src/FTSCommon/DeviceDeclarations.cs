using System;

namespace FTSCommon
{
    /// <summary>
    /// A device that acquires spectra and reports each one through OnRetrievedSpectrum.
    /// </summary>
    public abstract class ISpectrumAcquisitionDevice : IAcquisitionDevice
    {
        public DeviceEvent OnRetrievedSpectrum;
    }

    /// <summary>
    /// A device that acquires interferograms (and spectra calculated from them).
    /// </summary>
    public abstract class IInterferogramAcquisitionDevice : ISpectrumAcquisitionDevice
    {
        public DeviceEvent OnRetrievedInterferogram;
    }

    public delegate void InstrumentGainLevelChange(IGainSwitchableDevice device);

    public interface IGainSwitchableDevice
    {
        event InstrumentGainLevelChange OnChangeGainLevel;
        DeviceGain GetDeviceGainManager();
    }

    public interface IPowerCalibratedDevice
    {
        Unit PowerCalibration_xAxisUnit { get; }
        Unit PowerCalibration_yAxisUnit { get; }
    }

    public enum EFTSUserXPMode
    {
        EFUXPM_Basic = USER_XP_LEVEL.USER_XP_BASIC,
        EFUXPM_Advanced = USER_XP_LEVEL.UXPL_ADVANCED,
    }

    /// <summary>
    /// The apodisation functions of the spectrum calculation, by type code 0 to 10, in the order
    /// of the apodization dialog's list.
    /// </summary>
    public static class ApodisationTypes
    {
        private static readonly string[] s_names = {
            "None", "Norton-Beer Weak", "Norton-Beer Medium", "Norton-Beer Strong", "Triangular", "Cosine", "Hann",
            "Hamming", "Blackman-Harris 3-Term", "Blackman-Harris 4-Term", "Gaussian" };

        public static uint GetApodizationTypeNum() { return (uint)s_names.Length; }

        public static string GetApodizationTypeName(uint type)
        {
            return (type < s_names.Length) ? s_names[type] : String.Format("Unknown ({0:D})", type);
        }

        public static bool TryParseApodizationType(string name, ref uint type)
        {
            int index = Array.IndexOf(s_names, name);
            if (index < 0) return false;
            type = (uint)index;
            return true;
        }
    }

    /// <summary>
    /// The phase corrections of the spectrum calculation: 0 none, 1 Mertz.
    /// </summary>
    public static class PhaseCorrectionTypes
    {
        private static readonly string[] s_names = { "None", "Mertz" };

        public static string GetPhaseCorrectionTypeName(int type)
        {
            return (type >= 0 && type < s_names.Length) ? s_names[type] : String.Format("Unknown ({0:D})", type);
        }

        public static bool TryParsePhaseCorrectionTypeName(string name, ref int type)
        {
            int index = Array.IndexOf(s_names, name);
            if (index < 0) return false;
            type = index;
            return true;
        }
    }

    /// <summary>
    /// Text for the status codes an acquisition callback reports, with the instrument status.
    /// </summary>
    public class OSA20X_AcquisitionErrorCodes
    {
        public string FormatAcquisitionErrorCode(int statusCode, uint instrumentStatus)
        {
            OSA20X_InstrumentStatus status = new OSA20X_InstrumentStatus();
            status.m_instrumentStatus = instrumentStatus;
            string instrument = (0 == instrumentStatus) ? "" : " " + status.GetInstrumentStatusString();
            switch ((uint)statusCode)
            {
                case Spectrum.OSA2_ERROR_CALCSPEC_FAILED:
                    return "Failed to calculate spectrum." + instrument;
                case Spectrum.OSA2_ERROR_IGRAM_INVALIDDATA:
                    return "Interferogram contains invalid data." + instrument;
                case Spectrum.OSA2_ERROR_TIMEOUT:
                    return "Timeout while acquiring data from the instrument." + instrument;
                default:
                    return String.Format("Acquisition failed with error code {0:D}.", statusCode) + instrument;
            }
        }
    }

    public static class FTSConstants
    {
        /// <summary>
        /// Result codes of the spectrum analysis functions of FTSLib.
        /// </summary>
        public enum RlibStatus
        {
            FTSLIB_RESULT_OK = 0,
            FTSLIB_NO_DATA_ABOVE_THRESHOLD = 0x119,
        }
    }
}

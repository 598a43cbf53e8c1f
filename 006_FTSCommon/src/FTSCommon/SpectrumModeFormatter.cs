/*
 * Turns sensitivity, resolution and trigger mode enum values into display labels, with one
 * FormatMode overload per enum. Each overload compares the value against the listed members in
 * turn. Any value not matched by a check gets an empty string.
 */
namespace FTSCommon
{
    public class SpectrumModeFormatter
    {
        public static string FormatMode(IFourierTransformSpectrum.OSA_SensitivityMode mode)
        {
            // Four sensitivity levels have labels; the order of the checks does not matter because
            // each compares for equality.
            if(IFourierTransformSpectrum.OSA_SensitivityMode.OSA_SENSITIVITY_LOW == mode)
                return "Low Sensitivity";

            if(IFourierTransformSpectrum.OSA_SensitivityMode.OSA_SENSITIVITY_MEDIUM_HIGH == mode)
                return "Medium High Sensitivity";

            if (IFourierTransformSpectrum.OSA_SensitivityMode.OSA_SENSITIVITY_HIGH == mode)
                return "High Sensitivity";

            if (IFourierTransformSpectrum.OSA_SensitivityMode.OSA_SENSITIVITY_MEDIUM_LOW == mode)
                return "Medium Low Sensitivity";

            // Unlisted values produce an empty string rather than null.
            return "";
        }

        public static string FormatMode(IFourierTransformSpectrum.OSA_ResolutionMode mode)
        {
            if (IFourierTransformSpectrum.OSA_ResolutionMode.OSA_RESOLUTION_LOW == mode)
                return "Low Resolution";

            if (IFourierTransformSpectrum.OSA_ResolutionMode.OSA_RESOLUTION_HIGH == mode )
                return "High Resolution";

            // Only the low and high resolution modes have labels.
            return "";
        }

        public static string FormatMode(IGratingSpectrum.TriggerMode mode)
        {
            if (IGratingSpectrum.TriggerMode.TRIGGER_MODE_NONE == mode)
                return "None";

            if (IGratingSpectrum.TriggerMode.TRIGGER_MODE_HARDWARE == mode)
                return "Hardware";

            if (IGratingSpectrum.TriggerMode.TRIGGER_MODE_SOFTWARE == mode)
                return "Software";

            // Trigger modes other than none, hardware and software fall through to the empty
            // string.
            return "";
        }
    }
}

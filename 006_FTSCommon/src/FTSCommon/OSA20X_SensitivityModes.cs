/*
 * Maps the four sensitivity mode codes from Spectrum to display names; unmatched codes read
 * "Unknown".
 */
namespace FTSCommon
{
    public abstract class OSA20X_SensitivityModes
    {
        public static string GetSensitivityModeName( ushort mode )
        {
            // The names follow the factor order in OSA20X_Properties: low 1, medium low 2, medium
            // high 4, high 8.
            switch( mode )
            {
                case Spectrum.OSA2_MEDIUM_LOW_SENSITIVITY:
                    return "Medium Low Sensitivity";
                case Spectrum.OSA2_LOW_SENSITIVITY:
                    return "Low Sensitivity";
                case Spectrum.OSA2_MEDIUM_HIGH_SENSITIVITY:
                    return "Medium High Sensitivity";
                case Spectrum.OSA2_HIGH_SENSITIVITY:
                    return "High Sensitivity";
                default:
                    return "Unknown";
            }
        }
    }
}

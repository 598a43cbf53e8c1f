/*
 * Maps a resolution mode code from Spectrum to a display name, with "Unknown" for any other value.
 */
namespace FTSCommon
{
    public abstract class OSA20X_ResolutionModes
    {
        public static string GetResolutionModeName( ushort mode )
        {
            switch( mode )
            {
                case Spectrum.OSA2_LOWRESOLUTION:
                    return "Low Resolution";
                case Spectrum.OSA2_HIGHRESOLUTION:
                    return "High Resolution";
                default:
                    return "Unknown";
            }
        }
    }
}

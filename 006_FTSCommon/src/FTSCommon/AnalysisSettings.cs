namespace FTSCommon
{
    /// <summary>
    /// Base for per-analysis settings; the description defaults to "Default" until a subclass sets
    /// it.
    /// </summary>
    public abstract class AnalysisSettings
    {
        /// <summary>
        /// A nice description of what these settings are.
        /// This should be overridden for settings that are
        /// for specific measurements / contacts.
        /// </summary>
        public string SettingsDescription;

        //-----------------------------------------------------
        // Default constructor
        //-----------------------------------------------------
        public AnalysisSettings()
        {
            SettingsDescription = "Default";
        }
    }
}

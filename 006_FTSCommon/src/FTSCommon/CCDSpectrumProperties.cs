namespace FTSCommon
{
    /// <summary>
    /// The constructors and grating properties of CCDSpectrum, read from spectrum_t.
    /// </summary>
    public unsafe partial class CCDSpectrum
    {
        /// <summary>
        /// Creates a spectrum without data; Allocate provides it.
        /// </summary>
        public CCDSpectrum()
        {
        }

        public CCDSpectrum(uint length, bool addX, bool addPhi)
            : base(length, addX, addPhi)
        {
        }

        public double IntegrationTime_s { get { return data->integrationTime_s; } set { data->integrationTime_s = value; } }
        public IGratingSpectrum.TriggerMode TriggerModeUsed { get { return (IGratingSpectrum.TriggerMode)data->triggerMode; } set { data->triggerMode = (int)value; } }
    }
}

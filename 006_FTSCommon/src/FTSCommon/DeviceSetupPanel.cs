using System.ComponentModel;
using System.Windows.Forms;

namespace FTSCommon
{
    /// <summary>
    /// Base for device setup panels. Implementations receive the device and the settings, refresh
    /// from the device when activated, and write back with ApplySettings.
    /// </summary>
    public abstract class DeviceSetupPanel : UserControl
    {
        public DeviceSetupPanel()
        {
        }

        #region Public API required by implementations. 

        public abstract void RegisterDevice( ISpectrumDevice spectrometer );

        public abstract void RegisterUserSettings( UserSettings settings );

        /// <summary>
        /// This call is used when the pane is activated and needs to query the 
        /// device for current information.
        /// </summary>
        public abstract void Update();

        public abstract bool ReadOnly { get; set; }

        public abstract void ApplySettings();

        /// <summary>
        /// When this is active, gain levels are specified as volts
        /// </summary>
        public abstract void ToggleUserXPMode();
        #endregion

    }
}

/*
 * Abstract base for settings panels: hosts assign the public callback fields, and each subclass
 * implements Update, which hides Control.Update.
 */
using System.Windows.Forms;

namespace FTSGUI
{
    public abstract class SettingsView : UserControl
    {
        public SettingsChangedCallback OnSwitchIntSpecMode;
        public ScalingChangedCallback OnSwitchDisplayScaling;
        public PropertyChangedCallback OnChangeXAxisUnit;
        public PowerModeChangedCallback OnChangePowerMode;
        public PropertyChangedCallback OnChangeApodisationType;

        // Abstract methods
        public abstract void Update();
    }
}

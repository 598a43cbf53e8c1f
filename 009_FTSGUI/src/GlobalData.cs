/*
 * Holds one shared instance each of the device manager, user settings, instrument library,
 * acquisition settings library and script engine. Each is created on its first request and
 * returned unchanged on every later call. The script engine is created with cancellation support
 * switched on, so CancelAsync can stop a running script between commands.
 */
using FTSCommon;
namespace FTSGUI
{
    class GlobalData
    {
		// begin member variables
        static DeviceManager _deviceManagerInstance;
        static UserSettings _uSettingsInstance;
        static InstrumentDescriptionLibrary _instrumentLibrary;
        static AcquisitionSettingsLibrary _acquisitionSettingsLibrary;
        static ScriptEngine _scriptEngine;
		// end member variables
        #region public interface
        public static DeviceManager DeviceManager()
        {
            // Nothing is constructed until the first caller asks for it.
            if (_deviceManagerInstance == null)
            {
                _deviceManagerInstance = new DeviceManager();
            }
            return _deviceManagerInstance;
        }

        public static UserSettings UserSettings()
        {
            if (_uSettingsInstance == null)
            {
                _uSettingsInstance = new UserSettings();
            }
            return _uSettingsInstance;
        }

        public static InstrumentDescriptionLibrary InstrumentLibrary()
        {
            if (_instrumentLibrary == null)
            {
                _instrumentLibrary = new InstrumentDescriptionLibrary();
            }
            return _instrumentLibrary; 
        }

        public static AcquisitionSettingsLibrary AcquisitionSettingsLibrary()
        {
            if (_acquisitionSettingsLibrary == null)
            {
                _acquisitionSettingsLibrary = new AcquisitionSettingsLibrary();
            }
            return _acquisitionSettingsLibrary;
        }

        public static ScriptEngine ScriptEngine()
        {
            if (_scriptEngine == null)
            {
                _scriptEngine = new ScriptEngine();
                // Without this setting, BackgroundWorker.CancelAsync throws
                // InvalidOperationException instead of setting CancellationPending.
                _scriptEngine.WorkerSupportsCancellation = true;
            }
            return _scriptEngine;
        }
        #endregion 
    }
}

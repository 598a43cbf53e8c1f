namespace FTSGUI
{
    /// <summary>
    /// Factory for DialogLogic objects. (using the Singelton pattern)
    /// </summary>
    internal class DialogStateFactory
    {
        /// <summary>
        /// protected Constructor
        /// </summary>
        protected DialogStateFactory()
        {
        }

        /// <summary>
        /// Returns an instance of this singelton.
        /// </summary>
        public static DialogStateFactory Instance()
        {
            // Lazy creation is not locked; two threads calling at once could each create an
            // instance.
            if (_instance == null)
            {
                _instance = new DialogStateFactory();
            }
            return _instance;
        }

        /// <summary>
        /// Returns a new DialogLogic object for the DeviceDialog.
        /// </summary>
        /// <returns>Parameterized DeviceDialog DialogLogic object.</returns>
        public DialogLogic GetDeviceDialogLogic()
        {
            // Each call returns a new logic object, built from the current global settings and
            // device manager.
            return new DeviceDialog_Logic(GlobalData.UserSettings(), GlobalData.DeviceManager());
        }

        /// <summary>
        /// Returns a new DialogLogic object for the VirtualDeviceDialog.
        /// </summary>
        /// <returns>Parameterized VirtualDeviceDialog DialogLogic object.</returns>
        public DialogLogic GetVirtualDeviceDialogLogic()
        {
            return new VirtualDeviceDialog_Logic();
        }

        /// <summary>
        /// Returns a new DialogLogic object for the SelectColumnDialog.
        /// </summary>
        /// <returns>Parameterized SelectColumnDialog DialogLogic object.</returns>
        public DialogLogic GetSelectColumnsDialogLogic()
        {
            return new SelectColumnsDialog_Logic();
        }

        /// <summary>
        /// Returns a new DialogLogic object for the UnitConversionDialog.
        /// </summary>
        /// <returns>Parameterized UnitConversionDialog DialogLogic object.</returns>
        public DialogLogic GetUnitConversionDialogLogic()
        {
            return new UnitConversionDialogController();
        }

        /// <summary>
        /// Returns a new DialogLogic object for the Spectrometer Power Calibration Dialog.
        /// </summary>
        /// <returns>Parameterized Spectrometer Power Calibration DialogLogic object.</returns>
        public DialogLogic GetSpectrometerPowerCalibrationDialogLogic()
        {
            return new SpectrometerPowerCalibrationDialog_Logic();
        }
    
        /// <summary>
        /// This is the singelton instance.
        /// </summary>
        private static DialogStateFactory _instance;
    }
}

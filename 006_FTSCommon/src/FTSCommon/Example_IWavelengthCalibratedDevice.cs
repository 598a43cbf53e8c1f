namespace FTSCommon
{
#warning THIS EXAMPLE IS JUST DUMMY CODE
    /// <summary>
    ///THIS EXAMPLE IS JUST DUMMY CODE 
    /// WavelengthCalibratedDevices for plugin development.
    /// </summary>
    class Example_IWavelengthCalibratedDevice : IWavelengthCalibratedDevice
    {
        public Example_IWavelengthCalibratedDevice()
            {
            }

        /// <summary>
        /// Returns null, so callers must treat the calibration array as possibly absent.
        /// </summary>
        public virtual double[] GetWavelengthCalibration()
        {
            return null;
        }

        public virtual Unit WavelengthCalibration_yAxisUnit
        {
            get
            {
                // Also null, so the y-axis unit cannot be relied on.
                return null;
            }
        }
    }
}

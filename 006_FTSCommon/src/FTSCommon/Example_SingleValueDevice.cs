/*
 * Implements ISingleValueDevice with fixed answers: one parameter, the value 1.0 for any index, a
 * fixed calibration date, idle status, good health and an empty error message. The panel, reset
 * and default-settings calls do nothing.
 */
using System;


using System.Windows.Forms;

namespace FTSCommon
{
    #warning THIS EXAMPLE IS JUST DUMMY CODE
    /// <summary>
    ///THIS EXAMPLE IS JUST DUMMY CODE 
    ///Example SingleValueDevice for plugin development.
    /// </summary>
    class Example_SingleValueDevice : ISingleValueDevice
    {
        public Example_SingleValueDevice()
        {
        }

        public virtual uint GetNumberOfMeasuredParameters()
        {
            return 1;
        }

        /// <summary>
        /// paramIndex is ignored here and in GetParameter, so every index gives the same result.
        /// </summary>
        public virtual string GetParameterDescription(uint paramIndex)
        {
            return "Parameter";
        }

        public virtual object GetParameter(uint paramIndex)
        {
            // The double is boxed, so callers must unbox it as double.
            return (double)1;
        }

        public virtual void SetPanel(Control panel)
        {}

        public virtual DateTime GetCalibrationDate()
        {
            DateTime dt = new DateTime(2013,1,1);
            return dt;
        }

        public virtual string GetDeviceName()
        {
            return "Example device";
        }

        public virtual string GetSerial()
        {
            return "Example Serial";
        }

        public virtual string GetFirmwareRevision()
        {
            return "Firmware";
        }

        public virtual DeviceHealthLevel GetInstrumentHealth()
        {
            return DeviceHealthLevel.Good;
        }

        public virtual DeviceStatus GetDeviceStatus()
        {
            return DeviceStatus.DeviceStatus_Idle;
        }

        public virtual string GetErrorMessage()
        {
            return "";
        }

        public virtual void ResetDevice()
        {}

        public virtual void ResetToDefaultSettings()
        {}
    };
}

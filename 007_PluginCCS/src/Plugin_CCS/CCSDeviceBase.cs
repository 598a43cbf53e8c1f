using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using FTSCommon;

namespace Plugin_CCS
{
    /// <summary>
    /// base class for ccs devices 
    /// </summary>
    unsafe public abstract class CCSDeviceBase : ISpectrumAcquisitionDevice, ISpectrumDevice
    {
        /// <summary>
        /// the different trigger modes of CCS devices 
        /// </summary>
        public const uint NumberOfTriggerModes = 2;
        /// <summary>
        /// The numeric values are used as indices by GetTriggerModeName and TryParseTriggerMode.
        /// </summary>
        public enum TRIGGER_MODE
        {
            Software = 0,
            External = 1
        };

        /// <summary>
        /// device status of a CCS device while it scans (GetDeviceStatus)
        /// </summary>
        public enum CCS_STATUS
        {
            CCS_STATUS_SCANNING = DeviceStatus.DeviceStatus_Triggered
        };

        /// <summary>
        /// internal enum to keep track of the current CCSDevice status
        /// </summary>
        protected enum Status
        {
            /// <summary>
            /// Is_Stopped must stay 0, so a freshly created object starts in the stopped state.
            /// </summary>
            Is_Stopped = 0,
            Is_SingleAcquisitionRunning,
            Is_ContinuousAcquisitionRunning
        }

        #region "attributes"
        /// <summary>
        /// flag to store the current status of the ccs device
        /// </summary>
        protected Status m_Status;

        /// <summary>
        /// the settings dialog for ccs devices
        /// </summary>
        protected CCS_Settings m_pCCS_Settings;

        /// <summary>
        /// ccs device model
        /// </summary>
        protected string m_DeviceModel;
        /// <summary>
        /// ccs device serial
        /// </summary>
        protected string m_SerialNumber;
        /// <summary>
        /// ccs device firmware version
        /// </summary>
        protected string m_FirmwareRevision;
        /// <summary>
        /// label of ccs device
        /// </summary>
        protected string m_DeviceLabel;
        /// <summary>
        /// minimum wavelength region of this ccs device
        /// </summary>
        protected double m_MinWavelengthDevice;
        /// <summary>
        /// maximum wavelength region of this ccs device
        /// </summary>
        protected double m_MaxWavelengthDevice;
        /// <summary>
        /// device health level
        /// </summary>
        protected DeviceHealthLevel m_DeviceHealthLevel;
        /// <summary>
        /// device health status
        /// </summary>
        protected DeviceStatus m_DeviceStatus;
        /// <summary>
        /// a ccs device can have its own error state. e.g.: spectrum is saturated
        /// </summary>
        protected string m_ErrorMessage;

        /// <summary>
        /// wavelength data from ccs device driver
        /// </summary>
        protected double[] m_pWavelengthData;
        /// <summary>
        /// spectrum data from ccs device driver
        /// </summary>
        protected double[] m_pAmplitudeData;
        /// <summary>
        /// global status, indicating weather spectrum is saturated or not
        /// </summary>
        protected bool m_isSpectrumSaturated;

        /// <summary>
        /// timer for synchronous spectrum acquisition
        /// </summary>
        protected System.Timers.Timer m_AcquisitionUpdateTimer;
        /// <summary>
        /// Unit is seconds, so this is 1 ms.
        /// </summary>
        protected const double m_FastestTimerIntervall_s = 0.001;

        #region "data acquisition variables"
        /// <summary>
        /// various conversion factors
        /// </summary>
        protected const double m_From_s_to_ms = 1000;
        protected const double m_From_ms_to_s = 0.001;
        /// <summary>
        /// internal integration time [s] which specifies how long a single spectrum is acquired
        /// </summary>
        protected double m_IntegrationTime_s;
        /// <summary>
        /// maximum/minimum integration time in [msec] withwhich the device should not configure to avoid device driver problems
        /// </summary>
        protected double m_IntegrationTime_ms_Max;
        protected double m_IntegrationTime_ms_Min;
        /// <summary>
        /// indicates wether or not the device switches the lamp on/off depending of the software trigger commands
        /// </summary>
        protected TRIGGER_MODE m_TriggerMode;
        #endregion

        /// <summary>
        /// all methods/operators regarding wavelengths/amplitude data and its corrections should be handled by 
        /// this class.
        /// </summary>
        protected CCSSpectrumCalculator m_CCSSpectrumCalculator;

        /// <summary>
        /// user defined (default if start == 0) wavelength calibration points
        /// </summary>
        protected List<PixelWavelengthData> m_WavelengthCalibrationPoints;

        /// <summary>
        /// flag indicating wether or not user has switched on using wlCalibration points
        /// </summary>
        protected bool m_bEnableUserWavelengthCalibration;

        /// <summary>
        /// last acquired spectrum
        /// </summary>
        protected CCSSpectrum m_pCCSSpectrum;
        #endregion

        #region "methods"
        public virtual double IntegrationTime_ms_Max
        {
            get { return m_IntegrationTime_ms_Max; }
        }

        public virtual double IntegrationTime_ms_Min
        {
            get { return m_IntegrationTime_ms_Min; }
        }

        /// <summary>
        /// returns the current trigger mode
        /// </summary>
        /// <returns></returns>
        public string GetCurrentTriggerModeName()
        {
            return GetTriggerModeName((uint)m_TriggerMode);
        }

        /// <summary>
        /// returns the trigger mode name for an uint value
        /// </summary>
        /// <param name="triggerMode"></param>
        /// <returns></returns>
        public string GetTriggerModeName(uint triggerMode)
        {
            // Values outside the enum give "Unknown" instead of an exception.
            switch ((TRIGGER_MODE)triggerMode)
            {
                case TRIGGER_MODE.Software:
                    return "Software";
                case TRIGGER_MODE.External:
                    return "External";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// If position in array of trigger modes exists then value is set to that position and TRUE is returned, otherwise
        /// value remains unchanged and FALSE is returned
        /// </summary>
        /// <param name="triggerModeName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryParseTriggerMode(string triggerModeName, ref uint value)
        {
            // The comparison is case sensitive; a null name throws nothing and returns false, and
            // value stays unchanged whenever false is returned.
            for (uint i = 0; i < NumberOfTriggerModes; ++i)
            {
                if (GetTriggerModeName(i).Equals(triggerModeName))
                {
                    value = i;
                    return true;
                }
            }
            return false;
        }

        public virtual CCSSpectrumCalculator GetCCSSpectrumCalculator()
        {
            return m_CCSSpectrumCalculator;
        }

        public virtual double[] GetWavelengthData()
        {
            return m_pWavelengthData;
        }

        public virtual double[] GetAmplitudeData()
        {
            return m_pAmplitudeData;
        }

        public virtual DateTime GetCalibrationDate()
        {
            // Always returns DateTime.MinValue here; derived classes may override it.
            DateTime dCalibrationDate = new DateTime();
            return dCalibrationDate;
        }

        public virtual string GetDeviceModel()
        {
            return m_DeviceModel;
        }

        public virtual string GetSerial()
        {
            return m_SerialNumber;
        }

        public virtual string GetFirmwareRevision()
        {
            return m_FirmwareRevision;
        }

        public virtual string GetDeviceLabel()
        {
            return m_DeviceLabel;
        }

        public virtual double MinimumWavelength()
        {
            return m_MinWavelengthDevice;
        }

        public virtual double MaximumWavelength()
        {
            return m_MaxWavelengthDevice;
        }

        public virtual DeviceHealthLevel GetInstrumentHealth()
        {
            // Saturation lowers a healthy device only to a warning and never hides a device that
            // is not operational.
            if ((true == m_isSpectrumSaturated) &&
                (DeviceHealthLevel.Error != m_DeviceHealthLevel))
            {
                // in case device isn't not operational but spectrum is saturated we'll return warning
                return DeviceHealthLevel.Warning;
            }
            return m_DeviceHealthLevel;
        }

        public virtual DeviceStatus GetDeviceStatus()
        {
            return m_DeviceStatus;
        }

        public virtual string GetErrorMessage()
        {
            if (true == m_isSpectrumSaturated)
            {
                // The saturation note is added on each call and is not stored, so the stored
                // message does not grow.
                return m_ErrorMessage + " Spectrum is Saturated";
            }
            return m_ErrorMessage;
        }

        /// <summary>
        /// is called when the spectrum has updated
        /// </summary>
        protected abstract void OnAcquisitionUpdate(Object source, ElapsedEventArgs e);
	

        #region "Evolution length stuff"

        /// <summary>
        /// minimum number of calibration points that shall be stored for this device
        /// </summary>
        /// <returns></returns>
        public abstract int GetMinimumNumberOfCalibrationPoints();

        /// <summary>
        /// maximum number of calibration points that can be stored for this device
        /// </summary>
        /// <returns></returns>
        public abstract int GetMaximumNumberOfCalibrationPoints();

        #endregion

        #endregion

        #region "ISpectrumDevice and ISpectrumAcquisitionDevice interface"

        /// <summary>
        /// initialization method of this device
        /// </summary>        
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool init();

        #region "properties"
        /// <summary>
        /// integration time in [msec] (sets it upon CCS device)
        /// </summary>
        public abstract double IntegrationTime_ms { get; set;}

        public abstract XElement Configuration { get; set;}

        /// <summary>
        /// trigger mode (lamp switched on/off, software controlled or pin controlled)
        /// </summary>
        public abstract TRIGGER_MODE TriggerMode { get; set;}
        #endregion
        #region "methods"
        /// <summary>
        /// returns true if given resource refers to the managed CCS device. false, else
        /// </summary>
        /// <param name="resourceStringToCheck"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public abstract bool IsSameCCSDevice(sbyte* resourceStringToCheck);

        /// <summary>
        /// indicates wether a device is connected or not
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsConnected();

        /// <summary>
        /// get points of wavelength calibration of this device
        /// </summary>
        /// <returns></returns>
        public abstract List<PixelWavelengthData> GetWavelengthCalibrationPoints();

        /// <summary>
        /// set points of wavelength calibration of this device
        /// </summary>
        /// <param name="list"></param>
        public abstract void SetWavelengthCalibrationPoints(List<PixelWavelengthData> list);

        /// <summary>
        /// the app uses this if it wants to turn off/on the user defined wavelength calibration
        /// </summary>
        public abstract bool EnableUserWavelengthCalibration
        {
            [return: MarshalAs(UnmanagedType.U1)]get;
            [param: MarshalAs(UnmanagedType.U1)]set;
        }               

        /// <summary>
        /// sets given Vector to the last spectrum acquireded from this device
        /// </summary>
        /// <param name="spectrum"></param>
        public abstract void GetSpectrum(TraceData_Spectrum spectrum);

        /// <summary>
        /// indicates wether an acquisition is running
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract override bool IsRunningAcquisition();

        /// <summary>
        /// indicates wether a single acquisition is running
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract override bool IsRunningSingleAcquisition();

        /// <summary>
        /// indicates wether a continuous acquisition is running
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract override bool IsRunningContinuousAcquisition();

        /// <summary>
        /// starts a single acquisition
        /// </summary>
        public abstract override int StartSingleAcquisition();

        /// <summary>
        /// starts a continuous acquisition
        /// </summary>
        public abstract override int StartContinuousAcquisition();

        /// <summary>
        /// stops a running acquisition
        /// </summary>
        public abstract override int CancelAcquisition();

        /// <summary>
        /// progress of the current acquisition in percent
        /// </summary>
        public abstract override double GetAcquisitionProgress();

        /// <summary>
        /// releases the device
        /// </summary>
        public abstract void Dispose();
        #endregion

        /// <summary>
        /// perform a hard reset of the device
        /// </summary>
        public abstract void ResetDevice();

        /// <summary>
        /// resets device to default settings
        /// </summary>
        public abstract void ResetToDefaultSettings();

        /// <summary>
        /// returns the setup panel for this device
        /// </summary>
        /// <returns></returns>
        public abstract DeviceSetupPanel GetDeviceSetupPanel();

        /// <summary>
        /// returns the small setup panel for this device
        /// </summary>
        /// <returns></returns>
        public abstract DeviceSetupPanel GetSmallDeviceSetupPanel();

        #endregion
    }
}

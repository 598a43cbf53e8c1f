/*
 * Connects a CCS spectrometer, driven through native tlccs and VISA calls, to the plugin's
 * spectrum acquisition interface. The class holds unmanaged handles and buffers next to the
 * managed wavelength and amplitude arrays. Starting a single or continuous scan sets m_Status,
 * restarts m_intervalCounter and signals m_WaitForDoCheckDataIsAvailableHandle; CancelAcquisition
 * resets that signal and returns the status to stopped. GetSpectrum copies the shared arrays into
 * m_pCCSSpectrum while holding m_LockDataHandle. It then sets m_bCanWriteData and signals again
 * only for continuous runs. The integration time setter holds m_LockInstrumentHandle around its
 * driver call.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using FTSCommon;

namespace Plugin_CCS
{
    /// <summary>
    /// class to handle a ccs device and adapt its functionality to the plugin environment
    /// </summary>
    unsafe partial class CCSDevice : CCSDeviceBase, IDisposable
    {
        #region "resources"
        /// <summary>
        /// resources used by the ccs device driver
        /// </summary>
        // vi session resource manager
        uint* m_pViResourceManager;
        // vi session resource string
        sbyte* m_ResourceString;
        // vi session instrument handle
        uint* m_InstrumentHandle;
        // amplitude data from ccs device driver
        double* m_pAmplitudeData_CCS;
        const uint DESCRIPTION_TXT_SIZE = 512;
        #endregion
        /// <summary>
        ///  minor derivation from device supplied amplitude data
        /// </summary>
        double[] m_pUserAmplitudeCorrectionData;

        #region "data acquisition variables"
        // thread checking for new data
        System.Threading.Thread m_CheckDataIsAvailableThread;
        /// <summary>
        /// Set while an acquisition is running. It is reset on cancel, during an integration time
        /// change and while GetSpectrum reads the arrays.
        /// </summary>
        System.Threading.EventWaitHandle m_WaitForDoCheckDataIsAvailableHandle;
        // thread lock for accessing the InstrumentHandle
        object m_LockInstrumentHandle;
        // thread lock for accessing the acquired data
        object m_LockDataHandle;
        // true if new data is available
        bool m_bCanWriteData;
        // counter to get the current progress of the acquisition
        AcquisitionIntervalCounter m_intervalCounter;
        #endregion

        /// <summary>
        /// Set to 0 when user wavelength calibration is off and 1 when it is on, just before
        /// InitWavelengthData runs.
        /// </summary>
        short m_WavelengthCalibrationMode;

        #region "(De-)Constructor and Dispose"
        /// <summary>
        /// (de-)initializes member variables and releases arising resources
        /// </summary>
        private void CleanUp()
        {
            // The data thread is ended and joined first, so it has stopped before the instrument
            // handle and buffers below are released.
            m_CheckDataIsAvailableThread.Abort();
            m_CheckDataIsAvailableThread.Join();

            // Only local state changes here: the status becomes stopped, polling is unsignalled
            // and the interval counter stops.
            CancelAcquisition();

            closeInstrument();
            unsafe
            {
                // Each pointer is nulled after release, so a second CleanUp skips it.
                if (null != m_ResourceString)
                {
                    Module1.delete(m_ResourceString);
                    m_ResourceString = null;
                }
            }

            unsafe
            {
                if (null != m_pAmplitudeData_CCS)
                {
                    Module1.yy(m_pAmplitudeData_CCS);
                    m_pAmplitudeData_CCS = null;
                }
            }
        }

        /// <summary>
        /// dispose the object
        /// </summary>
        /// <param name="bDisposing"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Both branches reach CleanUp, the disposing branch by way of DisposeHelper.
            if (bDisposing)
            {
                // Free other state (managed objects).
                DisposeHelper();
            }
            else
            {
                // Free your own state (unmanaged objects).
                CleanUp();
            }
        }

        /// <summary>
        /// dispose helper which helps to realize the ISpectrumAcquisitionDevice interface
        /// </summary>
        private void DisposeHelper()
        {
            CleanUp();
        }

        /// <summary>
        /// dispose the object
        /// </summary>
        public sealed override void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region "properties"

        public override double IntegrationTime_ms
        {
            get
            {
                // The time is stored in seconds; 0.05 s times 1000 gives 50 ms.
                return m_IntegrationTime_s * m_From_s_to_ms;
            }
            set
            {
                unsafe
                {
                    // Without an open instrument the new value is discarded and the stored time
                    // stays unchanged.
                    if (null == m_InstrumentHandle)
                    {
                        System.Diagnostics.Debug.WriteLine("Can't set Integration time because m_InstrumentHandle is null: In {0} at {1}", "CCSDevice.cpp", 244);
                        return;
                    }
                }
                // Example: 10 ms is stored as 0.01 s, the unit the driver call below takes.
                m_IntegrationTime_s = value * 0.001;

                // Resetting before the driver call keeps polling paused while the device changes
                // its integration time.
                m_WaitForDoCheckDataIsAvailableHandle.Reset();
                // Serializes this driver call with other code that locks m_LockInstrumentHandle.
                System.Threading.Monitor.Enter(m_LockInstrumentHandle);
                unsafe
                {
                    IsDeviceStatusOK(Module1.tlccs_setIntegrationTime((uint)*m_InstrumentHandle, m_IntegrationTime_s), 254);
                }
                System.Threading.Monitor.Exit(m_LockInstrumentHandle);
                // Polling resumes for any running acquisition after the integration time changes.
                if (IsRunningAcquisition())
                {
                    m_WaitForDoCheckDataIsAvailableHandle.Set();
                }
            }
        }

        public override XElement Configuration
        {
            // Configuration is read from and written to the settings object; this class keeps no
            // copy.
            get { return m_pCCS_Settings.Configuration; }
            set { m_pCCS_Settings.Configuration = value; }
        }

        public override TRIGGER_MODE TriggerMode
        {
            get
            {
                return m_TriggerMode;
            }
            set
            {
                m_TriggerMode = value;
            }
        }

        public override int GetMinimumNumberOfCalibrationPoints()
        {
            // Together with the maximum of 10, this bounds how many pixel-wavelength points a user
            // calibration may hold.
            return 4;
        }

        public override int GetMaximumNumberOfCalibrationPoints()
        {
            return 10;
        }

        public override bool EnableUserWavelengthCalibration
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get 
            { 
                return this.m_bEnableUserWavelengthCalibration; 
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Only a real change acts. Setting the current value again neither reloads
                // wavelength data nor starts an acquisition.
                if (this.m_bEnableUserWavelengthCalibration != value)
                {
                    this.m_bEnableUserWavelengthCalibration = value;
                    m_WavelengthCalibrationMode = 0;
                    if (value == true)
                    {
                        m_WavelengthCalibrationMode = 1;
                    }
                    // The calculator and limits are updated only when InitWavelengthData returns
                    // true.
                    if (InitWavelengthData())
                    {
                        // update spectrum calculator 
                        CCSSpectrumCalculator ccsCalculator = m_CCSSpectrumCalculator;
                        if (null != ccsCalculator)
                        {
                            ccsCalculator.SetWavelengthData(m_pWavelengthData);
                            m_CCSSpectrumCalculator.MinWavelengthLimitAmplCorr = m_MinWavelengthDevice;
                            m_CCSSpectrumCalculator.MaxWavelengthLimitAmplCorr = m_MaxWavelengthDevice;
                        }

                        // trigger a new acquisition if not running acquisition, which voilates direct wavelength 
                        // data and spectrum data synchronicity.
                        if (!IsRunningAcquisition())
                        {
                            StartSingleAcquisition();
                        }
                    }
                }
            }
        }
        #endregion
        
        #region "methods"

        public override void GetSpectrum(TraceData_Spectrum spectrum)
        {
            // The metadata is filled before the lock is taken; only the array copy and
            // m_bCanWriteData need m_LockDataHandle.
            m_pCCSSpectrum.xValueFormat = ValueFormat.VALUE_FORMAT_ARRAY;
            m_pCCSSpectrum.xAxisUnit = (uint)new Unit_X_nm_air().ToInt();
            m_pCCSSpectrum.InstrumentModel = GetDeviceModel();
            m_pCCSSpectrum.AverageNum = 1;
            m_pCCSSpectrum.InstrumentOperator = System.Environment.UserName;
            // With amplitude correction on, the y axis is labelled calibrated intensity; otherwise
            // it is plain intensity.
            if (m_CCSSpectrumCalculator.EnableAmplitudeCorrection == true)
            {
                m_pCCSSpectrum.yAxisUnit = (uint)new Unit_Y_CalibratedIntensity().ToInt();
            }
            else
            {
                m_pCCSSpectrum.yAxisUnit = (uint)new Unit_Y_Intensity().ToInt();
            }

            // mutually change m_pAmplitudeData (that is written in another thread) and m_bCanWriteData
            System.Threading.Monitor.Enter(m_LockDataHandle);
            // Polling is paused while the arrays are copied, so no new data is checked mid-copy.
            m_WaitForDoCheckDataIsAvailableHandle.Reset();
            // The length comes from the amplitude array and the same indices read the wavelength
            // array, so the wavelength array must have at least as many entries.
            m_pCCSSpectrum.Length = Convert.ToUInt32(m_pAmplitudeData.Length);
            int lastIndex = m_pAmplitudeData.Length - 1;
            // descending wavelength data is copied in reverse order so that x values increase
            if (m_pWavelengthData[0] > m_pWavelengthData[lastIndex])
            {
                // Example: wavelengths 900, 800, 700 give i=0 reading j=2, so x becomes 700, 800,
                // 900, and the amplitudes are reordered in the same way.
                for (int i = 0, j = lastIndex; i < m_pAmplitudeData.Length; i++, j--)
                {
                    m_pCCSSpectrum.set_X(Convert.ToUInt32(i), Convert.ToSingle(m_pWavelengthData[j]));
                    m_pCCSSpectrum.set_Value(Convert.ToUInt32(i), Convert.ToSingle(m_pAmplitudeData[j]));
                }
            }
            else
            {
                for (int i = 0; i < m_pAmplitudeData.Length; i++)
                {
                    m_pCCSSpectrum.set_X(Convert.ToUInt32(i), Convert.ToSingle(m_pWavelengthData[i]));
                    m_pCCSSpectrum.set_Value(Convert.ToUInt32(i), Convert.ToSingle(m_pAmplitudeData[i]));
                }
            }
            // new data can be written to m_pAmplitudeData in another thread now
            m_bCanWriteData = true;
            // A single run is not signalled again, so polling stays paused after its one spectrum.
            if (IsRunningContinuousAcquisition())
            {
                m_WaitForDoCheckDataIsAvailableHandle.Set();
            }
            System.Threading.Monitor.Exit(m_LockDataHandle);

            m_pCCSSpectrum.InstrumentSerial = GetSerial();
            // Converted back to seconds through the property, so it matches the value last stored
            // by the setter.
            m_pCCSSpectrum.IntegrationTime_s = this.IntegrationTime_ms * 0.001;
            // XMin and XMax are the smaller and larger of the first and last wavelengths.
            m_pCCSSpectrum.XMin = Math.Min(m_pWavelengthData[0], m_pWavelengthData[m_pWavelengthData.Length - 1]);
            m_pCCSSpectrum.XMax = Math.Max(m_pWavelengthData[0], m_pWavelengthData[m_pWavelengthData.Length - 1]);
            m_pCCSSpectrum.UpdateYLimits();
            m_pCCSSpectrum.IsSaturated = m_isSpectrumSaturated;
            // One timestamp object supplies the date, local time and UTC time, so all three
            // describe the same instant.
            FTSCommon.DateTime_SpectrumFormat xNow = new FTSCommon.DateTime_SpectrumFormat(System.DateTime.Now);
            m_pCCSSpectrum.Date = xNow.GetDate();
            m_pCCSSpectrum.Time = xNow.GetTime();
            m_pCCSSpectrum.UTCTime = xNow.GetUTCTime();
            spectrum.SetData(m_pCCSSpectrum);


            // in case we trigger a single aquisition, we indicate, that it's not running anymore.
            // we should do it here and not after having called IsRunningAcquisition() because otherwise
            // it might not run anymore.
            if (CCSDeviceBase.Status.Is_Stopped == m_Status)
            {
                // OnAcquisitionUpdate cancels a single run before it raises OnRetrievedSpectrum,
                // so a GetSpectrum call made from that event finds Is_Stopped here.
                m_ErrorMessage = "Acquisition Stopped.";
            }
        }

        public override void ResetDevice()
        {
            unsafe
            {
                IsDeviceStatusOK(Module1.tlccs_reset((uint)*m_InstrumentHandle), 496);
            }
        }

        public override void ResetToDefaultSettings()
        {
            // The integration time goes through the property setter, so the default of 1 ms also
            // reaches the driver when an instrument is open.
            m_CCSSpectrumCalculator.EnableAmplitudeCorrection = false;
            IntegrationTime_ms = GetDefaultIntegrationTime();
            TriggerMode = TRIGGER_MODE.Software;
        }

        public override DeviceSetupPanel GetDeviceSetupPanel()
        {
            CCSDeviceSetupPanel deviceSetupPanel = new CCSDeviceSetupPanel();
            // The panel is registered with this device before it is returned, so it can act on the
            // device.
            deviceSetupPanel.RegisterDevice(this);
            return deviceSetupPanel;
        }

        public override DeviceSetupPanel GetSmallDeviceSetupPanel()
        {
            CCSSmallDeviceSetupPanel deviceSetupPanel = new CCSSmallDeviceSetupPanel();
            deviceSetupPanel.RegisterDevice(this);
            return deviceSetupPanel;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningAcquisition()
        {
            // Only the two running states give true; Is_Stopped gives false.
            bool bIsRunning = true;
            switch (m_Status)
            {
                case Status.Is_SingleAcquisitionRunning:
                case Status.Is_ContinuousAcquisitionRunning:
                    break;
                default:
                    bIsRunning = false;
                    break;
            }
            return bIsRunning;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningSingleAcquisition()
        {
            bool bIsRunning = (Status.Is_SingleAcquisitionRunning == m_Status);
            return bIsRunning;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningContinuousAcquisition()
        {
            bool bIsRunning = (Status.Is_ContinuousAcquisitionRunning == m_Status);
            return bIsRunning;
        }

        public override int StartSingleAcquisition()
        {
            // Any earlier run is cancelled first. If the start fails, the status therefore stays
            // Is_Stopped and the method returns -1.
            CancelAcquisition();
            unsafe
            {
                // With no open instrument the method returns -1 before the progress counter is
                // restarted.
                if (null == m_InstrumentHandle)
                {
                    return -1;
                }
            }

            // Progress counts from this point, just before the scan command.
            m_intervalCounter.StartAcquisition();

            // Software mode starts the scan at once; External mode arms the scan for a hardware
            // trigger. Any other mode, or a failed driver call, falls through to -1.
            switch (this.TriggerMode)
            {
                case TRIGGER_MODE.Software:
                    unsafe
                    {
                        if (IsDeviceStatusOK(Module1.tlccs_startScan((uint)*m_InstrumentHandle), 558))
                        {
                            m_DeviceStatus = DeviceStatus.DeviceStatus_Triggered;
                            m_Status = Status.Is_SingleAcquisitionRunning;
                            // The status is set before polling is signalled, so a check that runs
                            // finds a single acquisition running.
                            m_WaitForDoCheckDataIsAvailableHandle.Set();
                            m_ErrorMessage = "Single Acquisition Started.";
                            return 0;
                        }
                    }
                    break;
                case TRIGGER_MODE.External:
                    unsafe
                    {
                        if (IsDeviceStatusOK(Module1.tlccs_startScanExtTrg((uint)*m_InstrumentHandle), 572))
                        {
                            m_DeviceStatus = DeviceStatus.DeviceStatus_Triggered;
                            m_Status = Status.Is_SingleAcquisitionRunning;
                            m_WaitForDoCheckDataIsAvailableHandle.Set();
                            m_ErrorMessage = "Single Acquisition Started.";
                            return 0;
                        }
                    }
                    break;
            }
            return -1;
        }

        public override int StartContinuousAcquisition()
        {
            // Follows the same steps as StartSingleAcquisition, but uses the continuous scan calls
            // and the continuous status.
            CancelAcquisition();
            unsafe
            {
                if (null == m_InstrumentHandle)
                {
                    return -1;
                }
            }

            m_intervalCounter.StartAcquisition();

            switch (this.TriggerMode)
            {
                case TRIGGER_MODE.Software:
                    unsafe
                    {
                        if (IsDeviceStatusOK(Module1.tlccs_startScanCont((uint)*m_InstrumentHandle), 603))
                        {
                            m_DeviceStatus = DeviceStatus.DeviceStatus_Triggered;
                            m_Status = Status.Is_ContinuousAcquisitionRunning;
                            // While the status is continuous, GetSpectrum signals polling again
                            // after each copy, so acquisition keeps going.
                            m_WaitForDoCheckDataIsAvailableHandle.Set();
                            m_ErrorMessage = "Continuous Acquisition Started.";
                            return 0;
                        }
                    }
                    break;
                case TRIGGER_MODE.External:
                    unsafe
                    {
                        if (IsDeviceStatusOK(Module1.tlccs_startScanContExtTrg((uint)*m_InstrumentHandle), 617))
                        {
                            m_DeviceStatus = DeviceStatus.DeviceStatus_Triggered;
                            m_Status = Status.Is_ContinuousAcquisitionRunning;
                            m_WaitForDoCheckDataIsAvailableHandle.Set();
                            m_ErrorMessage = "Continuous Acquisition Started.";
                            return 0;
                        }
                    }
                    break;
            }
            return -1;
        }

        public override int CancelAcquisition()
        {
            // No driver call is made; only local status, signalling and timing change, and the
            // method always returns 0.
            m_DeviceStatus = DeviceStatus.DeviceStatus_Idle;
            m_Status = Status.Is_Stopped;
            m_WaitForDoCheckDataIsAvailableHandle.Reset();
            m_ErrorMessage = "Acquisition Stopped.";
            // Allows new data to be written again, so a stale read-pending state does not carry
            // into the next run.
            m_bCanWriteData = true;
            m_intervalCounter.StopAcquisition();
            return 0;
        }

        public override double GetAcquisitionProgress()
        {
            // Uses the current integration time in milliseconds as the 100 percent mark.
            return m_intervalCounter.GetProgress(IntegrationTime_ms);
        }

        private void OnAcquisitionUpdate()
        {            
            // A single run is cancelled before listeners are told, so a GetSpectrum call made from
            // OnRetrievedSpectrum sees the stopped status.
            if (CCSDeviceBase.Status.Is_SingleAcquisitionRunning == m_Status)
            {
                CancelAcquisition();
            }
            unsafe
            {
                // The event is raised only when an instrument is open and at least one handler is
                // subscribed.
                if (null != m_InstrumentHandle)
                {
                    if (null != OnRetrievedSpectrum)
                    {
                        OnRetrievedSpectrum(this);
                    }
                }
            }
        }

        protected override void OnAcquisitionUpdate(object source, System.Timers.ElapsedEventArgs e)
        {
        }

        #endregion

        private void closeInstrument()
        {
            unsafe
            {
                // The session is closed and the handle is freed and nulled, so a later call does
                // nothing.
                if (null != m_InstrumentHandle)
                {
                    Module1.viClose((uint)*m_InstrumentHandle);
                    Module1.delete(m_InstrumentHandle);
                    m_InstrumentHandle = null;
                }
            }

        }

        private double GetDefaultIntegrationTime()
        {
            // The value is in milliseconds, because ResetToDefaultSettings assigns it to
            // IntegrationTime_ms.
            double dDefaultIntegrationTime = 1;
            return dDefaultIntegrationTime;
        }
    }
}

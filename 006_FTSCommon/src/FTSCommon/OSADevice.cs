/*
 * Wraps one instrument, selected by m_specIndex, behind a DeviceInterface. Almost every query
 * first checks that the interface is still set and throws "Communication not initialized" when it
 * is null. Acquisition callbacks ignore other instruments and update the shared m_status. They
 * then route to success, failure or fatal handlers, which clear the running flags and raise the
 * device events. Reading the last interferogram or spectrum grows the caller's trace when needed,
 * fills it from the device and records header and gain values in m_status. Dispose and the
 * finalizer close the spectrometer and null the interface, and after that every guarded call
 * throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace FTSCommon
{
    [DeviceClass("Environment Sensing Device")]
    public partial class OSADevice : IInterferogramAcquisitionDevice, ISpectrumDevice, IEnvironmentMeasuringDevice, IPowerCalibratedDevice, IGainSwitchableDevice, IDisposable
    {
        #region Internal Functions

        private void ClearMemory()
        {
            ClearAllResources();
        }

        /// <summary>
        /// Copies the field to a local and nulls it after closing. A second call, for example from
        /// the finalizer, then does nothing, and later guarded calls throw.
        /// </summary>
        private void ClearAllResources()
        {
            DeviceInterface d = m_deviceInterface;
            if (null != d)
            {
                d.CloseSpectrometer(m_specIndex);
                m_deviceInterface = null;
            }
        }

        public ushort SpecIndex
        {
            get { return m_specIndex; }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningAcquisition()
        {
            // True while either a single or a continuous acquisition is flagged as running in
            // m_status.
            return (m_status.SingleAcquisitionRunning || m_status.ContinuousAcquisitionRunning);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningSingleAcquisition()
        {
            return m_status.SingleAcquisitionRunning;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningContinuousAcquisition()
        {
            return m_status.ContinuousAcquisitionRunning;
        }

        /// <summary>
        /// Clears both running flags and stops the interval counter whatever error code the device
        /// returns; the caller gets that code to inspect.
        /// </summary>
        public override int CancelAcquisition()
        {
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            int errorCode;
            errorCode = d.StopContinuousAcquisition(m_specIndex);
            m_status.SingleAcquisitionRunning = false;
            m_status.ContinuousAcquisitionRunning = false;
            m_intervalCounter.StopAcquisition();
            return errorCode;
        }

        public virtual void GetSpectrum(TraceData_Spectrum spectrum)
        {
            this.GetLastSpectrum(spectrum);
        }

        public virtual DateTime GetCalibrationDate()
        {
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            return d.GetInstrumentProperty_PowerCalibrationDate(m_specIndex);
        }

        /// <summary>
        /// The device reports a numeric model code, which OSAType.TypeToString turns into text.
        /// </summary>
        public virtual string GetDeviceModel()
        {
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            ushort t;

            t = d.GetInstrumentModel(m_specIndex);

            return OSAType.TypeToString(t);
        }

        /// <summary>
        /// A serial that starts with a digit gets an "SN" prefix, and any other non-empty serial is
        /// returned as is. Examples: "1234" becomes "SN1234", "AB12" stays "AB12", and a null or
        /// empty serial gives "NoSerial".
        /// </summary>
        public virtual string GetSerial()
        {
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            string serial = d.GetSerial(m_specIndex);

            if (null != serial && serial.Length >= 1)
            {
                if (Char.IsDigit(serial[0]))
                {
                    return "SN" + serial;
                }
                else
                {
                    return serial;
                }
            }
            return "NoSerial";
        }

        public virtual string GetFirmwareRevision()
        {
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            return d.GetInstrumentProperty_FirmwareVersion(m_specIndex);
        }

        /// <summary>
        /// Always returns an empty label.
        /// </summary>
        public virtual string GetDeviceLabel()
        {
            return "";
        }

        /// <summary>
        /// Wavelength runs inversely to wavenumber, so the minimum wavelength is derived from the
        /// instrument's maximum wavenumber. The conversion uses the default AtmosphericEnvironment
        /// values, not sensor readings.
        /// </summary>
        public virtual double MinimumWavelength()
        {
            if (null == m_deviceInterface)
                throw new Exception("Communication not initialized. ");

            AtmosphericEnvironment env = new AtmosphericEnvironment();
            return new Unit_X_nm_vac().ConvertValueTo((double)m_deviceInterface.GetInstrumentProperty_MaxWavenumber(m_specIndex), 2, env.pressure_hPa, env.temperature_c, env.relHum);
        }

        /// <summary>
        /// The mirror case: the minimum wavenumber gives the maximum wavelength.
        /// </summary>
        public virtual double MaximumWavelength()
        {
            if (null == m_deviceInterface)
                throw new Exception("Communication not initialized. ");

            AtmosphericEnvironment env = new AtmosphericEnvironment();
            return new Unit_X_nm_vac().ConvertValueTo((double)m_deviceInterface.GetInstrumentProperty_MinWavenumber(m_specIndex), 2, env.pressure_hPa, env.temperature_c, env.relHum);
        }

        /// <summary>
        /// Health comes from the cached m_status, not from a device query, so it needs no open
        /// interface.
        /// </summary>
        public virtual DeviceHealthLevel GetInstrumentHealth()
        {
            return ((IDeviceStatus)m_status).GetDeviceStatusLevel();
        }

        /// <summary>
        /// Always reports idle, even while an acquisition is running.
        /// </summary>
        public virtual DeviceStatus GetDeviceStatus()
        {
            return DeviceStatus.DeviceStatus_Idle;
        }

        public virtual string GetErrorMessage()
        {
            return ((IDeviceStatus)m_status).GetShortStatusString();
        }

        public virtual void ResetDevice()
        {
            DeviceInterface d = m_deviceInterface;
            if (null == d)
                throw new Exception("Communication not initialized. ");

            d.RebootDevice(m_specIndex);
        }

        /// <summary>
        /// Resets acquisition and auto-store options for m_specIndex through Module1 directly
        /// instead of through m_deviceInterface.
        /// </summary>
        public virtual void ResetToDefaultSettings()
        {
            // reinitialize all the acq options to default for the currently selected instrument
            Module1.FTS_SetAcquisitionOptions_Default(m_specIndex);
            Module1.FTS_SetAutoStoreOptions_Default(m_specIndex);
        }

        /// <summary>
        /// Creates a new panel on each call and registers this device with it.
        /// </summary>
        public virtual DeviceSetupPanel GetDeviceSetupPanel()
        {
            Control c;
            OSADeviceSetupPanel panel;

            c = new OSADeviceSetupPanel();
            panel = c as OSADeviceSetupPanel;
            panel.RegisterDevice((ISpectrumDevice)this);
            return (DeviceSetupPanel)c;
        }

        /// <summary>
        /// Each call creates a panel and adds its OnSettingsChanged handler to both delegates.
        /// Repeated calls therefore add more handlers, and they stay attached until they are
        /// removed.
        /// </summary>
        public virtual DeviceSetupPanel GetSmallDeviceSetupPanel()
        {
            Control c;
            OSASmallDeviceSetupPanel panel;

            c = new OSASmallDeviceSetupPanel();
            panel = c as OSASmallDeviceSetupPanel;

            OnResolutionChanged += new DeviceEvent(panel.OnSettingsChanged);
            OnSensitivityChanged += new DeviceEvent(panel.OnSettingsChanged);

            panel.RegisterDevice((ISpectrumDevice)this);
            return (DeviceSetupPanel)c;
        }

        /// <summary>
        /// The device's mode count is narrowed to short.
        /// </summary>
        public short ResolutionModeNum
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return (short)d.GetResolutionModeNum(m_specIndex);
            }
        }

        /// <summary>
        /// Returns the reciprocal of the motor travel for the given mode. For example, a travel of
        /// 2.0 gives 0.5. The range check runs first, so an out-of-range mode never reaches
        /// GetMotorTravel.
        /// </summary>
        [IndexerName("ResolutionInWavenumbers")]
        public float this[ushort resolutionMode]
        {
            get
            {
                DeviceInterface d = m_deviceInterface;
                if (null == d)
                    throw new Exception("Communication not initialized. ");

                if (resolutionMode >= d.GetResolutionModeNum(m_specIndex))
                    return (float)0.0; // could also throw out of range...

                return (float)(1.0 / m_deviceInterface.GetMotorTravel(m_specIndex, resolutionMode));
            }
        }

        public ushort InstrumentModel
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.GetInstrumentModel(m_specIndex);
            }
        }

        #region IEnvironmentMeasuringDevice Members

        /// <summary>
        /// Pressure and temperature report sensors present and humidity does not.
        /// CurrentRelativeHumidity still reads from the device when asked.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasPressureSensor()
        {
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasTemperatureSensor()
        {
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasRelativeHumiditySensor()
        {
            return false;
        }

        [DeviceStatus("Atmospheric Pressure", 32780u)]
        public virtual float CurrentPressure
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.Read_Pressure(m_specIndex);
            }
        }

        [DeviceStatus("Temperature", 32778u)]
        public virtual float CurrentTemperature
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.Read_Temperature(m_specIndex);
            }
        }

        public virtual float CurrentRelativeHumidity
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.Read_RelativeHumidity(m_specIndex);
            }
        }

        #endregion

        #region IGainSwitchableDevice Members

        public virtual event InstrumentGainLevelChange OnChangeGainLevel;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null to invoke.
        /// </summary>
        protected virtual void raise_OnChangeGainLevel(IGainSwitchableDevice value0)
        {
            InstrumentGainLevelChange handler = OnChangeGainLevel;
            if (handler != null)
                handler(value0);
        }


        /// <summary>
        /// Returns a new DeviceGain on each call, bound to this instrument's index.
        /// </summary>
        public virtual DeviceGain GetDeviceGainManager()
        {
            return new DeviceGain(m_specIndex);
        }


        #endregion

        #region IPowerCalibratedDevice Members

        public virtual Unit PowerCalibration_xAxisUnit
        {
            get { return new Unit_X_wavenumbers(); }
        }

        public virtual Unit PowerCalibration_yAxisUnit
        {
            get { return new Unit_Y_mW(); }
        }

        #endregion

        #region IInterferogramAcquisitionDevice Members

        /// <summary>
        /// Asks for the length before the data so the trace can be grown first when its capacity is
        /// too small. The gain at index 0 is compared with the last one used, and the event fires
        /// only when the two differ by more than float.Epsilon. Example: a last gain of 1 and a new
        /// gain of 2 raises OnChangeGainLevel once. The next read at gain 2 raises nothing.
        /// </summary>
        public virtual void GetLastInterferogram(TraceData_Interferogram interferogram)
        {
            uint interferogram_length;
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            interferogram_length = d.GetLastInterferogramLength(m_specIndex);

            // if the trace doesnt have enough memory, allocate more, this is for safety; the
            //  OSA core will not do anything if not enough memory is available...
            if (interferogram.GetSpectrum().Capacity < interferogram_length)
            {
                interferogram.Resize(interferogram_length, false);
            }

            Spectrum interf_data;
            interf_data = interferogram.GetSpectrum() as Spectrum;

            m_deviceInterface.GetLastInterferogram(m_specIndex, interf_data);

            IFourierTransformSpectrum ispectrum = interferogram.GetSpectrum() as IFourierTransformSpectrum; // interface with the additional properties

            // change the gain level:
            if (Math.Abs(m_status.m_lastGainLevelUsed - ispectrum.GetGain(0)) > float.Epsilon)
            {
                m_status.m_lastGainLevelUsed = ispectrum.GetGain(0);
                raise_OnChangeGainLevel(this);
            }

            m_status.lastInterferogram_Offset = (float)ispectrum.InterferogramOffset;
            m_status.lastInterferogram_ApodizationPowerCompensation = (float)ispectrum.ApodizationPowerCompensation;
        }

        /// <summary>
        /// Follows the same grow-then-fill order as GetLastInterferogram and records the zero fill
        /// factor in m_status for SetZeroFillFactor. The header fields are then filled in: the
        /// model from the device, the operator from the current user name, the rolling average and
        /// phase correction from the acquisition options, and the saturation flag of the last
        /// interferogram.
        /// </summary>
        public virtual void GetLastSpectrum(TraceData_Spectrum spectrum)
        {
            uint spectrum_length;
            DeviceInterface d = m_deviceInterface;

            if (null == d)
                throw new Exception("Communication not initialized. ");

            spectrum_length = d.GetLastSpectrumLength(m_specIndex);

            // if the trace doesnt have enough memory, allocate more, this is for safety; the
            //  OSA core will not do anything if not enough memory is available...
            if (spectrum.GetSpectrum().Capacity < spectrum_length)
            {
                spectrum.Resize(spectrum_length, false);
            }

            Spectrum spec_data;
            spec_data = spectrum.GetSpectrum() as Spectrum;

            m_deviceInterface.GetLastSpectrum(m_specIndex, spec_data);

            IFourierTransformSpectrum ifts = spec_data as IFourierTransformSpectrum;

            m_status.lastSpectrum_ZeroFillFactorUsed = (uint)ifts.ZeroFillFactor;

            // The header values spectrum_t has no field for come from the instrument and its options.
            ifts.InstrumentModel = GetDeviceModel();
            ifts.InstrumentOperator = Environment.UserName;
            ifts.RollingAverage = Module1.FTS_GetAcquisitionOption_RollingAverage(m_specIndex);
            ifts.PhaseCorrection = Module1.FTS_GetAcquisitionOption_PhaseCorrectionType(m_specIndex);
            ifts.IsSaturated = d.IsLastInterferogramSaturated(m_specIndex);
        }

        [DeviceStatus("Resolution Mode", 0)]
        public int ResolutionMode
        {
            get
            {
                DeviceInterface d = m_deviceInterface;
                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.GetAcquisitionOption_ResolutionMode(m_specIndex);
            }
        }

        [DeviceStatus("Sensitivity Mode", 0)]
        public int SensitivityMode
        {
            get
            {
                DeviceInterface d = m_deviceInterface;

                if (null == d)
                    throw new Exception("Communication not initialized. ");

                return d.GetAcquisitionOption_SensitivityMode(m_specIndex);
            }
        }

        /// <summary>
        /// Public delegate fields rather than events. OnChangeResolutionCB and
        /// OnChangeSensitivityCB invoke them, and GetSmallDeviceSetupPanel adds to them.
        /// </summary>
        public DeviceEvent OnResolutionChanged;
        public DeviceEvent OnSensitivityChanged;

        #endregion

        #region IAcquisitionDevice Members

        /// <summary>
        /// Progress comes from the interval counter, which OnSuccessfulRetrieval advances and
        /// CancelAcquisition and single-acquisition completion stop.
        /// </summary>
        public override double GetAcquisitionProgress()
        {
            return m_intervalCounter.GetProgress(m_specIndex);
        }

        #endregion

        public IDeviceStatus Status()
        {
            return m_status;
        }

        public DeviceInterface GetDeviceInterface()
        {
            DeviceInterface d = m_deviceInterface;
            if (null == d)
                throw new Exception("Communication not initialized. ");


            return d;
        }

        [DeviceStatus("Reference Laser Locked", 0)]
        public bool ReferenceLaserLocked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Bit 3 of the instrument status is tested, and a clear bit means locked.
                // Examples: a status of 0x08 gives false, while 0x00 or 0x07 gives true.
                uint referenceFlag = ((m_status.m_instrumentStatus >> 3) & 1u);

                return (0 == referenceFlag);
            }
        }

        [DeviceStatus("Reference Status Flag", 0, Debug = true)]
        public uint ReferenceStatusFlag
        {
            get
            {
                return m_status.m_instrumentStatus;
            }
        }

        [DeviceStatus("Number of Time outs", 0, Debug = true)]
        public uint TotalTimeoutNum
        {
            get
            {
                return m_status.totalTimeoutNum;
            }
        }

        [DeviceStatus("Number of interferograms acquired", 0, Debug = true)]
        public uint NumberOfInterferogramsAcquired
        {
            get
            {
                return m_status.totalInterferogramsAcquired;
            }
        }

        [DeviceStatus("Amount of data acquired from instrument", 0, Debug = true)]
        public double TotalDataAcquired_MB
        {
            get
            {
                return m_status.totalDataAcquired_MBytes;
            }
        }

        [DeviceStatus("Currently set gain level", 0, Debug = true)]
        public double CurGainLevel
        {
            get
            {
                // Builds a new DeviceGain on every read, and likewise for CurGainIndex.
                return this.GetDeviceGainManager().CurrentGain();
            }
        }

        [DeviceStatus("Currently set gain index", 0, Debug = true)]
        public uint CurGainIndex
        {
            get
            {
                return this.GetDeviceGainManager().CurrentGainIndex();
            }
        }

        [DeviceStatus("Zero Fill Factor Set", 0, Debug = true)]
        public uint SetZeroFillFactor
        {
            get
            {
                return m_status.lastSpectrum_ZeroFillFactorUsed;
            }
        }

        [DeviceStatus("Apodization Power Compensation", 0, Debug = true)]
        public double ApodizationPowerCompensation
        {
            get
            {
                return this.m_status.lastInterferogram_ApodizationPowerCompensation;
            }
        }

        [DeviceStatus("Interferogram Offset", 0, Debug = true)]
        public double InterferogramOffset
        {
            get
            {
                return this.m_status.lastInterferogram_Offset;
            }
        }






        #endregion

        #region Private Members

        /// <summary>
        /// Callbacks for other instruments are dropped. A nonzero status with updatedSpec 0 is
        /// treated as fatal. A nonzero status with any other updatedSpec only reports a temporary
        /// error and leaves the acquisition running. A zero status counts as a successful
        /// continuous retrieval.
        /// </summary>
        protected void ContinuousAcquisitionCB(ushort specIndex, uint updatedSpec, uint statusCode)
		{
			if (specIndex != m_specIndex)
				return;

			UpdateInstrumentStatus(statusCode);

			if (0 != statusCode)
			{
				if (0 == updatedSpec) // fatal error
				{
					HandleFatalAcquisition(statusCode);
				}
				else
				{
					if ( null != OnTemporaryAcquisitionError )
                        OnTemporaryAcquisitionError( this, (new OSA20X_AcquisitionErrorCodes()).FormatAcquisitionErrorCode((int)statusCode, m_status.m_instrumentStatus)); // a detailed error instead of a predefined string
				}
			}
			else
			{
				OnSuccessfulRetrieval( updatedSpec, false );
			}
		}

        /// <summary>
        /// Unlike the continuous path, any nonzero status goes through OnFailedRetrieval, which
        /// clears both running flags.
        /// </summary>
        protected void SingleAcquisitionCB(ushort specIndex, uint updatedSpec, uint statusCode)
		{
			if (specIndex != m_specIndex)
				return;

			UpdateInstrumentStatus(statusCode);

			if (0 != statusCode)
			{
                OnFailedRetrieval( specIndex, updatedSpec, statusCode );
			}
			else
			{
                OnSuccessfulRetrieval( updatedSpec, true );
			}			
		}

        /// <summary>
        /// Only raises OnResolutionChanged for this instrument; the status and spec arguments are
        /// not used.
        /// </summary>
        protected void OnChangeResolutionCB(ushort specIndex, uint updatedSpec, uint statusCode)
        {
			if (specIndex != m_specIndex)
				return;

            if (OnResolutionChanged != null)
                OnResolutionChanged( this );
        }

        protected void OnChangeSensitivityCB(ushort specIndex, uint updatedSpec, uint statusCode)
        {
			if (specIndex != m_specIndex)
				return;

            if (OnSensitivityChanged != null)
                OnSensitivityChanged( this );
        }

        /// <summary>
        /// updatedSpec 2 means a spectrum: the interval counter records it and, for a single
        /// acquisition, the run ends. updatedSpec 1 means an interferogram and only raises
        /// OnRetrievedInterferogram. Any other value is ignored.
        /// </summary>
        protected virtual void OnSuccessfulRetrieval(uint updatedSpec, [MarshalAs(UnmanagedType.U1)] bool singleAcquisition)
		{
			if (2 == updatedSpec)
			{
                m_intervalCounter.OnAcquiredSpectrum(m_specIndex);

			    if(singleAcquisition)
			    {
				    m_status.SingleAcquisitionRunning = false;
                    m_intervalCounter.StopAcquisition();
			    }

			    if( OnRetrievedSpectrum != null)
				    OnRetrievedSpectrum(this);
			}
			else if (1 == updatedSpec)
			{
				if( OnRetrievedInterferogram != null)
					OnRetrievedInterferogram(this);
			}
		}

        /// <summary>
        /// Both running flags are cleared before the error text is formatted from the status code
        /// and the current instrument status.
        /// </summary>
        protected virtual void OnFailedRetrieval(ushort specIndex, uint updatedSpec, uint statusCode)
		{
			m_status.SingleAcquisitionRunning = false;
			m_status.ContinuousAcquisitionRunning = false;

			if (OnTemporaryAcquisitionError != null)
			{
                string errorString = (new OSA20X_AcquisitionErrorCodes()).FormatAcquisitionErrorCode((int)statusCode, m_status.m_instrumentStatus);
				OnTemporaryAcquisitionError( this, errorString );
			}
		}

        /// <summary>
        /// Stops both acquisition modes and reports the error through OnFatalAcquisitionError
        /// rather than the temporary-error event.
        /// </summary>
        protected virtual void HandleFatalAcquisition(uint statusCode)
		{
			m_status.SingleAcquisitionRunning = false;
			m_status.ContinuousAcquisitionRunning = false;
			
			if (OnFatalAcquisitionError != null)
			{
                string errorString = (new OSA20X_AcquisitionErrorCodes()).FormatAcquisitionErrorCode((int)statusCode, m_status.m_instrumentStatus);
				OnFatalAcquisitionError( this, errorString );
			}
		}
	
		private void CheckDeviceInterface()
		{
			if(null == m_deviceInterface)
				throw new Exception("Communication not initialized. ");
        }

        #region Destruction

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization.
		/// </summary>
		~OSADevice()
		{
			ClearMemory();
		}

        /// <summary>
        /// Both branches close the device through ClearAllResources, so managed and finalizer
        /// disposal act the same way.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		    if(disposing)
            {
                ClearAllResources();
            }
            else
            {
                ClearAllResources();
            }
        }

		/// <summary>
		/// Suppressing finalization after the explicit close keeps the finalizer from running
		/// ClearMemory a second time.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
        }
        
        #endregion

        #endregion

        #region Public Fields
        /// <summary>
        /// Null means the device is not connected or has been closed; the guarded members throw in
        /// that state.
        /// </summary>
        protected DeviceInterface m_deviceInterface = null;
        #endregion

        #region Data Members
        /// <summary>
        /// Shared status updated by the callbacks and the Get methods. The running flags, gain
        /// level, zero fill factor and interferogram values exposed by the properties all live
        /// here.
        /// </summary>
        protected OSA20X_InstrumentStatus m_status;

        // the instrument's unique identifier:
        protected ushort m_specIndex;

        // acquisition interval timing:
        private AcquisitionIntervalCounter m_intervalCounter;
        #endregion
        
        #region Callbacks to OSA_Core
        private ContinuousProcessingCallback ContinuousUpdateCallback;
        private ContinuousProcessingCallback SingleUpdateCallback;

        private ContinuousProcessingCallback SetResolutionCallback;
        private ContinuousProcessingCallback SetSensitivityCallback;
        #endregion
    }
}

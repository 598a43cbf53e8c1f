/*
 * Transfers one spectrometer's settings between the panel's pages and the driver. Each SetupPage_*
 * fills its page from the device or stored settings and ends with StoreValuesToDialog. Each
 * ApplyPage_* starts with ReadValuesFromDialog and then writes back. Values written through the
 * acquisition_option_t pointer from Options() or through an autostore_option_t pointer change
 * those records in place, with no separate commit. Resolution and sensitivity changes return
 * asynchronously through the OnChange* handlers, which move to the UI thread before touching
 * controls.
 */
using System;
using System.Windows.Forms;

namespace FTSCommon
{
    /// <summary>
    /// Moving the device's settings into the pages (SetupPage_*) and back (ApplySettings).
    /// Options with an accessor function are read and written through it, the others through
    /// the device's acquisition_option_t and autostore_option_t records.
    /// </summary>
    partial class OSADeviceSetupPanel
    {
        public override void ApplySettings()
        {
            // Nothing is written when the panel is read-only or has no device or settings.
            if (m_isReadOnly || null == m_device || null == m_settings)
                return;
            // The two enums are compared as integers because the stored mode and EFTSUserXPMode
            // are different types.
            if ((int)m_settings.basicSettings.userXPMode == (int)EFTSUserXPMode.EFUXPM_Basic)
            {
                // Basic mode writes only the source type and the resolution and skips the detailed
                // pages.
                settingsPanel_basicSettings.ReadValuesFromDialog();
                m_settings.basicSettings.basicModeSourceType = (byte)settingsPanel_basicSettings.SelectedSourceType;
                // Unlike ApplyPage_Acquisition, basic mode sends the resolution request even when
                // the value is unchanged.
                m_device.SetResolutionMode((ushort)settingsPanel_basicSettings.SelectedResolutionValue);
            }
            else
            {
                ApplyPage_Acquisition();
                ApplyPage_Environment();
                ApplyPage_Interferogram();
                ApplyPage_SpectrumCalculation();
            }
            // Auto-save options are applied in both basic and detailed mode.
            ApplyPage_AutoSave();
        }

        private void OnChangeResolutionMode(ISpectrumDevice device)
        {
            // When a device callback arrives on another thread, the handler queues itself on the
            // UI thread with BeginInvoke and returns. The control update below runs only on the UI
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(new DeviceEvent(OnChangeResolutionMode), device);
                return;
            }
            // The mode is read back from m_device, not from the device argument.
            settingsPanel_acquisition.UpdateCurrentResolutionMode((ushort)m_device.ResolutionMode);
        }

        private void OnChangeSensitivityMode(ISpectrumDevice device)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DeviceEvent(OnChangeSensitivityMode), device);
                return;
            }
            // Same thread marshalling as OnChangeResolutionMode, ending in the sensitivity update.
            UpdateGUIWithNewSensitivityMode((ushort)m_device.SensitivityMode);
        }

        /// <summary>
        /// Loads the gain manager's allowed and available levels, current index, automatic flag and
        /// current gain into the acquisition page. SetupPage_Acquisition calls it before
        /// StoreValuesToDialog, so the dialog shows these values.
        /// </summary>
        private void Setup_GainControls()
        {
            DeviceGain gain = m_device.GetDeviceGainManager();
            settingsPanel_acquisition.allowedGainLevels = gain.LoadAllowedGainLevels();
            settingsPanel_acquisition.availableGainLevels = gain.LoadAvailableGainLevels();
            settingsPanel_acquisition.curGainIndex = gain.CurrentGainIndex();
            settingsPanel_acquisition.automaticGain = gain.IsAutoGain();
            settingsPanel_acquisition.UpdateCurrentGainLevel(gain.CurrentGain());
        }

        /// <summary>
        /// Each call fetches the pointer anew for the device's current SpecIndex. Writes through it
        /// modify the record directly.
        /// </summary>
        private unsafe acquisition_option_t* Options()
        {
            return Module1.FTS_GetAcquisitionOptions(m_device.SpecIndex);
        }

        private void SetupPage_BasicSettings()
        {
            // The source type comes from the stored panel settings. The resolution values come
            // from the device.
            settingsPanel_basicSettings.SelectedSourceType = m_settings.basicSettings.basicModeSourceType;
            settingsPanel_basicSettings.ResolutionModeNum = m_device.ResolutionModeNum;
            settingsPanel_basicSettings.SelectedResolutionValue = m_device.ResolutionMode;
            settingsPanel_basicSettings.m_IsReadOnly = m_isReadOnly;
            settingsPanel_basicSettings.StoreValuesToDialog();
        }

        private void SetupPage_Acquisition()
        {
            ushort specIndex = m_device.SpecIndex;
            // The interval getter's result is cast to uint for the page.
            settingsPanel_acquisition.acquisitionInterval = (uint)Module1.FTS_GetAcquisitionOption_AcquisitionInterval(specIndex);
            settingsPanel_acquisition.resolutionMode = (ushort)m_device.ResolutionMode;
            settingsPanel_acquisition.sensitivityMode = (ushort)m_device.SensitivityMode;
            Setup_GainControls();
            settingsPanel_acquisition.m_IsReadOnly = m_isReadOnly;
            settingsPanel_acquisition.StoreValuesToDialog();
        }

        private void ApplyPage_Acquisition()
        {
            ushort specIndex = m_device.SpecIndex;
            settingsPanel_acquisition.ReadValuesFromDialog();
            Module1.FTS_SetAcquisitionOption_AcquisitionInterval(specIndex, settingsPanel_acquisition.acquisitionInterval);
            // A mode is requested only when the page value differs from the device's current mode,
            // so an unchanged mode sends no request.
            if (settingsPanel_acquisition.resolutionMode != m_device.ResolutionMode)
                m_device.SetResolutionMode(settingsPanel_acquisition.resolutionMode);
            if (settingsPanel_acquisition.sensitivityMode != m_device.SensitivityMode)
                m_device.SetSensitivityMode(settingsPanel_acquisition.sensitivityMode);
            DeviceGain gain = m_device.GetDeviceGainManager();
            // With automatic gain on, the page's gain index is ignored.
            if (settingsPanel_acquisition.automaticGain)
                gain.ApplyAutoGain();
            else
                gain.ApplyManualGain(settingsPanel_acquisition.curGainIndex);
        }

        private unsafe void SetupPage_Environment()
        {
            acquisition_option_t* options = Options();
            // The Can* flags come from the device's sensors. The ReadFromInstrument_* flags are
            // the stored choices, kept as bytes where any non-zero value means true.
            settingsPanel_environment.CanReadFromInstrument_Temperature = m_device.HasTemperatureSensor();
            settingsPanel_environment.CanReadFromInstrument_Pressure = m_device.HasPressureSensor();
            settingsPanel_environment.CanReadFromInstrument_Humidity = m_device.HasRelativeHumiditySensor();
            settingsPanel_environment.ReadFromInstrument_Temperature = 0 != options->readTemperature;
            settingsPanel_environment.ReadFromInstrument_Pressure = 0 != options->readPressure;
            settingsPanel_environment.ReadFromInstrument_Humidity = 0 != options->readRelativeHumidity;
            settingsPanel_environment.Value_Temperature = options->temperature;
            settingsPanel_environment.Value_Pressure = options->pressure;
            settingsPanel_environment.Value_Humidity = options->relativeHumidity;
            settingsPanel_environment.m_IsReadOnly = m_isReadOnly;
            settingsPanel_environment.StoreValuesToDialog();
        }

        private unsafe void ApplyPage_Environment()
        {
            acquisition_option_t* options = Options();
            settingsPanel_environment.ReadValuesFromDialog();
            // The flags are stored back as exactly 1 or 0.
            options->readTemperature = (byte)(settingsPanel_environment.ReadFromInstrument_Temperature ? 1 : 0);
            options->readPressure = (byte)(settingsPanel_environment.ReadFromInstrument_Pressure ? 1 : 0);
            options->readRelativeHumidity = (byte)(settingsPanel_environment.ReadFromInstrument_Humidity ? 1 : 0);
            options->temperature = settingsPanel_environment.Value_Temperature;
            options->pressure = settingsPanel_environment.Value_Pressure;
            options->relativeHumidity = settingsPanel_environment.Value_Humidity;
        }

        private unsafe void SetupPage_Interferogram()
        {
            acquisition_option_t* options = Options();
            // Apodization is read through its accessor function, and the remaining interferogram
            // options come straight from the record.
            settingsPanel_interferogram.Value_ApodizationType = (ushort)Module1.FTS_GetAcquisitionOption_ApodisationType(m_device.SpecIndex);
            settingsPanel_interferogram.Enable_CutInterferogram = 0 != options->cutInterferogram;
            settingsPanel_interferogram.CutInterferogram_MinOPD_cm = options->cutMinOPD_cm;
            settingsPanel_interferogram.CutInterferogram_MaxOPD_cm = options->cutMaxOPD_cm;
            settingsPanel_interferogram.Value_SmoothType = options->interferogramSmoothType;
            // The page's SmoothParam1 and SmoothParam2 map to the record's Parameter0 and
            // Parameter1.
            settingsPanel_interferogram.Value_SmoothParam1 = options->interferogramSmoothParameter0;
            settingsPanel_interferogram.Value_SmoothParam2 = options->interferogramSmoothParameter1;
            settingsPanel_interferogram.m_IsReadOnly = m_isReadOnly;
            settingsPanel_interferogram.StoreValuesToDialog();
        }

        private unsafe void ApplyPage_Interferogram()
        {
            acquisition_option_t* options = Options();
            settingsPanel_interferogram.ReadValuesFromDialog();
            Module1.FTS_SetAcquisitionOption_ApodisationType(m_device.SpecIndex, (byte)settingsPanel_interferogram.Value_ApodizationType);
            options->cutInterferogram = (byte)(settingsPanel_interferogram.Enable_CutInterferogram ? 1 : 0);
            options->cutMinOPD_cm = settingsPanel_interferogram.CutInterferogram_MinOPD_cm;
            options->cutMaxOPD_cm = settingsPanel_interferogram.CutInterferogram_MaxOPD_cm;
            options->interferogramSmoothType = settingsPanel_interferogram.Value_SmoothType;
            // The parameters are cast to ushort, so values outside 0 to 65535 do not survive the
            // write.
            options->interferogramSmoothParameter0 = (ushort)settingsPanel_interferogram.Value_SmoothParam1;
            options->interferogramSmoothParameter1 = (ushort)settingsPanel_interferogram.Value_SmoothParam2;
        }

        private unsafe void SetupPage_SpectrumCalculation()
        {
            ushort specIndex = m_device.SpecIndex;
            acquisition_option_t* options = Options();
            settingsPanel_spectrumCalculation.Value_ZeroFillFactor = (ushort)Module1.FTS_GetAcquisitionOption_ZeroFillFactor(specIndex);
            settingsPanel_spectrumCalculation.Value_PhaseCorrectionType = (ushort)Module1.FTS_GetAcquisitionOption_PhaseCorrectionType(specIndex);
            settingsPanel_spectrumCalculation.Value_SmoothType = options->spectrumSmoothType;
            settingsPanel_spectrumCalculation.Value_SmoothParam1 = options->spectrumSmoothParameter0;
            settingsPanel_spectrumCalculation.Value_SmoothParam2 = options->spectrumSmoothParameter1;
            settingsPanel_spectrumCalculation.Value_minWavenumber = options->minWavenumber;
            settingsPanel_spectrumCalculation.Value_maxWavenumber = options->maxWavenumber;
            // The instrument's wavenumber limits are only shown on the page;
            // ApplyPage_SpectrumCalculation does not write them back.
            settingsPanel_spectrumCalculation.Limit_minWavenumber = m_device.GetDeviceInterface().GetInstrumentProperty_MinWavenumber(specIndex);
            settingsPanel_spectrumCalculation.Limit_maxWavenumber = m_device.GetDeviceInterface().GetInstrumentProperty_MaxWavenumber(specIndex);
            settingsPanel_spectrumCalculation.Unit_xAxis = m_settings.SpectrumXAxisUnit;
            settingsPanel_spectrumCalculation.m_IsReadOnly = m_isReadOnly;
            settingsPanel_spectrumCalculation.StoreValuesToDialog();
        }

        private unsafe void ApplyPage_SpectrumCalculation()
        {
            ushort specIndex = m_device.SpecIndex;
            acquisition_option_t* options = Options();
            settingsPanel_spectrumCalculation.ReadValuesFromDialog();
            // Zero fill and phase correction are cast to byte for their setter functions. The
            // other values go into the record directly.
            Module1.FTS_SetAcquisitionOption_ZeroFillFactor(specIndex, (byte)settingsPanel_spectrumCalculation.Value_ZeroFillFactor);
            Module1.FTS_SetAcquisitionOption_PhaseCorrectionType(specIndex, (byte)settingsPanel_spectrumCalculation.Value_PhaseCorrectionType);
            options->spectrumSmoothType = settingsPanel_spectrumCalculation.Value_SmoothType;
            options->spectrumSmoothParameter0 = settingsPanel_spectrumCalculation.Value_SmoothParam1;
            options->spectrumSmoothParameter1 = settingsPanel_spectrumCalculation.Value_SmoothParam2;
            options->minWavenumber = settingsPanel_spectrumCalculation.Value_minWavenumber;
            options->maxWavenumber = settingsPanel_spectrumCalculation.Value_maxWavenumber;
        }

        private void SetupPage_AutoSave()
        {
            // The flag picks the record: true for the interferogram auto-save options, false for
            // the spectrum ones.
            ReadAutoStoreOptions(true, settingsPanel_autoSave.InterferogramSettings);
            ReadAutoStoreOptions(false, settingsPanel_autoSave.SpectrumSettings);
            settingsPanel_autoSave.m_IsReadOnly = m_isReadOnly;
            settingsPanel_autoSave.StoreValuesToDialog();
        }

        private void ApplyPage_AutoSave()
        {
            settingsPanel_autoSave.ReadValuesFromDialog();
            WriteAutoStoreOptions(true, settingsPanel_autoSave.InterferogramSettings);
            WriteAutoStoreOptions(false, settingsPanel_autoSave.SpectrumSettings);
        }

        private unsafe void ReadAutoStoreOptions(bool interferogram, AutoStoreOptions target)
        {
            autostore_option_t* options = Module1.FTS_GetAutoStoreOptions(m_device.SpecIndex, interferogram);
            target.Enabled = 0 != options->enabled;
            target.FileFormat = (SPECTRUM_FILE_FORMAT)options->fileFormat;
            target.FilesPerSubDirectory = options->filesPerSubDirectory;
            // Units are stored in the record as integers and turned into Unit objects here.
            target.XAxisUnit = Unit.Create(options->xAxisUnit);
            target.YAxisUnit = Unit.Create(options->yAxisUnit);
            // The text fields are read up to their first NUL byte as UTF-8.
            target.Directory = Spectrum.GetString(options->directory);
            target.FilePrefix = Spectrum.GetString(options->filePrefix);
            target.FileSuffix = Spectrum.GetString(options->fileSuffix);
        }

        private unsafe void WriteAutoStoreOptions(bool interferogram, AutoStoreOptions source)
        {
            autostore_option_t* options = Module1.FTS_GetAutoStoreOptions(m_device.SpecIndex, interferogram);
            options->enabled = (byte)(source.Enabled ? 1 : 0);
            options->fileFormat = (int)source.FileFormat;
            options->filesPerSubDirectory = source.FilesPerSubDirectory;
            // A null unit leaves the unit already in the record unchanged.
            if (null != source.XAxisUnit) options->xAxisUnit = source.XAxisUnit.ToInt();
            if (null != source.YAxisUnit) options->yAxisUnit = source.YAxisUnit.ToInt();
            // SetString writes at most size-1 bytes plus a terminator. The sizes 260 and 64
            // therefore must not exceed the buffers in autostore_option_t.
            Spectrum.SetString(options->directory, 260, source.Directory);
            Spectrum.SetString(options->filePrefix, 64, source.FilePrefix);
            Spectrum.SetString(options->fileSuffix, 64, source.FileSuffix);
        }
    }
}

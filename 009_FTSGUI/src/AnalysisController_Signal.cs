using System;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Controller for the detector signal view; it follows the analyzed device's gain and applies
    /// the user's gain choices.
    /// </summary>
    internal class AnalysisController_Signal: AnalysisController
    {
        OSADevice m_analyzedDevice;                 //< Used to setup list of controllable gainlevels and change gain setting

        float[] m_allowedGainLevels;                //< List of gainlevels the device are allowed to use
        float[] m_availableGainLevels;              //< List of all gainlevels the device can use

        /// <summary>
        /// -1 means no request is pending. Any other value is an index into m_allowedGainLevels
        /// that the device has not yet confirmed.
        /// </summary>
        int m_userRequestedGainLevel;               //< Track if user have recently changed requested gainlevel

        public AnalysisController_Signal(AnalysisView view, AnalysisManager model)
        {
            m_view = view;
            m_model = model;
            m_userRequestedGainLevel = -1;
        }

        public DetectorSignalData GetData()
        {
            return this.m_model.m_intensityData;
        }

        public void SetAnalyzedDevice(OSADevice device)
        {
            // Unregister events
            if (null != m_analyzedDevice)
            {
                m_analyzedDevice.OnChangeGainLevel -= new InstrumentGainLevelChange(this.OnChangeGainLevel);
                m_analyzedDevice.OnSensitivityChanged -= new DeviceEvent(this.OnSensitivityChanged);
            }

            m_analyzedDevice = device;

            m_analyzedDevice.OnChangeGainLevel += new InstrumentGainLevelChange(this.OnChangeGainLevel);
            m_analyzedDevice.OnSensitivityChanged += new DeviceEvent(this.OnSensitivityChanged);

            // The options are synced at once with the new device's current gain.
            OnChangeGainLevel(m_analyzedDevice);

            OnTraceChange();
        }

		#region implement AnalysisController
		public override void OnTraceChange()
        {
            if (m_model.IsEnabled_Signal())
            {
                m_model.Update_Intensity();
                m_view.UpdateResult();
                m_view.UpdateOptions();
            }
        }

		#endregion implement AnalysisController

		public virtual void OnActiveDeviceChange(ISpectrumDevice device)
		{
			OSADevice newActiveDevice = device as OSADevice;
			if (null != newActiveDevice)
			{
				SetAnalyzedDevice(newActiveDevice);
				// SetAnalyzedDevice already calls OnTraceChange, so switching devices refreshes
				// twice.
				OnTraceChange();
			}
		}

        /// <summary>
        /// Used to monitor gainlevel changes performed by the instrument 
        /// This event is triggered by the device itself - not the user
        /// </summary>
        /// <param name="device"></param>
        public void OnChangeGainLevel(IGainSwitchableDevice device)
        {
            if (m_model.IsEnabled_Signal())
            {
                m_view.UpdateOptions();
            }
        }

        public void OnSensitivityChanged(ISpectrumDevice device)
        {
            if (m_model.IsEnabled_Signal())
            {
                m_view.UpdateOptions();
            }
        }

        /// <summary>
        /// Called when going from 
        ///     a controllable state to a controllable state
        ///     or when activating the signal panel
        /// </summary>
        public void SetupAllowedGainLevels(ComboBox cb)
        {
            DeviceGain deviceGain = m_analyzedDevice.GetDeviceGainManager();

            if (deviceGain != null)
            {
                cb.Items.Clear();

                // Allowed levels fill the combo box. Available levels are indexed by the device's
                // raw gain index and are used to map that index to an allowed one.
                m_allowedGainLevels = deviceGain.LoadAllowedGainLevels();
                m_availableGainLevels = deviceGain.LoadAvailableGainLevels();

                if (m_allowedGainLevels != null &&
                    m_allowedGainLevels.Length > 0)
                {
                    // Populate with gainlevels allowed to be used
                    foreach (float gain in m_allowedGainLevels)
                    {
                         cb.Items.Add(NumberFormat.FormatGainLevel(gain));
                    }

                    SelectCurrentGainLevel(cb);
                }
            }
        }
        /// <summary>
        /// Tells whether the device currently uses automatic gain
        /// </summary>
        public Boolean IsAutoGain()
        {

            DeviceGain deviceGain = m_analyzedDevice.GetDeviceGainManager();

            if (deviceGain == null)
                return false;

            return deviceGain.IsAutoGain();
        }
        /// <summary>
        /// Called when OnChangeGainLevel is triggered
        /// </summary>
        /// <param name="cb_GainLevels"></param>
        public void UpdateCurrentGainLevel(ComboBox cb_GainLevels)
        {
            DeviceGain deviceGain = m_analyzedDevice.GetDeviceGainManager();
            if (deviceGain != null)
            {
                // Verify that we at least have same number of gains as last time we loaded up the combuox
                // If not we need to load up the allowed gain levels
                float[] loadedAllowedGainLevels = deviceGain.LoadAllowedGainLevels();

                // A change in the number of allowed levels means the combo box is stale and is
                // rebuilt; a change of values with the same count is not detected.
                if (m_allowedGainLevels != null &&
                    loadedAllowedGainLevels.Length == m_allowedGainLevels.Length)
                {
                    SelectCurrentGainLevel(cb_GainLevels);
                }
                else
                {
                    SetupAllowedGainLevels(cb_GainLevels);
                }
            }
        }


        /// <summary>
        /// Presents gainlevel last used in the given label
        /// </summary>
        public void UpdateLastUsedGainLevel(Label label)
        {
            // A gain below Double.Epsilon, including zero, is taken to mean that no gain has been
            // recorded yet.
            if (GetResult().LastUsedGainLevel < Double.Epsilon)
                label.Text = "Current Gain: N/A";
            else
            {
                label.Text = "Current Gain: " + NumberFormat.FormatGainLevel(GetResult().LastUsedGainLevel);
            }
        }

        /// <summary>
        /// Called when user selects a gainlevel in one of the comboxes
        /// </summary>
        /// <param name="newGainLevel"></param>
        public void OnUserChangeGainLevel(int newGainLevel)
        {
           // The index refers to m_allowedGainLevels and is mapped to the device's raw gain
           // index before being passed on to ApplyManualGain.
           if (newGainLevel >= 0 && newGainLevel < m_allowedGainLevels.Length)
            {
                DeviceGain deviceGain = m_analyzedDevice.GetDeviceGainManager();
                if(deviceGain != null)
                {
                    try
                    {
                       
                        deviceGain.ApplyManualGain((ushort)ConvertAllowedGainLevelIndexToGainLevelIndex(newGainLevel));
                        m_view.UpdateOptions();
                        // Recorded only after the device accepted the request, so
                        // SelectCurrentGainLevel keeps the user's choice until the device reports
                        // it.
                        m_userRequestedGainLevel = newGainLevel;

                    }
                    catch (ArgumentException e)
                    {
                        MessageBox.Show(@"Failed to set gain level. Error given: " + e.Message,
                            "Failed to change gain",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        public void OnUserToggleAutomaticGain(Boolean useAutomaticGain)
        {
            DeviceGain deviceGain = m_analyzedDevice.GetDeviceGainManager();
            if (deviceGain != null)
            {
                try
                {
                    if (useAutomaticGain)
                    {
                        deviceGain.ApplyAutoGain();
                    }
                    else
                    {
                        // Leaving automatic mode fixes the gain at whatever level the device is
                        // using now.
                        deviceGain.ApplyManualGain(deviceGain.CurrentGainIndex());
                    }
                }
                catch (ArgumentException e)
                {
                    MessageBox.Show(@"Failed to set gain level. Error given: " + e.Message,
                        "Failed to change gain",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                // Runs even after a failure, so the checkbox goes back to the device's real state.
                m_view.UpdateOptions();
            }
        }


        // Helpers
        private void SelectCurrentGainLevel(ComboBox cb_GainLevels)
        {
            try
            {
                DeviceGain deviceGain = GetDeviceGainManager();
                if (deviceGain == null)
                    return;

                int currentSelectedGainLevel = ConvertGainLevelIndexToAllowedGainLevelIndex(deviceGain.CurrentGainIndex());

                // Follow the device unless a pending user request has not yet taken effect
                if (m_userRequestedGainLevel < 0 || m_userRequestedGainLevel == currentSelectedGainLevel)
                {
                    // An unmatched gain (-1) falls back to the first entry.
                    currentSelectedGainLevel = Math.Max(0, currentSelectedGainLevel);

                    if (currentSelectedGainLevel != cb_GainLevels.SelectedIndex &&
                        currentSelectedGainLevel < cb_GainLevels.Items.Count)
                    {
                        cb_GainLevels.SelectedIndex = currentSelectedGainLevel;
                    }

                    m_userRequestedGainLevel = -1;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a gain index outside m_availableGainLevels, leaves the
                // combo box with no selection.
                cb_GainLevels.SelectedIndex = -1;
            }  
        }

        private int ConvertGainLevelIndexToAllowedGainLevelIndex(ushort curGainIndex)
        {
            double curGainLevel = m_availableGainLevels[curGainIndex];
            // Find current gain level in m_allowedGainLevels in order to set ComboxBox currently selected index to correct place
            uint i = 0, j = (uint)m_allowedGainLevels.Length;
            for (; i < j; i++)
            {
                // Levels match within 0.1, which allows for float rounding when comparing values
                // stored as float against a double.
                if (Math.Abs(m_allowedGainLevels[i] - curGainLevel) < 0.1)  //< The gain levels are in dB and should have a differense of 10dB at most
                    return (int)i;
            }
            return -1;
        }
        private int ConvertAllowedGainLevelIndexToGainLevelIndex(int allowedIndex)
        {
            for (int i = 0; i < m_availableGainLevels.Length; i++)
            {
                if (Math.Abs(m_availableGainLevels[i] - m_allowedGainLevels[allowedIndex]) < 0.1)
                    return i;
            }
            // not found, set default index, as the acquisition settings panel does
            return 0;
        }
        private DetectorSignalData GetResult()
        {
            return this.m_model.m_result.GetResult(typeof(DetectorSignalData)) as DetectorSignalData;
        }

        private DeviceGain GetDeviceGainManager()
        {
            return m_analyzedDevice.GetDeviceGainManager();
        }

    }
}

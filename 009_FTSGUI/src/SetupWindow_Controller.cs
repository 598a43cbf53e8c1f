/*
 * Backs the setup window with the shared user settings object. It fills the peak-track wavenumber
 * range when either bound is unset, taking it from the active trace, else from the active spectrum
 * device, else from a fixed range. It also toggles between basic and advanced user mode and
 * restores defaults for the settings and every device.
 */
using System;
using System.Linq;

using FTSCommon;

using System.Windows.Forms;

namespace FTSGUI
{
    internal class SetupWindow_Controller : DataDependentUIController
    {
        public UserSettings GetUserSettings()
        {
            return m_settings;
        }
        public void    SetupPeakTrackSettings()
        {
            PeakFindSettings ps = m_settings.m_analysisSettings[typeof(PeakTrackAnalysis)] as PeakFindSettings;
            // A negative bound marks the range as unset, so a range the user already chose is
            // kept. Only an unset range is filled, trying each source in turn.
            if (ps.minWavenumber < 0 || ps.maxWavenumber < 0) //Don´t overwrite user settings
            {
                if (!SetupPeakTrackSettings_FromActiveTrace(ps))
                {
                    if (!SetupPeakTrackSettings_FromActiveDevice(ps))
                    {
                        // This is the fallback when there is neither a usable active trace nor an
                        // active spectrum device.
                        ps.minWavenumber = 1818;
                        ps.maxWavenumber = 33333;
                    }
                }
            }
        }

        protected bool SetupPeakTrackSettings_FromActiveTrace(PeakFindSettings peakTrackSetting)
        {
            try
            {
                TraceData td = m_spectrumTraces.GetTraceData(m_spectrumTraces.ActiveTraceIdx);
                if (null != td && !td.IsEmpty())
                {
                    // Both ends are converted from the trace's own x-axis unit. A wavelength axis
                    // turns into reciprocal wavenumbers, so its larger end becomes the smaller
                    // wavenumber, and the two values are reordered below.
                    peakTrackSetting.minWavenumber = new Unit_X_wavenumbers().ConvertValueTo(td.XMin(), td.GetXAxisUnit(), new AtmosphericEnvironment());
                    peakTrackSetting.maxWavenumber = new Unit_X_wavenumbers().ConvertValueTo(td.XMax(), td.GetXAxisUnit(), new AtmosphericEnvironment());
                    MinMax.Order(ref peakTrackSetting.minWavenumber, ref peakTrackSetting.maxWavenumber);
                    return true;
                }
            }
            catch (System.Exception)
            {
                // Any failure while reading or converting the trace returns false, so the caller
                // falls back to the device limits.
                return false;
            }
            return false;
        }

        protected bool SetupPeakTrackSettings_FromActiveDevice(PeakFindSettings peakTrackSetting)
        {
            ISpectrumDevice sd = m_deviceMgr.GetActiveISpectrumDevice();
            if (null != sd)
            {
                // The device limits are taken as nanometres in air. Because wavenumber is the
                // reciprocal of wavelength, the maximum wavelength gives the minimum wavenumber.
                peakTrackSetting.minWavenumber = new Unit_X_wavenumbers().ConvertValueTo(sd.MaximumWavelength(), new Unit_X_nm_air(), new AtmosphericEnvironment());
                peakTrackSetting.maxWavenumber = new Unit_X_wavenumbers().ConvertValueTo(sd.MinimumWavelength(), new Unit_X_nm_air(), new AtmosphericEnvironment());
                return true;
            }
            return false;
        }


        public string GetUserXPModeButtonText()
        {
            if(FTSCommon.USER_XP_LEVEL.BASIC == m_settings.basicSettings.userXPMode)
            {
                return "Switch to Advanced Mode";
            }
            else
            {
                return "Switch to Basic Mode";
            }
        }

        public void    ToggleUserXPMode()
        {
            var idcs = m_settings.basicSettings;

            if(FTSCommon.USER_XP_LEVEL.BASIC == idcs.userXPMode)
            {
                idcs.userXPMode = FTSCommon.USER_XP_LEVEL.ADVANCED;
            }
            else
            {
                idcs.userXPMode = FTSCommon.USER_XP_LEVEL.BASIC;
            }
        }

        /// <summary>
        /// Resets the settings and also every spectrum device and single-value device of the given
        /// manager, not only the active one.
        /// </summary>
        public void RestoreDefaultSettings(DeviceManager dm)
        {
            m_settings.SetToDefault();
            foreach(var sd in dm.GetAllSpectrumDevices())
                sd.ResetToDefaultSettings();
            foreach (var svd in dm.GetAllSingleValueDevices())
                svd.ResetToDefaultSettings();
        }
    }
}

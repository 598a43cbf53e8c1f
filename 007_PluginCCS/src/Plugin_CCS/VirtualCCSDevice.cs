/*
 * Simulates a CCS spectrometer with 3648 pixels so the host can work without hardware. init sets
 * fixed identity strings, a linear wavelength axis, an amplitude correction curve and the spectrum
 * calculator, and must run before acquisition or GetSpectrum. Starting an acquisition arms a
 * one-shot System.Timers.Timer. Each tick builds four peaks plus noise into m_pAmplitudeData,
 * raises OnRetrievedSpectrum and, in continuous mode, arms the timer again. GetSpectrum copies the
 * wavelength and amplitude arrays into a reused CCSSpectrum for the caller, while m_Status drives
 * the timer and the running queries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Timers;
using System.Xml.Linq;
using FTSCommon;

namespace Plugin_CCS
{
    internal class VirtualCCSDevice : CCSDeviceBase, IWavelengthCalibratedDevice, IDisposable
    {
        public VirtualCCSDevice()
        {
            // AutoReset is false, so each enable yields one tick. Continuous mode re-enables the
            // timer at the end of OnAcquisitionUpdate, so the next tick waits until the previous
            // spectrum is built.
            this.m_AcquisitionUpdateTimer = new Timer();
            this.m_AcquisitionUpdateTimer.Elapsed += this.OnAcquisitionUpdate;
            this.m_AcquisitionUpdateTimer.Enabled = false;
            this.m_AcquisitionUpdateTimer.AutoReset = false;
            this.m_ResourceString = "123456789";
            // Every per-pixel array holds 3648 entries; init and OnAcquisitionUpdate loop over
            // exactly that many.
            this.m_pAmplitudeData = new double[3648];
            this.m_isSpectrumSaturated = false;
            this.m_pWavelengthData = new double[3648];
            this.m_pCCSSpectrum = new CCSSpectrum(3648U, true, false);
            this.m_pUserAmplitudeCorrectionData = new double[3648];
            this.m_DeviceStatus = DeviceStatus.DeviceStatus_Idle;
            this.m_DeviceHealthLevel = DeviceHealthLevel.Good;
            this.m_Status = CCSDeviceBase.Status.Is_Stopped;
            this.m_IntegrationTime_ms_Max = 60000.0;
            this.m_IntegrationTime_ms_Min = 0.01;
            this.m_XAxisUnit = new Unit_X_nm_air();
            this.m_YAxisUnit = new Unit_Y_Intensity();
            this.m_TriggerMode = CCSDeviceBase.TRIGGER_MODE.Software;
            this.m_pCCS_Settings = new CCS_Settings(this);
            // Not connected until the plugin's AddVirtualDevice calls SetConnected(true).
            this.m_Connected = false;
        }

        /// <summary>
        /// Release only stops any running acquisition; there is no hardware handle to close.
        /// </summary>
        private void ReleaseDevice()
        {
            this.CancelAcquisition();
        }

        private void DisposeDevice()
        {
            this.ReleaseDevice();
        }

        public void SetConnected([MarshalAs(UnmanagedType.U1)] bool connected)
        {
            this.m_Connected = connected;
        }

        public override void GetSpectrum(TraceData_Spectrum spectrum)
        {
            // The same CCSSpectrum object is filled on every call before SetData receives it.
            this.m_pCCSSpectrum.xValueFormat = ValueFormat.VALUE_FORMAT_ARRAY;
            this.m_pCCSSpectrum.Length = (uint)this.m_pAmplitudeData.Length;
            this.m_pCCSSpectrum.xAxisUnit = (uint)this.m_XAxisUnit.ToInt();
            this.m_pCCSSpectrum.InstrumentModel = this.GetDeviceModel();
            // The y unit follows the calculator's correction flag; the calculator is created in
            // init, so this needs init to have run.
            bool enableAmplitudeCorrection = this.m_CCSSpectrumCalculator.EnableAmplitudeCorrection;
            if (enableAmplitudeCorrection)
            {
                this.m_pCCSSpectrum.yAxisUnit = (uint)new Unit_Y_CalibratedIntensity().ToInt();
            }
            else
            {
                this.m_pCCSSpectrum.yAxisUnit = (uint)new Unit_Y_Intensity().ToInt();
            }
            int num = 0;
            bool flag = 0 < this.m_pAmplitudeData.Length;
            if (flag)
            {
                do
                {
                    // Wavelength and amplitude share index num and are narrowed from double to
                    // float per pixel.
                    this.m_pCCSSpectrum.set_X((uint)num, (float)this.m_pWavelengthData[num]);
                    this.m_pCCSSpectrum.set_Value((uint)num, (float)this.m_pAmplitudeData[num]);
                    num++;
                }
                while (num < this.m_pAmplitudeData.Length);
            }
            this.m_pCCSSpectrum.InstrumentSerial = this.GetSerial();
            this.m_pCCSSpectrum.IntegrationTime_s = this.IntegrationTime_ms * 0.001;
            // After init these are the first and last wavelengths, 200 and 1111.75.
            this.m_pCCSSpectrum.XMin = this.m_pWavelengthData[0];
            this.m_pCCSSpectrum.XMax = this.m_pWavelengthData[this.m_pWavelengthData.Length - 1];
            this.m_pCCSSpectrum.UpdateYLimits();
            // The timestamps record when GetSpectrum runs, not when the tick produced the data.
            DateTime_SpectrumFormat dateTime_SpectrumFormat = new DateTime_SpectrumFormat(DateTime.Now);
            this.m_pCCSSpectrum.Date = dateTime_SpectrumFormat.GetDate();
            this.m_pCCSSpectrum.Time = dateTime_SpectrumFormat.GetTime();
            this.m_pCCSSpectrum.UTCTime = dateTime_SpectrumFormat.GetUTCTime();
            spectrum.SetData(this.m_pCCSSpectrum);
            // A finished single acquisition has already set the status to stopped, so this message
            // is also set after a completed single shot.
            bool flag2 = CCSDeviceBase.Status.Is_Stopped == this.m_Status;
            if (flag2)
            {
                this.m_ErrorMessage = "Acquisition Stopped.";
            }
        }

        public override void ResetDevice()
        {
        }

        public override void ResetToDefaultSettings()
        {
        }

        public override DeviceSetupPanel GetDeviceSetupPanel()
        {
            CCSDeviceSetupPanel ccsdeviceSetupPanel = new CCSDeviceSetupPanel();
            ccsdeviceSetupPanel.RegisterDevice(this);
            return ccsdeviceSetupPanel;
        }

        public override DeviceSetupPanel GetSmallDeviceSetupPanel()
        {
            CCSSmallDeviceSetupPanel ccssmallDeviceSetupPanel = new CCSSmallDeviceSetupPanel();
            ccssmallDeviceSetupPanel.RegisterDevice(this);
            return ccssmallDeviceSetupPanel;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool init()
        {
            this.m_DeviceModel = "Virtual_CCS_Device";
            this.m_SerialNumber = "VCCS1234567890";
            this.m_DeviceLabel = "My virtual CCS";
            this.m_FirmwareRevision = "1.2.3.4";
            // This goes through the property setter, which also sets the timer interval, so the
            // timer must already exist, as the constructor ensures.
            this.IntegrationTime_ms = 210.0;
            int num = 0;
            do
            {
                // Linear axis of 0.25 per pixel from 200: pixel 0 is 200, pixel 100 is 225, pixel
                // 3647 is 1111.75.
                this.m_pWavelengthData[num] = (double)num * 0.25 + 200.0;
                num++;
            }
            while ((long)num < 3648L);
            this.m_MinWavelengthDevice = this.m_pWavelengthData[0];
            this.m_MaxWavelengthDevice = this.m_pWavelengthData[3647];
            int num2 = 0;
            // num3 runs from -3648 in steps of 2, so t = num3/3648 goes from -1 to 3646/3648 and
            // is 0 at pixel 1824.
            int num3 = -3648;
            do
            {
                double num4 = (double)num3 / 3648.0;
                num4 *= num4;
                // (t^4 + 0.02) * 49 forms a bowl: 49.98 at pixel 0, 0.98 at pixel 1824, rising
                // again toward the last pixel.
                this.m_pUserAmplitudeCorrectionData[num2] = (num4 * num4 + 0.02) * 49.0;
                num2++;
                num3 += 2;
            }
            while ((long)num2 < 3648L);
            // Correction starts disabled, so GetSpectrum reports plain intensity until it is
            // switched on.
            this.m_CCSSpectrumCalculator = new CCSSpectrumCalculator(3648U, this.m_pUserAmplitudeCorrectionData, this.m_pWavelengthData, this.m_MinWavelengthDevice, this.m_MaxWavelengthDevice)
            {
                EnableAmplitudeCorrection = false
            };
            this.m_WavelengthCalibrationPoints = new List<PixelWavelengthData>();
            // Four fixed pixel and wavelength pairs, matching the minimum of four that
            // GetMinimumNumberOfCalibrationPoints reports.
            this.m_WavelengthCalibrationPoints.Add(new PixelWavelengthData(200, 100.15));
            this.m_WavelengthCalibrationPoints.Add(new PixelWavelengthData(850, 200.15));
            this.m_WavelengthCalibrationPoints.Add(new PixelWavelengthData(1200, 600.15));
            this.m_WavelengthCalibrationPoints.Add(new PixelWavelengthData(2050, 80.15));
            return true;
        }

        public override double IntegrationTime_ms
        {
            get
            {
                // Stored in seconds; the getter converts back through m_From_s_to_ms.
                return this.m_IntegrationTime_s * m_From_s_to_ms;
            }
            set
            {
                double num = value * 0.001;
                this.m_IntegrationTime_s = num;
                // Above 1 ms the timer waits 1.1 times the integration time, 10 % longer than the
                // simulated exposure. At 1 ms or less the interval is fixed at 1.1 ms.
                bool flag = num > 0.001;
                if (flag)
                {
                    this.m_AcquisitionUpdateTimer.Interval = num * m_From_s_to_ms * 1.1;
                }
                else
                {
                    this.m_AcquisitionUpdateTimer.Interval = 1.1;
                }
            }
        }

        public override XElement Configuration
        {
            get
            {
                // Delegated to the CCS_Settings object created with this device in the
                // constructor.
                return this.m_pCCS_Settings.Configuration;
            }
            set
            {
                this.m_pCCS_Settings.Configuration = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsConnected()
        {
            return this.m_Connected;
        }

        public override CCSDeviceBase.TRIGGER_MODE TriggerMode
        {
            get
            {
                return this.m_TriggerMode;
            }
            set
            {
                this.m_TriggerMode = value;
            }
        }

        public override List<PixelWavelengthData> GetWavelengthCalibrationPoints()
        {
            // The stored list itself is returned, not a copy, and the setter keeps the caller's
            // list, so both sides edit the same points.
            return this.m_WavelengthCalibrationPoints;
        }

        public override void SetWavelengthCalibrationPoints(List<PixelWavelengthData> list)
        {
            this.m_WavelengthCalibrationPoints = list;
        }

        public override int GetMinimumNumberOfCalibrationPoints()
        {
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
                this.m_bEnableUserWavelengthCalibration = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningAcquisition()
        {
            int num;
            switch (this.m_Status)
            {
                // Both running states count as running; any other status returns false.
                case CCSDeviceBase.Status.Is_SingleAcquisitionRunning:
                case CCSDeviceBase.Status.Is_ContinuousAcquisitionRunning:
                    num = 1;
                    break;
                default:
                    num = 0;
                    break;
            }
            return (byte)num != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningSingleAcquisition()
        {
            return (byte)((this.m_Status == CCSDeviceBase.Status.Is_SingleAcquisitionRunning) ? 1 : 0) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRunningContinuousAcquisition()
        {
            return (byte)((this.m_Status == CCSDeviceBase.Status.Is_ContinuousAcquisitionRunning) ? 1 : 0) != 0;
        }

        public override int StartSingleAcquisition()
        {
            // The first tick arrives one timer interval after this call.
            this.m_AcquisitionUpdateTimer.Enabled = true;
            this.m_Status = CCSDeviceBase.Status.Is_SingleAcquisitionRunning;
            this.m_ErrorMessage = "Single Acquisition Started.";
            return 0;
        }

        public override int StartContinuousAcquisition()
        {
            this.m_AcquisitionUpdateTimer.Enabled = true;
            this.m_Status = CCSDeviceBase.Status.Is_ContinuousAcquisitionRunning;
            this.m_ErrorMessage = "Continuous Acquisition Started.";
            return 0;
        }

        public override int CancelAcquisition()
        {
            this.m_AcquisitionUpdateTimer.Enabled = false;
            this.m_DeviceStatus = DeviceStatus.DeviceStatus_Idle;
            this.m_Status = CCSDeviceBase.Status.Is_Stopped;
            this.m_ErrorMessage = "Acquisition Stopped.";
            return 0;
        }

        public override double GetAcquisitionProgress()
        {
            // Always 0; the simulated acquisition reports no progress.
            return 0.0;
        }

        /// <summary>
        /// The virtual device has no VISA resource, so no resource refers to it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe override bool IsSameCCSDevice(sbyte* resourceStringToCheck)
        {
            return false;
        }

        public virtual double[] GetWavelengthCalibration()
        {
            // The internal array is returned, so a caller's changes alter the wavelengths of later
            // spectra.
            return this.m_pWavelengthData;
        }

        public virtual Unit WavelengthCalibration_yAxisUnit
        {
            get
            {
                return this.m_YAxisUnit;
            }
        }

        protected override void OnAcquisitionUpdate(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread when the timer elapses. A single acquisition is marked
            // stopped first, so listeners of OnRetrievedSpectrum already see it as finished.
            bool flag = CCSDeviceBase.Status.Is_SingleAcquisitionRunning == this.m_Status;
            if (flag)
            {
                this.m_Status = CCSDeviceBase.Status.Is_Stopped;
            }
            // A new generator per tick; the noise term Next(1000000)/1e8 lies in [0, 0.01).
            Random random = new Random();
            int num = 0;
            do
            {
                double[] array;
                // Each pixel sums four peaks at pixels 600, 1300, 1650 and 2360 with their widths
                // and heights, adds noise, then multiplies by the calculator's correction for that
                // pixel.
                this.m_pAmplitudeData[num] = this.calc_peak(num, 600, 80, 0.75);
                array = this.m_pAmplitudeData;
                array[num] = this.calc_peak(num, 1300, 220, 0.5) + array[num];
                array = this.m_pAmplitudeData;
                array[num] = this.calc_peak(num, 1650, 175, 0.45) + array[num];
                array = this.m_pAmplitudeData;
                array[num] = this.calc_peak(num, 2360, 30, 0.3) + array[num];
                array = this.m_pAmplitudeData;
                array[num] = (double)random.Next(1000000) / 100000000.0 + array[num];
                double[] array2 = this.m_pAmplitudeData;
                array2[num] = this.m_CCSSpectrumCalculator.GetAmplitudeCorrectionForIndex((uint)num) * array2[num];
                num++;
            }
            while ((long)num < 3648L);
            // The event is raised only when a handler is subscribed.
            bool flag2 = null != this.OnRetrievedSpectrum;
            if (flag2)
            {
                this.OnRetrievedSpectrum(this);
            }
            bool flag3 = CCSDeviceBase.Status.Is_ContinuousAcquisitionRunning == this.m_Status;
            if (flag3)
            {
                // The one-shot timer is armed again only after the handlers return, and only while
                // the status is still continuous, so a cancel during the tick ends the loop.
                this.m_AcquisitionUpdateTimer.Enabled = true;
            }
        }

        private double calc_peak(int idx, int center, int width, double height)
        {
            // A Lorentz-shaped peak: full height at center, half height at center ± width.
            // Example: idx 680, center 600, width 80 gives x = 1 and 0.75 / 2 = 0.375.
            double num = (double)(idx - center) / (double)width;
            return height / (num * num + 1.0);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths stop any running acquisition; DisposeDevice only forwards to
            // ReleaseDevice.
            if (disposing)
            {
                this.DisposeDevice();
                return;
            }
            this.ReleaseDevice();
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected string m_ResourceString;

        /// <summary>
        /// Matches the 3648 literals used for array sizes and loops.
        /// </summary>
        private const uint VIRTUAL_CCS_SERIES_NUM_PIXELS = 3648U;

        /// <summary>
        /// Matches the 4 returned by GetMinimumNumberOfCalibrationPoints.
        /// </summary>
        private const uint m_CCS_SERIES_MIN_NUM_USR_ADJ = 4U;

        /// <summary>
        /// Matches the 10 returned by GetMaximumNumberOfCalibrationPoints.
        /// </summary>
        private const uint m_CCS_SERIES_MAX_NUM_USR_ADJ = 10U;

        private Unit_X_nm_air m_XAxisUnit;

        private Unit_Y_Intensity m_YAxisUnit;

        private double[] m_pUserAmplitudeCorrectionData;

        /// <summary>
        /// Set only through SetConnected and reported by IsConnected.
        /// </summary>
        private bool m_Connected;
    }
}

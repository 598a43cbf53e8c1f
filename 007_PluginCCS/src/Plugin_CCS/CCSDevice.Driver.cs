using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using FTSCommon;

namespace Plugin_CCS
{
    /// <summary>
    /// The driver half of CCSDevice: opening the VISA resource, reading the identity, the
    /// wavelength and amplitude-correction data and the user calibration points, and the polling
    /// thread that reads finished scans.
    /// </summary>
    unsafe partial class CCSDevice
    {
        // pixels of the CCS line camera
        const uint CCS_SERIES_NUM_PIXELS = 3648;
        // driver status bits (tlccs_getDeviceStatus): scan data are ready for transfer
        const int TLCCS_STATUS_SCAN_TRANSFER = 0x0010;
        // amplitude correction read from the device's non-volatile memory
        const int ACOR_FROM_NVMEM = 1;
        const int VI_ON = 1;
        // buffer size of the identification strings
        const int ID_TXT_SIZE = 256;
        // pause between two status queries of the polling thread
        const int POLL_INTERVAL_ms = 2;

        /// <summary>
        /// Keeps a copy of the VISA resource string; the device is opened by init.
        /// </summary>
        public CCSDevice(sbyte* resourceString)
        {
            int length = 0;
            while (0 != resourceString[length])
            {
                length++;
            }
            m_ResourceString = (sbyte*)Module1.@new(length + 1);
            Buffer.MemoryCopy(resourceString, m_ResourceString, length + 1, length + 1);
            m_pAmplitudeData_CCS = (double*)Module1.@new(sizeof(double) * (int)CCS_SERIES_NUM_PIXELS);
            m_pAmplitudeData = new double[CCS_SERIES_NUM_PIXELS];
            m_pWavelengthData = new double[CCS_SERIES_NUM_PIXELS];
            m_pUserAmplitudeCorrectionData = new double[CCS_SERIES_NUM_PIXELS];
            m_pCCSSpectrum = new CCSSpectrum(CCS_SERIES_NUM_PIXELS, true, false);
            m_pCCS_Settings = new CCS_Settings(this);
            m_WavelengthCalibrationPoints = new List<PixelWavelengthData>();
            m_LockInstrumentHandle = new object();
            m_LockDataHandle = new object();
            m_bCanWriteData = true;
            m_intervalCounter = new AcquisitionIntervalCounter();
            m_Status = Status.Is_Stopped;
            m_DeviceStatus = DeviceStatus.DeviceStatus_Idle;
            m_DeviceHealthLevel = DeviceHealthLevel.Good;
            m_TriggerMode = TRIGGER_MODE.Software;
            m_IntegrationTime_ms_Max = 60000.0;
            m_IntegrationTime_ms_Min = 0.01;
            m_WavelengthCalibrationMode = 0;
            // The thread waits on the handle until an acquisition is started.
            m_WaitForDoCheckDataIsAvailableHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            m_CheckDataIsAvailableThread = new Thread(CheckDataIsAvailable);
            m_CheckDataIsAvailableThread.IsBackground = true;
            m_CheckDataIsAvailableThread.Start();
        }

        /// <summary>
        /// Opens the device, reads its identity, integration time, factory wavelength data and
        /// amplitude correction, and builds the spectrum calculator. False if the device cannot be
        /// opened or read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool init()
        {
            m_InstrumentHandle = (uint*)Module1.@new(sizeof(uint));
            if (!IsDeviceStatusOK(Module1.tlccs_init(m_ResourceString, VI_ON, VI_ON, m_InstrumentHandle), 1))
            {
                Module1.delete(m_InstrumentHandle);
                m_InstrumentHandle = null;
                return false;
            }
            sbyte* manufacturer = stackalloc sbyte[ID_TXT_SIZE];
            sbyte* deviceName = stackalloc sbyte[ID_TXT_SIZE];
            sbyte* serial = stackalloc sbyte[ID_TXT_SIZE];
            sbyte* firmware = stackalloc sbyte[ID_TXT_SIZE];
            sbyte* driver = stackalloc sbyte[ID_TXT_SIZE];
            double integrationTime_s = 0;
            if (!IsDeviceStatusOK(Module1.tlccs_identificationQuery(*m_InstrumentHandle, manufacturer, deviceName, serial, firmware, driver), 2) ||
                !IsDeviceStatusOK(Module1.tlccs_getIntegrationTime(*m_InstrumentHandle, &integrationTime_s), 3) ||
                !InitWavelengthData())
            {
                closeInstrument();
                return false;
            }
            m_DeviceModel = new string(deviceName);
            m_SerialNumber = new string(serial);
            m_FirmwareRevision = new string(firmware);
            m_DeviceLabel = new string(manufacturer) + " " + m_DeviceModel;
            m_IntegrationTime_s = integrationTime_s;
            fixed (double* pCorrection = m_pUserAmplitudeCorrectionData)
            {
                IsDeviceStatusOK(Module1.tlccs_getAmplitudeData(*m_InstrumentHandle, pCorrection, 0, (int)CCS_SERIES_NUM_PIXELS, ACOR_FROM_NVMEM), 4);
            }
            m_CCSSpectrumCalculator = new CCSSpectrumCalculator(CCS_SERIES_NUM_PIXELS, m_pUserAmplitudeCorrectionData, m_pWavelengthData, m_MinWavelengthDevice, m_MaxWavelengthDevice);
            GetWavelengthCalibrationPoints();
            m_ErrorMessage = "";
            return true;
        }

        /// <summary>
        /// True if resourceStringToCheck names the VISA resource of this device.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsSameCCSDevice(sbyte* resourceStringToCheck)
        {
            return new string(resourceStringToCheck) == new string(m_ResourceString);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsConnected()
        {
            return null != m_InstrumentHandle;
        }

        /// <summary>
        /// Reads the user calibration points stored in the device; null if it has none or cannot
        /// be read.
        /// </summary>
        public override List<PixelWavelengthData> GetWavelengthCalibrationPoints()
        {
            if (null == m_InstrumentHandle)
            {
                return null;
            }
            int maxPoints = GetMaximumNumberOfCalibrationPoints();
            int* pixels = stackalloc int[maxPoints];
            double* wavelengths = stackalloc double[maxPoints];
            int count = 0;
            bool ok;
            lock (m_LockInstrumentHandle)
            {
                ok = IsDeviceStatusOK(Module1.tlccs_getUserCalibrationPoints(*m_InstrumentHandle, pixels, wavelengths, &count), 5);
            }
            if (!ok)
            {
                return null;
            }
            m_WavelengthCalibrationPoints = new List<PixelWavelengthData>();
            for (int i = 0; i < count; i++)
            {
                m_WavelengthCalibrationPoints.Add(new PixelWavelengthData(pixels[i], wavelengths[i]));
            }
            return m_WavelengthCalibrationPoints;
        }

        /// <summary>
        /// Stores the points as the device's user calibration; the outcome shows in
        /// GetInstrumentHealth and GetErrorMessage. With the user calibration on, the wavelength
        /// data are read again.
        /// </summary>
        public override void SetWavelengthCalibrationPoints(List<PixelWavelengthData> list)
        {
            if (null == m_InstrumentHandle)
            {
                return;
            }
            int* pixels = stackalloc int[list.Count];
            double* wavelengths = stackalloc double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                pixels[i] = list[i].Pixel;
                wavelengths[i] = list[i].Wavelength;
            }
            bool ok;
            lock (m_LockInstrumentHandle)
            {
                ok = IsDeviceStatusOK(Module1.tlccs_setWavelengthData(*m_InstrumentHandle, pixels, wavelengths, list.Count), 6);
            }
            if (ok)
            {
                m_WavelengthCalibrationPoints = list;
                if (m_bEnableUserWavelengthCalibration && InitWavelengthData())
                {
                    m_CCSSpectrumCalculator.SetWavelengthData(m_pWavelengthData);
                }
            }
        }

        /// <summary>
        /// Reads the wavelength of every pixel from the data set of m_WavelengthCalibrationMode
        /// (0 factory, 1 user) together with the device's wavelength range.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool InitWavelengthData()
        {
            if (null == m_InstrumentHandle)
            {
                return false;
            }
            double minWavelength = 0;
            double maxWavelength = 0;
            bool ok;
            lock (m_LockInstrumentHandle)
            {
                fixed (double* pWavelength = m_pWavelengthData)
                {
                    ok = IsDeviceStatusOK(Module1.tlccs_getWavelengthData(*m_InstrumentHandle, m_WavelengthCalibrationMode, pWavelength, &minWavelength, &maxWavelength), 7);
                }
            }
            if (ok)
            {
                m_MinWavelengthDevice = minWavelength;
                m_MaxWavelengthDevice = maxWavelength;
            }
            return ok;
        }

        /// <summary>
        /// VISA status convention as in CCSDevicePlugin; in addition the device health and error
        /// message follow the status of the last driver call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsDeviceStatusOK(int viStatus, int line)
        {
            if (viStatus == 0)
            {
                m_DeviceHealthLevel = DeviceHealthLevel.Good;
                return true;
            }
            sbyte* description = stackalloc sbyte[(int)DESCRIPTION_TXT_SIZE];
            description[0] = 0;
            if (null != m_InstrumentHandle)
            {
                Module1.tlccs_error_message(*m_InstrumentHandle, viStatus, description);
            }
            m_ErrorMessage = String.Format("ViStatus 0x{0:X8}: {1}", viStatus, new string(description));
            m_DeviceHealthLevel = (viStatus > 0) ? DeviceHealthLevel.Warning : DeviceHealthLevel.Error;
            System.Diagnostics.Debug.WriteLine("ViStatus {0} in {1} at {2}", viStatus, "CCSDevice.cpp", line);
            return viStatus > 0;
        }

        /// <summary>
        /// Polling thread: while an acquisition runs (wait handle set) it asks the driver whether a
        /// scan is ready, reads it when the last spectrum has been taken (m_bCanWriteData), applies
        /// the amplitude correction and reports the spectrum.
        /// </summary>
        private void CheckDataIsAvailable()
        {
            while (true)
            {
                m_WaitForDoCheckDataIsAvailableHandle.WaitOne();
                bool bNewData = false;
                lock (m_LockDataHandle)
                {
                    if (m_bCanWriteData)
                    {
                        lock (m_LockInstrumentHandle)
                        {
                            int deviceStatus = 0;
                            if (null != m_InstrumentHandle &&
                                IsDeviceStatusOK(Module1.tlccs_getDeviceStatus(*m_InstrumentHandle, &deviceStatus), 8) &&
                                0 != (deviceStatus & TLCCS_STATUS_SCAN_TRANSFER) &&
                                IsDeviceStatusOK(Module1.tlccs_getScanData(*m_InstrumentHandle, m_pAmplitudeData_CCS), 9))
                            {
                                bool isSaturated = false;
                                for (uint i = 0; i < CCS_SERIES_NUM_PIXELS; i++)
                                {
                                    // raw values are relative to the full scale 1.0
                                    isSaturated |= m_pAmplitudeData_CCS[i] >= 1.0;
                                    m_pAmplitudeData[i] = m_pAmplitudeData_CCS[i] * m_CCSSpectrumCalculator.GetAmplitudeCorrectionForIndex(i);
                                }
                                m_isSpectrumSaturated = isSaturated;
                                m_bCanWriteData = false;
                                bNewData = true;
                            }
                        }
                    }
                }
                if (bNewData)
                {
                    m_intervalCounter.OnAcquiredSpectrum();
                    OnAcquisitionUpdate();
                }
                else
                {
                    Thread.Sleep(POLL_INTERVAL_ms);
                }
            }
        }
    }
}

/*
 * Drives one spectrometer through the driver: it starts single or continuous acquisitions and
 * requests resolution or sensitivity changes, each time handing over one of the delegates made in
 * the constructor. Each start marks the status and interval counter as running before the driver
 * call and undoes both when the driver returns a non-zero code. After a callback,
 * UpdateInstrumentStatus pulls flags, VSE status, saturation and counters from the device
 * interface into m_status.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// Construction, acquisition start and mode switching of OSADevice.
    /// </summary>
    public partial class OSADevice
    {
        /// <summary>
        /// Sensitivity modes for SetSensitivityMode, from the fastest scan to the most sensitive
        /// (the order of the acquisition settings' sensitivity selector).
        /// </summary>
        public enum SensitivityCommandType : ushort
        {
            /// <summary>
            /// The enum takes the driver's sensitivity codes, so MODE_LOW_RESOLUTION is 1 and
            /// MODE_MID_RESOLUTION is 0; the numeric values do not follow the declaration order.
            /// </summary>
            MODE_LOW_RESOLUTION = Spectrum.OSA2_LOW_SENSITIVITY,
            MODE_MID_RESOLUTION = Spectrum.OSA2_MEDIUM_LOW_SENSITIVITY,
            MODE_HIGH_RESOLUTION = Spectrum.OSA2_MEDIUM_HIGH_SENSITIVITY,
            MODE_HIGH_SENSITIVITY = Spectrum.OSA2_HIGH_SENSITIVITY,
        }

        /// <summary>
        /// The four callback delegates are built once here, and the same instances go to every
        /// start or mode request below.
        /// </summary>
        public OSADevice(DeviceInterface deviceInterface, ushort specIndex)
        {
            m_deviceInterface = deviceInterface;
            m_specIndex = specIndex;
            m_status = new OSA20X_InstrumentStatus();
            m_intervalCounter = new AcquisitionIntervalCounter();
            // The delegates are kept in fields, so they stay alive while the driver holds them.
            ContinuousUpdateCallback = new ContinuousProcessingCallback(ContinuousAcquisitionCB);
            SingleUpdateCallback = new ContinuousProcessingCallback(SingleAcquisitionCB);
            SetResolutionCallback = new ContinuousProcessingCallback(OnChangeResolutionCB);
            SetSensitivityCallback = new ContinuousProcessingCallback(OnChangeSensitivityCB);
        }

        public override int StartSingleAcquisition()
        {
            CheckDeviceInterface();
            // The flag and counter are set before the driver call and rolled back on a non-zero
            // code, so a failed start leaves the flag cleared and the counter stopped.
            m_status.SingleAcquisitionRunning = true;
            m_intervalCounter.StartAcquisition();
            int errorCode = Module1.FTS_StartSingleAcquisition(m_specIndex, SingleUpdateCallback);
            if (0 != errorCode)
            {
                m_status.SingleAcquisitionRunning = false;
                m_intervalCounter.StopAcquisition();
            }
            // The driver's code is returned unchanged; 0 means the start was accepted.
            return errorCode;
        }

        public override int StartContinuousAcquisition()
        {
            CheckDeviceInterface();
            // Same set-then-roll-back order as the single start, using the continuous flag and
            // callback.
            m_status.ContinuousAcquisitionRunning = true;
            m_intervalCounter.StartAcquisition();
            int errorCode = Module1.FTS_StartContinuousAcquisition(m_specIndex, ContinuousUpdateCallback);
            if (0 != errorCode)
            {
                m_status.ContinuousAcquisitionRunning = false;
                m_intervalCounter.StopAcquisition();
            }
            return errorCode;
        }

        /// <summary>
        /// The driver reports the change through OnResolutionChanged once it is done.
        /// </summary>
        public int SetResolutionMode(ushort resolutionMode)
        {
            CheckDeviceInterface();
            return Module1.FTS_SetAcquisitionOption_ResolutionMode(m_specIndex, resolutionMode, SetResolutionCallback);
        }

        /// <summary>
        /// Counterpart of SetResolutionMode: it passes SetSensitivityCallback and returns the
        /// driver's code as is.
        /// </summary>
        public int SetSensitivityMode(ushort sensitivityMode)
        {
            CheckDeviceInterface();
            return Module1.FTS_SetAcquisitionOption_SensitivityMode(m_specIndex, sensitivityMode, SetSensitivityCallback);
        }

        /// <summary>
        /// Reads the driver's status flags and counters into m_status after a callback.
        /// </summary>
        protected unsafe void UpdateInstrumentStatus(uint statusCode)
        {
            // A local copy keeps the null check and every later call on the same interface object;
            // with no interface, m_status is left untouched.
            DeviceInterface d = m_deviceInterface;
            if (null == d)
                return;
            m_status.m_lastErrorReturned = statusCode;
            m_status.m_communicationStatus = d.GetCommunicationStatusFlag(m_specIndex);
            m_status.m_instrumentStatus = d.GetInstrumentStatusFlag(m_specIndex);
            // The VSE status is read into a stack local through its address and then stored.
            uint vseStatus = 0;
            d.ReadVSEStatus(m_specIndex, &vseStatus);
            m_status.m_VSEStatusFlag = vseStatus;
            m_status.m_lastInterferogramIsSaturated = d.IsLastInterferogramSaturated(m_specIndex);
            // A fresh statistics object is handed to the interface, and only three of its counters
            // are copied out.
            OSADeviceStatistics statistics = new OSADeviceStatistics();
            d.GetAcquisitionStatistics(m_specIndex, statistics);
            m_status.totalTimeoutNum = statistics.totalTimeoutNum;
            m_status.totalInterferogramsAcquired = statistics.totalInterferogramsAcquired;
            m_status.totalDataAcquired_MBytes = statistics.totalDataAcquired_MBytes;
        }
    }
}

namespace FTSCommon
{
    /// <summary>
    /// Holds only the index, so every call reads or writes the live SDK state of that device.
    /// </summary>
    public class DeviceGain
    {
        //gain can only exist for a device (specindex) and not otherwise
        private ushort m_specIndex;
        public DeviceGain(ushort specIndex) { m_specIndex = specIndex; }

        public bool IsAutoGain()
        {
            return DeviceSDKImports.FTS_GetAcquisitionOption_AutoGain(m_specIndex);
        }
        public void ApplyAutoGain()
        {
            DeviceSDKImports.FTS_SetAcquisitionOption_AutoGain(m_specIndex, true);
        }

    }
}

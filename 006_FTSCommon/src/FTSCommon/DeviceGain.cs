using DeviceSDKImports = Module1;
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

        /// <summary>
        /// Switches auto gain off and sets the gain level of the given index.
        /// </summary>
        public void ApplyManualGain(ushort gainIndex)
        {
            DeviceSDKImports.FTS_SetAcquisitionOption_AutoGain(m_specIndex, false);
            DeviceSDKImports.FTS_SetAcquisitionOption_SingleGain(m_specIndex, gainIndex);
        }

        public ushort CurrentGainIndex()
        {
            return (ushort)DeviceSDKImports.FTS_GetAcquisitionOption_SingleGain(m_specIndex);
        }

        /// <summary>
        /// The gain level in use, or 0 when the index is not one of the device's levels.
        /// </summary>
        public double CurrentGain()
        {
            float[] levels = LoadAvailableGainLevels();
            ushort index = CurrentGainIndex();
            return (index < levels.Length) ? levels[index] : 0.0;
        }

        /// <summary>
        /// All gain levels of the device, by gain index.
        /// </summary>
        public unsafe float[] LoadAvailableGainLevels()
        {
            double* levels = stackalloc double[32];
            uint count = System.Math.Min(32u, DeviceSDKImports.FTS_GetInstrumentProperty_AvailableGainLevels(m_specIndex, levels));
            float[] result = new float[count];
            for (uint i = 0; i < count; i++)
            {
                result[i] = (float)levels[i];
            }
            return result;
        }

        /// <summary>
        /// The gain levels a user may choose manually; every level of the device is allowed.
        /// </summary>
        public float[] LoadAllowedGainLevels()
        {
            return LoadAvailableGainLevels();
        }

    }
}

namespace FTSCommon
{
    public enum AXIS_POWER_MODE
    {
        ABSOLUTE_POWER = 0,
        POWER_DENSITY = 1,
    }

    public enum AXIS_SCALING
    {
        LINEAR = 0,
        LOG = 1,
    }

    public enum DeviceHealthLevel
    {
        /// <summary>
        /// Higher values are more severe, so levels can be compared to find the worst.
        /// </summary>
        Good = 1,
        Warning = 2,
        Error = 3,
    }

    public enum DeviceStatus
    {
        /// <summary>
        /// Values near 0x1000 are operating states; values near 0x10000 are fault conditions and
        /// each uses a separate bit.
        /// </summary>
        DeviceStatus_Idle = 0x1001,
        DeviceStatus_Triggered = 0x1002,
        DeviceStatus_Transferring = 0x1004,
        DeviceStatus_Armed = 0x1008,
        DeviceStatus_VSError = 0x10001,
        DeviceStatus_ReferenceLow = 0x10002,
        DeviceStatus_ReferenceHigh = 0x10004,
        DeviceStatus_ReferenceWarmingUp = 0x10008,
        DeviceStatus_ReferenceError = 0x10010,
        /// <summary>
        /// A high bit kept apart from the other fault bits.
        /// </summary>
        DeviceStatus_DataError = 0x10000000,
    }

    public enum DisplayMode
    {
        SHOW_INTERFEROGRAM = 0,
        SHOW_SPECTRUM = 1,
    }

    public enum FixedMarkerSortOrder
    {
        SortByPosition = 1,
        SortByIntensity = 2,
    }

    public delegate void AnalysisCompletionEvent(IAnalysisMode analysisMode);

    internal delegate void ChangeInstrumentSettingsHandler(ushort numberOfSender);

    public delegate void ContinuousProcessingCallback(ushort deviceNumber, uint index, uint count);

    public delegate void DeviceConfigurationEvent(ISpectrumDevice device);

    public delegate void DeviceEvent(ISpectrumDevice device);

    public delegate void DeviceException(ISpectrumDevice device, string message);

    /// <summary>
    /// errorMessages points to a native signed-byte string; userData is handed back unchanged to
    /// the callback.
    /// </summary>
    public unsafe delegate void FileIOProgressCallback(uint fileIndex, int status, double progress, void* userData, sbyte* errorMessages);
}

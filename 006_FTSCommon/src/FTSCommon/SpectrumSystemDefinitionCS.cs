namespace FTSCommon
{
    public enum AXIS_POWER_MODE
    {
        ABSOLUTE_POWER = 0,
        POWER_DENSITY = 1,
        // Other spellings the callers use: power density is the normalized mode.
        NON_NORMALIZED = ABSOLUTE_POWER,
        NORMALIZED = POWER_DENSITY,
        AXIS_POWER_MODE_POWER = ABSOLUTE_POWER,
        AXIS_POWER_MODE_POWER_DENSITY = POWER_DENSITY,
        AXIS_POWER_MODE_NORMALIZED = POWER_DENSITY,
    }

    public enum AXIS_SCALING
    {
        LINEAR = 0,
        LOG = 1,
        SQRT = 2,
        // Other spellings the callers use.
        LIN = LINEAR,
        AXIS_SCALING_LIN = LINEAR,
        AXIS_SCALING_LINEAR = LINEAR,
        AXIS_SCALING_LOG = LOG,
        AXIS_SCALING_LOGARITHMIC = LOG,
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

    public enum SpectrumType
    {
        TYPE_INTERFEROGRAM = 0,
        TYPE_EMISSION = 1,
        TYPE_TRANSMITTANCE = 2,
        TYPE_ABSORBANCE = 3,
        TYPE_REFLECTANCE = 4,
        TYPE_KUBELKA_MUNK = 5,
        TYPE_LOG_1_R = 6,
        TYPE_INTERFEROGRAM_ENVELOPE = 7,
        // Read from a file that does not tell its type; the user is asked for it.
        SPECT_SPECTRUM_FILE = 8,
    }

    /// <summary>
    /// How the x (or phase) values of a spectrum are given: not at all, as a linear axis from
    /// xMin to xMax, as an array of values, or as a new axis still to be filled.
    /// </summary>
    public enum ValueFormat
    {
        VALUE_FORMAT_NULL = 0,
        VALUE_FORMAT_MIN_MAX = 1,
        VALUE_FORMAT_MINMAX = VALUE_FORMAT_MIN_MAX,
        VALUE_FORMAT_ARRAY = 2,
        VALUE_FORMAT_NEW_AXIS = 3,
    }

    public enum SPECTRUM_FILE_FORMAT
    {
        FILEFORMAT_UNDEFINED = -1,
        SPEC_FILE_FORMAT_SPC = 0,
        SPEC_FILE_FORMAT_CSV = 1,
        SPEC_FILE_FORMAT_SPF2 = 2,
        SPEC_FILE_FORMAT_TXT = 3,
        SPEC_FILE_FORMAT_MAT_V5 = 4,
        SPEC_FILE_FORMAT_JDX = 5,
        SPEC_FILE_FORMAT_XML = 6,
        SPEC_FILE_FORMAT_CSV_ZIP = 7,
        SPEC_FILE_FORMAT_TXT_ZIP = 8,
        SPEC_FILE_FORMAT_UNKNOWN = 9,
    }

    /// <summary>
    /// Status codes a file read or write reports through FileIOProgressCallback.
    /// </summary>
    public enum FILE_IO_PROGRESS
    {
        FILE_IO_PROGRESS_SUCCESS = 0,
        FILE_IO_PROGRESS_FILE_READ_ERROR = 0x106,
        FILE_IO_PROGRESS_CANCEL_FILE_IO = 0x117,
        FILE_IO_PROGRESS_PROGRESS = 0x118,
    }

    public enum LegendShowOptions
    {
        LEGEND_OFF = 0,
        LEGEND_NAME = 1,
        LEGEND_COMMENT = 2,
        LEGEND_FILENAME = 3,
        LegendOff = LEGEND_OFF,
        DontShowLegend = LEGEND_OFF,
    }

    public enum USER_XP_LEVEL
    {
        USER_XP_BASIC = 0,
        UXPL_ADVANCED = 1,
        BASIC = USER_XP_BASIC,
        ADVANCED = UXPL_ADVANCED,
    }

    public enum TraceCalculationOption
    {
        TRACE_OPTION_FIX = 0,
        TRACE_OPTION_WRITE,
        TRACE_OPTION_AVERAGE,
        TRACE_OPTION_MIN,
        TRACE_OPTION_MAX,
        TRACE_OPTION_ENVELOPE,
        TRACE_OPTION_SUBTRACT,
        TRACE_OPTION_ADD,
        TRACE_OPTION_DIVIDE,
        TRACE_OPTION_MULTIPLY,
        TRACE_OPTION_TRANSMISSION,
        TRACE_OPTION_ABSORBANCE,
        TRACE_OPTION_REFLECTANCE,
        TRACE_OPTION_KUBELKAMUNK,
        TRACE_OPTION_LOG1R,
        TRACE_OPTION_STITCH,
        TRACE_OPTION_FD_DERIVATIVE,
        TRACE_OPTION_SG_DERIVATIVE,
        TRACE_OPTION_FIT_GAUSSIAN,
        TRACE_OPTION_FIT_LORENTZIAN,
        TRACE_OPTION_FIT_POLYNOMIAL,
        TRACE_OPTION_COPY,
        TRACE_OPTION_NEGATE,
        TRACE_OPTION_EXP,
        TRACE_OPTION_LOGARITHM,
        TRACE_OPTION_SQUARE_ROOT,
        TRACE_OPTION_SCALAR_ADD,
        TRACE_OPTION_SCALAR_SUBTRACT,
        TRACE_OPTION_SCALAR_MULTIPLY,
        TRACE_OPTION_SCALAR_DIVIDE,
        TRACE_OPTION_SCALAR_POWER,
        // Other spellings the callers use.
        TraceCalculation_None = TRACE_OPTION_FIX,
        TraceCalculation_Write = TRACE_OPTION_WRITE,
        TraceCalculation_Average = TRACE_OPTION_AVERAGE,
        TraceCalculation_Min = TRACE_OPTION_MIN,
        TraceCalculation_Max = TRACE_OPTION_MAX,
        TraceCalculation_Envelope = TRACE_OPTION_ENVELOPE,
        FiniteDifference = TRACE_OPTION_FD_DERIVATIVE,
        SavitskyGolay = TRACE_OPTION_SG_DERIVATIVE,
    }

    /// <summary>
    /// The native y-axis unit codes, as Unit.Create numbers them: counts, percent, the power
    /// units (absolute and normalized to the x unit) and the modulation (RMS, RIN) units.
    /// </summary>
    public enum eYInternal
    {
        Y_counts = 0x8002,
        YM_dBm = 0x8003,
        Y_normalized0100 = 0x8004,
        YM_lin = 0x8005,
        Y_normalized = 0x8006,
        Y_percent = 0x8007,
        YM_dBm_RMS = 0x8015,
        YM_lin_RMS = 0x8016,
        YM_RIN_RMS = 0x8017,
        YM_RIN_dBm_RMS = 0x8018,
    }

    public delegate void TraceUpdateNotification(ushort traceIndex);

    public delegate void TraceArrivalNotification(ISpectrumDevice device);
}

/*
 * Groups the user settings, device manager, data collection, spectrum traces and last
 * interferogram into one object of public fields.
 */
namespace FTSCommon
{
    public class AnalysisInputDataSet
    {
        public UserSettings settings;
        public DeviceManager deviceMgr;
        public DataCollection dataSet;
        public TraceCollection spectrumTraces;
        public TraceData_Interferogram lastInterferogram;
    }
}

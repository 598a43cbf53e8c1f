/*
 * Bundles monitors so the long-term test can update, clear and time them as one. Each update and
 * clear is passed to every monitor in array order.
 */
using FTSCommon;

namespace FTSTimeSeries
{
    public class ParameterMonitorGroup
    {
        public ParameterMonitorGroup(ParameterMonitor[] monitors)
        {
            m_monitors = monitors;
        }

        public void ClearData()
        {
            foreach (var monitor in m_monitors)
            {
                monitor.ClearData();
            }
        }

        public ILongTermTestTiming GetMeasurementTiming()
        {
            // Needs at least one monitor, because the first monitor's timing stands for the whole
            // group.
            return m_monitors[0].GetMeasurementTiming();
        }

        public ParameterMonitor[] GetAllMonitors()
        {
            return m_monitors;
        }

        public virtual void Update(ISpectrumDevice device)
        {
            foreach (var monitor in m_monitors)
                monitor.Update(device);
        }

        public virtual void Update(AnalysisResult analysisResult)
        {
            foreach (var monitor in m_monitors)
                monitor.Update(analysisResult);
        }

        ParameterMonitor[] m_monitors;
    }
}

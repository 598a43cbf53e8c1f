/*
 * Groups the analysis panels so an appearance change can be applied to all of them at once.
 * AnalysisPanelCollection creates one instance of each of ten panel types and exposes each through
 * a public field. It also keeps them in an array that both colour setters loop over.
 * ViewCollection itself has no members.
 */
namespace FTSGUI
{
    public class ViewCollection
    {
    }

    class AnalysisPanelCollection : ViewCollection 
    {
        public AnalysisPanel_FixedMarker fixedMarker;
        public AnalysisPanel_OSNR OSNR;
        public AnalysisPanel_PeakTrack peakTrack;
        public AnalysisPanel_ValleyTrack valleyTrack;
        public AnalysisPanel_Color color;
        public AnalysisPanel_WavelengthMeter wavemeter;
        public AnalysisPanel_Coherence coherence;
        public AnalysisPanel_Intensity signal;
        public AnalysisPanel_Power power;
        public AnalysisPanel_Statistics statistics;

        /// <summary>
        /// Filled once in the constructor with the same objects as the public fields; reassigning a
        /// field later does not update this array.
        /// </summary>
        private AnalysisPanel_Main[] panels;

        public AnalysisPanelCollection()
        {
            fixedMarker = new AnalysisPanel_FixedMarker();
            OSNR = new AnalysisPanel_OSNR();
            peakTrack = new AnalysisPanel_PeakTrack();
            valleyTrack = new AnalysisPanel_ValleyTrack();
            color = new AnalysisPanel_Color();
            wavemeter = new AnalysisPanel_WavelengthMeter();
            coherence = new AnalysisPanel_Coherence();
            signal = new AnalysisPanel_Intensity();
            power = new AnalysisPanel_Power();
            statistics = new AnalysisPanel_Statistics();
            // A new panel type needs an entry here to receive colour changes.
            panels = new AnalysisPanel_Main[] { fixedMarker, OSNR, peakTrack, valleyTrack, color, wavemeter, coherence, signal, power, statistics };
        }

        public void SetBackgroundColor(System.Drawing.Color newBack)
        {
            // Loop over all panels 
            foreach (AnalysisPanel_Main p in panels)
            {
                p.BackColor = newBack;
            }

        }
        public void SetForegroundColor(System.Drawing.Color newFore)
        {
            // Loop over all panels 
            foreach (AnalysisPanel_Main p in panels)
            {
                p.ForeColor = newFore;
            }
        }

    }
}

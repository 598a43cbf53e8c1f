/*
 * Holds a raw interferogram spectrum_t pointer for subclasses to analyse; it stays null until a
 * SetData overload supplies it, either directly or from a trace's raw data.
 */
namespace FTSCommon
{
    public abstract class AnalysisOnInterferogramData
    {
        protected unsafe spectrum_t* igram;

        public unsafe AnalysisOnInterferogramData ()
        {
            igram = null;
        }

        public unsafe void SetData(spectrum_t* igram)
        {
            this.igram = igram;
        }

        public unsafe void SetData(TraceData_Interferogram igram)
        {
            this.igram = igram.GetRawData();
        }
    }
   
}

using System;

namespace FTSGUI
{
    /// <summary>
    /// Base of the controllers whose analysis works on the active spectrum trace.
    /// </summary>
    public abstract class AnalysisController_Trace : AnalysisController
    {
        public override UInt16 AnalyzedTraceIdx
        {
            get { return m_model.GetIndexOfActiveSpectrumTrace(); }
        }
    }
}

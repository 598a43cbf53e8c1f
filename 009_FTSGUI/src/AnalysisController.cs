using System;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Base of the analysis controllers: each joins one analysis of the model to its view.
    /// AnalysisControllerCollection sets uSettings after creating a controller.
    /// </summary>
    public abstract class AnalysisController
    {
        protected AnalysisManager m_model;
        protected AnalysisView m_view;
        public UserSettings uSettings;

        public abstract void OnTraceChange();

        public virtual UInt16 AnalyzedTraceIdx
        {
            get { return m_model.GetIndexOfActiveTrace(); }
        }
    }
}

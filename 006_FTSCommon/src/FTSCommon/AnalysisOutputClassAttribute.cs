using System;

namespace FTSCommon
{
    /// <summary>
    ///     Mark this class as an output class from the analysis-results, which 
    ///     build upon the core AnalysisResult and so have attributes which should
    ///     be monitored by Met, and should generate "AnalysisResult Output" and similar screens.
    /// </summary>
    public class AnalysisOutputClassAttribute : System.Attribute
    {
        private string m_description;
        private UInt32 m_inputCategory;
        private Type m_inputType;

        /// <summary>
        /// InputCategory defaults to 0 and InputType to null unless set as named arguments.
        /// </summary>
        public AnalysisOutputClassAttribute( string analysisModename )
        {
            m_description = analysisModename;
            m_inputCategory = (uint)0;
            m_inputType = null;
        }

        public string AnalysisModeName 
        {
            get { return m_description; }
        }

        public UInt32 InputCategory
        {
            get 
            { 
                return m_inputCategory;        
            }
            set
            {
                m_inputCategory = value;
            }
        }

        public Type InputType 
        {
            get 
            { 
                return m_inputType;
            }
            set
            {
                m_inputType = value;
            }
        }
    }
}

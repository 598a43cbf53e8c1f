using System;

namespace FTSCommon
{
    /// <summary>
    /// Attributes for the results of spectrum-analysis
    /// </summary>
    public class AnalysisResultAttribute : MonitorableParameterAttribute
    {
        //-------------------
        // Private members
        //-------------------
        private UInt32 m_unit;

        //-------------------
        // Constructor
        //-------------------
        public AnalysisResultAttribute( string description, uint u ) : base(description) 
        { 
            // The unit is kept as a raw number.
            m_unit = u; 
        }

        public uint Unit 
        { 
            get 
            {  
                return m_unit; 
            }
        }
    }

    /// <summary>
    /// Attributes for the results of spectrum-analysis where
    /// the attribute is an array, in which case we have to give
    /// it a name so that the binding to Met will be easier
    /// (or at least it's a stop-gap measure.)
    /// 
    /// Also, the length of an array-result will have to be associated 
    /// with an attribute, using another class.
    /// </summary>
    public class AnalysisResultArrayAttribute : MonitorableParameterAttribute
    {
        /// <summary>
        /// This field shadows nothing in the base and is never set; Description reads the base
        /// value.
        /// </summary>
        private string m_description;
        private UInt32 m_unit;

        public AnalysisResultArrayAttribute( string description, uint u ) : base(description) 
        { 
            m_unit = u; 
        }

        public UInt32 Unit 
        { 
            get 
            {  
                return m_unit; 
            }
        }
    }

    /// <summary>
    /// Attributes for the array-lengths of spectrum-analysis results.
    /// This is a kludge, ideally we wouldn't have to do it.
    /// 
    /// NOTE that a UI designer is strongly advised to fix this ...
    /// 
    /// </summary>
    public class AnalysisResultArrayLengthAttribute : MonitorableParameterAttribute
    {
        public AnalysisResultArrayLengthAttribute( string description ) : base(description) {}
    }
}

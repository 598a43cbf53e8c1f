using System;
using System.Collections.Generic;
using System.Linq;

namespace FTSCommon
{
    //-------------------------------------------------
    // Data for a collection of analysis results
    //-------------------------------------------------
    public class AnalysisResultDataSet
    {
        /// <summary>
        /// Holds at most one result per concrete result type; a newer one replaces the older.
        /// </summary>
        private Dictionary<Type, AnalysisResult> m_result;

        /// <summary>
        /// Create an empty result set.
        /// </summary>
        public AnalysisResultDataSet()
        {
            // Empty dictionary
            m_result = new Dictionary<Type,AnalysisResult>();
        }

        /// <summary>
        /// Create a new AnalysisResultDataSet from another
        /// (mainly for copy-passing from one analysis to the next.)
        /// </summary>
        public AnalysisResultDataSet Clone()
        {
            AnalysisResultDataSet copy = new AnalysisResultDataSet();

            // Only the dictionary is copied; both sets share the same result objects.
            copy.m_result = new Dictionary<Type,AnalysisResult>( m_result );

            return copy;
        }

        /// <summary>
        /// Small helper function to update the AnalysisResultDataSet result dictionary
        /// with a new value (ie, with the new result from a TraceAnalysis.)
        /// </summary>
        /// <param name="newResult">The result to store, keyed by its type.</param>
        public void Update( AnalysisResult newResult)
        {
            // newResult must not be null, since its runtime type is the key.
            Type resultType = newResult.GetType();

            if( !m_result.ContainsKey( resultType ) )
            {
                m_result.Add( resultType, newResult );
            }
            else
            {
                m_result[resultType] = newResult;
            }
        }

        public AnalysisResult GetResult( Type typeOfResult )
        {
            if( !m_result.ContainsKey( typeOfResult ) )
            {
                // A type with no stored result gives null, not an exception.
                return null;
            }

            return m_result[typeOfResult];
        }
    }
}

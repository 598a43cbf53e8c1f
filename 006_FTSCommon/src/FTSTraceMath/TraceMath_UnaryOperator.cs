/*
 * Gives unary operators shared helpers for reaching their input and output traces as array or
 * functional data.
 */
namespace FTSTraceMath
{
    using FTSCommon;

    public abstract partial class TraceMath_UnaryOperator : TraceMath
    {
        /// <summary>
        /// Copies the input into the output unless the input argument reports itself equal to the
        /// output. It then requires the output to be functional, because the callers replace that
        /// output's function.
        /// </summary>
        protected TraceData_FunctionalData PrepareOutputFunction()
        {
            // perform a deep copy
            if (m_term1.Equals(m_output))
            {
                // nothing to do
            }
            else
            {
                m_output.CopyDataToTrace(m_term1.GetData());
            }

            TraceData_FunctionalData output = m_output.GetData() as TraceData_FunctionalData;
            if (null == output)
            {
                throw new System.ArgumentException("The output to the unary operator was not a function as expected.");
            }

            return output;
        } /* PrepareOutputFunction() */

        /// <summary>
        /// These accessors use 'as' casts, so they return null when the trace is not of the
        /// requested kind.
        /// </summary>
        protected virtual TraceData_ArrayData GetTerm1Array()
        {
            return m_term1.GetData() as TraceData_ArrayData;
        }

        protected virtual TraceData_ArrayData GetOutputArray()
        {
            return m_output.GetData() as TraceData_ArrayData;
        }

        protected virtual TraceData_FunctionalData GetTerm1Function()
        {
            return m_term1.GetData() as TraceData_FunctionalData;
        }

        protected virtual TraceData_FunctionalData GetOutputFunction()
        {
            return m_output.GetData() as TraceData_FunctionalData;
        }
    }
}

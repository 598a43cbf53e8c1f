namespace FTSTraceMath
{
    using FTSCommon;

    public abstract partial class TraceMath_UnaryOperator
    {
        public TraceMath_UnaryOperator()
        {
        }

        public TraceMath_UnaryOperator(bool doNotify)
        {
            Notify = doNotify;
        }

        /// <summary>
        /// Copies the input trace into the output trace (unless they are the same) and returns the
        /// output's spectrum record, which the native operation then changes in place.
        /// </summary>
        protected unsafe spectrum_t* GetOutputTrace()
        {
            if (!m_term1.Equals(m_output))
            {
                m_output.CopyDataToTrace(m_term1.GetData());
            }
            TraceData_ArrayData output = GetOutputArray();
            if (null == output)
            {
                throw new System.ArgumentException("The output to the unary operator was not an array as expected.");
            }
            return output.GetRawData();
        }
    }
}

/*
 * Computes the element-wise maximum of two traces, in three cases of how the output relates to the
 * inputs: the output is term1, the output is term2, or the output is separate from both. When both
 * operands hold functional data, no samples are touched; the output's function is replaced by a
 * DortaTo.Max built from the two displayed functions. Otherwise the native FTS_MaxSpectrum
 * combines raw spectrum buffers, with the output buffer passed first, and any non-zero status
 * becomes a CalculationFailureException naming the output trace.
 */
using System;
using System.Runtime.InteropServices;

using FTSCommon;

namespace FTSTraceMath {

    public class TraceMath_Max : TraceMath_Comparison   {


        protected override unsafe void    DoMath_OutputIsTerm1()   {

            // The output already holds term1, so only term2 has to be merged in. The functional
            // branch needs both sides to be functions; any mix of function and array goes to the
            // native array path.
            if(m_output.IsFunction() && m_term2.IsFunction())     {

                TraceData_FunctionalData outputData = m_output.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData inputData = m_term2.GetData() as TraceData_FunctionalData;
                // The output's own displayed function stands in for term1 here, because the two
                // are the same trace.
                outputData.SetFunction(new DortaTo.Max(outputData.GetDisplayedFunction(), inputData.GetDisplayedFunction()));

            }
            else    {

                int ret;
                // The native call takes no length, so the sizes of the two spectra
                // must already agree.
                {   spectrum_t*  outputPtr = GetOutputArray().GetRawData(), term2Ptr = GetTerm2Array().GetRawData();
                    ret = Module1.FTS_MaxSpectrum(outputPtr, term2Ptr);
                }
                // Zero is the only success status from the native routine; any other value is
                // reported inside the exception message.
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }
    

        protected override unsafe void    DoMath_OutputIsTerm2()   {

            // Mirror of the term1 case, with term1 as the operand merged into the output.
            if(m_output.IsFunction() && m_term1.IsFunction())     {

                TraceData_FunctionalData outputData = m_output.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData inputData = m_term1.GetData() as TraceData_FunctionalData;
                outputData.SetFunction(new DortaTo.Max(outputData.GetDisplayedFunction(), inputData.GetDisplayedFunction()));

            }
            else    {

                int ret;
                {   spectrum_t*  outputPtr = GetOutputArray().GetRawData(), term1Ptr = GetTerm1Array().GetRawData();
                    ret = Module1.FTS_MaxSpectrum(outputPtr, term1Ptr);
                }
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }
    

        protected override unsafe void    DoMath_OutputDisjointFromInput()   {

            if(m_term1.IsFunction() && m_term2.IsFunction())     {

                // The output is first seeded from term1, and the data object returned by
                // CopyDataToTrace is the one whose function is replaced below.
                TraceData_FunctionalData outputData = m_output.CopyDataToTrace(m_term1.GetData()) as TraceData_FunctionalData;
                TraceData_FunctionalData term1Data = m_term1.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData term2Data = m_term2.GetData() as TraceData_FunctionalData;
                outputData.SetFunction(new DortaTo.Max(term1Data.GetDisplayedFunction(), term2Data.GetDisplayedFunction()));

            }
            else    {

                int ret;

                //  We want to copy data from term1 to the output array:

                TraceData_ArrayData outputData = m_output.CopyDataToTrace(GetTerm1Array()) as TraceData_ArrayData;

                {   spectrum_t*  outputPtr = outputData.GetRawData(), term2Ptr = GetTerm2Array().GetRawData();
                    // With term1 already copied into the output buffer, one call with term2 leaves
                    // max(term1, term2) in the output.
                    ret = Module1.FTS_MaxSpectrum(outputPtr, term2Ptr);
                }
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }

    }
    

}

/*
 * Computes the element-wise minimum of two traces, mirroring the maximum operation in structure.
 * Each of the three overrides handles one aliasing case: output equals term1, output equals term2,
 * or output is a separate trace. When both operands are functional, the output gets a DortaTo.Min
 * of their displayed functions and no samples are computed. Otherwise the native FTS_MinSpectrum
 * works on raw buffers with the output first, and a non-zero return code is turned into a
 * CalculationFailureException.
 */
using System;
using System.Runtime.InteropServices;

using FTSCommon;

namespace FTSTraceMath {

    public class TraceMath_Min : TraceMath_Comparison   {


        protected override unsafe void    DoMath_OutputIsTerm1()   {

            // Term1 is the output itself, so only term2 is folded in. Mixed function and array
            // operands fall through to the native branch.
            if(m_output.IsFunction() && m_term2.IsFunction())     {

                TraceData_FunctionalData outputData = m_output.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData inputData = m_term2.GetData() as TraceData_FunctionalData;
                // The output's displayed function is term1's function, because the output and
                // term1 are the same trace.
                outputData.SetFunction(new DortaTo.Min(outputData.GetDisplayedFunction(), inputData.GetDisplayedFunction()));

            }
            else    {

                int ret;
                // The native call takes no length, so both spectra must already have
                // matching sizes.
                {   spectrum_t*  outputPtr = GetOutputArray().GetRawData(), term2Ptr = GetTerm2Array().GetRawData();
                    ret = Module1.FTS_MinSpectrum(outputPtr, term2Ptr);
                }
                // Any non-zero status counts as failure, and the code is put into the exception
                // text.
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }
    

        protected override unsafe void    DoMath_OutputIsTerm2()   {

            // Same as the term1 case, but here term1 is the operand merged into the output, which
            // is term2.
            if(m_output.IsFunction() && m_term1.IsFunction())     {

                TraceData_FunctionalData outputData = m_output.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData inputData = m_term1.GetData() as TraceData_FunctionalData;
                outputData.SetFunction(new DortaTo.Min(outputData.GetDisplayedFunction(), inputData.GetDisplayedFunction()));

            }
            else    {

                int ret;
                {   spectrum_t*  outputPtr = GetOutputArray().GetRawData(), term1Ptr = GetTerm1Array().GetRawData();
                    ret = Module1.FTS_MinSpectrum(outputPtr, term1Ptr);
                }
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }
    

        protected override unsafe void    DoMath_OutputDisjointFromInput()   {

            if(m_term1.IsFunction() && m_term2.IsFunction())     {

                // The output is seeded from term1 before its function is replaced with the minimum
                // of the two displayed functions.
                TraceData_FunctionalData outputData = m_output.CopyDataToTrace(m_term1.GetData()) as TraceData_FunctionalData;
                TraceData_FunctionalData term1Data = m_term1.GetData() as TraceData_FunctionalData;
                TraceData_FunctionalData term2Data = m_term2.GetData() as TraceData_FunctionalData;
                outputData.SetFunction(new DortaTo.Min(term1Data.GetDisplayedFunction(), term2Data.GetDisplayedFunction()));

            }
            else    {

                int ret;

                //  We want to copy data from term1 to the output array:

                TraceData_ArrayData outputData = m_output.CopyDataToTrace(GetTerm1Array()) as TraceData_ArrayData;

                {   spectrum_t*  outputPtr = outputData.GetRawData(), term2Ptr = GetTerm2Array().GetRawData();
                    // The output buffer now holds a copy of term1, so this single call leaves
                    // min(term1, term2) in it.
                    ret = Module1.FTS_MinSpectrum(outputPtr, term2Ptr);
                }
                if(0 != ret)    {
                    throw new CalculationFailureException( String.Format("Failed to calculate {0:S}, error code: {1:D}", m_output.ToString(), ret));
                }

            }

        }

    }
    

}

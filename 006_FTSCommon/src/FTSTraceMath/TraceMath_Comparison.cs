namespace FTSTraceMath
{
    //special comparison operators, comparisons in general should not have to deal with data where input has different length.
    //instead they should simply mask these points (but this is not supposed to happen)
    //instead test for all positive or all negative or compare with text.

    public abstract class TraceMath_Comparison
        : TraceMath_BinaryOperator  //does not follow the template for binary operations, in accordance with the comment about this made below.
    {
        /// <summary>
        /// Left empty on purpose: comparisons accept inputs of any length and x-axis unit, so no
        /// parameter or range checks run.
        /// </summary>
        override protected void CheckParameters()
        {
        }

        override protected void DoMath()
        {
            //comparison traceoperators does (unlike most other tracemath operators) not give an error if the input traces are of differnt length.
            //they are not even requred to have the same x axis units. 
            //this leaves it to the calling function to figure out if any error has occoured.

            // Two functions have no sample count to compare.
            if (!(m_term1.IsFunction() && m_term2.IsFunction()) && GetTerm1Array().GetLength() != GetTerm2Array().GetLength())
            {
                m_output.CopyDataToTrace(GetTerm1Array());
                return;
            }
            else
            {
                if (Term1IsOutput())
                {
                    DoMath_OutputIsTerm1();
                    SetPropertiesOfOutputTrace(m_term2.GetData());
                }
                else
                {
                    if (Term2IsOutput())
                    {
                        DoMath_OutputIsTerm2();
                        SetPropertiesOfOutputTrace(m_term1.GetData());
                    }
                    else
                    {
                        DoMath_OutputDisjointFromInput();
                        SetPropertiesOfOutputTrace(m_term2.GetData());
                    }
                }
            }
        }
    }
}

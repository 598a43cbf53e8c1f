using System;

using DortaTo;

namespace FTSCommon
{
    public class FitFailureException : Exception
    {
        public FitFailureException(String str, Exception innerException)
            : base(str, innerException)
        {
        }

        public FitFailureException(String str)
            : base(str)
        {
        }

        public FitFailureException()
        {
        }
    }

    /// <summary>
    /// Without a supplied math interface, a new FTSLibMathInterface is created for each fitter.
    /// </summary>
    public class CurveFitting : MathOnArrayData
    {
        public CurveFitting(FTSMath mathInterface)
        {
            m_mathInterface = mathInterface;
        }

        public CurveFitting()
        {
            m_mathInterface = new FTSLibMathInterface();
        }
    }
}

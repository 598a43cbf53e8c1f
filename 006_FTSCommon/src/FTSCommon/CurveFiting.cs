/*
 * Fits a Gaussian, a Lorentzian or a polynomial to an index range of the array data held by the
 * MathOnArrayData base, and hands the numeric work to an FTSMath implementation. Each Fit method
 * copies the y values into a managed float array and pins it with fixed. It then passes that
 * array, the x array, the full length and the index range to the native routine, and gives the
 * status and the new function to CheckFit. CheckFit turns a nonzero status into a
 * FitFailureException, and otherwise sets the function's x range from the fitted indices. The
 * input data must be set on the base before any Fit call.
 */
using System;

using DortaTo;

namespace FTSCommon
{
    /// <summary>
    /// Raised by CheckFit when the math interface returns a nonzero status; the message carries
    /// that status code.
    /// </summary>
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

    public class CurveFitting : MathOnArrayData
    {
        /// <summary>
        /// Every fit goes through the given interface, so callers can supply their own FTSMath
        /// implementation.
        /// </summary>
        public CurveFitting(FTSMath mathInterface)
        {
            m_mathInterface = mathInterface;
        }

        /// <summary>
        /// Uses FTSLibMathInterface when no interface is given.
        /// </summary>
        public CurveFitting()
        {
            m_mathInterface = new FTSLibMathInterface();
        }

        /// <summary>
        /// Fits a Gaussian to the input samples from startIdx to stopIdx; the function covers the
        /// x range of those samples.
        /// </summary>
        public unsafe MathFunction FitGaussian(uint startIdx, uint stopIdx)
        {
            double mu, sigma, A, baseline;
            float[] y = GetScaledValues();
            int status;
            fixed (float* yData = y)
            {
                status = m_mathInterface.FitGaussian(GetXArray(), yData, m_inputData.Length, startIdx, stopIdx, (uint)ValueFormat.VALUE_FORMAT_ARRAY, &mu, &sigma, &A, &baseline);
            }
            return CheckFit(status, new Gaussian(A, mu, sigma, baseline), startIdx, stopIdx);
        }

        public unsafe MathFunction FitLorentzian(uint startIdx, uint stopIdx)
        {
            double x0, w, H, baseline;
            float[] y = GetScaledValues();
            int status;
            fixed (float* yData = y)
            {
                status = m_mathInterface.FitLorentzian(GetXArray(), yData, m_inputData.Length, startIdx, stopIdx, (uint)ValueFormat.VALUE_FORMAT_ARRAY, &x0, &w, &H, &baseline);
            }
            return CheckFit(status, new Lorentzian(H, x0, w, baseline), startIdx, stopIdx);
        }

        public unsafe MathFunction FitPolynomial(uint startIdx, uint stopIdx, uint order)
        {
            // A polynomial of order n has n + 1 coefficients, so order 2 gets three slots; the
            // native call fills them through the pinned pointer.
            double[] coefficients = new double[order + 1];
            float[] y = GetScaledValues();
            int status;
            // Both managed buffers are pinned only inside this block, so the native routine must
            // not keep the pointers after it returns.
            fixed (float* yData = y)
            fixed (double* polynomial = coefficients)
            {
                status = m_mathInterface.FitPolynomial(GetXArray(), yData, m_inputData.Length, startIdx, stopIdx, (uint)ValueFormat.VALUE_FORMAT_ARRAY, order, polynomial);
            }
            return CheckFit(status, new Polynomial(order, coefficients), startIdx, stopIdx);
        }

        /// <summary>
        /// The input's x values; a linear x axis is first turned into an array.
        /// </summary>
        private unsafe float* GetXArray()
        {
            // The allocation is needed only for a non-array x format; data already in array form
            // is used as it is.
            if (ValueFormat.VALUE_FORMAT_ARRAY != m_inputData.xValueFormat)
            {
                m_inputData.Allocate(m_inputData.Length, true, false);
            }
            return m_inputData.GetXArray();
        }

        private float[] GetScaledValues()
        {
            // One entry per input sample, each read through GetYAtIndex.
            float[] y = new float[m_inputData.Length];
            for (int i = 0; i < y.Length; i++)
            {
                y[i] = (float)GetYAtIndex(i);
            }
            return y;
        }

        private MathFunction CheckFit(int status, MathFunction fit, uint startIdx, uint stopIdx)
        {
            // A status of 0 means success; any other value aborts before the function is touched.
            if (0 != status)
            {
                throw new FitFailureException(String.Format("The curve fit failed, error given was {0:D}", status));
            }
            // xMin is taken from the lower index and xMax from the higher: startIdx 40 and stopIdx
            // 10 give xMin = x at 10 and xMax = x at 40.
            fit.xMin = m_inputData.GetXAtIndex(Math.Min(startIdx, stopIdx));
            fit.xMax = m_inputData.GetXAtIndex(Math.Max(startIdx, stopIdx));
            return fit;
        }
    }
}

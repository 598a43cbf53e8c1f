/*
 * Exposes numeric routines on spectra and raw float buffers by forwarding each call straight to
 * native functions reached through the NativeMethods alias, with no checks in between. Methods
 * that take an ISpectrum first unwrap it to its raw spectrum_t pointer. The others pass the
 * caller's pointers, lengths and index bounds through unchanged, so the caller owns every buffer
 * and output location. Every method is virtual, so a subclass can replace a single routine.
 */
using NativeMethods = Module1;
using System;

namespace FTSCommon
{
    public unsafe class FTSLibMathInterface : FTSMath
    {
        public FTSLibMathInterface()
        {
        }

        public virtual int CalculateMinMax(float* data, UInt32 length, float* minValue, float* maxValue)
        {
            return (int)NativeMethods.FTS_CalculateMinMax(data, length, minValue, maxValue);
        }

        public virtual int GetNearestHigherPowerOfTwo(UInt32 value)
        {
            return (int)NativeMethods.FTS_GetNearestHigherPowerOfTwo(value);
        }

        /// <summary>
        /// Both arguments must be Spectrum instances or subclasses of it: the as cast gives null
        /// for any other ISpectrum, and the GetRawData call then throws NullReferenceException.
        /// </summary>
        public virtual int CalculateInterferogram(ISpectrum spectrum, ISpectrum interferogramBuffer, float phaseError_0, float phaseError_1, float phaseError_2)
        {
            spectrum_t* data = (spectrum as Spectrum).GetRawData();
            spectrum_t* idata = (interferogramBuffer as Spectrum).GetRawData();
            return NativeMethods.FTS_CalculateInterferogram(data, idata, phaseError_0, phaseError_1, phaseError_2);
        }

        /// <summary>
        /// Unwraps the spectrum the same way as CalculateInterferogram and has the same
        /// Spectrum-only precondition.
        /// </summary>
        public virtual int AddScalar(ISpectrum spectrum, float scalar)
        {
            spectrum_t* data = (spectrum as Spectrum).GetRawData();
            return NativeMethods.FTS_AddScalar(data, scalar);
        }

        public virtual int MultiplyScalar(ISpectrum spectrum, float scalar)
        {
            spectrum_t* data = (spectrum as Spectrum).GetRawData();
            return NativeMethods.FTS_MultiplyScalar(data, scalar);
        }

        public virtual float CalculateMean(float* data, UInt32 length)
        {
            return NativeMethods.FTS_CalculateMean(data, length);
        }

        /// <summary>
        /// The arguments pass through unchanged and the index range and xValueOption are
        /// interpreted only on the native side, so nothing here checks startIdx or stopIdx against
        /// length.
        /// </summary>
        public virtual int FitGaussian(float* xData, float* yData, UInt32 length,
                                       UInt32 startIdx, UInt32 stopIdx, UInt32 xValueOption,
                                       double* mu, double* sigma, double* A, double* baseline)
        {
            return NativeMethods.FTS_FitGaussian(xData, yData, length, startIdx, stopIdx, xValueOption, mu, sigma, A, baseline);
        }

        public virtual int FitLorentzian(float* xData, float* yData, UInt32 length,
                                         UInt32 startIdx, UInt32 stopIdx, UInt32 xValueOption,
                                         double* x0, double* w, double* H, double* baseline)
        {
            return NativeMethods.FTS_FitLorentzian(xData, yData, length, startIdx, stopIdx, xValueOption, x0, w, H, baseline);
        }

        public virtual int FitPolynomial(float* xData, float* yData, UInt32 length,
                                         UInt32 startIdx, UInt32 stopIdx, UInt32 xValueOption,
                                         UInt32 polyOrder, double* polynomial)
        {
            return NativeMethods.FTS_FitPolynomial(xData, yData, length, startIdx, stopIdx, xValueOption, polyOrder, polynomial);
        }
    }
}

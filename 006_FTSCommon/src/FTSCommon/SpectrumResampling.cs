using System;


using System.Runtime.InteropServices;

namespace FTSCommon
{
    /// <summary>
    /// Holds no resources, so Dispose does nothing and exists only to fit the IDisposable pattern.
    /// </summary>
    public class SpectrumResampling : IDisposable
    {
        public SpectrumResampling()
            {}

        /// <summary>
        /// Resamples the trace's spectrum in place over its own x range, with factor times as many
        /// points (factor > 1 gives more points).
        /// </summary>
        public unsafe void ResampleData(TraceData_ArrayData data, double factor)
        {
            CheckResult(Module1.FTS_ResampleSpectrum(data.GetRawData(), factor));
        }

        /// <summary>
        /// Resamples the trace's spectrum in place onto the x values of xAxisSource.
        /// </summary>
        public unsafe void ResampleData(TraceData_ArrayData data, ISpectrum xAxisSource)
        {
            double[] x = new double[xAxisSource.Length];
            for (uint i = 0; i < x.Length; i++) x[i] = xAxisSource.GetXAtIndex(i);
            fixed (double* px = x) CheckResult(Module1.FTS_ResampleSpectrum_xArray(data.GetRawData(), px, (uint)x.Length));
        }

        private static void CheckResult(int result)
        {
            if (0 != result) throw new Exception(String.Format("Failed to resample the spectrum, error given was {0:D}", result));
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

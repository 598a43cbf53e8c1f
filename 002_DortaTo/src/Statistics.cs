/*
 * Forwards min/max scans over float buffers to the native RendarexC library, and caps the
 * processor count reported by the OpenMP runtime at 32 as a thread count.
 */
using System;

namespace DortaTo
{
    public abstract class Statistics
    {
        private static unsafe void P_CalcMinMax(float* pdata, int start, int stop, float* min, float* max)
        {
            P_CalcMinMax_c(pdata, start, stop, min, max);
        }
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call into
        /// the library.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        [System.Runtime.InteropServices.DllImport("RendarexC.dll")]
        extern private unsafe static void P_CalcMinMax_c(float* pdata, int start, int stop, float* min, float* max);

        /// <summary>
        /// All four pointers pass through unchanged, so the caller must keep them valid for the
        /// call.
        /// </summary>
        public unsafe static void CalculateMinMax(float* pdata, int start, int stop, float* min, float* max)
        {
            P_CalcMinMax_c(pdata, start, stop, min, max);
        }

        #region OpenMP support functions

        private static int GetThreadNum()
        {
            // A 64-processor machine gives 32.
            return Math.Min(omp_get_num_procs(), 32);
        }

        [System.Security.SuppressUnmanagedCodeSecurity]
        [System.Runtime.InteropServices.DllImport("RendarexC.dll")]
        extern private static int omp_get_num_procs();

        #endregion OpenMP support functions

    }
}

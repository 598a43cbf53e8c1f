namespace FTSCommon
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Helper class that derives from CCDSpectrum.
    /// This class basically behaves equally to its base with the only difference that
    /// it does not destroy the internally used unmanaged struct.
    /// The reason for this is that it is returned by a function that used the exception handler
    /// leading to an assertion in the DLL.
    /// </summary>
    public class CCDSpectrumCopy : CCDSpectrum
    {
        /// <summary>
        /// Wraps a struct that this object does not own; every dispose path below only clears the
        /// pointer and never frees it.
        /// </summary>
        unsafe public CCDSpectrumCopy(spectrum_t* spec)
        {
            bool assigned = false;
            try
            {
                data = spec;
                assigned = true;
            }
            finally
            {
                // Reached only if assigning the pointer failed, so the partly built object is
                // disposed at once.
                if (!assigned)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        ///   Called if the c# object is exlicitly deleted.
        /// </summary>
        unsafe private void DisposeManaged()
        {
            data = (spectrum_t*)0;
        } /* end of Dispose() */

        /// <summary>
        ///   Called as long as the GC hasn't collected the spectrum.
        /// </summary>
        unsafe private void FinalizeUnmanaged()
        {
            data = (spectrum_t*)0;
        } /* end of finalize() */


        /// <summary>
        /// Clearing data before the base dispose runs leaves the base nothing to delete, so the
        /// struct is never freed from here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    data = (spectrum_t*)0;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // This violates the dispose pattern in order
                    // to explicitly clean up unmanaged resources caused by
                    // user errors.
                    // Do not change this code!
                    FinalizeUnmanaged();
                }
                finally
                {
                    // call explicitly cause sub-class PrefixSpectrum has a finalizer which must
                    // explicitly set to null, but then the Spectrum destructor will not be called
                    // at all. Therefor the explicit call.
                    base.Dispose(false);
                }
            }
        } /* end of Dispose() */
    } /* end of class CCDSpectrumCopy */
}

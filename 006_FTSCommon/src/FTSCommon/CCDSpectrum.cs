namespace FTSCommon
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains the data of a single spectrum    
    /// </summary>
    public partial class CCDSpectrum : Spectrum, IGratingSpectrum
    {
        /*---------------------------------------------------------------------
         * private functions
         */

        unsafe private CCDSpectrum(spectrum_t* spec)
            : base(spec)
        {
        }

        /// <summary>
        ///   Called if the c# object is exlicitly deleted.
        /// </summary>
        private void DisposeManaged()
        {
            // Releases the unmanaged spectrum struct through DeleteSpectrum; the finalizer path
            // below does the same.
            DeleteSpectrum();
        } /* end of Dispose() */

        /// <summary>
        ///   Called as long as the GC hasn't collected the spectrum.
        /// </summary>
        private void FinalizeUnmanaged()
        {
            // Note that a call of DeleteSpectrum here violates the dispose pattern
            // since it is called indirectly from the corresponding destructor here
            // but not from the object itself.
            DeleteSpectrum();

        } /* end of finalize() */

        /*-------------------------------------------------------------------*/
        /**
         *
         ************************************************************************
         */
        [return:MarshalAs(UnmanagedType.U1)]
        public override bool Equals(ISpectrum spectrum)
        {
            // Only another CCDSpectrum can compare equal, so a plain Spectrum with the same
            // samples gives false.
            CCDSpectrum other = spectrum as CCDSpectrum;
            if (null == other)
            {
                return false;
            }
            // Base comparison covers the shared spectrum data; only the CCD-specific fields are
            // checked after it.
            if (false == base.Equals(spectrum))
            {
                return false;
            }

            return IntegrationTime_s == other.IntegrationTime_s
                && TriggerModeUsed == other.TriggerModeUsed;
        } /* end of Equals() */


        /*-------------------------------------------------------------------*/
        /**
         *
         ************************************************************************
         */
        public override ISpectrum Clone()
        {
            // The new copy must use the same storage layout (array or non-array) for phi and x
            // before CopySpectrumTo can fill it.
            byte phiIsArray = (byte)((ValueFormat.VALUE_FORMAT_ARRAY == phiValueFormat) ? 1u : 0);
            byte xIsArray = (byte)((ValueFormat.VALUE_FORMAT_ARRAY == xValueFormat) ? 1u : 0);
            CCDSpectrum copy = new CCDSpectrum(Length, (xIsArray != 0), (phiIsArray != 0));
            CopySpectrumTo(copy);
            // CopySpectrumTo handles the base data only, so the CCD-specific fields are copied
            // here by hand.
            copy.IntegrationTime_s = IntegrationTime_s;
            copy.TriggerModeUsed = TriggerModeUsed;
            return copy;
        } /* end of Clone() */

        /*-------------------------------------------------------------------*/
        /**
         *
         ************************************************************************
         */
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // intentionally no [SecurityCritical] here, this method won't be called from another, non user function
            if (disposing)
            {
                // The finally block makes the base class run its dispose even if DeleteSpectrum
                // throws.
                try
                {
                    DeleteSpectrum();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path also frees the unmanaged struct, and the base still runs its
                // own cleanup in the finally block.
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
    } /* end of class CCDSpectrum */
}

namespace FTSCommon
{
    public unsafe partial class FTSpectrum : Spectrum, IFourierTransformSpectrum
    {
        //
        // Methods
        //

        private FTSpectrum(spectrum_t* spec)
            : base(spec)
        {
        }

        /// <summary>
        /// Private method for cleanup and disposal.
        /// </summary>
        private void Release()
        {
            this.FreeTransformData();
        }

        /// <summary>
        /// Releases the data of this type before the base spectrum is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                this.Release();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}

namespace FTSCommon
{
    /// <summary>
    /// Wraps spectrum data owned elsewhere; disposing it must not free that memory.
    /// </summary>
    public unsafe class FTSpectrumCopy : FTSpectrum
    {
        /// <summary>
        /// The implicit base constructor runs first; data is then pointed at borrowed memory.
        /// </summary>
        public FTSpectrumCopy(spectrum_t* spectrumData)
        {
            this.data = spectrumData;
        }

        /// <summary>
        /// Drops the reference to the spectrum data on finalization without freeing it.
        /// </summary>
        private void ReleaseOnFinalize()
        {
            this.data = null;
        }

        /// <summary>
        /// Drops the reference to the spectrum data without freeing it.
        /// </summary>
        private void ReleaseData()
        {
            this.data = null;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Clearing the pointer before base disposal means the base release steps receive
                // null instead of the borrowed buffer.
                this.data = null;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}

using NativeMethods = Module1;
using System;

namespace FTSCommon
{
    public unsafe partial class Spectrum : ISpectrum, IDisposable
    {
        public static uint TYPE_INTERFEROGRAM = 0;
        public static uint TYPE_EMISSION = 1;

        /// <summary>
        /// Unmanaged spectrum buffer owned by this instance; Dispose and the finalizer both free it
        /// through FreeData.
        /// </summary>
        protected spectrum_t* data;

        // 
        // Methods 
        // 

        protected Spectrum(spectrum_t* spec)
        {
            // Takes ownership of the given pointer, so it is freed when this object is disposed or
            // finalized.
            data = spec;
        }

        public Spectrum(UInt32 length, bool addX, bool addPhi)
        {
            this.Allocate(length, addX, addPhi);
        }

        /// <summary>
        /// Finalizer, releases the unmanaged data when the spectrum was not disposed.
        /// </summary>
        ~Spectrum()
        {
            Dispose(false);
        }

        /// <summary>
        /// Cleanup of the spectrum.
        /// </summary>
        private void Release()
        {
            this.FreeData();
        }

        /// <summary>
        /// Free memory allocated
        /// </summary>
        private void FreeData()
        {
            this.DeleteSpectrum();
        }

        public static ISpectrum CreateCopy(ISpectrum spec)
        {
            return spec.Clone();
        }

        /// <summary>
        /// Return the raw spectrum data pointer
        /// </summary>
        public virtual spectrum_t* GetRawData()
        {
            return data;
        }

        /// <summary>
        /// Compare spectra for equality:
        /// returns true if the both handle the same unmanaged handle, false otherwise.
        /// </summary>
        public virtual bool Equals(ISpectrum other)
        {
            // Only Spectrum instances can share a handle; any other ISpectrum, or null, compares
            // unequal.
            Spectrum that = other as Spectrum;

            if (null == that) return false;
            // Reference equality on the unmanaged pointer, not a comparison of the sample values.
            return (this.data == that.data) ? true : false;
        }

        /// <summary>
        /// Fixed answers; the setters ignore the value, so assigning has no effect.
        /// </summary>
        public virtual bool HasTemperatureSensor
        {
            get { return true; }
            set { }
        }

        public virtual bool HasPressureSensor
        {
            get { return true; }
            set { }
        }

        public virtual bool HasHumiditySensor
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Find generic index corresponding to X-axis position x in the spectrum.
        /// </summary>
        public virtual double GetIndexAtX(double XValue)
        {
            return SpectrumManagement.GetIndexAtX(this.data, XValue);
        }

        /// <summary>
        /// Get X axis position at index.
        /// </summary>
        public virtual double GetXAtIndex(double Index)
        {
            // Out-of-range indices return 0.0 rather than throwing, so callers cannot tell index
            // 0's position from an invalid index without checking Length first.
            if ((Index < 0) || (Index >= Length))
                return 0.0;
            return SpectrumManagement.GetXAt(this.data, Index);
        }

        public virtual void ConvertTo(Unit newUnit)
        {
            newUnit.ConvertSpectrumTo(this.data);
        }

        public virtual void CopyTo(ISpectrum destination)
        {
            Spectrum thatDestination = destination as Spectrum;
            if (thatDestination != null)
            {
                // Only allow copies between different spectrum pointers - otherwise the copy is just meaningless.
                // The copy code does not handle self-space overlapping memcopy's.
                if (thatDestination.data != this.data)
                {
                    int result = NativeMethods.FTS_CopySpectrum(thatDestination.data, this.data);
                    // Any non-zero native result is treated as failure and raised as a general
                    // exception.
                    if (0 != result) throw new System.Exception(System.String.Format("Failed to copy trace in TraceCollection::CopySpectrumToTrace, error given was {0:D}", (System.Int32)result));
                    CopyHeaderTo(thatDestination);
                }
            }
            else
            {
                // Only Spectrum-derived destinations expose a raw pointer; other ISpectrum
                // implementations are rejected. A null destination fails here when GetType is
                // called.
                throw new System.Exception(System.String.Format("Failed to copy trace in TraceCollection::CopySpectrumToTrace, destination spectrum was of non supported type: '{0}'.", destination.GetType()));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Frees regardless of the disposing flag, since the unmanaged buffer must be released
            // from the finalizer path too.
            this.FreeData();
        }

        public void Dispose()
        {
            Dispose(true);
            // The buffer is already freed, so the finalizer must not run and free it a second
            // time.
            GC.SuppressFinalize(this);
        }
    }
}

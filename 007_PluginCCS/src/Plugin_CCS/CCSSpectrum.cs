/*
 * Specializes CCDSpectrum so that a CCS spectrum releases its data on disposal, compares equal
 * only to other CCSSpectrum instances, and clones into a CCSSpectrum with the same length and
 * optional axis arrays.
 */
using System;
using System.Runtime.InteropServices;
using FTSCommon;

namespace Plugin_CCS
{
    public class CCSSpectrum : CCDSpectrum
    {
        /// <summary>
        /// Creates and initializes
        /// </summary>
        /// <param name="length"></param>
        /// <param name="addX"></param>
        /// <param name="addPhi"></param>
        public CCSSpectrum(uint length, [MarshalAs(UnmanagedType.U1)] bool addX, [MarshalAs(UnmanagedType.U1)] bool addPhi) : base(length, addX, addPhi) 
        {
        }

        public CCSSpectrum()
            : base()
        {
        }
        
        #region Destructor
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths call ReleaseSpectrum, which delegates to the base DeleteSpectrum. The
            // finally blocks make sure the base Dispose still runs if that release throws.
            if ((disposing))
            {
                try
                {
                    this.DisposeManagedResources();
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
                    this.ReleaseSpectrum();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void DisposeManagedResources()
        {
            this.ReleaseSpectrum();
        }

        private void ReleaseSpectrum()
        {
            base.DeleteSpectrum();
        }

        #endregion // Destructor
        #region Operations

        /// <summary>
        /// Compares two Spectra by their containing values
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(ISpectrum other)
        {
            // Any other ISpectrum type, and null, counts as unequal before the base value
            // comparison is reached.
            if (null == (other as CCSSpectrum))
                return false;
            else
                return base.Equals(other);
        }


        public override ISpectrum Clone()
        {
            // An optional axis is recreated only when the source stores it as a per-point array.
            // The new object therefore has the same array layout and length when CopySpectrumTo
            // receives it.
            byte xAxisIsCCSChannels = (byte)((this.xValueFormat == ValueFormat.VALUE_FORMAT_ARRAY) ? 1 : 0);
            byte addWavelengthDoubleArray = (byte)((this.phiValueFormat == ValueFormat.VALUE_FORMAT_ARRAY) ? 1 : 0);

            CCSSpectrum result = new CCSSpectrum(this.Length, xAxisIsCCSChannels != 0, addWavelengthDoubleArray != 0);
            base.CopySpectrumTo(result);
            return result;
        }
        #endregion // Operations
    }
}

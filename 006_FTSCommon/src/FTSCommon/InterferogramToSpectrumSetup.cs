using System;

namespace FTSCommon
{
    public partial class InterferogramToSpectrum
    {
        private UInt16 m_specIndex;

        private unsafe void CheckSetup()
        {
            if (null == igram)
            {
                throw new ArgumentNullException("igram", "InterferogramToSpectrum::Calculate called without an interferogram.");
            }
            if (null == m_instrument || null == m_options)
            {
                throw new ArgumentException("InterferogramToSpectrum::Calculate called before SetSpectrometerIndex.");
            }
        }

        /// <summary>
        /// Copies the instrument description of the spectrometer into the owned instrument block.
        /// </summary>
        private unsafe void SetupInstrumentData()
        {
            *m_instrument = *Module1.FTS_GetInstrumentData(m_specIndex);
        }

        /// <summary>
        /// Half the interferogram length rounded up to a power of two, times the zero filling.
        /// </summary>
        private unsafe uint GetEstimatedSpectrumLength()
        {
            uint zeroFill = (uint)Math.Max(0, Module1.FTS_GetAcquisitionOption_ZeroFillFactor(m_specIndex));
            return (Module1.FTS_GetNearestHigherPowerOfTwo(igram->length) << (int)zeroFill) / 2;
        }
    }
}

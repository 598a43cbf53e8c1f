/*
 * Turns the interferogram held by the base class into a spectrum through native FTS calls, keeping
 * the instrument block, acquisition options and result buffer as unmanaged pointers.
 * SetSpectrometerIndex allocates the instrument block and loads options for that index, which
 * SetAcquisitionOptions can replace. Calculate then validates, fills instrument data, allocates a
 * fresh buffer and runs the conversion, and GetCalculateSpectrum wraps the latest buffer in a
 * managed trace. The instrument block and buffer are freed here; the options pointer is never
 * freed.
 */
using System;

using System.Linq;

using System.Runtime.InteropServices;

namespace FTSCommon
{
    public partial class InterferogramToSpectrum : AnalysisOnInterferogramData, IDisposable
    {
        protected unsafe spectrum_t* m_spectrumBuffer;
        protected unsafe fts_instrument_t* m_instrument;
        protected unsafe acquisition_option_t* m_options;
        public unsafe InterferogramToSpectrum()
            {
            m_spectrumBuffer= null;
            m_instrument = null;
            m_options = null;
            }
        private unsafe void FreeInstrument()
        {
            fts_instrument_t* instrument = m_instrument;
            if (null != instrument)
            {
                Module1.free(instrument);
                m_instrument = null;
            }
        }
        private unsafe void FreeSpectrumBuffer()
        {
            spectrum_t* spectrum = m_spectrumBuffer;
            if (null != spectrum)
            {
                SpectrumManagement.DeleteSpectrum(spectrum);
                m_spectrumBuffer = null;
            }
        }
        public unsafe void SetSpectrometerIndex(UInt16 specIndex)
        {
            // Zero-filled block of 1008 bytes for the native instrument structure, released by
            // FreeInstrument when the object is disposed.
            m_instrument = (fts_instrument_t*)Module1.calloc((UInt32)1, (UInt32)1008);
            m_options = Module1.FTS_GetAcquisitionOptions(specIndex);
            m_specIndex = specIndex;

        }
        public unsafe void SetAcquisitionOptions(acquisition_option_t* options)
        {
            m_options = options;
        }

        public unsafe TraceData_Spectrum GetCalculateSpectrum()
        {
            // The copy reads whatever buffer the latest Calculate left in m_spectrumBuffer.
            FTSpectrumCopy specCopy = new FTSpectrumCopy( m_spectrumBuffer);
            return (TraceData_Spectrum)TraceData_ArrayData.Create(specCopy);
        }

        public unsafe void Calculate()
        {
            int operationResult;
            CheckSetup();
            SetupInstrumentData();

            // The buffer holds twice the estimated spectrum length, e.g. an estimate of 4096
            // points gives 8192.
            UInt32 specSize = (uint)(GetEstimatedSpectrumLength() * 2);
            spectrum_t* pSpectrum = SpectrumManagement.AllocateOneSpectrum(specSize, false);
            // The buffer of an earlier call is freed first; Dispose frees the last one.
            FreeSpectrumBuffer();
            m_spectrumBuffer = pSpectrum;

            #region CALCULATION FROM OSA INTERFEROGRAM TO SPECTRUM
            operationResult = Module1.FTS_CalculateSpectrum_ext(igram, m_spectrumBuffer, m_instrument, m_options, null);

            // On a nonzero result the new buffer stays in m_spectrumBuffer and is freed by the
            // next Calculate or by Dispose.
            if (operationResult != 0)
            {
                throw new Exception(string.Format("Failed to calculate spectrum from interferogram. Conversion failed, error given {0:D}",operationResult));
            }
            #endregion

        }

        /// <summary>
        /// Disposing and finalizing both release the instrument block and the spectrum buffer.
        /// </summary>
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                FreeInstrument();
                FreeSpectrumBuffer();
                return;
            }
            FreeInstrument();
            FreeSpectrumBuffer();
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

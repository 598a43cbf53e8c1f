/*
 * Holds an input spectrum and an interferogram buffer for the transform from spectrum to
 * interferogram. SetSpectrum stores the input, and CheckSetup verifies it carries the FT data the
 * transform needs. GetCalculateInterferogram hands out a clone of the buffer, and Dispose releases
 * the buffer itself.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public class SpectrumToInterferogram : IDisposable
    {
        /// <summary>
        /// Only the reference is stored; this class never disposes the input spectrum.
        /// </summary>
        protected TraceData_Spectrum m_spectrum;
        protected TraceData_Interferogram m_interferogramBuffer;

        public SpectrumToInterferogram()
            {
            m_interferogramBuffer = null;
            }

        /// <summary>
        /// Clears the field after disposing, so a second call does nothing.
        /// </summary>
        private void ReleaseInterferogramBuffer()
        {
            TraceData_Interferogram transIgram = m_interferogramBuffer;
            if (null != transIgram)
            {
                ((IDisposable)transIgram).Dispose();
                m_interferogramBuffer = null;
            }
        }

        public void SetSpectrum(TraceData_Spectrum spectrum)
        {
            m_spectrum = spectrum;
        }

        public TraceData_Interferogram GetCalculateInterferogram()
        {
            // A clone is returned rather than the buffer itself, which Dispose releases.
            return (TraceData_Interferogram)((TraceData_ArrayData)m_interferogramBuffer).Clone();
        }

        /// <summary>
        /// Checks in order: the spectrum is present and not empty, it is an FTSpectrum, its
        /// sampling distance is nonzero, and its OPD span is at least 0.01.
        /// </summary>
        protected void CheckSetup()
        {
            FTSpectrum fSpec;
            TraceData_Spectrum spectrum = this.m_spectrum;
            if (spectrum == null || ((TraceData_ArrayData)spectrum).IsEmpty())
            {
                throw new ArgumentException("Input spectrum is empty");
            }
            else
            {
                fSpec = this.m_spectrum.GetSpectrum() as FTSpectrum;
                if (null == fSpec)
                {
                    throw new ArgumentException("Input spectrum is not from an OSA.");
                }
                else
                {
                    // Only a sampling distance of exactly zero fails, since double.Epsilon is the
                    // smallest positive double.
                    if (Math.Abs(fSpec.SamplingDistance_cm) < double.Epsilon)
                    {
                        throw new ArgumentException("Input spectrum lacks information sampling distance.");
                    }
                    else
                    {
                        double range = (fSpec.OPDMax);
                        // The span is compared as a float and by absolute value, e.g. OPDMax 0.500
                        // and OPDMin 0.495 differ by 0.005 and throw.
                        if (Math.Abs((float)(range - fSpec.OPDMin)) < 0.01)
                        {
                            throw new ArgumentException("Input spectrum lacks information on OPD range.");
                        }
                    }
                }
            }
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                ReleaseInterferogramBuffer();
                return;
            }
            ReleaseInterferogramBuffer();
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

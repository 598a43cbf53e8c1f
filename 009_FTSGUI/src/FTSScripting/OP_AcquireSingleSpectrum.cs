/*
 * Runs one single-spectrum acquisition on an OSA device as a script step and blocks until it ends.
 * Run subscribes to the device's spectrum and error events, starts the acquisition, then polls two
 * fields that the handlers set. One is a retrieved flag, raised when the matching device delivers
 * a spectrum after it has been handed to the user interface. The other is a stored exception, set
 * on either kind of acquisition error and rethrown to stop the script.
 */
using System;
using System.Linq;
using System.Threading;
using FTSCommon;

namespace FTSScripting
{
    public class OP_AcquireSingleSpectrum : InstrumentOperation
    {
        static int INTERFEROGRAM_RETRIEVED = 1;
        static int SPECTRUM_RETRIEVED = 2;
        protected FTSGUI.FTSGUIMainUserInterface m_userInterface;
        bool m_spectrumRetrieved = false;
        System.Exception m_retrievalException = null;

        public OP_AcquireSingleSpectrum(OSADevice device, FTSGUI.FTSGUIMainUserInterface userInterface)
            : base(device)
        {
            m_userInterface = userInterface;
        }

        public override void Run()
        {
            // Both fields are cleared first because the same instance can run again, and a value
            // left from a previous run would end the wait at once.
            m_spectrumRetrieved = false;
            m_retrievalException = null;
            
            OSADevice osa = m_device as OSADevice;
            osa.OnRetrievedSpectrum += OnAcquiredSingleSpectrum;
            osa.OnTemporaryAcquisitionError += OnAcquisitionError;
            osa.OnFatalAcquisitionError += OnAcquisitionError;
           
            osa.StartSingleAcquisition();
            // The wait is skipped when the spectrum event already fired during
            // StartSingleAcquisition.
            if (m_spectrumRetrieved == false)
            {
                while (m_retrievalException == null)
                {
                    Thread.Sleep(100);
                    if (m_spectrumRetrieved == true)
                    {
                        break;
                    }
                }
            }
            if (m_retrievalException != null)                 throw m_retrievalException;

            osa.OnRetrievedSpectrum    -= OnAcquiredSingleSpectrum;
            osa.OnTemporaryAcquisitionError -= OnAcquisitionError;
            osa.OnFatalAcquisitionError -= OnAcquisitionError;
        }
        public override string GetDescription()
        {
            return String.Format("Acquiring spectrum from instrument {0:D}",this.m_device);
        }

        void OnAcquiredSingleSpectrum(FTSCommon.ISpectrumDevice device)
        {
            if (device.Equals(this.m_device) == true)
            {
                m_userInterface.OnAcquiredSpectrum(device);
                m_spectrumRetrieved = true;
            }
        }
        private void OnAcquisitionError(FTSCommon.ISpectrumDevice device, String message)
        {
           m_retrievalException = new ScriptAbortedException("Spectrum Acquisition has been stopped. Error given was: " + message);
        }
    }
}

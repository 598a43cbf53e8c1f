using FTSCommon;
using FTSGUI;
using FTSTraceMath;
using System;
using System.Windows.Forms;
using ChromaticityPlot;
using FTSScripting;

namespace FTSGUI
{
    /// <summary>
    /// Runs phase correction on an interferogram limited to a wavenumber band.
    /// </summary>
    class InterferogramPhaseCorrectionController : ManualTraceMathManipulationController
    {
        protected float m_minWavenumber;
        protected float m_maxWavenumber;
        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {
            AssertActiveTraceIsNotEmpty();
            AssertActiveTraceIsNotFunction();
            // This check runs before any dialog, so on a plain spectrum the user sees no prompt.
            if (bcj.IsInterferogram(bcj.ActiveTraceIdx) == false)
            {
                String errorMsg = String.Format("Current trace is not an interferogram.");
                m_statusMessage = errorMsg;
                throw new ArgumentException(errorMsg);
            }
        }

        /// <summary>
        /// Presents a dialog to the user and gathers the input. This function must set the internal
        /// variables accordingly.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">Thrown when the user cancelled the operation.</exception>
        protected override void GetUserInput()
        {
            // -1 until the dialog's values are read below.
            m_minWavenumber = -1.0f;
            m_maxWavenumber = -1.0f;

            MessageBox.Show("Cannot find wavelength range for instrument. Please provide some instrument information");
            QueryInstrumentPropertiesDlg instrumentPropertiesDlg = new QueryInstrumentPropertiesDlg();
            instrumentPropertiesDlg.ShowDialog();
            // The method reads the dialog's own result field, not what ShowDialog returns.
            if (DialogResult.OK != instrumentPropertiesDlg.result)
            {
                throw new OperationCanceledException();
            }
            m_minWavenumber = instrumentPropertiesDlg.m_minWavenumber;
            m_maxWavenumber = instrumentPropertiesDlg.m_maxWavenumber;
            // Puts the pair in low to high order, so the operator never gets a reversed band.
            FTSCommon.MinMax.Order<float>(ref m_minWavenumber, ref m_maxWavenumber);
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            m_statusMessage = "Interferogram phase corrected.";
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Interferogram phase correction failed: {0:S}.",  ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            TraceMath_PhaseCorrectInterferogram opInvert = new TraceMath_PhaseCorrectInterferogram();
            opInvert.MinimumWavenumber = m_minWavenumber;
            opInvert.MaximumWavenumber = m_maxWavenumber;
            SetInputAndOutputTrace(opInvert);

            return opInvert;
        }
    }
}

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
    /// Adds noise to the active trace at a signal to noise ratio the user gives in decibels.
    /// </summary>
    class NoiseGenerationController : ManualTraceMathManipulationController
    {
        protected float m_SNR;
        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {
            AssertActiveTraceIsNotEmpty();
            AssertActiveTraceIsNotFunction();
        }
        /// <summary>
        /// Presents a dialog to the user and gathers the input. This function must set the internal
        /// variables accordingly.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">Thrown when the user cancelled the operation.</exception>
        protected override void GetUserInput()
        {
            FTSGUI.QuerySelectionDialog snrQueryPrompt = new FTSGUI.QuerySelectionDialog();
            snrQueryPrompt.Query = "Select desired Signal to Noise Ratio [dB]";
            // The default is 40 dB, and a higher value means less noise is added.
            snrQueryPrompt.SelectedValue = 40;
            snrQueryPrompt.Mode = FTSGUI.QuerySelectionDialog.ModeCode.DECIMAL_MODE;
            if (DialogResult.OK != snrQueryPrompt.ShowDialog())
            {
                throw new OperationCanceledException();
            }
            // Decimal mode allows fractional values, which are then kept as a float.
            m_SNR = (float)(snrQueryPrompt.SelectedValue);
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            m_statusMessage = String.Format("Operation performed successfully");
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Failed to add noise to the trace: {0:S}.", ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            TraceMath_AddNoiseToTrace noiseOp = new TraceMath_AddNoiseToTrace(m_SNR);
            SetInputAndOutputTrace(noiseOp);
            return noiseOp;
        }
    }
}

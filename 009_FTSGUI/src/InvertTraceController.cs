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
    /// Inverts the whole active trace in place, with no region and no option dialog.
    /// </summary>
    class InvertTraceController : ManualTraceMathManipulationController
    {
        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {
            AssertActiveTraceIsNotEmpty();
        }

        /// <summary>
        /// Presents a dialog to the user and gathers the input. This function must set the internal
        /// variables accordingly.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">Thrown when the user cancelled the operation.</exception>
        protected override void GetUserInput()
        {
            // Button2 makes "No" the default, so pressing Enter does not start the inversion.
            if (DialogResult.Yes != MessageBox.Show("This will invert the entire spectrum. Proceed?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            m_statusMessage = "Spectrum inverted.";
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Spectrum inversion failed: {0:S}.",  ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            // No output trace is chosen here, so SetInputAndOutputTrace decides where the result
            // goes.
            TraceMath_InvertTrace opInvert = new TraceMath_InvertTrace();
            SetInputAndOutputTrace(opInvert);
            return opInvert;
        }
    }
}

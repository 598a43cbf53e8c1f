using FTSCommon;
using FTSGUI;
using FTSTraceMath;
using System;
using System.Text;
using System.Windows.Forms;
using ChromaticityPlot;
using FTSScripting;

namespace FTSGUI
{
    /// <summary>
    /// Builds a derivative of the active trace, in a chosen order and direction, and writes it to a
    /// trace the user picks.
    /// </summary>
    class DerivativeGenerationController : ManualTraceMathManipulationController
    {
        protected int m_order;
        protected int m_selectedType;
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
            DerivativeOptionDialog processOptions = new DerivativeOptionDialog();
            // The dialog gets the displayed spectrum and the trace count so it can preview and
            // list the possible output traces.
            processOptions.spec = bcj.GetDisplayedSpectrum(bcj.ActiveTraceIdx);
            processOptions.m_outputTrace = bcj.ActiveTraceIdx;
            processOptions.m_traceNum = (int)m_settings.trace.Number;
            // Starts at first order, so an order left over from an earlier run is not carried in.
            processOptions.m_selectedOrder = 1;
            processOptions.Configuration = m_settings.GetDialogConfiguration(typeof(DerivativeOptionDialog));
            if (DialogResult.OK != processOptions.ShowDialog())
            {
                throw new System.OperationCanceledException();
            }
            m_order = processOptions.m_selectedOrder;
            // The dialog returns an int, but trace indices are ushort here, so the value is cast
            // down.
            m_outputTrace = (ushort)processOptions.m_outputTrace;
            m_selectedType = processOptions.m_selectedType;
            m_settings.StoreDialogConfiguration(typeof(DerivativeOptionDialog), processOptions.Configuration);
        }
        /// <summary>
        /// Notifies the GUI that the operation has been performed successfully.
        /// </summary>
        protected override void NotifyGUIOfSuccess()
        {
            // Sets the output to the opposite plot axis from the active trace, since 1 - axis
            // swaps 0 and 1.
            bcj.SetPlotAxis(m_outputTrace, (ushort)(1 - bcj.GetPlotAxis(bcj.ActiveTraceIdx)));
            m_gui.OnRawTraceLoaded(m_outputTrace, false);
            m_gui.ShowStatusMessage(m_statusMessage);
        }
        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            StringBuilder descriptionBuilder = new StringBuilder(20);
            // Orders above five fall through to default with no text, which leaves only the trace
            // letter in the message.
            switch (m_order)
            {
                case 1: descriptionBuilder.Append("First order derivative calculated and stored in trace "); break;
                case 2: descriptionBuilder.Append("Second order derivative calculated and stored in trace "); break;
                case 3: descriptionBuilder.Append("Third order derivative calculated and stored in trace "); break;
                case 4: descriptionBuilder.Append("Fourth order derivative calculated and stored in trace "); break;
                case 5: descriptionBuilder.Append("Fifth order derivative calculated and stored in trace "); break;
                default: break;
            }

            descriptionBuilder.Append(FTSCommon.Trace.GetLetterStringFromIndex(m_outputTrace));
            m_statusMessage = descriptionBuilder.ToString();
        }
        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Failed to calculate the derivative: {0:S}.", ex.Message);
        }
        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            // A type of 0 picks the finite difference, and any other value picks Savitsky-Golay,
            // in the order of the dialog's combo box.
            TraceMath_Derivative opInvert = TraceMath_Derivative.Create(m_selectedType == 0 ? TraceMath_Derivative.DerivativeType.FINITE_DIFFERENCE : TraceMath_Derivative.DerivativeType.SAVITSKY_GOLAY);
            // The order is cast to a byte, so only small orders like the dialog's 1 to 5 stay
            // intact.
            opInvert.Order = (byte)m_order;
            SetInputAndOutputTrace(opInvert);
            return opInvert;
        }
    }
}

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
    /// Crops the active trace to the span between the two line markers.
    /// </summary>
    class TraceCropController : ManualTraceMathManipulationController_XAxisRegion
    {
        protected double m_lowLimit;
        protected double m_highLimit;
        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {
            AssertActiveTraceIsNotEmpty();
            AssertActiveTraceIsNotFunction();
            // Both markers must be visible, since they are the only source of the crop limits.
            if (m_lineMarkers[0].Show == false || m_lineMarkers[1].Show == false)
            {
                String errorMsg = String.Format("Line markers are not enabled.");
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
            //line markers
            m_lowLimit = Math.Min(m_lineMarkers[0].Position, m_lineMarkers[1].Position);
            m_highLimit = Math.Max(m_lineMarkers[0].Position, m_lineMarkers[1].Position);

            System.Text.StringBuilder dlogContents = new System.Text.StringBuilder(30);
            if (m_settings.IsShowingInterferogram == true)
            {
                dlogContents.Append("This will cut the interferogram from ");
            }
            else
            {
                dlogContents.Append("This will cut the spectrum from ");
            }

            // Limits are shown in the display x unit, but the operator gets the input trace's own
            // unit.
            dlogContents.AppendFormat(FTSCommon.NumberFormat.FormatValue((float)m_lowLimit, m_settings.xAxisUnit));
            dlogContents.Append(" to ");
            dlogContents.AppendFormat(FTSCommon.NumberFormat.FormatValue((float)m_highLimit, m_settings.xAxisUnit));
            dlogContents.Append(". Do you wish to proceed?");
            // Button2 makes "No" the default, so Enter does not crop.
            if (DialogResult.Yes != MessageBox.Show(dlogContents.ToString(), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
            {
                throw new OperationCanceledException();
            }
        }
        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            m_statusMessage = String.Format("Trace Cropped Successfully.");
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Failed to Crop Trace: {0:S}.", ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            TraceMath_CutTrace cropOp = new TraceMath_CutTrace(m_lowLimit,m_highLimit,bcj.GetTraceData(m_inputTrace).GetXAxisUnit());
            SetInputAndOutputTrace(cropOp);
            return cropOp;
        }
    }
}

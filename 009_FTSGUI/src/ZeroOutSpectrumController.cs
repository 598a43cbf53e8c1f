using FTSCommon;
using FTSGUI;
using FTSTraceMath;
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using ChromaticityPlot;
using FTSScripting;

namespace FTSGUI
{
    /// <summary>
    /// Sets to zero the part of the active trace inside the current math region.
    /// </summary>
    class ZeroOutSpectrumController : ManualTraceMathManipulationController_XAxisRegion
    {

        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {
            // Function traces are not refused here, unlike most of the other operators.
            AssertActiveTraceIsNotEmpty();
        }

        /// <summary>
        /// Presents a dialog to the user and gathers the input. This function must set the internal
        /// variables accordingly.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">Thrown when the user cancelled the operation.</exception>
        protected override void GetUserInput()
        {
            // There is no dialog, because the region comes from the current math region.
            GetCurrentMathRegionIndex();
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            StringBuilder descriptionBuilder = new StringBuilder(20);
            descriptionBuilder.Append("Spectrum zeroed out between ");
            descriptionBuilder.Append(m_limitLow.ToString(CultureInfo.InvariantCulture.NumberFormat));
            descriptionBuilder.Append(" and ");
            descriptionBuilder.Append(m_limitHigh.ToString(CultureInfo.InvariantCulture.NumberFormat));
            descriptionBuilder.Append(" " + m_limitUnit.ToString());
            m_statusMessage = descriptionBuilder.ToString();
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Failed to zero out the trace: {0:S}.", ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            // The limits and unit come from the math region, which is read in GetUserInput.
            TraceMath_ZeroOutTrace zeroOutOp = new TraceMath_ZeroOutTrace(m_limitLow, m_limitHigh, m_limitUnit);
            SetInputAndOutputTrace(zeroOutOp);
            return zeroOutOp;
        }
    }
}

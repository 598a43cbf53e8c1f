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
    /// Smooths the active trace, or only an x-axis region of it, with one of several filters.
    /// </summary>
    class SmoothTraceController : ManualTraceMathManipulationController_XAxisRegion
    {
        protected byte m_smoothType;
        protected uint m_smoothParam1;
        protected uint m_smoothParam2;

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
            SmoothOptionDialog smoothOptionDlg = new SmoothOptionDialog();
            smoothOptionDlg.spec = bcj.GetDisplayedSpectrum(bcj.ActiveTraceIdx);
            // The markers go to the dialog only when both are shown, as a low/high pair in either
            // order.
            if (m_lineMarkers[0].Show && m_lineMarkers[1].Show)
            {
                smoothOptionDlg.m_markerLow = Math.Min(m_lineMarkers[0].Position, m_lineMarkers[1].Position);
                smoothOptionDlg.m_markerHigh = Math.Max(m_lineMarkers[0].Position, m_lineMarkers[1].Position);
            }
            // The zoom range is passed too, so the dialog can offer the visible span as a region.
            smoothOptionDlg.m_displayLow = m_displaySettings.zoomRangeX.min;
            smoothOptionDlg.m_displayHigh = m_displaySettings.zoomRangeX.max;

            smoothOptionDlg.m_traceNum = (int)(m_settings.trace.Number);
            smoothOptionDlg.m_outputTrace = bcj.ActiveTraceIdx;
            smoothOptionDlg.Configuration = m_settings.GetDialogConfiguration(typeof(SmoothOptionDialog));
            if (DialogResult.OK != smoothOptionDlg.ShowDialog())
            {
                throw new OperationCanceledException();
            }
            m_smoothType = (byte)smoothOptionDlg.m_selectedType;
            m_smoothParam1 = (uint)smoothOptionDlg.m_param1;
            m_smoothParam2 = (uint)smoothOptionDlg.m_param2;
            m_limitLow = smoothOptionDlg.m_limitLow;
            m_limitHigh = smoothOptionDlg.m_limitHigh;
            m_limitUnit = smoothOptionDlg.m_limitUnit;
            m_outputTrace = (ushort)smoothOptionDlg.m_outputTrace;
            // Input is always the active trace, whatever output trace the dialog returns.
            m_inputTrace = bcj.ActiveTraceIdx;
            m_settings.StoreDialogConfiguration(typeof(SmoothOptionDialog), smoothOptionDlg.Configuration);
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            StringBuilder descriptionBuilder = new StringBuilder(20);
            // Types 2 to 5 have their own text, and every other value is reported as binomial.
            switch (m_smoothType)
            {
                case 2: descriptionBuilder.Append("Savitsky-Golay smoothing applied"); break;
                case 3: descriptionBuilder.Append("Fourier smoothing applied"); break;
                case 4: descriptionBuilder.Append("Moving Average smoothing applied"); break;
                case 5: descriptionBuilder.Append("Gaussian smoothing applied"); break;
                default: descriptionBuilder.Append("Binomial smoothing applied"); break;
            }

            // A region at least as wide as the trace's x range counts as the whole trace. For a
            // trace from 1000 to 1600, any range of 600 or more is reported as the entire
            // spectrum.
            if (Math.Abs(m_limitHigh - m_limitLow) >= (bcj.GetSpectrum(bcj.ActiveTraceIdx).XMax - bcj.GetSpectrum(bcj.ActiveTraceIdx).XMin))
            {
                if (m_settings.IsShowingInterferogram == true)
                {
                    descriptionBuilder.Append(" on entire interferogram");
                }
                else
                {
                    descriptionBuilder.Append(" on entire spectrum");
                }
            }
            else
            {
                // Invariant culture keeps a point as the decimal sign in every locale.
                descriptionBuilder.Append(" on " + m_limitLow.ToString(CultureInfo.InvariantCulture.NumberFormat) + " to " + m_limitHigh.ToString(CultureInfo.InvariantCulture.NumberFormat) + " " + m_limitUnit.ToString());
            }
            m_statusMessage = descriptionBuilder.ToString();
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Failed to smooth the trace: {0:S}.", ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {
            // The type and both parameters go to the operator as ints, and their meaning depends
            // on the type.
            TraceMath_SmoothTrace smootheOp = new TraceMath_SmoothTrace((int)m_smoothType,(int) m_smoothParam1, (int)m_smoothParam2);
            smootheOp.SetXAxisRegion(m_limitLow, m_limitHigh, m_limitUnit);
            SetInputAndOutputTrace(smootheOp);
            return smootheOp;
        }
    }
}

/*
 * Resamples the active trace in place, either by a factor or onto the x axis of another trace the
 * user picks. Run replaces the shared controller sequence: it checks the trace, reads the dialog
 * and pushes an undo state. It then calls SpectrumResampling directly on the trace's array data
 * instead of building an operator, and finally reloads the trace and reports. Any exception,
 * including a cancelled dialog, makes Run return false and leaves a message in m_statusMessage.
 */
using FTSCommon;
using FTSGUI;
using FTSTraceMath;
using System;
using System.Windows.Forms;
using ChromaticityPlot;
using FTSScripting;

namespace FTSGUI
{
    class SpectrumResamplingController : ManualTraceMathManipulationController_TraceXData
    {
        protected RESAMPLING_OPTION m_resamplingOption;
        protected double m_resamplingFactor;
        /// <summary>
        /// Position in m_traceWithXAxisData chosen in the dialog, not a trace index; Run maps it to
        /// a trace index.
        /// </summary>
        protected ushort m_traceXAxisArray;
        /// <summary>
        /// Override base Run because this is a different operation
        /// </summary>
        /// <returns></returns>
        public override bool Run()
        {
            try
            {
                this.CheckInputData();

                this.GetUserInput();

                m_gui.ShowStatusMessage("Performing operation");
                // Taken before ResampleData changes the data, so the undo holds the trace as it
                // was.
                this.PushUndo();


                FTSCommon.SpectrumResampling spectResampling = new FTSCommon.SpectrumResampling();
                // The cast requires array data; any other kind throws InvalidCastException, which
                // the catch turns into a false result.
                FTSCommon.TraceData_ArrayData resampledData = (FTSCommon.TraceData_ArrayData)(bcj.GetTraceData(bcj.ActiveTraceIdx));
                if (m_resamplingOption == RESAMPLING_OPTION.RESAMPLE_BY_FACTOR)
                {
                    spectResampling.ResampleData(resampledData, m_resamplingFactor);
                }
                else
                {
                    FTSCommon.ISpectrum xAxisSource = bcj.GetSpectrum(m_traceWithXAxisData[m_traceXAxisArray]);
                    spectResampling.ResampleData(resampledData, xAxisSource);
                }
                this.GenerateSuccessStatusMessage();
                m_gui.OnRawTraceLoaded(m_outputTrace, false);
                m_gui.ShowStatusMessage(m_statusMessage);
            }
            catch (Exception e)
            {
                m_statusMessage = string.Format("Resampling failed: {0:S}", e.Message);
                return false;
            }
            return true;
        }
        protected override void CheckInputData()
        {
            AssertActiveTraceIsNotEmpty();
            AssertActiveTraceIsNotFunction();
        }

        protected override void GetUserInput()
        {
            // Reset so that a factor from an earlier run isn't kept when the user picks the x-axis
            // option.
            m_resamplingFactor = 0.0f;
            ResamplingDialog resamplingDlg = new ResamplingDialog();
            //Initialize Input Spectrum Length
            resamplingDlg.SetInitialSpectrumLength(bcj.GetSpectrum(bcj.ActiveTraceIdx).Length);
            //Initialize values from possible xdata traces
            resamplingDlg.m_tracesWithXAxisData = ListPossibleXSourceTraces();
            //Get configuration from settings
            resamplingDlg.Configuration = m_settings.GetDialogConfiguration(typeof(ResamplingDialog));
            if (DialogResult.OK != resamplingDlg.ShowDialog())
            {
                throw new OperationCanceledException();
            }

            m_resamplingOption = resamplingDlg.m_resamplingOption;
            // Only the value for the chosen option is read. The other field keeps its earlier
            // value, and Run ignores it.
            if (m_resamplingOption == RESAMPLING_OPTION.RESAMPLE_BY_FACTOR)
            {
                m_resamplingFactor = (float)resamplingDlg.m_resamplingFactor;
            }
            else
            {
                m_traceXAxisArray = resamplingDlg.m_traceXAxisArray;
            }
            m_settings.StoreDialogConfiguration(typeof(ResamplingDialog), resamplingDlg.Configuration);
        }

        protected override FTSTraceMath.TraceMath GetOperator()
        {
            throw new NotImplementedException("SpectrumResamplingController::GetOperator is not implemented. ");
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            // Read after resampling, so it reports the new length.
            m_statusMessage = string.Format("Trace Resampled to a length of {0:D}.", bcj.GetSpectrum(bcj.ActiveTraceIdx).Length);
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = "";
        }
    }
}

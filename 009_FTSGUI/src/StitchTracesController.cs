/*
 * Joins two non-function traces into an output trace and lets the user choose how overlapping data
 * is handled. m_possibleInputTraces is filled only by ListStitchableTraces, so that method must
 * run before GetUserInput reads the selections. The dialog is given this controller, which is one
 * way for that to happen. GetUserInput translates the selections into trace indices,
 * CheckUserInputData then checks the two chosen traces, and GetOperator hands both inputs to a
 * stitch operator.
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
    class StitchTracesController : ManualTraceMathManipulationController
    {
        /// <summary>
        /// Parallel to the list that ListStitchableTraces returns: entry i is the trace index shown
        /// at position i.
        /// </summary>
        protected ushort[] m_possibleInputTraces;
        protected ushort m_inputTrace2;
        /// <summary>
        /// Raw option value from the dialog, cast to OVERLAPPING_REGION_OPTION in GetOperator.
        /// </summary>
        protected uint m_overlappingRegionOption;
        /// <summary>
        /// Builds the input list from every trace that is neither empty nor a function. Both arrays
        /// start at the full trace count and are shrunk to the number kept. Example: with four
        /// traces where trace 1 is empty, m_possibleInputTraces becomes {0, 2, 3}, so position 1
        /// means trace 2.
        /// </summary>
        public string[] ListStitchableTraces()
        {
           String[] tracesListDisplay = null;
           tracesListDisplay = new String[bcj.Count()];
           m_possibleInputTraces = new ushort[bcj.Count()];
           UInt32 traceIndex = 0;

           for (ushort i = 0; i < bcj.Count(); i++)
           {
               if (bcj.IsEmpty(i) == false && bcj.IsFunction(i) == false)
               {
                   m_possibleInputTraces[traceIndex] = i;
                   tracesListDisplay[traceIndex] = "Trace " + FTSCommon.Trace.GetLetterStringFromIndex(i);
                   traceIndex++;
               }
           }
           // Resizing is skipped when every trace qualified, as both arrays are already full.
           if (traceIndex < bcj.Count())
           {
               Array.Resize(ref tracesListDisplay, (int)traceIndex);
               Array.Resize(ref m_possibleInputTraces, (int)traceIndex);
           }
           return tracesListDisplay;
        }

        /// <summary>
        /// Returns list of possible traces written as "Trace x"
        /// </summary>
        /// <returns></returns>
        public String[] GetPossibleOutputTraces()
        {
            // Lists all traces, empty ones too, so a list position equals the trace index and the
            // selected output needs no mapping.
            String[] tracesListDisplay = new String[bcj.Count()];
            for(ushort i = 0; i < bcj.Count(); i++)
            {
                tracesListDisplay[i] = "Trace " + FTSCommon.Trace.GetLetterStringFromIndex(i);
            }
            return tracesListDisplay;
        }

        /// <summary>
        /// Sets list of options describing stitching methods
        /// </summary>
        /// <returns></returns>
        public string[] ListOptions()
        {
            String[] optionsList = new String[2];
            optionsList[0] = "Keep Original Data Points";
            optionsList[1] = "Average Traces";
            return optionsList;
        }

        /// <summary>
        /// Performs Checks on the data before presenting the dialog to the user. 
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the input data is invalid.</exception>
        protected override void CheckInputData()
        {

        }


        /// <summary>
        /// Presents a dialog to the user and gathers the input. This function must set the internal
        /// variables accordingly.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">Thrown when the user cancelled the operation.</exception>
        protected override void GetUserInput()
        {
            StitchTracesDialog dlgStitchTraces = new StitchTracesDialog(this);
            dlgStitchTraces.Configuration = m_settings.GetDialogConfiguration(typeof(StitchTracesDialog));
            if (DialogResult.OK != dlgStitchTraces.ShowDialog())
            {
                throw new OperationCanceledException();
            }
            m_outputTrace = dlgStitchTraces.SelectedOutputTrace;
            // A selection at or past the end of the stitchable list can't be mapped to a trace, so
            // it is rejected before the array is indexed.
            if (dlgStitchTraces.SelectedInputTrace_1 >= m_possibleInputTraces.Length || dlgStitchTraces.SelectedInputTrace_2 >= m_possibleInputTraces.Length)
            {
                string Error = String.Format("Cannot stitch traces, two input traces must be selected.");
                m_statusMessage = Error;
                throw new ArgumentException(Error);
            }
            // Dialog positions are turned into real trace indices here.
            m_inputTrace = m_possibleInputTraces[dlgStitchTraces.SelectedInputTrace_1];
            m_inputTrace2 = m_possibleInputTraces[dlgStitchTraces.SelectedInputTrace_2];
            m_overlappingRegionOption = dlgStitchTraces.SelectedOption;
            m_settings.StoreDialogConfiguration(typeof(StitchTracesDialog), dlgStitchTraces.Configuration);
            
        }

        /// <summary>
        /// Checks the two chosen traces once their indices are known. Both must be non-empty and
        /// not functional data, and their y-axis units and then their x-axis units must match by
        /// integer value. Each failure stores its message in m_statusMessage before throwing
        /// ArgumentException.
        /// </summary>
        protected override void CheckUserInputData()
        {
            FTSCommon.TraceData tr1 = bcj.GetTraceData(m_inputTrace);
            FTSCommon.TraceData tr2 = bcj.GetTraceData(m_inputTrace2);
            // An empty trace on either side skips all other checks and leads to the single
            // empty-trace error.
            if(tr1.IsEmpty() == false && tr2.IsEmpty() == false)
            {
                // The as casts give null for non-function data, so a non-null result marks a
                // function trace.
                FTSCommon.TraceData_FunctionalData funData1 = tr1 as FTSCommon.TraceData_FunctionalData;
                FTSCommon.TraceData_FunctionalData funData2 = tr2 as FTSCommon.TraceData_FunctionalData;
                if(funData1 != null)
                {
                    string Error = String.Format("Cannot stitch traces, input trace 1 is a function.");
                    m_statusMessage = Error;
                    throw new ArgumentException(Error);
                }
                if(funData2 != null)
                {
                    string Error = String.Format("Cannot stitch traces, input trace 2 is a function.");
                    m_statusMessage = Error;
                    throw new ArgumentException(Error);
                }
                if(tr1.GetYAxisUnit().ToInt() != tr2.GetYAxisUnit().ToInt())
                {
                    string Error = String.Format("Cannot stitch together two traces with different y-axis units.");
                    m_statusMessage = Error;
                    throw new ArgumentException(Error);
                }
                if(tr1.GetXAxisUnit().ToInt() != tr2.GetXAxisUnit().ToInt())
                {
                    string Error = String.Format("Cannot stitch together two traces with different x-axis units.");
                    m_statusMessage = Error;
                    throw new ArgumentException(Error);
                }
            }
            else
            {
                string Error = String.Format("Cannot stitch traces, one input trace is empty.");
                m_statusMessage = Error;
                throw new ArgumentException(Error);
            }
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of success.
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            m_statusMessage = "Traces Succesfully Stitched.";
        }

        /// <summary>
        /// Abstract. Generates a user text to be shown in the notification of failure.
        /// </summary>
        protected override void GenerateFailureStatusMessage(Exception ex)
        {
            m_statusMessage = String.Format("Spectrum Stitch Failed: {0:S}.", ex.Message);
        }

        /// <summary>
        /// Gets the actual operator to be processed. This function will set the input/output traces! 
        /// </summary>
        /// <returns>The unary operator to run.</returns>
        protected override FTSTraceMath.TraceMath GetOperator()
        {

            // Inputs and output are set one by one rather than through SetInputAndOutputTrace,
            // since this operator takes a second input.
            TraceMath_Stitch stitchOp = new TraceMath_Stitch();
            stitchOp.SetInputTrace(bcj, m_inputTrace);
            stitchOp.SetInputTrace2(bcj,m_inputTrace2);
            stitchOp.SetOutputTrace(bcj, m_outputTrace);
            // The stored option value is cast straight to the enum, so the dialog's value must
            // match the enum's numbering.
            stitchOp.OverlapRegionOption = (FTSTraceMath.TraceMath_Stitch.OVERLAPPING_REGION_OPTION)m_overlappingRegionOption;
            return stitchOp;
        }
    }
}

/*
 * Specializes the extreme-point table panel for valley tracking. It supplies the valley-track
 * controller as the data-table source, along with its own title and close handler. It also wires
 * two context-menu items to the base panel's marker handlers. The options panel that receives the
 * controller belongs to the base class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    class AnalysisPanel_ValleyTrack : AnalysisPanel_ExtremePointAnalysis
    {
        #region Designer Data

        private System.ComponentModel.Container components = null;

        #endregion Designer Data

        /// <summary>
        /// Also returned by GetController, through which the base panel reaches the table data.
        /// </summary>
        private AnalysisController_ValleyTrack m_controller;

        #region INITIALIZATION

        public AnalysisPanel_ValleyTrack()
        {
            // If construction fails, the partly built control is disposed before the exception is
            // rethrown.
            try
            {
                InitializeComponent();
                Title = "Valley Track";
            }
            catch
            {
                base.Dispose(/* disposing = */ true);
                throw;
            }
        }

        public void AddController(AnalysisController_ValleyTrack newController)
        {
            m_controller = newController;
            optionsPanel.AddController(newController);
        }


        #endregion INITIALIZATION

        #region METHODS

        #region Initialization

        /// <summary>
        /// Clean up any resources used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // base.Dispose sits in finally, so it still runs if disposing the components
                // throws.
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                //this means disposing == false;
                base.Dispose(disposing);
            }
        }
        #endregion Initialization

        #region ValleyTrack specific Implementation

        protected override void UpdateTitle()
        {
            // The title names the analyzed trace by letter, so it needs the controller set by
            // AddController.
            Title = "Valley Track of Trace " + FTSCommon.Trace.GetLetterStringFromIndex((uint)m_controller.AnalyzedTraceIdx);
        }

        /// <summary>
        /// Event handler called on when the close button is clicked.
        /// </summary>
        protected override void btn_Close_Click(object sender, System.EventArgs e)
        {
            // Tells listeners to close the valley-track analysis.
            raise_OnQuitAnalysis(typeof(ValleyTrackAnalysis));
        }

        /// <summary>
        /// Hands the base panel the valley-track controller as its data-table source.
        /// </summary>
        protected override AnalysisController_DataTable GetController()
        {
            return m_controller;
        }

        #endregion DataTableAnalysisPanel Implementation

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtcm_AddFixedMarkereHere.Click += new System.EventHandler(this.dtcm_AddFixedMarkerHere_Click);
            this.dtcm_MoveMovableMarkersHere.Click += new System.EventHandler(this.dtcm_MoveMovableMarkersHere_Click);
        }
        #endregion Component Designer generated code

        #endregion METHODS

    }
}

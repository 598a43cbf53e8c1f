/*
 * Shows fixed-marker results in the inherited data table and passes user actions on to an
 * AnalysisController_FixedMarker. The designer code wires the options panel's button events and
 * the added context-menu items to the handlers here. Those handlers hand dataTable to the
 * controller, or hand the controller to base-class helpers. AddController must run before any
 * handler or UpdateResult, because each one uses m_controller without a null check.
 */
#region Using declarations
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using FTSCommon;
#endregion

namespace FTSGUI
{
    partial class AnalysisPanel_FixedMarker : AnalysisPanel_DataTable
    {
        public AnalysisPanel_FixedMarker()
        {
            // If InitializeComponent or the Title assignment throws, the partly built control is
            // disposed before the exception goes on to the caller.
            try
            {
                InitializeComponent();
                this.Title = "Fixed Markers";
            }
            catch (Exception e)
            {
                Dispose();
                throw e;
            }
        }


		public void AddController( AnalysisController_FixedMarker A_0 )
		{
			// Stores the controller that every later call goes through; calling again replaces it.
			m_controller = A_0;


		}
        public override void UpdateResult()
        {
			// The controller fills the inherited dataTable, and this panel keeps no result state
			// of its own.
			m_controller.UpdateTable( dataTable );
        }

        public override void UpdateOptions()
        {
        }

        public override void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {
            base.PrintDisplay(g, plotWidth, plotHeight);
        }


        #region Context Menu Selections


        protected override void btn_Close_Click(object sender, EventArgs e)
        {
            // Closing identifies the analysis to quit by the FixedMarkerAnalysis type.
            base.raise_OnQuitAnalysis(typeof(FixedMarkerAnalysis));
        }
        protected void dtcm_RemoveCurMarker_Click(object sender, EventArgs e)
        {
			m_controller.RemoveCurrentMarker( dataTable );
        }
		protected void dtcm_UseAsMainMarker_Click(object sender, EventArgs e)
		{
			m_controller.UseCurrentMarkerAsMainMarker( dataTable );
		}
		protected void dtcm_OrderByPosition_Click(object sender, EventArgs e)
		{
			m_controller.SetSortOrder(FixedMarkerSortOrder.SortByPosition);
		}
		protected void dtcm_OrderByIntensity_Click(object sender, EventArgs e)
		{
			m_controller.SetSortOrder(FixedMarkerSortOrder.SortByIntensity);
		}

		protected override void dtcm_CopyToClipBoard_Click(object sender, EventArgs e)
		{
			// Uses the base helper with a tab between fields.
			CopyToClipboard(m_controller, "\t");
		}
		protected override void dtcm_SaveToFile_Click(object sender, EventArgs e)
		{
			SaveToFile(m_controller);
		}
		#endregion

		#region Options Panel Notifications
		/// <summary>
		/// The options-panel notifications reuse the context-menu handlers, passing null sender and
		/// args, so those handlers must not read their parameters.
		/// </summary>
		private void OnSaveToFile()
		{
			dtcm_SaveToFile_Click( null, null );
		}
		private void OnLoadFromFile()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV Data Files|*.csv|All files|*.*";
			// Only an OK result reads the file; cancelling leaves the controller's markers as they
			// were.
			if( dlg.ShowDialog() == DialogResult.OK )
			{
				m_controller.ReadFixedMarkerDataFile( dlg.FileName );
			}
		}
		private void OnCopyToClipBoard()
		{
			dtcm_CopyToClipBoard_Click( null, null );
		}
		private void SetupStyles()
		{
		}
		private void DisplayColumnSelectionDialog()
		{
			DisplayColumnSelectionDialog( m_controller );
		}
		#endregion
    }
}

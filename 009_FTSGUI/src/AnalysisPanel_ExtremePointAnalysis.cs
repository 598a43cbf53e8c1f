/*
 * Specializes the data-table panel for peak-tracking results: an options panel fills the sidebar
 * column, and the grid's context menu gains two marker actions ahead of the font, copy and save
 * items. Result updates are batched through a 10 ms WinForms timer. UpdateResult refreshes the
 * title and sets a repaint flag, and the next tick rebuilds the grid once through the controller
 * from GetController, then stops the timer. Marker actions raise AddFixedMarkerHere or
 * MoveMovableMarkersHere with the selected row index.
 */
using System;
using System.Windows.Forms;

namespace FTSGUI
{
	abstract class AnalysisPanel_ExtremePointAnalysis : AnalysisPanel_DataTable
	{
		#region Controls
		protected OptionsPanel_PeakTrack optionsPanel;
		protected System.Windows.Forms.Timer m_repaintTimer;
		/// <summary>
		/// Set by TriggerRepaint and cleared by RepaintTimer_Tick; several updates before one tick
		/// lead to a single table rebuild.
		/// </summary>
		protected bool	m_needsRepaint;

		// data tabel context menu MenuItems
		protected System.Windows.Forms.ToolStripMenuItem dtcm_AddFixedMarkereHere;
		protected System.Windows.Forms.ToolStripMenuItem dtcm_MoveMovableMarkersHere;
		#endregion
		#region notifications

		// Notifications
		[System.ComponentModel.Category("Action")]
		public event PeakTrackInfoNotification AddFixedMarkerHere;
		protected void raise_AddFixedMarkerHere(uint value0)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null reference.
			PeakTrackInfoNotification handler = AddFixedMarkerHere;
			if (null != handler) handler(value0);
		}

		public event PeakTrackInfoNotification MoveMovableMarkersHere;
		protected void raise_MoveMovableMarkersHere(uint value0)
		{
			PeakTrackInfoNotification handler = MoveMovableMarkersHere;
			if (null != handler) handler(value0);
		}
		#endregion
		#region Constructor/Destructor
		public AnalysisPanel_ExtremePointAnalysis()
		{
			try
			{
				InitializeComponent();

				// Setup handle only when the control is visible, this is important for threads
				m_needsRepaint = true;
				m_repaintTimer = new System.Windows.Forms.Timer();
				m_repaintTimer.Interval = 10;
				m_repaintTimer.Tick += new EventHandler(RepaintTimer_Tick);
				// Enabled with the flag already set, so the first tick after construction builds
				// the initial table.
				m_repaintTimer.Enabled = true;

			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}
		#endregion
		#region Abstract functionallity
		// Abstract functionallity for title and export text file format
		protected abstract void UpdateTitle();
		protected abstract AnalysisController_DataTable GetController();
		#endregion

		#region IAnalysisView implementations
		public override void PrintDisplay(System.Drawing.Graphics g, uint plotWidth, uint plotHeight)
		{
			base.PrintDisplay(g, plotWidth, plotHeight);
		}
		
		// update all UI elements when results have changed
		public override void UpdateResult()
		{
			if (this.InvokeRequired)
			{
				try
				{
					MethodInvoker updateResult = new MethodInvoker(this.UpdateResult);
					// Re-enters this method on the UI thread and returns, so the title and timer
					// are only touched there.
					this.Invoke(updateResult);
					return;
				}
				catch (Exception e)
				{
					// might fail due to invocation on exit
					e.GetHashCode();
					// Invoke can throw once the control or its handle is gone, as on shutdown; the
					// update is then dropped.
					return;
				}
			}
			
			UpdateTitle();
			// updates the data table
			TriggerRepaint();
		}
		
		// update all UI elements when options have changed
		public override void UpdateOptions()
		{
			if (this.InvokeRequired)
			{
				try
				{
					// Only the options panel needs refreshing, so its Update is invoked on the UI
					// thread instead of re-entering this method.
					MethodInvoker updateOptions = new MethodInvoker(this.optionsPanel.Update);
					this.Invoke(updateOptions);
					return;
				}
				catch (Exception e)
				{
					// might fail due to invocation on exit
					e.GetHashCode();
					return;
				}
			}
			
			optionsPanel.Update();
		}

		// update markers value
		public void UpdateMarkers()
		{
			optionsPanel.UpdateGetThresholdFromMarkerButton();
		}
		#endregion
		// column controller
		public void DisplayColumnSelectionDialog()
		{
			// call the one implemented by base class
			DisplayColumnSelectionDialog(GetController());
		}
		
		#region auxiliary methods
		protected virtual void TriggerRepaint()
		{
			if (null != m_repaintTimer)
			{
				m_needsRepaint = true;
				m_repaintTimer.Enabled = true;
			}
		}
		#endregion
		
		#region auxiliary routines AFTER controls and component have been added
		/// <summary>
		/// Runs after the base constructor has built the layout and menu, so tableSideBarLayout and
		/// the base menu items already exist; the sidebar column is widened from 150 to 200 to fit
		/// the options panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

			// 
			// optionsPanel
			// 
			this.optionsPanel = new OptionsPanel_PeakTrack();
			this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsPanel.Location = new System.Drawing.Point(0, 0);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Size = new System.Drawing.Size(200, 300);
			this.optionsPanel.TabIndex = 5;
			this.optionsPanel.OnSelectColumnsButtonPressed += new ButtonPressedNotification(this.DisplayColumnSelectionDialog);
			
			// setup grid panel style
			this.tableSideBarLayout.ColumnStyles[0].Width = 200;
			
			// setup layout hierarchies
			this.tableSideBarLayout.Controls.Add(this.optionsPanel, 0, 0);
			
			// dataTableContextMenu
			// 
			this.dataTableContextMenu.SuspendLayout();
			this.dtcm_AddFixedMarkereHere = new ToolStripMenuItem();
			this.dtcm_MoveMovableMarkersHere = new ToolStripMenuItem();
			this.dataTableContextMenu.Items.AddRange(
				new System.Windows.Forms.ToolStripItem[] {
				this.dtcm_AddFixedMarkereHere,
				this.dtcm_MoveMovableMarkersHere,
				new System.Windows.Forms.ToolStripSeparator(),
				this.dtcm_IncreaseFontSize,
				this.dtcm_DecreaseFontSize,
				this.dtcm_CopyToClipBoard,
				this.dtcm_SaveToFile
			});
			// 
			// dtcm_AddFixedMarkereHere
			// 
			this.dtcm_AddFixedMarkereHere.Name = "dtcm_AddFixedMarkereHere";
			this.dtcm_AddFixedMarkereHere.Size = new System.Drawing.Size(152, 22);
			this.dtcm_AddFixedMarkereHere.Text = "Add Fixed Marker Here";

			// 
			// dtcm_MoveMovableMarkersHere
			// 
			this.dtcm_MoveMovableMarkersHere.Name = "dtcm_MoveMovableMarkersHere";
			this.dtcm_MoveMovableMarkersHere.Size = new System.Drawing.Size(152, 22);
			this.dtcm_MoveMovableMarkersHere.Text = "Move Movable Markers Here";

			this.dataTableContextMenu.ResumeLayout(false);
		}
		#endregion
		
		#region Resource cleanup
		private void RepaintTimer_Tick(object sender, EventArgs e)
		{
			if (m_needsRepaint)
			{
				GetController().UpdateTable(dataTable);
				m_needsRepaint = false;
				m_repaintTimer.Enabled = false;
			}
		}
		
		private System.ComponentModel.Container components = null;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					if ( components != null ) 
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
			else base.Dispose(disposing);
		}
		#endregion
		
		#region menu click event handlers
		protected void dtcm_AddFixedMarkerHere_Click(object sender, EventArgs e)
		{
			// check if data table contains a selected column
			int count = dataTable.GetCellCount(DataGridViewElementStates.Selected);
			int i;

			if (count == 0) return;

			// The row of the first selected cell is the target, and any selected cell on another
			// row cancels the action: cells on rows 3 and 3 raise row 3, while rows 3 and 4 raise
			// nothing.
			int targetSelectedRow = dataTable.SelectedCells[0].RowIndex;
			for (i = 0; i < count; i++)
			{
				// make sure we only accept wave number cells
				if ((uint)dataTable.SelectedCells[i].RowIndex != targetSelectedRow) return;
			}

			raise_AddFixedMarkerHere((uint)targetSelectedRow);
		}

		protected void dtcm_MoveMovableMarkersHere_Click(object sender, EventArgs e)
		{
			// check if data table contains a selected column
			int count = dataTable.GetCellCount(DataGridViewElementStates.Selected);
			int i;

			if (count == 0) return;

			int targetSelectedRow = dataTable.SelectedCells[0].RowIndex;
			for(i = 0; i < count; i++)
			{
				// make sure only select cells from the wave number column
				if ((uint)dataTable.SelectedCells[i].RowIndex != targetSelectedRow) return;
			}

			// notify parent
			raise_MoveMovableMarkersHere((uint)targetSelectedRow);
		}
		
		/// <summary>
		/// Tab-separated text for the clipboard, unlike the file export, whose separator the user
		/// chooses.
		/// </summary>
		protected override void dtcm_CopyToClipBoard_Click(object sender, EventArgs e)
		{
			// call the one implemented by base class
			CopyToClipboard(GetController(), "\t");
		}
		
		protected override void dtcm_SaveToFile_Click(object sender, EventArgs e)
		{
			// call the one implemented by base class
			SaveToFile(GetController());
		}
		#endregion
	}
}

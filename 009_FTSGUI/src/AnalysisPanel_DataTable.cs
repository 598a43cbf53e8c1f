/*
 * Builds the shared layout for analysis panels that show results in a grid: a two-column
 * TableLayoutPanel inside MainArea, with a fixed-width sidebar column left empty for derived
 * panels and the grid in the second column. The grid's context menu items are created and their
 * clicks wired here. Font-size handling lives here, while copy and save clicks are abstract so a
 * derived panel can supply its controller and call CopyToClipboard or SaveToFile. A derived class
 * must add the items to the menu's Items, as AnalysisPanel_ExtremePointAnalysis does.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace FTSGUI
{
	abstract class AnalysisPanel_DataTable : AnalysisPanel_Main, AnalysisView
	{
		#region Controls
		protected System.Windows.Forms.TableLayoutPanel tableSideBarLayout;
		protected ThorlabsGridView dataTable;
		
		protected System.Windows.Forms.ContextMenuStrip dataTableContextMenu;
		protected System.Windows.Forms.ToolStripMenuItem dtcm_IncreaseFontSize;
		protected System.Windows.Forms.ToolStripMenuItem dtcm_DecreaseFontSize;
		protected System.Windows.Forms.ToolStripMenuItem dtcm_SaveToFile;
		protected System.Windows.Forms.ToolStripMenuItem dtcm_CopyToClipBoard;
		#endregion
		
		/// <summary>
		/// Owns the context menu, which is created with this container, so disposing it in Dispose
		/// also disposes the menu.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		// Abstract functions
		public abstract void UpdateResult();
		public abstract void UpdateOptions();
		
		// Support and default functionality routines for derived classes to call
		protected abstract void dtcm_CopyToClipBoard_Click(object sender, EventArgs e);
		protected abstract void dtcm_SaveToFile_Click(object sender, EventArgs e);
		
		#region Constructor/Destructor
		public AnalysisPanel_DataTable()
		{
			try
			{
				InitializeComponent();
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}
		#endregion
		public override void PrintDisplay(System.Drawing.Graphics g, uint plotWidth, uint plotHeight)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			
			ThorlabsGridView table = dataTable;
			// Reserves the top 12% of the page so the title drawn next by DrawTitle does not
			// overlap the printed grid.
			table.PrintProperties.TopMargin_percent = 0.12f;	// 12% for the title
			table.PrintDisplay(g, plotWidth, plotHeight);
			
			DrawTitle(g, plotWidth, plotHeight);
			
			// draw border
			Color borderColor = Color.Black;
			g.DrawRectangle(new Pen(borderColor, 2), 0, 0, (int)plotWidth, (int)plotHeight);
		}

		#region auxiliary routines AFTER controls and component have been added
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Dock = System.Windows.Forms.DockStyle.Fill;

			// 
			// dataTable
			// 
			this.dataTable = new ThorlabsGridView();

			// 
			// tableSideBarLayout
			// 
			this.tableSideBarLayout = new TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).BeginInit();
			this.tableSideBarLayout.BackColor = Color.Transparent;
			this.tableSideBarLayout.ColumnCount = 2;
			tableSideBarLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
			tableSideBarLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 90));
			this.tableSideBarLayout.Dock = DockStyle.Fill;
			this.tableSideBarLayout.Location = new System.Drawing.Point(0, 0);
			this.tableSideBarLayout.Name = "tableSideBarLayout";
			this.tableSideBarLayout.RowCount = 1;
			tableSideBarLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			this.tableSideBarLayout.Size = new System.Drawing.Size(1148, 465);
			this.tableSideBarLayout.TabIndex = 1;

			// dataTable
			this.dataTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataTable.Location = new System.Drawing.Point(0, 0);
			this.dataTable.ContextMenuStrip = this.dataTableContextMenu;

			this.dataTable.Name = "dataTable";
			this.dataTable.Size = new System.Drawing.Size(685, 373);
			this.dataTable.TabIndex = 4;
			this.dataTable.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			this.dataTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataTable.BackgroundColor = GlobalData.UserSettings().dataTableBackgroundColor;
			this.dataTable.AlternatingRowsDefaultCellStyle.BackColor = GlobalData.UserSettings().dataTableAlternatingColor;
			this.dataTable.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			Font defaultFont = SystemFonts.DefaultFont;
			this.dataTable.Font = new Font(defaultFont.Name, defaultFont.Size + 2.0f, defaultFont.Style, defaultFont.Unit);

			// setup layout hierarchies
			MainArea.Controls.Add(this.tableSideBarLayout);
			this.tableSideBarLayout.Controls.Add(this.dataTable, 1, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).EndInit();
			
			// 
			// dataTableContextMenu
			// 
			this.dataTableContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.dtcm_IncreaseFontSize = new System.Windows.Forms.ToolStripMenuItem();
			this.dtcm_DecreaseFontSize = new System.Windows.Forms.ToolStripMenuItem();
			this.dtcm_SaveToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.dtcm_CopyToClipBoard = new System.Windows.Forms.ToolStripMenuItem();
			this.dataTableContextMenu.SuspendLayout();
			this.dataTable.ContextMenuStrip = this.dataTableContextMenu;
			this.dataTableContextMenu.Name = "dataTableContextMenu";
			this.dataTableContextMenu.Size = new System.Drawing.Size(153, 70);
			this.dtcm_SaveToFile.Name = "dtcm_SaveToFile";
			this.dtcm_SaveToFile.Size = new System.Drawing.Size(152, 22);
			this.dtcm_SaveToFile.Text = "Save Table To File";
			this.dtcm_SaveToFile.Click += new System.EventHandler(this.dtcm_SaveToFile_Click);
			// 
			// dtcm_IncreaseFontSize
			// 
			this.dtcm_IncreaseFontSize.Name = "dtcm_IncreaseFontSize";
			this.dtcm_IncreaseFontSize.Size = new System.Drawing.Size(152, 22);
			this.dtcm_IncreaseFontSize.Text = "Increase font size";
			this.dtcm_IncreaseFontSize.Click += new System.EventHandler(this.dtcm_IncreaseFontSize_Click);
			// 
			// dtcm_DecreaseFontSize
			// 
			this.dtcm_DecreaseFontSize.Name = "dtcm_DecreaseFontSize";
			this.dtcm_DecreaseFontSize.Size = new System.Drawing.Size(152, 22);
			this.dtcm_DecreaseFontSize.Text = "Decrease font size";
			this.dtcm_DecreaseFontSize.Click += new System.EventHandler(this.dtcm_DecreaseFontSize_Click);
			// 
			// dtcm_CopyToClipBoard
			// 
			this.dtcm_CopyToClipBoard.Name = "dtcm_CopyToClipBoard";
			this.dtcm_CopyToClipBoard.Size = new System.Drawing.Size(152, 22);
			this.dtcm_CopyToClipBoard.Text = "Copy Table";
			this.dtcm_CopyToClipBoard.Click += new System.EventHandler(this.dtcm_CopyToClipBoard_Click);
			this.dataTableContextMenu.ResumeLayout(false);

		}
		#endregion
		
		#region Resource cleanup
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
		
		// calles by derived class dtcm_Copy... event handler
		protected void CopyToClipboard(AnalysisController_DataTable controller, String columnSeparator)
		{
			try
			{
				// copy to clipboard as text and us csv format
				DataObject dataObject = new DataObject();
				DataTableController dtController = controller.GetDataTableController();
				// The clipboard gets the same table text twice, as plain text and as a UTF-8 CSV
				// stream, so a paste target can pick either format.
				dataObject.SetText( dtController.GetTableText (dataTable, columnSeparator) );
				dataObject.SetData(DataFormats.CommaSeparatedValue, new System.IO.MemoryStream(Encoding.UTF8.GetBytes(dtController.GetTableText (dataTable, columnSeparator))));
				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(dataObject, true);
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				// The clipboard throws ExternalException when it cannot be opened; the user is
				// asked to retry and nothing else changes.
				MessageBox.Show(String.Format("Failed to copy the data to clipboard. Error returned was: {0:S}. Please try again", ex.Message), "Failed to copy data", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		protected void SaveToFile(AnalysisController_DataTable controller)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			StreamWriter sw;
			QueryCSVExportOptionsDialog dialog = new QueryCSVExportOptionsDialog();
			dialog.QueryForDecimalMark = true;
			
			saveFileDialog.Filter =	"Comma Separated Values (csv)|*.csv|All files|*.*";
			
			// Both the file dialog and the export options dialog must return OK; cancelling either
			// writes nothing and creates no file.
			if (DialogResult.OK == saveFileDialog.ShowDialog())
			{
				if (DialogResult.OK == dialog.ShowDialog())
				{
					// get table text
					sw = File.CreateText(saveFileDialog.FileName);

					DataTableController dtController = controller.GetDataTableController();
					// The options dialog yields a single separator char, turned into a
					// one-character string, plus the decimal mark it asked for because
					// QueryForDecimalMark was set.
					sw.Write (dtController.GetTableText (dataTable, new String(dialog.ColumnSeparator, 1), dialog.DecimalMark ) );
					sw.Close();
				}
			}
		}
		
		protected void dtcm_IncreaseFontSize_Click(object sender, EventArgs e)
		{
			// increase font size by 2.0f
			Font f = dataTable.Font;
			this.dataTable.Font = new Font(f.Name, f.Size + 2.0f, f.Style, f.Unit);
		}
		
		protected void dtcm_DecreaseFontSize_Click(object sender, EventArgs e)
		{
			Font f = dataTable.Font;
			// Shrinks in steps of 2 only while the size is above 4, so the font never drops to 2
			// or below: 5 becomes 3, and 3 then stays.
			if (f.Size > 4.0f)
			{
				this.dataTable.Font = new Font(f.Name, f.Size - 2.0f, f.Style, f.Unit);
			}
		}

		protected virtual void DisplayColumnSelectionDialog(AnalysisController_DataTable controller)
		{
			DataTableController dtController = controller.GetDataTableController();
			SelectColumnsDialog dialog = new SelectColumnsDialog();
			
			dialog.SetColumnCollection(dtController.columnCollection);
			// On OK the controller rebuilds the grid; on cancel the table is left as it is.
			if (DialogResult.OK == dialog.ShowDialog())
			{
				controller.UpdateTable(dataTable);
			}
		}

		#endregion
	}
}

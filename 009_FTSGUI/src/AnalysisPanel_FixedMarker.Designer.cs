namespace FTSGUI
{
    partial class AnalysisPanel_FixedMarker
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		protected OptionsPanel_FixedMarker2 optionsPanel;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					if (components != null)
						components.Dispose();
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}
		private AnalysisController_FixedMarker m_controller;
		private System.Windows.Forms.ToolStripMenuItem dtcm_UseAsMainMarker;
		private System.Windows.Forms.ToolStripMenuItem dtcm_RemoveCurMarker;
		private System.Windows.Forms.ToolStripMenuItem dtcm_OrderByPosition;
		private System.Windows.Forms.ToolStripMenuItem dtcm_OrderByIntensity;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
				this.optionsPanel = new FTSGUI.OptionsPanel_FixedMarker2();
				this.dtcm_UseAsMainMarker = new System.Windows.Forms.ToolStripMenuItem();
				this.dtcm_RemoveCurMarker = new System.Windows.Forms.ToolStripMenuItem();
				this.dtcm_OrderByIntensity = new System.Windows.Forms.ToolStripMenuItem();
				this.dtcm_OrderByPosition = new System.Windows.Forms.ToolStripMenuItem();
				this.SetupStyles();
				// 
				// optionsPanel
				// 
				this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
				this.optionsPanel.Location = new System.Drawing.Point(0, 0);
				this.optionsPanel.Name = "optionsPanel";
				this.optionsPanel.Size = new System.Drawing.Size(100, 300);
				this.optionsPanel.TabIndex = 5;
				this.optionsPanel.OnButtonPressed_CopyToClipboard += new ButtonPressedNotification(this.OnCopyToClipBoard);
				this.optionsPanel.OnButtonPressed_LoadFromFile += new ButtonPressedNotification( this.OnLoadFromFile );
				this.optionsPanel.OnButtonPressed_SaveToFile += new ButtonPressedNotification(this.OnSaveToFile);
				this.optionsPanel.OnButtonPressed_SelectColumns += new ButtonPressedNotification(this.DisplayColumnSelectionDialog);
				// 
				// tableSideBarLayout
				// 
				this.tableSideBarLayout.Controls.Add( this.optionsPanel, 0, 0 );
				// 
				// DataTableContextMenu
				// 
				this.dataTableContextMenu.SuspendLayout();
				this.dataTableContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dtcm_UseAsMainMarker,
            this.dtcm_RemoveCurMarker,
            this.dtcm_OrderByIntensity,
            this.dtcm_OrderByPosition,
            new System.Windows.Forms.ToolStripSeparator(),
            this.dtcm_CopyToClipBoard,
            this.dtcm_SaveToFile,
            new System.Windows.Forms.ToolStripSeparator(),
            this.dtcm_IncreaseFontSize,
            this.dtcm_DecreaseFontSize} );
				// 
				// dtcm_UseAsMainMarker
				// 
				this.dtcm_UseAsMainMarker.Name = "dtcm_UseAsMainMarker";
				this.dtcm_UseAsMainMarker.Size = new System.Drawing.Size(152, 22);
				this.dtcm_UseAsMainMarker.Text = "Set As First Marker";
				this.dtcm_UseAsMainMarker.Click += new System.EventHandler( this.dtcm_UseAsMainMarker_Click );
				// 
				// dtcm_RemoveCurMarker
				// 
				this.dtcm_RemoveCurMarker.Name = "dtcm_RemoveCurMarker";
				this.dtcm_RemoveCurMarker.Size = new System.Drawing.Size(152, 22);
				this.dtcm_RemoveCurMarker.Text = "Remove Marker";
				this.dtcm_RemoveCurMarker.Click += new System.EventHandler( this.dtcm_RemoveCurMarker_Click );
				// 
				// dtcm_OrderByPosition
				// 
				this.dtcm_OrderByPosition.Name = "dtcm_OrderByPosition";
				this.dtcm_OrderByPosition.Size = new System.Drawing.Size(152, 22);
				this.dtcm_OrderByPosition.Text = "Order by position";
				this.dtcm_OrderByPosition.Click += new System.EventHandler( this.dtcm_OrderByPosition_Click );
				// 
				// dtcm_OrderByIntensity
				// 
				this.dtcm_OrderByIntensity.Name = "dtcm_OrderByIntensity";
				this.dtcm_OrderByIntensity.Size = new System.Drawing.Size(152, 22);
				this.dtcm_OrderByIntensity.Text = "Order by intensity";
				this.dtcm_OrderByIntensity.Click += new System.EventHandler( this.dtcm_OrderByIntensity_Click );

				this.dataTableContextMenu.ResumeLayout(false);

        }

        #endregion
    }
}

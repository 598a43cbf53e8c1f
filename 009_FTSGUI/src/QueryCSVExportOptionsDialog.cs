/*
 * Modal dialog that wraps SettingsPanel_CSVExport to ask for the CSV column separator and,
 * optionally, the decimal mark. Callers set the public fields before showing it and read them back
 * after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class QueryCSVExportOptionsDialog : Form
    {
        /// <summary>
        /// '\0' means unset, and the panel's default is used instead; after OK both characters hold
        /// what the panel read back.
        /// </summary>
        public char DecimalMark;
        public char ColumnSeparator;
        public bool QueryForDecimalMark;

        public QueryCSVExportOptionsDialog()
        {
            InitializeComponent();
            QueryForDecimalMark = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryCSVExportOptionsDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.settingsPanel = new FTSGUI.SettingsPanel_CSVExport();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(283, 120);
            this.panel1.TabIndex = 0;
            this.panel1.Controls.Add(settingsPanel);
            this.settingsPanel.Dock = DockStyle.Fill;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(139, 138);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 1;
            this.btn_Ok.Text = "Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(220, 138);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // QueryCSVExportOptionsDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(302, 166);
            this.ControlBox = false;
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "QueryCSVExportOptionsDialog";
            this.Text = "CSV Export Options";
            this.Load += new System.EventHandler(this.QueryCSVExportOptionsDialog_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;
        private SettingsPanel_CSVExport settingsPanel;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The panel shows the dialog's values; characters not yet set keep the panel's defaults.
        /// </summary>
        private void QueryCSVExportOptionsDialog_Load(object sender, EventArgs e)
        {
            // Example: ColumnSeparator set to '\t' selects Tab, and a DecimalMark left at '\0'
            // keeps the panel's '.'.
            if ('\0' != DecimalMark) settingsPanel.DecimalMark = DecimalMark;
            if ('\0' != ColumnSeparator) settingsPanel.ColumnSeparator = ColumnSeparator;
            settingsPanel.QueryForDecimalMark = QueryForDecimalMark;
            settingsPanel.StoreValuesInDialog();
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // The combo boxes are read before copying, so the fields reflect the user's choice;
            // QueryForDecimalMark is not copied back.
            settingsPanel.ReadValuesFromDialog();
            DecimalMark = settingsPanel.DecimalMark;
            ColumnSeparator = settingsPanel.ColumnSeparator;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}

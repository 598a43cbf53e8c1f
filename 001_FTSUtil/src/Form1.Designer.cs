namespace FTSUtil
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.gpSpectrometerList = new System.Windows.Forms.GroupBox();
            this.lp_Spectrometers = new System.Windows.Forms.ListBox();
            this.btn_FTS_Initialize = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_ExportParameters = new System.Windows.Forms.Button();
            this.btn_AdjustSettings = new System.Windows.Forms.Button();
            this.gv_Properties = new System.Windows.Forms.DataGridView();
            this.btn_UpdateFirmware = new System.Windows.Forms.Button();
            this.propertiesContents = new System.Data.DataTable();
            this.openElfFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.gbOutput = new System.Windows.Forms.GroupBox();
            this.lb_TraceLog = new System.Windows.Forms.ListBox();
            this.LogFileRetriever = new System.ComponentModel.BackgroundWorker();
            this.m_deviceUpdater = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gpSpectrometerList.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gv_Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesContents)).BeginInit();
            this.gbOutput.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpSpectrometerList
            // 
            this.gpSpectrometerList.Controls.Add(this.lp_Spectrometers);
            this.gpSpectrometerList.Controls.Add(this.btn_FTS_Initialize);
            this.gpSpectrometerList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpSpectrometerList.Location = new System.Drawing.Point(3, 3);
            this.gpSpectrometerList.Name = "gpSpectrometerList";
            this.gpSpectrometerList.Size = new System.Drawing.Size(216, 289);
            this.gpSpectrometerList.TabIndex = 0;
            this.gpSpectrometerList.TabStop = false;
            this.gpSpectrometerList.Text = "Discovered Spectrometers";
            // 
            // lp_Spectrometers
            // 
            this.lp_Spectrometers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lp_Spectrometers.FormattingEnabled = true;
            this.lp_Spectrometers.Location = new System.Drawing.Point(6, 19);
            this.lp_Spectrometers.Name = "lp_Spectrometers";
            this.lp_Spectrometers.Size = new System.Drawing.Size(204, 212);
            this.lp_Spectrometers.TabIndex = 1;
            this.lp_Spectrometers.SelectedIndexChanged += new System.EventHandler(this.lp_Spectrometers_SelectedIndexChanged);
            // 
            // btn_FTS_Initialize
            // 
            this.btn_FTS_Initialize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_FTS_Initialize.Location = new System.Drawing.Point(135, 254);
            this.btn_FTS_Initialize.Name = "btn_FTS_Initialize";
            this.btn_FTS_Initialize.Size = new System.Drawing.Size(75, 29);
            this.btn_FTS_Initialize.TabIndex = 0;
            this.btn_FTS_Initialize.Text = "Refresh";
            this.btn_FTS_Initialize.UseVisualStyleBackColor = true;
            this.btn_FTS_Initialize.Click += new System.EventHandler(this.btn_FTS_Initialize_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_ExportParameters);
            this.groupBox1.Controls.Add(this.btn_AdjustSettings);
            this.groupBox1.Controls.Add(this.gv_Properties);
            this.groupBox1.Controls.Add(this.btn_UpdateFirmware);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(225, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(514, 289);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Spectrometer Properties";
            // 
            // btn_ExportParameters
            // 
            this.btn_ExportParameters.Location = new System.Drawing.Point(184, 254);
            this.btn_ExportParameters.Name = "btn_ExportParameters";
            this.btn_ExportParameters.Size = new System.Drawing.Size(108, 29);
            this.btn_ExportParameters.TabIndex = 6;
            this.btn_ExportParameters.Text = "Export Parameters";
            this.btn_ExportParameters.UseVisualStyleBackColor = true;
            this.btn_ExportParameters.Click += new System.EventHandler(this.btn_ExportParameters_Click);
            // 
            // btn_AdjustSettings
            // 
            this.btn_AdjustSettings.Location = new System.Drawing.Point(298, 254);
            this.btn_AdjustSettings.Name = "btn_AdjustSettings";
            this.btn_AdjustSettings.Size = new System.Drawing.Size(99, 29);
            this.btn_AdjustSettings.TabIndex = 5;
            this.btn_AdjustSettings.Text = "Adjust Settings";
            this.btn_AdjustSettings.UseVisualStyleBackColor = true;
            this.btn_AdjustSettings.Click += new System.EventHandler(this.btn_AdjustSettings_Click);
            // 
            // gv_Properties
            // 
            this.gv_Properties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gv_Properties.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gv_Properties.Location = new System.Drawing.Point(19, 19);
            this.gv_Properties.Name = "gv_Properties";
            this.gv_Properties.Size = new System.Drawing.Size(486, 223);
            this.gv_Properties.TabIndex = 4;
            // 
            // btn_UpdateFirmware
            // 
            this.btn_UpdateFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_UpdateFirmware.Location = new System.Drawing.Point(403, 254);
            this.btn_UpdateFirmware.Name = "btn_UpdateFirmware";
            this.btn_UpdateFirmware.Size = new System.Drawing.Size(105, 29);
            this.btn_UpdateFirmware.TabIndex = 1;
            this.btn_UpdateFirmware.Text = "Update Firmware";
            this.btn_UpdateFirmware.UseVisualStyleBackColor = true;
            this.btn_UpdateFirmware.Click += new System.EventHandler(this.btn_UpdateFirmware_Click);
            // 
            // openElfFileDialog
            // 
            this.openElfFileDialog.FileName = "*.elf";
            this.openElfFileDialog.Filter = "Firmware Files|*.elf|All Files|*.*";
            this.openElfFileDialog.ShowReadOnly = true;
            // 
            // gbOutput
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gbOutput, 2);
            this.gbOutput.Controls.Add(this.lb_TraceLog);
            this.gbOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbOutput.Location = new System.Drawing.Point(3, 298);
            this.gbOutput.Name = "gbOutput";
            this.gbOutput.Size = new System.Drawing.Size(736, 121);
            this.gbOutput.TabIndex = 2;
            this.gbOutput.TabStop = false;
            this.gbOutput.Text = "Output";
            // 
            // lb_TraceLog
            // 
            this.lb_TraceLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_TraceLog.FormattingEnabled = true;
            this.lb_TraceLog.Location = new System.Drawing.Point(3, 16);
            this.lb_TraceLog.Margin = new System.Windows.Forms.Padding(15);
            this.lb_TraceLog.Name = "lb_TraceLog";
            this.lb_TraceLog.Size = new System.Drawing.Size(730, 95);
            this.lb_TraceLog.TabIndex = 0;
            // 
            // LogFileRetriever
            // 
            this.LogFileRetriever.WorkerReportsProgress = true;
            this.LogFileRetriever.WorkerSupportsCancellation = true;
            this.LogFileRetriever.DoWork += new System.ComponentModel.DoWorkEventHandler(this.LogFileRetriever_DoWork);
            this.LogFileRetriever.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.LogFileRetriever_ProgressChanged);
            // 
            // m_deviceUpdater
            // 
            this.m_deviceUpdater.WorkerReportsProgress = true;
            this.m_deviceUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DeviceUpdater_DoWork);
            this.m_deviceUpdater.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DeviceUpdater_Done);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.Controls.Add(this.gpSpectrometerList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbOutput, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(742, 422);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 422);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Thorlabs FTS Utility";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.gpSpectrometerList.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gv_Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesContents)).EndInit();
            this.gbOutput.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gpSpectrometerList;
        private System.Windows.Forms.ListBox lp_Spectrometers;
        private System.Windows.Forms.Button btn_FTS_Initialize;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_UpdateFirmware;
        private System.Windows.Forms.OpenFileDialog openElfFileDialog;
        private System.Windows.Forms.DataGridView gv_Properties;
        private System.Data.DataTable propertiesContents;
        private System.Windows.Forms.GroupBox gbOutput;
        private System.Windows.Forms.ListBox lb_TraceLog;
        private System.ComponentModel.BackgroundWorker LogFileRetriever;
        private System.ComponentModel.BackgroundWorker m_deviceUpdater;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btn_AdjustSettings;
        private System.Windows.Forms.Button btn_ExportParameters;
    }
}

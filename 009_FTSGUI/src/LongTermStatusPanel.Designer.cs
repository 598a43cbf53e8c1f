#define DEBUG

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace FTSGUI
{
    /// <summary>
    /// This GUI control is used by the MainControl to monitor
    /// running Time Series controllers. When the Time Series controller
    /// is configured to stream its data to disk, then this panel
    /// will give the user information on the status of that output stream.
    /// </summary>
    public class LongTermStatusPanel : UserControl
    {
        /// <summary>
        /// A reference to the object that can control the Time Series measurement
        /// </summary>
        public TimeSeriesController m_longTermController;

        private Label label_RunningStatus;
        private Label lbl_Stream;
        private Button btn_ViewFile;
        private Label label_UpdateInterval;

        private bool m_wasPreviouslyRunning;
        private string m_previousDirectory;
        private string m_previousUpdateInterval;

        private System.Windows.Forms.Timer statusUpdateTimer;


        public LongTermStatusPanel()
        {
            InitializeComponent();

            m_wasPreviouslyRunning = true;
            m_previousDirectory = null;
            m_previousUpdateInterval = null;
        }

        public void UpdateStatus()
        {
            if (null != m_longTermController)
            {
                // Update the banner at top of the panel that tells us whether the measurement is running

                if (m_longTermController.IsRunning)
                {
                    label_RunningStatus.Text = string.Format("Measurement Running For {0:S}", m_longTermController.FormatMeasurementTime());
                }
                else if (m_wasPreviouslyRunning != m_longTermController.IsRunning)
                {
                    label_RunningStatus.Text = "Measurement Stopped";
                }

                var currentDirectory = m_longTermController.GetStreamDirectory();
                if ((m_previousDirectory == null && currentDirectory != null) ||
                    (m_previousDirectory != null && currentDirectory == null))
                {
                    lbl_Stream.Visible = currentDirectory != null;
                    btn_ViewFile.Visible = currentDirectory != null;
                }

                var currentUpdateInterval = m_longTermController.FormatUpdateInterval();
                if (currentUpdateInterval == null)
                {
                    label_UpdateInterval.Visible = false;
                }
                else if (m_previousUpdateInterval == null && currentUpdateInterval != null)
                {
                    label_UpdateInterval.Text = currentUpdateInterval;
                }

                m_wasPreviouslyRunning = m_longTermController.IsRunning;
                m_previousDirectory = currentDirectory;
                m_previousUpdateInterval = currentUpdateInterval;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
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
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_Stream = new System.Windows.Forms.Label();
            this.btn_ViewFile = new System.Windows.Forms.Button();
            this.label_UpdateInterval = new System.Windows.Forms.Label();
            this.label_RunningStatus = new System.Windows.Forms.Label();
            this.statusUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbl_Stream
            // 
            this.lbl_Stream.AutoSize = true;
            this.lbl_Stream.Location = new System.Drawing.Point(279, 5);
            this.lbl_Stream.Name = "lbl_Stream";
            this.lbl_Stream.Size = new System.Drawing.Size(100, 13);
            this.lbl_Stream.TabIndex = 2;
            this.lbl_Stream.Text = "Data Streaming: On";
            this.lbl_Stream.Visible = false;
            // 
            // btn_ViewFile
            // 
            this.btn_ViewFile.Location = new System.Drawing.Point(385, 0);
            this.btn_ViewFile.Name = "btn_ViewFile";
            this.btn_ViewFile.Size = new System.Drawing.Size(75, 23);
            this.btn_ViewFile.TabIndex = 3;
            this.btn_ViewFile.Text = "View Directory";
            this.btn_ViewFile.UseVisualStyleBackColor = true;
            this.btn_ViewFile.Visible = false;
            this.btn_ViewFile.Click += new System.EventHandler(this.btn_ViewFile_Click);
            // 
            // label_UpdateInterval
            // 
            this.label_UpdateInterval.AutoSize = true;
            this.label_UpdateInterval.Location = new System.Drawing.Point(4, 31);
            this.label_UpdateInterval.Name = "label_UpdateInterval";
            this.label_UpdateInterval.Size = new System.Drawing.Size(83, 13);
            this.label_UpdateInterval.TabIndex = 4;
            this.label_UpdateInterval.Text = "Update Interval:";
            // 
            // label_RunningStatus
            // 
            this.label_RunningStatus.AutoSize = true;
            this.label_RunningStatus.Location = new System.Drawing.Point(3, 5);
            this.label_RunningStatus.Name = "label_RunningStatus";
            this.label_RunningStatus.Size = new System.Drawing.Size(114, 13);
            this.label_RunningStatus.TabIndex = 5;
            this.label_RunningStatus.Text = "Measurement Running";
            // 
            // statusUpdateTimer
            // 
            this.statusUpdateTimer.Enabled = true;
            this.statusUpdateTimer.Interval = 500;
            this.statusUpdateTimer.Tick += new System.EventHandler(this.statusUpdateTimer_Tick);
            // 
            // LongTermStatusPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_RunningStatus);
            this.Controls.Add(this.label_UpdateInterval);
            this.Controls.Add(this.btn_ViewFile);
            this.Controls.Add(this.lbl_Stream);
            this.Name = "LongTermStatusPanel";
            this.Size = new System.Drawing.Size(468, 97);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void btn_ViewFile_Click(object sender, EventArgs e)
        {

            var streamDirectory = m_longTermController.GetStreamDirectory();
            if (null != streamDirectory)
            {
                DirectoryInfo theDir = new DirectoryInfo(streamDirectory);
                if (theDir.Exists)
                {
                    try
                    {
                        System.Diagnostics.Process.Start("explorer.exe", streamDirectory);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Failed to open file location: {0:S}, error: {1:S}",streamDirectory, ex.Message),
                            "Failed to open directory",MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion

        private void statusUpdateTimer_Tick(object sender, EventArgs e)
        {
            UpdateStatus();
        }
    }
}

/*
 * Shows a small window while a script runs: a timer, created enabled, copies the script engine's
 * CurrentOperation into a label on each tick, and the Stop button asks the engine to cancel
 * through CancelAsync. The timer belongs to the components container, so disposing the form
 * through DisposeComponents also disposes the timer.
 */
using System;
using System.Windows.Forms;



namespace FTSGUI
{
    class ScriptInformationDialog : Form
    {
        private System.Windows.Forms.Button btn_StopScript;
        private ScriptEngine m_scriptThread;
        private System.Windows.Forms.Label m_informationLabel;
        private System.Windows.Forms.Timer m_infoUpdateTimer;
        private System.Windows.Forms.Label lbl_ScriptImage;
        private System.ComponentModel.IContainer components;


        public ScriptInformationDialog(ScriptEngine A_0)
        {
            // If InitializeComponent throws, the finally block disposes the partly built form
            // before the exception propagates.
            bool success = false;

            try
            {
                m_scriptThread = A_0;
                this.InitializeComponent();
                success = true;
            }
            finally
            {
                if (false == success)
                {
                    base.Dispose(true);
                }
            }
        }



	    
	    private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptInformationDialog));
            this.btn_StopScript = new System.Windows.Forms.Button();
            this.m_informationLabel = new System.Windows.Forms.Label();
            this.m_infoUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.lbl_ScriptImage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_StopScript
            // 
            this.btn_StopScript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_StopScript.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_StopScript.Location = new System.Drawing.Point(238, 68);
            this.btn_StopScript.Name = "btn_StopScript";
            this.btn_StopScript.Size = new System.Drawing.Size(85, 41);
            this.btn_StopScript.TabIndex = 0;
            this.btn_StopScript.Text = "Stop";
            this.btn_StopScript.UseVisualStyleBackColor = true;
            this.btn_StopScript.Click += new System.EventHandler(this.btn_StopScript_Click);
            // 
            // m_informationLabel
            // 
            this.m_informationLabel.AutoSize = true;
            this.m_informationLabel.Location = new System.Drawing.Point(83, 21);
            this.m_informationLabel.Name = "m_informationLabel";
            this.m_informationLabel.Size = new System.Drawing.Size(35, 13);
            this.m_informationLabel.TabIndex = 1;
            this.m_informationLabel.Text = "label1";
            // 
            // m_infoUpdateTimer
            // 
            this.m_infoUpdateTimer.Enabled = true;
            this.m_infoUpdateTimer.Tick += new System.EventHandler(this.DoUpdateInfo);
            // 
            // lbl_ScriptImage
            // 
            this.lbl_ScriptImage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_ScriptImage.Image = ((System.Drawing.Image)(resources.GetObject("lbl_ScriptImage.Image")));
            this.lbl_ScriptImage.Location = new System.Drawing.Point(12, 9);
            this.lbl_ScriptImage.Name = "lbl_ScriptImage";
            this.lbl_ScriptImage.Size = new System.Drawing.Size(53, 44);
            this.lbl_ScriptImage.TabIndex = 2;
            // 
            // ScriptInformationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_StopScript;
            this.ClientSize = new System.Drawing.Size(335, 121);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_ScriptImage);
            this.Controls.Add(this.m_informationLabel);
            this.Controls.Add(this.btn_StopScript);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScriptInformationDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Running Script";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btn_StopScript_Click(object sender, EventArgs e)
        {
            // Disabling the button keeps a second click from sending another cancel request.
            btn_StopScript.Enabled = false;
            m_scriptThread.CancelAsync();
	    }


	    private void DoUpdateInfo(object sender, EventArgs e)
        {
            // The Windows Forms timer ticks on the UI thread, so the label can be set directly
            // here.
            m_informationLabel.Text = m_scriptThread.CurrentOperation();
	    }



        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            if (A_0)
            {
                try
                {
                    this.DisposeComponents();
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

	    
	    private void DisposeComponents()
        {
            System.ComponentModel.IContainer c = this.components;

            if (null != c)
            {
                c.Dispose();
            }
        }
    }

}

/*
 * Lets the user view and set the detector gain: a label shows the gain last used, a drop-down
 * picks the next gain level and a check box switches automatic gain. Every action goes to an
 * AnalysisController_Signal, which AddController must attach before the control loads. The shared
 * m_inUpdate flag marks refreshes done by code. Setting the drop-down or check box from code
 * raises their change events, and the flag keeps those events from being passed back to the
 * controller as user requests.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    internal class OptionsPanel_Intensity : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lbl_CurGain;
        private System.Windows.Forms.GroupBox gb_NextGain;
        private System.Windows.Forms.ComboBox cb_NextGainLevels;
        private CheckBox check_AutoGain;

        private AnalysisController_Signal m_controller;
        private System.ComponentModel.Container components = null;
        private bool m_inUpdate;
        #region Constructor

        public OptionsPanel_Intensity()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            m_inUpdate = false;
        }

        public void AddController(AnalysisController_Signal c)
        {
            m_controller = c;
        }
        #endregion Constructor

        /// <summary>
        /// Skipped entirely while another refresh or user change is running, so a gain event raised
        /// during one does not start a nested update.
        /// </summary>
        public void OnChangeGainLevel()
        {
            if (m_inUpdate == false)
            {
                m_inUpdate = true;
                m_controller.UpdateLastUsedGainLevel(lbl_CurGain);
                m_controller.UpdateCurrentGainLevel(cb_NextGainLevels);
                check_AutoGain.Checked = m_controller.IsAutoGain();
                m_inUpdate = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_CurGain = new System.Windows.Forms.Label();
            this.gb_NextGain = new System.Windows.Forms.GroupBox();
            this.cb_NextGainLevels = new System.Windows.Forms.ComboBox();
            this.check_AutoGain = new System.Windows.Forms.CheckBox();
            this.gb_NextGain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_CurGain
            // 
            this.lbl_CurGain.AutoSize = true;
            this.lbl_CurGain.Location = new System.Drawing.Point(3, 1);
            this.lbl_CurGain.Name = "lbl_CurGain";
            this.lbl_CurGain.Size = new System.Drawing.Size(121, 13);
            this.lbl_CurGain.TabIndex = 0;
            this.lbl_CurGain.Text = "Current Gain:";
            // 
            // gb_NextGain
            // 
            this.gb_NextGain.Controls.Add(this.check_AutoGain);
            this.gb_NextGain.Controls.Add(this.cb_NextGainLevels);
            this.gb_NextGain.Location = new System.Drawing.Point(3, 30);
            this.gb_NextGain.Name = "gb_NextGain";
            this.gb_NextGain.Size = new System.Drawing.Size(121, 83);
            this.gb_NextGain.TabIndex = 0;
            this.gb_NextGain.TabStop = false;
            this.gb_NextGain.Text = "Next Gain";
            // 
            // cb_NextGainLevels
            // 
            this.cb_NextGainLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_NextGainLevels.FormattingEnabled = true;
            this.cb_NextGainLevels.Location = new System.Drawing.Point(7, 46);
            this.cb_NextGainLevels.Name = "cb_NextGainLevels";
            this.cb_NextGainLevels.Size = new System.Drawing.Size(102, 21);
            this.cb_NextGainLevels.TabIndex = 0;
            this.cb_NextGainLevels.SelectedIndexChanged += new System.EventHandler(this.cb_GainLevels_SelectedIndexChanged);
            // 
            // check_AutoGain
            // 
            this.check_AutoGain.AutoSize = true;
            this.check_AutoGain.Location = new System.Drawing.Point(7, 20);
            this.check_AutoGain.Name = "check_AutoGain";
            this.check_AutoGain.Size = new System.Drawing.Size(73, 17);
            this.check_AutoGain.TabIndex = 1;
            this.check_AutoGain.Text = "Automatic";
            this.check_AutoGain.UseVisualStyleBackColor = true;
            this.check_AutoGain.CheckedChanged += new System.EventHandler(this.cb_AutoGain_CheckedChanged);
            // 
            // OptionsPanel_Intensity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_CurGain);
            this.Controls.Add(this.gb_NextGain);
            this.Name = "OptionsPanel_Intensity";
            this.Size = new System.Drawing.Size(127, 150);
            this.Load += new System.EventHandler(this.OptionsPanel_Intensity_Load);
            this.gb_NextGain.ResumeLayout(false);
            this.gb_NextGain.PerformLayout();
            this.ResumeLayout(false);

        }

        private void cb_GainLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_inUpdate == false)
            {
                m_inUpdate = true;
                m_controller.OnUserChangeGainLevel(cb_NextGainLevels.SelectedIndex);
                // Reads the automatic state back while the flag is still set, so setting Checked
                // here does not call OnUserToggleAutomaticGain.
                check_AutoGain.Checked = m_controller.IsAutoGain();
                m_inUpdate = false;
            }
        }

        private void cb_AutoGain_CheckedChanged(object sender, EventArgs e)
        {
            if (m_inUpdate == false)
            {
                m_inUpdate = true;
                m_controller.OnUserToggleAutomaticGain(check_AutoGain.Checked);
                m_inUpdate = false;
            }
        }

        private void OptionsPanel_Intensity_Load(object sender, EventArgs e)
        {
            // The flag is set without a check because filling the list and selecting the current
            // level raise SelectedIndexChanged.
            m_inUpdate = true;
            m_controller.SetupAllowedGainLevels(cb_NextGainLevels);
            check_AutoGain.Checked = m_controller.IsAutoGain();
            m_inUpdate = false;
        }
    }
}

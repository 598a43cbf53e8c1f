/*
 * Edits the source type and the resolution-versus-update-frequency choice for the basic spectrum
 * page, holding both in public fields. ReadValuesFromDialog copies the control values into the
 * fields, and StoreValuesToDialog pushes the fields back into the controls. ResolutionModeNum sets
 * how many steps the slider offers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FTSCommon
{
    class SettingsPanel_BasicOSASettings : OSASettingsPanel
    {
        public int SelectedSourceType;
        /// <summary>
        /// Zero-based step index, while slider positions start at 1, so the two differ by one in
        /// both directions.
        /// </summary>
        public int SelectedResolutionValue;

        public int ResolutionModeNum;

        private System.Windows.Forms.GroupBox gbResolution_SpectrumPage;
        private System.Windows.Forms.GroupBox gbSourceType_SpectrumPage;
        private System.Windows.Forms.Label label_43;
        private System.Windows.Forms.TrackBar tb_Resolution;
        private System.Windows.Forms.Label label_48;
        private System.Windows.Forms.Label label_47;
        private System.Windows.Forms.Label label_46;
        private System.Windows.Forms.Label label_45;
        private System.Windows.Forms.ComboBox combo_SourceType;
        private System.ComponentModel.Container components = null;

        public SettingsPanel_BasicOSASettings()
            : base()
        {
            InitializeComponent();

            // Inherited flag; this panel starts editable.
            m_IsReadOnly = false;
        }

        /*
         * Implementing the abstract functions in OSASettingsPanel
         */
        public override void ReadValuesFromDialog()
        {
            //SourceType Spectrum Page
            this.SelectedSourceType = this.combo_SourceType.SelectedIndex;

            //Resolution and update frequency mode Spectrum Page
            this.SelectedResolutionValue = tb_Resolution.Value - 1;

 

        }
        /// <summary>
        /// SelectedSourceType must be -1 or a valid index into the two source types, otherwise the
        /// combo box setter throws.
        /// </summary>
        public override void StoreValuesToDialog()
        {

            // SourceType
            this.combo_SourceType.SelectedIndex = this.SelectedSourceType;

            // Resolution and update frequency
            if (ResolutionModeNum == 0)
            {
                // With no resolution modes the slider is pinned to a single position, which reads
                // back as SelectedResolutionValue 0.
                this.tb_Resolution.Minimum = 1;
                this.tb_Resolution.Maximum = 1;
                this.tb_Resolution.Value = 1;
            }
            else
            {
                this.tb_Resolution.Minimum = 1;
                this.tb_Resolution.Maximum = ResolutionModeNum;
                // Minimum and Maximum are set first so that Value lands in the new range. Math.Min
                // clamps a selection that is too large: for example, ResolutionModeNum 4 and
                // SelectedResolutionValue 5 give Value 4, which reads back as 3.
                this.tb_Resolution.Value = Math.Min(ResolutionModeNum, this.SelectedResolutionValue + 1);
            }

        }
        private void InitializeComponent()
        {
            this.gbResolution_SpectrumPage = new System.Windows.Forms.GroupBox();
            this.gbSourceType_SpectrumPage = new System.Windows.Forms.GroupBox();
            this.combo_SourceType = new System.Windows.Forms.ComboBox();
            this.label_43 = new System.Windows.Forms.Label();
            this.tb_Resolution = new System.Windows.Forms.TrackBar();
            this.label_45 = new System.Windows.Forms.Label();
            this.label_48 = new System.Windows.Forms.Label();
            this.label_46 = new System.Windows.Forms.Label();
            this.label_47 = new System.Windows.Forms.Label();
            this.gbResolution_SpectrumPage.SuspendLayout();
            this.gbSourceType_SpectrumPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_Resolution)).BeginInit();
            this.SuspendLayout();
            // 
            // label_43
            // 
            this.label_43.AutoSize = true;
            this.label_43.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_43.Location = new System.Drawing.Point(153, 19);
            this.label_43.Name = "label43";
            this.label_43.Size = new System.Drawing.Size(64, 13);
            this.label_43.TabIndex = 25;
            this.label_43.Text = "Work with";
            // 
            // gbResolution_SpectrumPage
            // 
            this.gbResolution_SpectrumPage.Controls.Add(this.tb_Resolution);
            this.gbResolution_SpectrumPage.Controls.Add(this.label_45);
            this.gbResolution_SpectrumPage.Controls.Add(this.label_48);
            this.gbResolution_SpectrumPage.Controls.Add(this.label_46);
            this.gbResolution_SpectrumPage.Controls.Add(this.label_47);
            this.gbResolution_SpectrumPage.Location = new System.Drawing.Point(29, 146);
            this.gbResolution_SpectrumPage.Name = "gbResolution_SpectrumPage";
            this.gbResolution_SpectrumPage.Size = new System.Drawing.Size(399, 110);
            this.gbResolution_SpectrumPage.TabIndex = 9;
            this.gbResolution_SpectrumPage.TabStop = false;
            this.gbResolution_SpectrumPage.Text = "Resolution vs update frequency";
            // 
            // gbSourceType_SpectrumPage
            // 
            this.gbSourceType_SpectrumPage.Controls.Add(this.combo_SourceType);
            this.gbSourceType_SpectrumPage.Location = new System.Drawing.Point(29, 77);
            this.gbSourceType_SpectrumPage.Name = "gbSourceType_SpectrumPage";
            this.gbSourceType_SpectrumPage.Size = new System.Drawing.Size(399, 59);
            this.gbSourceType_SpectrumPage.TabIndex = 8;
            this.gbSourceType_SpectrumPage.TabStop = false;
            this.gbSourceType_SpectrumPage.Text = "Input source type";
            // 
            // combo_SourceType
            // 
            this.combo_SourceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_SourceType.FormattingEnabled = true;
            this.combo_SourceType.Items.AddRange(new object[] {
            "Narrow Band Source",
            "Broad Band Source"});
            this.combo_SourceType.Location = new System.Drawing.Point(72, 19);
            this.combo_SourceType.Name = "this->combo_SourceType";
            this.combo_SourceType.Size = new System.Drawing.Size(168, 21);
            this.combo_SourceType.TabIndex = 1;
            // 
            // tb_Resolution
            // 
            this.tb_Resolution.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tb_Resolution.LargeChange = 1;
            this.tb_Resolution.Location = new System.Drawing.Point(72, 19);
            this.tb_Resolution.Maximum = 1;
            this.tb_Resolution.Name = "tb_Resolution";
            this.tb_Resolution.Size = new System.Drawing.Size(220, 45);
            this.tb_Resolution.TabIndex = 2;
            this.tb_Resolution.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tb_Resolution.Value = 1;
            // 
            // label_45
            // 
            this.label_45.AutoSize = true;
            this.label_45.Location = new System.Drawing.Point(36, 67);
            this.label_45.Name = "label45";
            this.label_45.Size = new System.Drawing.Size(115, 13);
            this.label_45.TabIndex = 4;
            this.label_45.Text = "Low spectral resolution";
            // 
            // label_48
            // 
            this.label_48.AutoSize = true;
            this.label_48.Location = new System.Drawing.Point(234, 84);
            this.label_48.Name = "label48";
            this.label_48.Size = new System.Drawing.Size(113, 13);
            this.label_48.TabIndex = 7;
            this.label_48.Text = "Low update frequency";
            // 
            // label_46
            // 
            this.label_46.AutoSize = true;
            this.label_46.Location = new System.Drawing.Point(234, 67);
            this.label_46.Name = "label46";
            this.label_46.Size = new System.Drawing.Size(117, 13);
            this.label_46.TabIndex = 5;
            this.label_46.Text = "High spectral resolution";
            // 
            // label_47
            // 
            this.label_47.AutoSize = true;
            this.label_47.Location = new System.Drawing.Point(36, 84);
            this.label_47.Name = "label47";
            this.label_47.Size = new System.Drawing.Size(115, 13);
            this.label_47.TabIndex = 6;
            this.label_47.Text = "High update frequency";
            // 
            // SettingsPanel_BasicOSASettings
            // 
            this.Controls.Add(this.gbResolution_SpectrumPage);
            this.Controls.Add(this.gbSourceType_SpectrumPage);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SettingsPanel_BasicOSASettings";
            this.Size = new System.Drawing.Size(507, 244);
            this.Load += new System.EventHandler(this.SettingsPanel_BasicOSASettings_Load);
            this.gbResolution_SpectrumPage.ResumeLayout(false);
            this.gbResolution_SpectrumPage.PerformLayout();
            this.gbSourceType_SpectrumPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tb_Resolution)).EndInit();
            this.ResumeLayout(false);

        }

        private void SettingsPanel_BasicOSASettings_Load(object sender, System.EventArgs e)
        {

        }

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
   }
}

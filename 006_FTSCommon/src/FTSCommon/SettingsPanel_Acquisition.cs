/*
 * A WinForms panel for editing acquisition settings: interval, detector gain, resolution mode and
 * sensitivity mode. Callers fill the public fields and call StoreValuesToDialog to push them into
 * the controls. ReadValuesFromDialog pulls the edited control state back into the same fields. The
 * gain combo lists "Automatic" followed by allowedGainLevels, while curGainIndex indexes
 * availableGainLevels, so two helpers match entries across the arrays by value within 0.1. The
 * Update methods let current instrument values be pushed in while the panel is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSCommon
{
    class SettingsPanel_Acquisition : OSASettingsPanel
    {
        private System.Windows.Forms.Label lbl_acqInterval;
        private System.Windows.Forms.Label lbl_gain;
        private System.Windows.Forms.Label lbl_resolution;
        private System.Windows.Forms.Label lbl_sensitivity;
        private System.Windows.Forms.ComboBox cb_gain;
        private System.Windows.Forms.ComboBox cb_resolution;
        private System.Windows.Forms.ComboBox cb_sensitivity;
        private System.Windows.Forms.ToolTip toolTipCtrl;
        private System.Windows.Forms.ToolTip balloon_inputError;
        private System.Windows.Forms.NumericUpDown nud_acqInterval;
        private System.Windows.Forms.GroupBox gb_Settings;
        private Label lbl_warningSlowUpdate;
        private System.ComponentModel.IContainer components;
        private Label lbl_curGainLevel;

        public uint acquisitionInterval;
        public ushort resolutionMode;
        public ushort sensitivityMode;
        /// <summary>
        /// Gain values offered in the combo, in combo order after the "Automatic" entry.
        /// </summary>
        public float[] allowedGainLevels;
        public float[] availableGainLevels;
        /// <summary>
        /// An index into availableGainLevels, not into allowedGainLevels. It is written only when a
        /// fixed gain is chosen.
        /// </summary>
        public ushort curGainIndex;
        public bool automaticGain;

        public SettingsPanel_Acquisition()
        {
            // If InitializeComponent throws, the finally block disposes the base control before
            // the exception propagates.
            bool initialized = false;
            try
            {
                InitializeComponent();
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_acqInterval = new System.Windows.Forms.Label();
            this.lbl_gain = new System.Windows.Forms.Label();
            this.lbl_resolution = new System.Windows.Forms.Label();
            this.lbl_sensitivity = new System.Windows.Forms.Label();
            this.cb_gain = new System.Windows.Forms.ComboBox();
            this.cb_resolution = new System.Windows.Forms.ComboBox();
            this.cb_sensitivity = new System.Windows.Forms.ComboBox();
            this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.balloon_inputError = new System.Windows.Forms.ToolTip(this.components);
            this.nud_acqInterval = new System.Windows.Forms.NumericUpDown();
            this.gb_Settings = new System.Windows.Forms.GroupBox();
            this.lbl_curGainLevel = new System.Windows.Forms.Label();
            this.lbl_warningSlowUpdate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nud_acqInterval)).BeginInit();
            this.gb_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_acqInterval
            // 
            this.lbl_acqInterval.AutoSize = true;
            this.lbl_acqInterval.Location = new System.Drawing.Point(47, 29);
            this.lbl_acqInterval.Name = "lbl_acqInterval";
            this.lbl_acqInterval.Size = new System.Drawing.Size(118, 13);
            this.lbl_acqInterval.TabIndex = 2;
            this.lbl_acqInterval.Text = "Acquisition Interval [ms]";
            // 
            // lbl_gain
            // 
            this.lbl_gain.AutoSize = true;
            this.lbl_gain.Location = new System.Drawing.Point(47, 63);
            this.lbl_gain.Name = "lbl_gain";
            this.lbl_gain.Size = new System.Drawing.Size(73, 13);
            this.lbl_gain.TabIndex = 3;
            this.lbl_gain.Text = "Detector Gain";
            // 
            // lbl_resolution
            // 
            this.lbl_resolution.AutoSize = true;
            this.lbl_resolution.Location = new System.Drawing.Point(47, 97);
            this.lbl_resolution.Name = "lbl_resolution";
            this.lbl_resolution.Size = new System.Drawing.Size(87, 13);
            this.lbl_resolution.TabIndex = 4;
            this.lbl_resolution.Text = "Resolution Mode";
            // 
            // lbl_sensitivity
            // 
            this.lbl_sensitivity.AutoSize = true;
            this.lbl_sensitivity.Location = new System.Drawing.Point(47, 131);
            this.lbl_sensitivity.Name = "lbl_sensitivity";
            this.lbl_sensitivity.Size = new System.Drawing.Size(84, 13);
            this.lbl_sensitivity.TabIndex = 5;
            this.lbl_sensitivity.Text = "Sensitivity Mode";
            // 
            // cb_gain
            // 
            this.cb_gain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_gain.FormattingEnabled = true;
            this.cb_gain.Location = new System.Drawing.Point(174, 59);
            this.cb_gain.Name = "cb_gain";
            this.cb_gain.Size = new System.Drawing.Size(121, 21);
            this.cb_gain.TabIndex = 6;
            // 
            // cb_resolution
            // 
            this.cb_resolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_resolution.FormattingEnabled = true;
            this.cb_resolution.Items.AddRange(new object[] {
            "Low",
            "High"});
            this.cb_resolution.Location = new System.Drawing.Point(174, 93);
            this.cb_resolution.Name = "cb_resolution";
            this.cb_resolution.Size = new System.Drawing.Size(121, 21);
            this.cb_resolution.TabIndex = 7;
            // 
            // cb_sensitivity
            // 
            this.cb_sensitivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_sensitivity.FormattingEnabled = true;
            this.cb_sensitivity.Items.AddRange(new object[] {
            "Low",
            "Medium Low",
            "Medium High",
            "High"});
            this.cb_sensitivity.Location = new System.Drawing.Point(174, 127);
            this.cb_sensitivity.Name = "cb_sensitivity";
            this.cb_sensitivity.Size = new System.Drawing.Size(121, 21);
            this.cb_sensitivity.TabIndex = 8;
            // 
            // nud_acqInterval
            // 
            this.nud_acqInterval.Location = new System.Drawing.Point(174, 25);
            this.nud_acqInterval.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_acqInterval.Name = "nud_acqInterval";
            this.nud_acqInterval.Size = new System.Drawing.Size(120, 20);
            this.nud_acqInterval.TabIndex = 9;
            this.nud_acqInterval.ValueChanged += new System.EventHandler(this.nud_acqInterval_ValueChanged);
            // 
            // gb_Settings
            // 
            this.gb_Settings.Controls.Add(this.lbl_curGainLevel);
            this.gb_Settings.Controls.Add(this.lbl_warningSlowUpdate);
            this.gb_Settings.Controls.Add(this.lbl_acqInterval);
            this.gb_Settings.Controls.Add(this.lbl_gain);
            this.gb_Settings.Controls.Add(this.nud_acqInterval);
            this.gb_Settings.Controls.Add(this.lbl_resolution);
            this.gb_Settings.Controls.Add(this.cb_sensitivity);
            this.gb_Settings.Controls.Add(this.lbl_sensitivity);
            this.gb_Settings.Controls.Add(this.cb_resolution);
            this.gb_Settings.Controls.Add(this.cb_gain);
            this.gb_Settings.Location = new System.Drawing.Point(4, 78);
            this.gb_Settings.Name = "gb_Settings";
            this.gb_Settings.Size = new System.Drawing.Size(500, 166);
            this.gb_Settings.TabIndex = 11;
            this.gb_Settings.TabStop = false;
            this.gb_Settings.Text = "Acquisition Settings";
            // 
            // lbl_curGainLevel
            // 
            this.lbl_curGainLevel.AutoSize = true;
            this.lbl_curGainLevel.Location = new System.Drawing.Point(301, 63);
            this.lbl_curGainLevel.Name = "lbl_curGainLevel";
            this.lbl_curGainLevel.Size = new System.Drawing.Size(92, 13);
            this.lbl_curGainLevel.TabIndex = 11;
            this.lbl_curGainLevel.Text = "Current gain level:";
            // 
            // lbl_warningSlowUpdate
            // 
            this.lbl_warningSlowUpdate.AutoSize = true;
            this.lbl_warningSlowUpdate.ForeColor = System.Drawing.Color.Red;
            this.lbl_warningSlowUpdate.Location = new System.Drawing.Point(301, 29);
            this.lbl_warningSlowUpdate.Name = "lbl_warningSlowUpdate";
            this.lbl_warningSlowUpdate.Size = new System.Drawing.Size(175, 13);
            this.lbl_warningSlowUpdate.TabIndex = 10;
            this.lbl_warningSlowUpdate.Text = "Notice: Very slow update frequency";
            // 
            // SettingsPanel_Acquisition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_Settings);
            this.Name = "SettingsPanel_Acquisition";
            this.Size = new System.Drawing.Size(507, 244);
            this.Load += new System.EventHandler(this.SettingsPanel_Acquisition_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_acqInterval)).EndInit();
            this.gb_Settings.ResumeLayout(false);
            this.gb_Settings.PerformLayout();
            this.ResumeLayout(false);
        }


        private void SettingsPanel_Acquisition_Load(object sender, EventArgs e)
        {
            // Tooltips are attached on Load rather than in InitializeComponent.
            this.toolTipCtrl.SetToolTip(this.cb_sensitivity, "Set Sensitivity Mode.\r\nLow Sensitivity means high update rate and low maximum detector gain.\r\nHigh Sensitivity means lower update rate and high maximum detector gain.");
            this.toolTipCtrl.SetToolTip(this.cb_resolution, "Set the resolution mode of the instrument");
            this.toolTipCtrl.SetToolTip(this.cb_gain, "Set the detector gain manually or let the software automatically determine the best detector gain");
            this.toolTipCtrl.SetToolTip(this.nud_acqInterval, "Set the minimum time between two collected spectra");
        }

        public override void ReadValuesFromDialog()
        {
            this.acquisitionInterval = (uint)this.nud_acqInterval.Value;
            // Combo positions and mode codes differ for the first two entries: position 0 "Low"
            // gives mode 1 and position 1 "Medium Low" gives mode 0. Positions 2 and 3 map to
            // themselves, and no selection falls back to 1.
            switch (cb_sensitivity.SelectedIndex)
            {
                case 0: this.sensitivityMode = 1; break;
                case 1: this.sensitivityMode = 0; break;
                case 2: this.sensitivityMode = 2; break;
                case 3: this.sensitivityMode = 3; break;
                default: this.sensitivityMode = 1; break;
            }
            // The resolution mode equals the combo position: 0 is Low, 1 is High.
            this.resolutionMode = (ushort)cb_resolution.SelectedIndex;
            // Position 0 is "Automatic", so a fixed level at combo position n is
            // allowedGainLevels[n-1], which is then mapped to its availableGainLevels index. In
            // automatic mode curGainIndex keeps its previous value.
            if (this.cb_gain.SelectedIndex > 0)
            {
                this.automaticGain = false;
                this.curGainIndex = ConvertAllowedGainLevelIndexToGainLevelIndex(this.cb_gain.SelectedIndex - 1);
            }
            else
                this.automaticGain = true;
        }

        public override void StoreValuesToDialog()
        {
            const int MIN_STRONG_WARNING_PER = 10000;

            // The gain list is rebuilt from allowedGainLevels on every store, so changes to that
            // array show up here.
            this.SetupGainSelector();
            WinFormUtil.SetValueOfNud(this.nud_acqInterval, acquisitionInterval);
            // The warning appears at 10000 ms and above; the control's maximum is 100000.
            lbl_warningSlowUpdate.Visible = (nud_acqInterval.Value >= MIN_STRONG_WARNING_PER);
            this.SetupSensitivitySelector();
            // Out-of-range modes are clamped: a resolutionMode of 5 with two items selects index 1
            // (High).
            this.cb_resolution.SelectedIndex = Math.Min(this.resolutionMode, this.cb_resolution.Items.Count - 1);
        }

        public void UpdateCurrentGainLevel(double newGainLevel)
        {
            // Changes only the label text; curGainIndex and the combo are left alone.
            this.lbl_curGainLevel.Text = "Current Level is " + NumberFormat.FormatGainLevel(newGainLevel);
        }

        public void UpdateCurrentResolutionMode(ushort newResolutionMode)
        {
            this.resolutionMode = newResolutionMode;
            this.cb_resolution.SelectedIndex = Math.Min(this.resolutionMode, this.cb_resolution.Items.Count - 1);
        }

        public void UpdateCurrentSensitivityMode(ushort newSensitivityMode)
        {
            this.sensitivityMode = newSensitivityMode;
            this.SetupSensitivitySelector();
            // The gain selector is rebuilt after a sensitivity change, so it picks up
            // allowedGainLevels as currently set by the caller.
            this.SetupGainSelector();
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        private void nud_acqInterval_ValueChanged(object sender, EventArgs e)
        {
            const int MIN_STRONG_WARNING_PER = 10000;

            lbl_warningSlowUpdate.Visible = (nud_acqInterval.Value >= MIN_STRONG_WARNING_PER);
        }

        /// <summary>
        /// Finds the allowed entry equal to the current available level. For example, with
        /// availableGainLevels {1,2,4}, allowedGainLevels {2,4} and curGainIndex 2, the value 4
        /// matches allowed index 1, which becomes combo index 2. Returns -1 when there is no match.
        /// </summary>
        private int ConvertGainLevelIndexToAllowedGainLevelIndex(ushort curGainIndex)
        {
            uint g;
            uint i;
            double time = availableGainLevels[curGainIndex];
            i = (uint)allowedGainLevels.Length;
            for (g = 0; g < i; g++)
                if (Math.Abs(allowedGainLevels[g] - time) < 0.1)
                    return (int)g;

            // not found
            return -1;
        }

        /// <summary>
        /// When no available level matches, this returns index 0, the first available level.
        /// </summary>
        private ushort ConvertAllowedGainLevelIndexToGainLevelIndex(int allowedGainIndex)
        {
            uint g;
            uint i;
            double time = allowedGainLevels[allowedGainIndex];
            i = (uint)availableGainLevels.Length;
            for (g = 0; g < i; g++)
            {
                if (Math.Abs(availableGainLevels[g] - time) < 0.1)
                    return (ushort)g;
            }

            // not found, set default index
            return 0;
        }

        private void SetupSensitivitySelector()
        {
            // This is the inverse of the mapping in ReadValuesFromDialog. An unknown mode selects
            // "Medium Low".
            switch (sensitivityMode)
            {
                case 0: this.cb_sensitivity.SelectedIndex = 1; break;
                case 1: this.cb_sensitivity.SelectedIndex = 0; break;
                case 2: this.cb_sensitivity.SelectedIndex = 2; break;
                case 3: this.cb_sensitivity.SelectedIndex = 3; break;
                default: this.cb_sensitivity.SelectedIndex = 1; break;
            }
        }

        private void SetupGainSelector()
        {
            int foundGainIndex;
            this.cb_gain.Items.Clear();
            this.cb_gain.Items.Add("Automatic");
            // With a null or empty allowed list, only "Automatic" is offered and the current-level
            // label is hidden.
            if (allowedGainLevels != null && allowedGainLevels.Length > 0)
            {
                foreach (float gainLevel in allowedGainLevels)
                    this.cb_gain.Items.Add(NumberFormat.FormatGainLevel(gainLevel));

                if (automaticGain)
                    cb_gain.SelectedIndex = 0;
                else
                {
                    foundGainIndex = ConvertGainLevelIndexToAllowedGainLevelIndex(curGainIndex);
                    if (foundGainIndex >= 0)
                        cb_gain.SelectedIndex = foundGainIndex + 1;
                    else
                        cb_gain.SelectedIndex = 0;              // select automatic
                }

                lbl_curGainLevel.Visible = true;
                // The label shows availableGainLevels[curGainIndex] even when "Automatic" is
                // selected.
                lbl_curGainLevel.Text = "Current Level is " + NumberFormat.FormatGainLevel(availableGainLevels[curGainIndex]);
            }
            else
            {
                cb_gain.SelectedIndex = 0;
                lbl_curGainLevel.Visible = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // On managed disposal the tooltip container is disposed first; the finally block still
            // disposes the base if that throws.
            if (disposing)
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
                base.Dispose(false);
        }
    }
}

namespace FTSCommon
{
    partial class SettingsPanel_InterferogramProcessing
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_desiredOPD_Unit = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.nudTotalOPD = new System.Windows.Forms.NumericUpDown();
            this.cbCutInterferogram = new System.Windows.Forms.CheckBox();
            this.label51 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.nudMaxOPD = new System.Windows.Forms.NumericUpDown();
            this.nudMinOPD = new System.Windows.Forms.NumericUpDown();
            this.lbl_IParam2 = new System.Windows.Forms.Label();
            this.lbl_IParam1 = new System.Windows.Forms.Label();
            this.nudISmoothParam2 = new System.Windows.Forms.NumericUpDown();
            this.cbISmoothType = new System.Windows.Forms.ComboBox();
            this.nudISmoothParam1 = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.cbApodisation = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudTotalOPD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxOPD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinOPD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudISmoothParam2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudISmoothParam1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_desiredOPD_Unit
            // 
            this.lbl_desiredOPD_Unit.AutoSize = true;
            this.lbl_desiredOPD_Unit.Location = new System.Drawing.Point(347, 95);
            this.lbl_desiredOPD_Unit.Name = "lbl_desiredOPD_Unit";
            this.lbl_desiredOPD_Unit.Size = new System.Drawing.Size(23, 13);
            this.lbl_desiredOPD_Unit.TabIndex = 41;
            this.lbl_desiredOPD_Unit.Text = "mm";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(187, 95);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(69, 13);
            this.label52.TabIndex = 40;
            this.label52.Text = "Desired OPD";
            // 
            // nudTotalOPD
            // 
            this.nudTotalOPD.DecimalPlaces = 3;
            this.nudTotalOPD.Enabled = false;
            this.nudTotalOPD.Location = new System.Drawing.Point(262, 92);
            this.nudTotalOPD.Name = "nudTotalOPD";
            this.nudTotalOPD.Size = new System.Drawing.Size(79, 20);
            this.nudTotalOPD.TabIndex = 39;
            // 
            // cbCutInterferogram
            // 
            this.cbCutInterferogram.AutoSize = true;
            this.cbCutInterferogram.Location = new System.Drawing.Point(43, 91);
            this.cbCutInterferogram.Name = "cbCutInterferogram";
            this.cbCutInterferogram.Size = new System.Drawing.Size(106, 17);
            this.cbCutInterferogram.TabIndex = 38;
            this.cbCutInterferogram.Text = "Cut interferogram";
            this.cbCutInterferogram.UseVisualStyleBackColor = true;
            this.cbCutInterferogram.CheckedChanged += new System.EventHandler(this.cbCutInterferogram_CheckedChanged);
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(349, 150);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(27, 13);
            this.label51.TabIndex = 37;
            this.label51.Text = "[cm]";
            this.label51.Visible = false;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(349, 118);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(27, 13);
            this.label50.TabIndex = 36;
            this.label50.Text = "[cm]";
            this.label50.Visible = false;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(197, 152);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(53, 13);
            this.label30.TabIndex = 34;
            this.label30.Text = "Max OPD";
            this.label30.Visible = false;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(197, 122);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(50, 13);
            this.label36.TabIndex = 33;
            this.label36.Text = "Min OPD";
            this.label36.Visible = false;
            // 
            // nudMaxOPD
            // 
            this.nudMaxOPD.DecimalPlaces = 3;
            this.nudMaxOPD.Enabled = false;
            this.nudMaxOPD.Location = new System.Drawing.Point(264, 148);
            this.nudMaxOPD.Name = "nudMaxOPD";
            this.nudMaxOPD.Size = new System.Drawing.Size(79, 20);
            this.nudMaxOPD.TabIndex = 32;
            this.nudMaxOPD.Visible = false;
            // 
            // nudMinOPD
            // 
            this.nudMinOPD.DecimalPlaces = 3;
            this.nudMinOPD.Enabled = false;
            this.nudMinOPD.Location = new System.Drawing.Point(264, 118);
            this.nudMinOPD.Name = "nudMinOPD";
            this.nudMinOPD.Size = new System.Drawing.Size(79, 20);
            this.nudMinOPD.TabIndex = 31;
            this.nudMinOPD.Visible = false;
            // 
            // lbl_IParam2
            // 
            this.lbl_IParam2.AutoSize = true;
            this.lbl_IParam2.Location = new System.Drawing.Point(187, 240);
            this.lbl_IParam2.Name = "lbl_IParam2";
            this.lbl_IParam2.Size = new System.Drawing.Size(93, 13);
            this.lbl_IParam2.TabIndex = 30;
            this.lbl_IParam2.Text = "Number of Passes";
            this.lbl_IParam2.Visible = false;
            // 
            // lbl_IParam1
            // 
            this.lbl_IParam1.AutoSize = true;
            this.lbl_IParam1.Location = new System.Drawing.Point(187, 210);
            this.lbl_IParam1.Name = "lbl_IParam1";
            this.lbl_IParam1.Size = new System.Drawing.Size(35, 13);
            this.lbl_IParam1.TabIndex = 29;
            this.lbl_IParam1.Text = "Width";
            this.lbl_IParam1.Visible = false;
            // 
            // nudISmoothParam2
            // 
            this.nudISmoothParam2.Enabled = false;
            this.nudISmoothParam2.Location = new System.Drawing.Point(317, 236);
            this.nudISmoothParam2.Name = "nudISmoothParam2";
            this.nudISmoothParam2.Size = new System.Drawing.Size(79, 20);
            this.nudISmoothParam2.TabIndex = 28;
            this.nudISmoothParam2.Visible = false;
            // 
            // cbISmoothType
            // 
            this.cbISmoothType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbISmoothType.Enabled = false;
            this.cbISmoothType.FormattingEnabled = true;
            this.cbISmoothType.Items.AddRange(new object[] {
            "None",
            "Binomial",
            "Savitsky-Golay",
            "Fourier",
            "Moving Average",
            "Gaussian"});
            this.cbISmoothType.Location = new System.Drawing.Point(190, 172);
            this.cbISmoothType.Name = "cbISmoothType";
            this.cbISmoothType.Size = new System.Drawing.Size(143, 21);
            this.cbISmoothType.TabIndex = 27;
            this.cbISmoothType.Visible = false;
            this.cbISmoothType.SelectedIndexChanged += new System.EventHandler(this.cbISmoothType_SelectedIndexChanged);
            // 
            // nudISmoothParam1
            // 
            this.nudISmoothParam1.Enabled = false;
            this.nudISmoothParam1.Location = new System.Drawing.Point(317, 206);
            this.nudISmoothParam1.Name = "nudISmoothParam1";
            this.nudISmoothParam1.Size = new System.Drawing.Size(79, 20);
            this.nudISmoothParam1.TabIndex = 26;
            this.nudISmoothParam1.Visible = false;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(45, 176);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(122, 13);
            this.label31.TabIndex = 25;
            this.label31.Text = "Interferogram Smoothing";
            this.label31.Visible = false;
            // 
            // cbApodisation
            // 
            this.cbApodisation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbApodisation.FormattingEnabled = true;
            this.cbApodisation.Location = new System.Drawing.Point(187, 33);
            this.cbApodisation.Name = "cbApodisation";
            this.cbApodisation.Size = new System.Drawing.Size(143, 21);
            this.cbApodisation.TabIndex = 6;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(45, 37);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 13);
            this.label11.TabIndex = 5;
            this.label11.Text = "Apodization:";
            // 
            // SettingsPanel_InterferogramProcessing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_desiredOPD_Unit);
            this.Controls.Add(this.label52);
            this.Controls.Add(this.nudTotalOPD);
            this.Controls.Add(this.cbCutInterferogram);
            this.Controls.Add(this.label51);
            this.Controls.Add(this.label50);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.label36);
            this.Controls.Add(this.nudMaxOPD);
            this.Controls.Add(this.nudMinOPD);
            this.Controls.Add(this.lbl_IParam2);
            this.Controls.Add(this.lbl_IParam1);
            this.Controls.Add(this.nudISmoothParam2);
            this.Controls.Add(this.cbISmoothType);
            this.Controls.Add(this.nudISmoothParam1);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.cbApodisation);
            this.Controls.Add(this.label11);
            this.Name = "SettingsPanel_InterferogramProcessing";
            this.Size = new System.Drawing.Size(507, 293);
            this.Load += new System.EventHandler(this.SettingsPanel_InterferogramProcessing_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudTotalOPD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxOPD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinOPD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudISmoothParam2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudISmoothParam1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_desiredOPD_Unit;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.NumericUpDown nudTotalOPD;
        private System.Windows.Forms.NumericUpDown nudMaxOPD;
        private System.Windows.Forms.NumericUpDown nudMinOPD;
        private System.Windows.Forms.CheckBox cbCutInterferogram;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label lbl_IParam2;
        private System.Windows.Forms.Label lbl_IParam1;
        private System.Windows.Forms.NumericUpDown nudISmoothParam2;
        private System.Windows.Forms.ComboBox cbISmoothType;
        private System.Windows.Forms.NumericUpDown nudISmoothParam1;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cbApodisation;
        private System.Windows.Forms.Label label11;

    }
}

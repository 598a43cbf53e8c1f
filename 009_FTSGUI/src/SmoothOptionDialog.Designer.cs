using FTSCommon;

namespace FTSGUI
{
    partial class SmoothOptionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override unsafe void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.lpGraph = new LinePlot.LinePlotControl();
            this.label1 = new System.Windows.Forms.Label();
            this.labelParam1 = new System.Windows.Forms.Label();
            this.labelParam2 = new System.Windows.Forms.Label();
            this.cbSmoothType = new System.Windows.Forms.ComboBox();
            this.nudParam1 = new System.Windows.Forms.NumericUpDown();
            this.nudParam2 = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.gbOutputTrace = new System.Windows.Forms.GroupBox();
            this.cbOutputTrace = new System.Windows.Forms.ComboBox();
            this.lblSaveTo = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label_xAxisUnit = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nudRangeHigh = new System.Windows.Forms.NumericUpDown();
            this.nudRangeLow = new System.Windows.Forms.NumericUpDown();
            this.rbUserRange = new System.Windows.Forms.RadioButton();
            this.rbDisplayRange = new System.Windows.Forms.RadioButton();
            this.rbMarkerRange = new System.Windows.Forms.RadioButton();
            this.rbEntireRange = new System.Windows.Forms.RadioButton();
            this.eventTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudParam1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudParam2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbPreview.SuspendLayout();
            this.gbOutputTrace.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeLow)).BeginInit();
            this.SuspendLayout();
            // 
            // lpGraph
            // 
            this.lpGraph.BackColor = System.Drawing.Color.White;
            this.lpGraph.BackgroundColor = System.Drawing.Color.White;
            this.lpGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lpGraph.Fixed = false;
            this.lpGraph.FixedMarkerColor = System.Drawing.Color.White;
            this.lpGraph.FocusStealing = true;
            this.lpGraph.GridColor = System.Drawing.Color.DarkGray;
            this.lpGraph.GridDensity = new System.Drawing.Point(9, 9);
            this.lpGraph.HBarColor = System.Drawing.Color.OrangeRed;
            this.lpGraph.ShowHighLightedRegion = false;
            this.lpGraph.LineWidth = 1;
            this.lpGraph.Location = new System.Drawing.Point(3, 16);
            this.lpGraph.Name = "lpGraph";
            this.lpGraph.Size = new System.Drawing.Size(640, 368);
            this.lpGraph.TabIndex = 4;
            this.lpGraph.VBarColor = System.Drawing.Color.Lime;
            this.lpGraph.Zoomable = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type";
            // 
            // labelParam1
            // 
            this.labelParam1.AutoSize = true;
            this.labelParam1.Location = new System.Drawing.Point(26, 64);
            this.labelParam1.Name = "labelParam1";
            this.labelParam1.Size = new System.Drawing.Size(77, 13);
            this.labelParam1.TabIndex = 1;
            this.labelParam1.Text = "Window Width";
            // 
            // labelParam2
            // 
            this.labelParam2.AutoSize = true;
            this.labelParam2.Location = new System.Drawing.Point(27, 102);
            this.labelParam2.Name = "labelParam2";
            this.labelParam2.Size = new System.Drawing.Size(92, 13);
            this.labelParam2.TabIndex = 2;
            this.labelParam2.Text = "Number of passes";
            // 
            // cbSmoothType
            // 
            this.cbSmoothType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSmoothType.FormattingEnabled = true;
            this.cbSmoothType.Items.AddRange(new object[] {
            "None",
            "Binomial",
            "Savitsky-Golay",
            "Fourier",
            "Moving Average",
            "Gaussian"});
            this.cbSmoothType.Location = new System.Drawing.Point(148, 24);
            this.cbSmoothType.Name = "cbSmoothType";
            this.cbSmoothType.Size = new System.Drawing.Size(121, 21);
            this.cbSmoothType.TabIndex = 3;
            this.cbSmoothType.SelectedIndexChanged += new System.EventHandler(this.cbSmoothType_SelectedIndexChanged);
            // 
            // nudParam1
            // 
            this.nudParam1.Location = new System.Drawing.Point(148, 60);
            this.nudParam1.Name = "nudParam1";
            this.nudParam1.Size = new System.Drawing.Size(120, 20);
            this.nudParam1.TabIndex = 4;
            this.nudParam1.ValueChanged += new System.EventHandler(this.nudParam1_ValueChanged);
            // 
            // nudParam2
            // 
            this.nudParam2.Location = new System.Drawing.Point(149, 98);
            this.nudParam2.Name = "nudParam2";
            this.nudParam2.Size = new System.Drawing.Size(120, 20);
            this.nudParam2.TabIndex = 5;
            this.nudParam2.ValueChanged += new System.EventHandler(this.nudParam2_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudParam2);
            this.groupBox1.Controls.Add(this.nudParam1);
            this.groupBox1.Controls.Add(this.cbSmoothType);
            this.groupBox1.Controls.Add(this.labelParam2);
            this.groupBox1.Controls.Add(this.labelParam1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(6, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 138);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(153, 370);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(234, 370);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbPreview
            // 
            this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPreview.Controls.Add(this.lpGraph);
            this.gbPreview.Location = new System.Drawing.Point(322, 6);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(646, 387);
            this.gbPreview.TabIndex = 9;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // gbOutputTrace
            // 
            this.gbOutputTrace.Controls.Add(this.cbOutputTrace);
            this.gbOutputTrace.Controls.Add(this.lblSaveTo);
            this.gbOutputTrace.Location = new System.Drawing.Point(8, 304);
            this.gbOutputTrace.Name = "gbOutputTrace";
            this.gbOutputTrace.Size = new System.Drawing.Size(300, 57);
            this.gbOutputTrace.TabIndex = 10;
            this.gbOutputTrace.TabStop = false;
            this.gbOutputTrace.Text = "Output";
            // 
            // cbOutputTrace
            // 
            this.cbOutputTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutputTrace.FormattingEnabled = true;
            this.cbOutputTrace.Location = new System.Drawing.Point(146, 19);
            this.cbOutputTrace.Name = "cbOutputTrace";
            this.cbOutputTrace.Size = new System.Drawing.Size(121, 21);
            this.cbOutputTrace.TabIndex = 6;
            // 
            // lblSaveTo
            // 
            this.lblSaveTo.AutoSize = true;
            this.lblSaveTo.Location = new System.Drawing.Point(33, 25);
            this.lblSaveTo.Name = "lblSaveTo";
            this.lblSaveTo.Size = new System.Drawing.Size(47, 13);
            this.lblSaveTo.TabIndex = 0;
            this.lblSaveTo.Text = "Save to:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label_xAxisUnit);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.nudRangeHigh);
            this.groupBox3.Controls.Add(this.nudRangeLow);
            this.groupBox3.Controls.Add(this.rbUserRange);
            this.groupBox3.Controls.Add(this.rbDisplayRange);
            this.groupBox3.Controls.Add(this.rbMarkerRange);
            this.groupBox3.Controls.Add(this.rbEntireRange);
            this.groupBox3.Location = new System.Drawing.Point(8, 152);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(299, 146);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Range";
            // 
            // label_xAxisUnit
            // 
            this.label_xAxisUnit.AutoSize = true;
            this.label_xAxisUnit.Location = new System.Drawing.Point(264, 113);
            this.label_xAxisUnit.Name = "label_xAxisUnit";
            this.label_xAxisUnit.Size = new System.Drawing.Size(21, 13);
            this.label_xAxisUnit.TabIndex = 8;
            this.label_xAxisUnit.Text = "nm";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(264, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "to";
            // 
            // nudRangeHigh
            // 
            this.nudRangeHigh.Location = new System.Drawing.Point(145, 111);
            this.nudRangeHigh.Name = "nudRangeHigh";
            this.nudRangeHigh.Size = new System.Drawing.Size(104, 20);
            this.nudRangeHigh.TabIndex = 6;
            this.nudRangeHigh.ValueChanged += new System.EventHandler(this.nudRangeHigh_ValueChanged);
            // 
            // nudRangeLow
            // 
            this.nudRangeLow.Location = new System.Drawing.Point(145, 85);
            this.nudRangeLow.Name = "nudRangeLow";
            this.nudRangeLow.Size = new System.Drawing.Size(104, 20);
            this.nudRangeLow.TabIndex = 6;
            this.nudRangeLow.ValueChanged += new System.EventHandler(this.nudRangeLow_ValueChanged);
            // 
            // rbUserRange
            // 
            this.rbUserRange.AutoSize = true;
            this.rbUserRange.Location = new System.Drawing.Point(27, 88);
            this.rbUserRange.Name = "rbUserRange";
            this.rbUserRange.Size = new System.Drawing.Size(78, 17);
            this.rbUserRange.TabIndex = 3;
            this.rbUserRange.TabStop = true;
            this.rbUserRange.Text = "This range:";
            this.rbUserRange.UseVisualStyleBackColor = true;
            this.rbUserRange.CheckedChanged += new System.EventHandler(this.rbUserRange_CheckedChanged);
            // 
            // rbDisplayRange
            // 
            this.rbDisplayRange.AutoSize = true;
            this.rbDisplayRange.Location = new System.Drawing.Point(27, 65);
            this.rbDisplayRange.Name = "rbDisplayRange";
            this.rbDisplayRange.Size = new System.Drawing.Size(106, 17);
            this.rbDisplayRange.TabIndex = 2;
            this.rbDisplayRange.TabStop = true;
            this.rbDisplayRange.Text = "Displayed Range";
            this.rbDisplayRange.UseVisualStyleBackColor = true;
            this.rbDisplayRange.CheckedChanged += new System.EventHandler(this.rbDisplayRange_CheckedChanged);
            // 
            // rbMarkerRange
            // 
            this.rbMarkerRange.AutoSize = true;
            this.rbMarkerRange.Location = new System.Drawing.Point(27, 42);
            this.rbMarkerRange.Name = "rbMarkerRange";
            this.rbMarkerRange.Size = new System.Drawing.Size(108, 17);
            this.rbMarkerRange.TabIndex = 1;
            this.rbMarkerRange.TabStop = true;
            this.rbMarkerRange.Text = "Between Markers";
            this.rbMarkerRange.UseVisualStyleBackColor = true;
            this.rbMarkerRange.CheckedChanged += new System.EventHandler(this.rbMarkerRange_CheckedChanged);
            // 
            // rbEntireRange
            // 
            this.rbEntireRange.AutoSize = true;
            this.rbEntireRange.Location = new System.Drawing.Point(27, 19);
            this.rbEntireRange.Name = "rbEntireRange";
            this.rbEntireRange.Size = new System.Drawing.Size(98, 17);
            this.rbEntireRange.TabIndex = 0;
            this.rbEntireRange.TabStop = true;
            this.rbEntireRange.Text = "Entire spectrum";
            this.rbEntireRange.UseVisualStyleBackColor = true;
            this.rbEntireRange.CheckedChanged += new System.EventHandler(this.rbEntireRange_CheckedChanged);
            // 
            // eventTimer
            // 
            this.eventTimer.Tick += new System.EventHandler(this.eventTimer_Tick);
            // 
            // SmoothOptionDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(976, 405);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.gbOutputTrace);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmoothOptionDialog";
            this.ShowIcon = false;
            this.Text = "Smooth";
            this.Load += new System.EventHandler(this.SmoothOptionDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmoothOptionDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudParam1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudParam2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbPreview.ResumeLayout(false);
            this.gbOutputTrace.ResumeLayout(false);
            this.gbOutputTrace.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeLow)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbOutputTrace;
        private System.Windows.Forms.ComboBox cbOutputTrace;
        private System.Windows.Forms.Label lblSaveTo;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label_xAxisUnit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudRangeHigh;
        private System.Windows.Forms.NumericUpDown nudRangeLow;
        private System.Windows.Forms.RadioButton rbUserRange;
        private System.Windows.Forms.RadioButton rbDisplayRange;
        private System.Windows.Forms.RadioButton rbMarkerRange;
        private System.Windows.Forms.RadioButton rbEntireRange;
        private System.Windows.Forms.Timer eventTimer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelParam1;
        private System.Windows.Forms.Label labelParam2;
        private System.Windows.Forms.ComboBox cbSmoothType;
        private System.Windows.Forms.NumericUpDown nudParam1;
        private System.Windows.Forms.NumericUpDown nudParam2;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}

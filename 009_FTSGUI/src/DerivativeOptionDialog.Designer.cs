namespace FTSGUI
{
    partial class DerivativeOptionDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudOrder = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDerivationType = new System.Windows.Forms.ComboBox();
            this.lpGraph = new LinePlot.LinePlotControl();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbOutputTrace = new System.Windows.Forms.GroupBox();
            this.cbOutputTrace = new System.Windows.Forms.ComboBox();
            this.lblSaveTo = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrder)).BeginInit();
            this.gbPreview.SuspendLayout();
            this.gbOutputTrace.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(159, 298);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 15;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Method";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudOrder);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbDerivationType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 108);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // nudOrder
            // 
            this.nudOrder.Location = new System.Drawing.Point(151, 24);
            this.nudOrder.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudOrder.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOrder.Name = "nudOrder";
            this.nudOrder.Size = new System.Drawing.Size(120, 20);
            this.nudOrder.TabIndex = 5;
            this.nudOrder.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOrder.ValueChanged += new System.EventHandler(this.nudOrder_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Order";
            // 
            // cbDerivationType
            // 
            this.cbDerivationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDerivationType.FormattingEnabled = true;
            this.cbDerivationType.Items.AddRange(new object[] {
            "Finite Difference",
            "Savitsky-Golay"});
            this.cbDerivationType.Location = new System.Drawing.Point(151, 54);
            this.cbDerivationType.Name = "cbDerivationType";
            this.cbDerivationType.Size = new System.Drawing.Size(121, 21);
            this.cbDerivationType.TabIndex = 3;
            this.cbDerivationType.SelectedIndexChanged += new System.EventHandler(this.cbDerivationType_SelectedIndexChanged);
            // 
            // lpGraph
            // 
            this.lpGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lpGraph.BackColor = System.Drawing.Color.White;
            this.lpGraph.BackgroundColor = System.Drawing.Color.White;
            this.lpGraph.Fixed = false;
            this.lpGraph.FixedMarkerColor = System.Drawing.Color.White;
            this.lpGraph.FocusStealing = true;
            this.lpGraph.GridColor = System.Drawing.Color.DarkGray;
            this.lpGraph.GridDensity = new System.Drawing.Point(9, 9);
            this.lpGraph.HBarColor = System.Drawing.Color.OrangeRed;
            this.lpGraph.ShowHighLightedRegion = false;
            this.lpGraph.LineWidth = ((short)(1));
            this.lpGraph.Location = new System.Drawing.Point(6, 19);
            this.lpGraph.Name = "lpGraph";
            this.lpGraph.Size = new System.Drawing.Size(515, 284);
            this.lpGraph.TabIndex = 4;
            this.lpGraph.VBarColor = System.Drawing.Color.Lime;
            this.lpGraph.Zoomable = true;
            // 
            // gbPreview
            // 
            this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPreview.Controls.Add(this.lpGraph);
            this.gbPreview.Location = new System.Drawing.Point(336, 12);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(527, 309);
            this.gbPreview.TabIndex = 17;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbOutputTrace
            // 
            this.gbOutputTrace.Controls.Add(this.cbOutputTrace);
            this.gbOutputTrace.Controls.Add(this.lblSaveTo);
            this.gbOutputTrace.Location = new System.Drawing.Point(15, 219);
            this.gbOutputTrace.Name = "gbOutputTrace";
            this.gbOutputTrace.Size = new System.Drawing.Size(300, 57);
            this.gbOutputTrace.TabIndex = 18;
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
            // DerivativeOptionDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(877, 333);
            this.ControlBox = false;
            this.Controls.Add(this.gbOutputTrace);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DerivativeOptionDialog";
            this.ShowInTaskbar = false;
            this.Text = "Calculate Derivative";
            this.Load += new System.EventHandler(this.DerivativeOptionDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOrder)).EndInit();
            this.gbPreview.ResumeLayout(false);
            this.gbOutputTrace.ResumeLayout(false);
            this.gbOutputTrace.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbDerivationType;
        private System.Windows.Forms.NumericUpDown nudOrder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbOutputTrace;
        private System.Windows.Forms.ComboBox cbOutputTrace;
        private System.Windows.Forms.Label lblSaveTo;
    }
}

namespace FTSGUI
{
    partial class ResamplingDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.lbl_resamplingFactor = new System.Windows.Forms.Label();
            this.lbl_finalLength = new System.Windows.Forms.Label();
            this.nud_FinalLength = new System.Windows.Forms.NumericUpDown();
            this.nud_ResamplingFactor = new System.Windows.Forms.NumericUpDown();
            this.radio_UniformResampling = new System.Windows.Forms.RadioButton();
            this.radio_TraceXValues = new System.Windows.Forms.RadioButton();
            this.groupBox_XAxisData = new System.Windows.Forms.GroupBox();
            this.combo_TraceList = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nud_FinalLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ResamplingFactor)).BeginInit();
            this.groupBox_XAxisData.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(365, 202);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 0;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(284, 202);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 1;
            this.btn_Ok.Text = "Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // lbl_resamplingFactor
            // 
            this.lbl_resamplingFactor.AutoSize = true;
            this.lbl_resamplingFactor.Location = new System.Drawing.Point(168, 37);
            this.lbl_resamplingFactor.Name = "lbl_resamplingFactor";
            this.lbl_resamplingFactor.Size = new System.Drawing.Size(95, 13);
            this.lbl_resamplingFactor.TabIndex = 2;
            this.lbl_resamplingFactor.Text = "Resampling factor:";
            // 
            // lbl_finalLength
            // 
            this.lbl_finalLength.AutoSize = true;
            this.lbl_finalLength.Location = new System.Drawing.Point(168, 69);
            this.lbl_finalLength.Name = "lbl_finalLength";
            this.lbl_finalLength.Size = new System.Drawing.Size(65, 13);
            this.lbl_finalLength.TabIndex = 3;
            this.lbl_finalLength.Text = "Final Length";
            // 
            // nud_FinalLength
            // 
            this.nud_FinalLength.Location = new System.Drawing.Point(269, 69);
            this.nud_FinalLength.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nud_FinalLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_FinalLength.Name = "nud_FinalLength";
            this.nud_FinalLength.Size = new System.Drawing.Size(137, 20);
            this.nud_FinalLength.TabIndex = 4;
            this.nud_FinalLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_FinalLength.ValueChanged += new System.EventHandler(this.nud_FinalLength_ValueChanged);
            // 
            // nud_ResamplingFactor
            // 
            this.nud_ResamplingFactor.DecimalPlaces = 9;
            this.nud_ResamplingFactor.Location = new System.Drawing.Point(269, 37);
            this.nud_ResamplingFactor.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_ResamplingFactor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_ResamplingFactor.Name = "nud_ResamplingFactor";
            this.nud_ResamplingFactor.Size = new System.Drawing.Size(137, 20);
            this.nud_ResamplingFactor.TabIndex = 5;
            this.nud_ResamplingFactor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_ResamplingFactor.ValueChanged += new System.EventHandler(this.nud_ResamplingFactor_ValueChanged);
            // 
            // radio_UniformResampling
            // 
            this.radio_UniformResampling.AutoSize = true;
            this.radio_UniformResampling.Location = new System.Drawing.Point(21, 37);
            this.radio_UniformResampling.Name = "radio_UniformResampling";
            this.radio_UniformResampling.Size = new System.Drawing.Size(119, 17);
            this.radio_UniformResampling.TabIndex = 6;
            this.radio_UniformResampling.TabStop = true;
            this.radio_UniformResampling.Text = "Uniform Resampling";
            this.radio_UniformResampling.UseVisualStyleBackColor = true;
            this.radio_UniformResampling.CheckedChanged += new System.EventHandler(this.radio_UniformResampling_CheckedChanged);
            // 
            // radio_TraceXValues
            // 
            this.radio_TraceXValues.AutoSize = true;
            this.radio_TraceXValues.Location = new System.Drawing.Point(21, 122);
            this.radio_TraceXValues.Name = "radio_TraceXValues";
            this.radio_TraceXValues.Size = new System.Drawing.Size(108, 17);
            this.radio_TraceXValues.TabIndex = 7;
            this.radio_TraceXValues.TabStop = true;
            this.radio_TraceXValues.Text = "Same as in Trace";
            this.radio_TraceXValues.UseVisualStyleBackColor = true;
            this.radio_TraceXValues.CheckedChanged += new System.EventHandler(this.radio_TraceXValues_CheckedChanged);
            // 
            // groupBox_XAxisData
            // 
            this.groupBox_XAxisData.Controls.Add(this.combo_TraceList);
            this.groupBox_XAxisData.Controls.Add(this.nud_FinalLength);
            this.groupBox_XAxisData.Controls.Add(this.radio_TraceXValues);
            this.groupBox_XAxisData.Controls.Add(this.lbl_resamplingFactor);
            this.groupBox_XAxisData.Controls.Add(this.radio_UniformResampling);
            this.groupBox_XAxisData.Controls.Add(this.lbl_finalLength);
            this.groupBox_XAxisData.Controls.Add(this.nud_ResamplingFactor);
            this.groupBox_XAxisData.Location = new System.Drawing.Point(12, 12);
            this.groupBox_XAxisData.Name = "groupBox_XAxisData";
            this.groupBox_XAxisData.Size = new System.Drawing.Size(426, 177);
            this.groupBox_XAxisData.TabIndex = 8;
            this.groupBox_XAxisData.TabStop = false;
            this.groupBox_XAxisData.Text = "X-Axis Data";
            // 
            // combo_TraceList
            // 
            this.combo_TraceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_TraceList.FormattingEnabled = true;
            this.combo_TraceList.Location = new System.Drawing.Point(168, 122);
            this.combo_TraceList.Name = "combo_TraceList";
            this.combo_TraceList.Size = new System.Drawing.Size(135, 21);
            this.combo_TraceList.TabIndex = 8;
            // 
            // ResamplingDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(452, 237);
            this.Controls.Add(this.groupBox_XAxisData);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ResamplingDialog";
            this.Text = "Resampling";
            this.Load += new System.EventHandler(this.ResamplingDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_FinalLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ResamplingFactor)).EndInit();
            this.groupBox_XAxisData.ResumeLayout(false);
            this.groupBox_XAxisData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Label lbl_resamplingFactor;
        private System.Windows.Forms.Label lbl_finalLength;
        private System.Windows.Forms.NumericUpDown nud_FinalLength;
        private System.Windows.Forms.NumericUpDown nud_ResamplingFactor;
        private System.Windows.Forms.RadioButton radio_UniformResampling;
        private System.Windows.Forms.RadioButton radio_TraceXValues;
        private System.Windows.Forms.GroupBox groupBox_XAxisData;
        private System.Windows.Forms.ComboBox combo_TraceList;
    }
}

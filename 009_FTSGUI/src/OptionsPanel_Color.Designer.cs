namespace FTSGUI
{
    partial class OptionsPanel_Color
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
            this.lbl_threshold = new System.Windows.Forms.Label();
            this.nud_Threshold = new System.Windows.Forms.NumericUpDown();
            this.btnGetFromMarkers = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_threshold
            // 
            this.lbl_threshold.AutoSize = true;
            this.lbl_threshold.Location = new System.Drawing.Point(4, 4);
            this.lbl_threshold.Name = "lbl_threshold";
            this.lbl_threshold.Size = new System.Drawing.Size(84, 13);
            this.lbl_threshold.TabIndex = 3;
            this.lbl_threshold.Text = "Threshold [dBm]";
            // 
            // nud_Threshold
            // 
            this.nud_Threshold.DecimalPlaces = 2;
            this.nud_Threshold.Location = new System.Drawing.Point(17, 20);
            this.nud_Threshold.Minimum = new decimal(new int[] {
            150,
            0,
            0,
            -2147483648});
            this.nud_Threshold.Name = "nud_Threshold";
            this.nud_Threshold.Size = new System.Drawing.Size(99, 20);
            this.nud_Threshold.TabIndex = 2;
            this.nud_Threshold.ValueChanged += new System.EventHandler(this.nud_Threshold_ValueChanged);
            // 
            // btnGetFromMarkers
            // 
            this.btnGetFromMarkers.Location = new System.Drawing.Point(17, 46);
            this.btnGetFromMarkers.Name = "btnGetFromMarkers";
            this.btnGetFromMarkers.Size = new System.Drawing.Size(107, 22);
            this.btnGetFromMarkers.TabIndex = 4;
            this.btnGetFromMarkers.Text = "Get From Marker";
            this.btnGetFromMarkers.UseVisualStyleBackColor = true;
            this.btnGetFromMarkers.Click += new System.EventHandler(this.btnGetFromMarkers_Click);
            // 
            // OptionsPanel_Color
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnGetFromMarkers);
            this.Controls.Add(this.lbl_threshold);
            this.Controls.Add(this.nud_Threshold);
            this.Name = "OptionsPanel_Color";
            this.Size = new System.Drawing.Size(127, 150);
            this.Load += new System.EventHandler(this.ColorOptionsPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_threshold;
        private System.Windows.Forms.NumericUpDown nud_Threshold;
        private System.Windows.Forms.Button btnGetFromMarkers;
    }
}

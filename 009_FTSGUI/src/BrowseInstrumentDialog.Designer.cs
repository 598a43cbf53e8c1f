namespace FTSGUI
{
    partial class BrowseInstrumentDialog
    {
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseInstrumentDialog));
            this.listView1 = new System.Windows.Forms.ListView();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.serial = new System.Windows.Forms.ColumnHeader();
            this.model = new System.Windows.Forms.ColumnHeader();
            this.lambdaMin = new System.Windows.Forms.ColumnHeader();
            this.lambdaMax = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.AllowColumnReorder = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.serial,
            this.model,
            this.lambdaMin,
            this.lambdaMax});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 26);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(522, 270);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(378, 309);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(459, 309);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // serial
            // 
            this.serial.Text = "Serial";
            this.serial.Width = 126;
            // 
            // model
            // 
            this.model.Text = "Model";
            this.model.Width = 165;
            // 
            // lambdaMin
            // 
            this.lambdaMin.Text = "LambdaMin";
            this.lambdaMin.Width = 108;
            // 
            // lambdaMax
            // 
            this.lambdaMax.Text = "LambdaMax";
            this.lambdaMax.Width = 115;
            // 
            // BrowseInstrumentDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 344);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.listView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "BrowseInstrumentDialog";
            this.Text = "Browse Instrument";
            this.Load += new System.EventHandler(this.BrowseInstrumentDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader serial;
        private System.Windows.Forms.ColumnHeader model;
        private System.Windows.Forms.ColumnHeader lambdaMin;
        private System.Windows.Forms.ColumnHeader lambdaMax;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

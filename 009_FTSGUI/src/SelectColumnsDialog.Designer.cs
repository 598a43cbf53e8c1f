namespace FTSGUI
{
    partial class SelectColumnsDialog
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
            this.mainPageLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.gb_Columns = new System.Windows.Forms.GroupBox();
            this.clb_Columns = new System.Windows.Forms.CheckedListBox();
            this.mainPageLayout.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gb_Columns.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPageLayout
            // 
            this.mainPageLayout.ColumnCount = 1;
            this.mainPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainPageLayout.Controls.Add(this.panel1, 0, 1);
            this.mainPageLayout.Controls.Add(this.gb_Columns, 0, 0);
            this.mainPageLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPageLayout.Location = new System.Drawing.Point(0, 0);
            this.mainPageLayout.Name = "mainPageLayout";
            this.mainPageLayout.RowCount = 2;
            this.mainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 82.97872F));
            this.mainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.02128F));
            this.mainPageLayout.Size = new System.Drawing.Size(275, 312);
            this.mainPageLayout.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_Cancel);
            this.panel1.Controls.Add(this.btn_Ok);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 261);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(269, 48);
            this.panel1.TabIndex = 0;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(185, 12);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(110, 12);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(69, 23);
            this.btn_Ok.TabIndex = 0;
            this.btn_Ok.Text = "Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // gb_Columns
            // 
            this.gb_Columns.Controls.Add(this.clb_Columns);
            this.gb_Columns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_Columns.Location = new System.Drawing.Point(3, 3);
            this.gb_Columns.Name = "gb_Columns";
            this.gb_Columns.Size = new System.Drawing.Size(269, 252);
            this.gb_Columns.TabIndex = 1;
            this.gb_Columns.TabStop = false;
            this.gb_Columns.Text = "Available Columns";
            // 
            // clb_Columns
            // 
            this.clb_Columns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clb_Columns.CheckOnClick = true;
            this.clb_Columns.FormattingEnabled = true;
            this.clb_Columns.Location = new System.Drawing.Point(9, 19);
            this.clb_Columns.Name = "clb_Columns";
            this.clb_Columns.Size = new System.Drawing.Size(251, 229);
            this.clb_Columns.TabIndex = 0;
            // 
            // SelectColumnsDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(275, 312);
            this.Controls.Add(this.mainPageLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectColumnsDialog";
            this.Text = "Select Columns To Display";
            this.Load += new System.EventHandler(this.SelectColumnsDialog_Load);
            this.mainPageLayout.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gb_Columns.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel mainPageLayout;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.GroupBox gb_Columns;
        private System.Windows.Forms.CheckedListBox clb_Columns;
    }
}

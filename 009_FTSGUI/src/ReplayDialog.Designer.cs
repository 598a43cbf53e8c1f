namespace FTSGUI
{
    partial class ReplayDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplayDialog));
            this.btn_BrowseDirectory = new System.Windows.Forms.Button();
            this.btn_playPause = new System.Windows.Forms.Button();
            this.btn_Next = new System.Windows.Forms.Button();
            this.btn_Previous = new System.Windows.Forms.Button();
            this.btn_Stop = new System.Windows.Forms.Button();
            this.lbl_SelectDirectory = new System.Windows.Forms.Label();
            this.lbl_Filesfound = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_Progress = new System.Windows.Forms.Label();
            this.cb_Traces = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.playTimer = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_BrowseDirectory
            // 
            this.btn_BrowseDirectory.Location = new System.Drawing.Point(89, 13);
            this.btn_BrowseDirectory.Name = "btn_BrowseDirectory";
            this.btn_BrowseDirectory.Size = new System.Drawing.Size(75, 23);
            this.btn_BrowseDirectory.TabIndex = 0;
            this.btn_BrowseDirectory.Text = "Browse..";
            this.btn_BrowseDirectory.UseVisualStyleBackColor = true;
            this.btn_BrowseDirectory.Click += new System.EventHandler(this.btn_BrowseDirectory_Click);
            // 
            // btn_playPause
            // 
            this.btn_playPause.Image = ((System.Drawing.Image)(resources.GetObject("Play.Image")));
            this.btn_playPause.Location = new System.Drawing.Point(78, 66);
            this.btn_playPause.Name = "btn_playPause";
            this.btn_playPause.Size = new System.Drawing.Size(60, 24);
            this.btn_playPause.TabIndex = 1;
            this.btn_playPause.UseVisualStyleBackColor = true;
            this.btn_playPause.Click += new System.EventHandler(this.btn_playPause_Click);
            // 
            // btn_Next
            // 
            this.btn_Next.Image = ((System.Drawing.Image)(resources.GetObject("btn_Next.Image")));
            this.btn_Next.Location = new System.Drawing.Point(141, 66);
            this.btn_Next.Name = "btn_Next";
            this.btn_Next.Size = new System.Drawing.Size(60, 24);
            this.btn_Next.TabIndex = 2;
            this.btn_Next.UseVisualStyleBackColor = true;
            this.btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
            // 
            // btn_Previous
            // 
            this.btn_Previous.Image = ((System.Drawing.Image)(resources.GetObject("btn_Previous.Image")));
            this.btn_Previous.Location = new System.Drawing.Point(12, 66);
            this.btn_Previous.Name = "btn_Previous";
            this.btn_Previous.Size = new System.Drawing.Size(60, 24);
            this.btn_Previous.TabIndex = 3;
            this.btn_Previous.UseVisualStyleBackColor = true;
            this.btn_Previous.Click += new System.EventHandler(this.btn_Previous_Click);
            // 
            // btn_Stop
            // 
            this.btn_Stop.Image = ((System.Drawing.Image)(resources.GetObject("btn_Stop.Image")));
            this.btn_Stop.Location = new System.Drawing.Point(78, 96);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new System.Drawing.Size(60, 24);
            this.btn_Stop.TabIndex = 4;
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Click += new System.EventHandler(this.btn_Stop_Click);
            // 
            // lbl_SelectDirectory
            // 
            this.lbl_SelectDirectory.AutoSize = true;
            this.lbl_SelectDirectory.Location = new System.Drawing.Point(12, 18);
            this.lbl_SelectDirectory.Name = "lbl_SelectDirectory";
            this.lbl_SelectDirectory.Size = new System.Drawing.Size(43, 13);
            this.lbl_SelectDirectory.TabIndex = 5;
            this.lbl_SelectDirectory.Text = "Select: ";
            // 
            // lbl_Filesfound
            // 
            this.lbl_Filesfound.AutoSize = true;
            this.lbl_Filesfound.Location = new System.Drawing.Point(86, 53);
            this.lbl_Filesfound.Name = "lbl_Filesfound";
            this.lbl_Filesfound.Size = new System.Drawing.Size(65, 13);
            this.lbl_Filesfound.TabIndex = 6;
            this.lbl_Filesfound.Text = "# files found";
            this.lbl_Filesfound.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Load data to trace:";
            // 
            // lbl_Progress
            // 
            this.lbl_Progress.AutoSize = true;
            this.lbl_Progress.Location = new System.Drawing.Point(47, 33);
            this.lbl_Progress.Name = "lbl_Progress";
            this.lbl_Progress.Size = new System.Drawing.Size(139, 13);
            this.lbl_Progress.TabIndex = 8;
            this.lbl_Progress.Text = "Loaded spectrum # out of #";
            this.lbl_Progress.Visible = false;
            // 
            // cb_Traces
            // 
            this.cb_Traces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Traces.FormattingEnabled = true;
            this.cb_Traces.Location = new System.Drawing.Point(145, 24);
            this.cb_Traces.Name = "cb_Traces";
            this.cb_Traces.Size = new System.Drawing.Size(71, 21);
            this.cb_Traces.TabIndex = 9;
            this.cb_Traces.SelectedIndexChanged += new System.EventHandler(this.cb_Traces_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbl_SelectDirectory);
            this.groupBox1.Controls.Add(this.btn_BrowseDirectory);
            this.groupBox1.Controls.Add(this.lbl_Filesfound);
            this.groupBox1.Location = new System.Drawing.Point(13, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(245, 88);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Directory";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cb_Traces);
            this.groupBox2.Location = new System.Drawing.Point(13, 109);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(245, 87);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Data";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btn_playPause);
            this.groupBox3.Controls.Add(this.btn_Next);
            this.groupBox3.Controls.Add(this.btn_Previous);
            this.groupBox3.Controls.Add(this.lbl_Progress);
            this.groupBox3.Controls.Add(this.btn_Stop);
            this.groupBox3.Location = new System.Drawing.Point(13, 202);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(245, 133);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Play";
            // 
            // playTimer
            // 
            this.playTimer.Tick += new System.EventHandler(this.playTimer_Tick);
            this.playTimer.Enabled = false;
            // 
            // ReplayDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 353);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ReplayDialog";
            this.Text = "Replay measurement series";
            this.Load += new System.EventHandler(this.ReplayDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btn_BrowseDirectory;
        private System.Windows.Forms.Button btn_playPause;
        private System.Windows.Forms.Button btn_Next;
        private System.Windows.Forms.Button btn_Previous;
        private System.Windows.Forms.Button btn_Stop;
        private System.Windows.Forms.Label lbl_SelectDirectory;
        private System.Windows.Forms.Label lbl_Filesfound;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_Progress;
        private System.Windows.Forms.ComboBox cb_Traces;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Timer playTimer;
    }
}

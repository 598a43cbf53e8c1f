namespace FTSGUI
{
    partial class Form1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.splitView = new System.Windows.Forms.SplitContainer();
            this.analysisArea = new System.Windows.Forms.FlowLayoutPanel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.traceLabels = new FTSGUI.TraceLabelPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitView)).BeginInit();
            this.splitView.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitView: the main plot above, the overview plot below
            // 
            this.splitView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitView.Name = "splitView";
            this.splitView.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitView.Panel2Collapsed = true;
            this.splitView.Size = new System.Drawing.Size(1024, 500);
            this.splitView.SplitterDistance = 380;
            // 
            // analysisArea: the panels of the enabled analyses, side by side under the plot
            // 
            this.analysisArea.AutoScroll = true;
            this.analysisArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.analysisArea.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.analysisArea.Name = "analysisArea";
            this.analysisArea.Size = new System.Drawing.Size(1024, 300);
            this.analysisArea.Visible = false;
            this.analysisArea.WrapContents = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // traceLabels: the trace label bar, under the menu and above the plot
            // 
            this.traceLabels.Dock = System.Windows.Forms.DockStyle.Top;
            this.traceLabels.Name = "traceLabels";
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 900);
            this.Controls.Add(this.splitView);
            this.Controls.Add(this.analysisArea);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.traceLabels);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "Form1";
            this.Text = "OSA Software";
            ((System.ComponentModel.ISupportInitialize)(this.splitView)).EndInit();
            this.splitView.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer splitView;
        private System.Windows.Forms.FlowLayoutPanel analysisArea;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private TraceLabelPanel traceLabels;
    }
}

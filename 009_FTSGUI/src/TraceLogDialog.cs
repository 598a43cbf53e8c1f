/*
 * Shows the native trace log in a list box and lets the user save it to a file. The constructor
 * starts a BackgroundWorker whose DoWork runs TraceLogRetriever.RunThread, a loop that copies the
 * log into a 64 KiB unmanaged buffer, reports the whole text through ReportProgress, then sleeps
 * 500 ms. Each report reaches LogFileRetriever_ProgressChanged, which drops lines that have left
 * the log from the top of the list and appends the new ones. Closing the form requests
 * cancellation, which the loop sees on its next pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using FTSCommon;


namespace FTSGUI
{
    public class TraceLogDialog : FTSGUIDialog
    {
        #region Fields (8) 

        private BackgroundWorker LogFileRetriever;
        private ToolStripContainer toolStripContainer1;
        private ToolStripButton tsb_SaveToFile;
        private Container components;
        private GroupBox groupBox1;
        private ListBox lb_Messages;
        /// <summary>
        /// The latest full log text received; each report replaces it.
        /// </summary>
        private string messageLog;
        private ToolStrip tb_TraceLogMenu;

        #endregion Fields 

        #region Constructors (1) 

        public TraceLogDialog()
        {
            bool constructed = false;
            try
            {
                InitializeComponent();
                // Polling starts as soon as the form is constructed, before it is shown.
                LogFileRetriever.RunWorkerAsync();
                constructed = true;
            }
            finally
            {
                // Release the form if construction failed.
                if (!constructed)
                    base.Dispose(true);
            }
        }

        #endregion Constructors 

        #region Methods (7) 
        
        // Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                        components.Dispose();
                }
                finally
                {
                    // In a finally so the base form is disposed even if disposing the components
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    

        // Private Methods (6) 

        /// <summary>
        /// Dialog initialize component.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TraceLogDialog));
            this.toolStripContainer1 = new ToolStripContainer();
            this.groupBox1 = new GroupBox();
            this.lb_Messages = new ListBox();
            this.tb_TraceLogMenu = new ToolStrip();
            this.tsb_SaveToFile = new ToolStripButton();
            this.LogFileRetriever = new BackgroundWorker();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tb_TraceLogMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.groupBox1);
            this.toolStripContainer1.ContentPanel.Size = new Size(549, 265);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new Size(549, 328);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tb_TraceLogMenu);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lb_Messages);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(549, 265);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Message Log";
            // 
            // lb_Messages
            // 
            this.lb_Messages.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            this.lb_Messages.FormattingEnabled = true;
            this.lb_Messages.Location = new Point(9, 19);
            this.lb_Messages.Name = "lb_Messages";
            this.lb_Messages.Size = new Size(523, 238);
            this.lb_Messages.TabIndex = 0;
            // 
            // tb_TraceLogMenu
            // 
            this.tb_TraceLogMenu.AutoSize = false;
            this.tb_TraceLogMenu.GripStyle = ToolStripGripStyle.Hidden;
            this.tb_TraceLogMenu.Items.AddRange(new ToolStripItem[] {
            this.tsb_SaveToFile});
            this.tb_TraceLogMenu.Location = new Point(0, 0);
            this.tb_TraceLogMenu.Name = "tb_TraceLogMenu";
            this.tb_TraceLogMenu.RenderMode = ToolStripRenderMode.System;
            this.tb_TraceLogMenu.Size = new Size(1059, 60);
            this.tb_TraceLogMenu.TabIndex = 0;
            // 
            // tsb_SaveToFile
            // 
            this.tsb_SaveToFile.AutoSize = false;
            this.tsb_SaveToFile.Image = ((Image)(resources.GetObject("tsb_SaveToFile.Image")));
            this.tsb_SaveToFile.ImageAlign = ContentAlignment.BottomCenter;
            this.tsb_SaveToFile.ImageTransparentColor = Color.Silver;
            this.tsb_SaveToFile.Name = "tsb_SaveToFile";
            this.tsb_SaveToFile.Size = new Size(60, 60);
            this.tsb_SaveToFile.Text = "Save";
            this.tsb_SaveToFile.TextImageRelation = TextImageRelation.ImageAboveText;
            this.tsb_SaveToFile.Click += new EventHandler(this.tsb_SaveToFile_Click);
            //
            // LogFileRetriever
            //
            this.LogFileRetriever.WorkerReportsProgress = true;
            this.LogFileRetriever.WorkerSupportsCancellation = true;
            this.LogFileRetriever.DoWork += new DoWorkEventHandler(this.LogFileRetriever_DoWork);
            this.LogFileRetriever.ProgressChanged += new ProgressChangedEventHandler(this.LogFileRetriever_ProgressChanged);
            // 
            // TraceLogDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(549, 328);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TraceLogDialog";
            this.Text = "System Message Log";
            this.Load += new EventHandler(this.TraceLogDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.TraceLogDialog_FormClosing);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tb_TraceLogMenu.ResumeLayout(false);
            this.tb_TraceLogMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Called by LogFileRetriever.ProgressChanged at the interval given by TraceLogRetriever.
        /// </summary>
        private void LogFileRetriever_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each report carries the whole current log, not only new lines, so the list is
            // reconciled with it rather than appended to.
            messageLog = (string)e.UserState;

            // The last char in the log always is '\n', so the last array element has length 0 and is skipped below.
            string[] lines = messageLog.Split('\n');

            // Check how many lines to remove from listbox.
            int i = 0;
            int linesToRemove = 0;
            // Items before the first one equal to the log's first line have dropped out of the
            // log. Example: list A, B, C and log "B\nC\nD\n" give lines B, C, D and an empty
            // string; A does not match B, so one line is removed. If no item matches, every item
            // is removed and the whole log is added back.
            for (i = 0; i < lb_Messages.Items.Count; i++)
            {
                if (lines[0].Equals((string)lb_Messages.Items[i])) break;
                linesToRemove++;
            }

            // Saved because removing items from the top shifts the rest; the index restored later
            // points to the same position, not the same message.
            int selectedIndex = lb_Messages.SelectedIndex;

            lb_Messages.BeginUpdate();

            // Remove messages too old to be on the list.
            if ((0 != linesToRemove) && (0 < linesToRemove))
            {
                for (i = linesToRemove; i > 0; i--)
                {
                    lb_Messages.Items.RemoveAt(0);
                }
            }

            // Find out where we put the new recent messages in the listbox.
            int offset = lb_Messages.Items.Count;

            // Add messages younger than the newest message in the listbox.
            if (offset < lines.Length)
            {
                // The remaining items are taken to be the first Count lines of the log, so
                // appending starts at that offset; in the example B and C remain, offset is 2 and
                // D is added.
                for (i = offset; i < lines.Length; i++)
                {
                    if (lines[i].Length > 0)
                    {
                        lb_Messages.Items.Add(lines[i]);
                    }
                }
            }


            // If the box has fewer items than the saved index, the selection is cleared; -1 clears the
            // selection.
            lb_Messages.SelectedIndex = (selectedIndex < lb_Messages.Items.Count) ? selectedIndex : -1;

            lb_Messages.EndUpdate();
        }


        /// <summary>
        /// Called on tsb_save save button clicked.
        /// </summary>
        private void tsb_SaveToFile_Click(object sender, EventArgs e)
        {
            int i;
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Comma Separated Values|*.csv|All files|*.*";
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // false overwrites an existing file; each list item becomes one line.
                    StreamWriter fileWriter = new StreamWriter(saveFile.FileName, false);

                    for (i = 0; i < lb_Messages.Items.Count; i++)
                    {
                        string s = (string)lb_Messages.Items[i];
                        fileWriter.WriteLine(s);
                    }
                    fileWriter.Close();
                }
                catch (Exception exc)
                {
                    MessageBox.Show(String.Format("Failed to save data to file. Exception given: {0:S}", exc.Message), "Failed to write file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs on the background thread started with LogFileRetriever.RunWorkerAsync().
        /// </summary>
        private void LogFileRetriever_DoWork(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;
            // RunThread loops until cancellation is requested, so DoWork does not return before
            // then; each run makes a new retriever with its own buffer.
            TraceLogRetriever retriever = new TraceLogRetriever();
            retriever.RunThread(worker, e);

        }

        /// <summary>
        /// Stops the log retriever when the dialog is closing.
        /// </summary>
        private void TraceLogDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stop thread.
            LogFileRetriever.CancelAsync();
        }


        /// <summary>
        /// TraceLogDialog.Load.
        /// </summary>
        private void TraceLogDialog_Load(object sender, EventArgs e)
        {
        }

        #endregion Methods 
    }
}

/*
 * Shows a small progress window for one file read or write and turns progress callbacks into bar,
 * label and title updates. The constructor allocates an unmanaged cancel flag. Callers pass that
 * flag's address to the file operation. OnFileProgress may be called from another thread: it
 * stores the status, percentage and error text in fields, then runs UpdateWindow_OnFileProgress on
 * the window's thread. A cancel or success status raises its event and closes the window. A
 * failure status raises its event and leaves the window open, and the button then reads Close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class FileIOProgressDialog : Form
    {
        public enum IOOperationType { FileWrite, FileRead };

        /// <summary>
        /// Status values that UpdateWindow_OnFileProgress matches against the status passed to
        /// OnFileProgress; any other value changes nothing except the final button check.
        /// </summary>
        private const int FILE_IO_PROGRESS = 280;
        private const int CANCEL = 279;
        private const int SUCCESS = 0;
        private const int ERROR_FAIL = 262;

        /// <summary>
        /// Points to one unmanaged byte read as a bool. The Cancel button sets it while the
        /// operation reads it through this address, so it is the only cancel path between the
        /// window and the worker.
        /// </summary>
        public unsafe bool* m_fCancel;

        protected IOOperationType m_operation;
        protected double m_progress;
        protected int m_curStatus;
        protected bool m_operationIsRunning;
        protected string m_operationDescription;

        protected string m_errorMessage;

        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label lbl_ErrorIcon;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lbl_percentComplete;
        private System.ComponentModel.Container components;

        public unsafe FileIOProgressDialog(IOOperationType type)
        {
            m_operation = type;
            // AllocHGlobal memory is not moved by the garbage collector, so the address stays
            // valid for another thread; its contents start unspecified, hence the explicit false.
            m_fCancel = (bool*)Marshal.AllocHGlobal(1).ToPointer();
            *m_fCancel = false;
            InitializeComponent();
        }

        public event FileOperation_Success OnOperationSuccess;
        protected void raise_OnOperationSuccess()
        {
            if (OnOperationSuccess != null)
                OnOperationSuccess();
        }

        public event FileOperation_Cancel OnOperationCanceled;
        protected void raise_OnOperationCanceled()
        {
            if (OnOperationCanceled != null)
                OnOperationCanceled();
        }

        public event FileOperation_Fail OnOperationFailed;
        protected void raise_OnOperationFailed()
        {
            if (OnOperationFailed != null)
                OnOperationFailed();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileIOProgressDialog));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lbl_percentComplete = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.lbl_ErrorIcon = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(331, 34);
            this.progressBar.TabIndex = 1;
            // 
            // lbl_percentComplete
            // 
            this.lbl_percentComplete.Location = new System.Drawing.Point(50, 49);
            this.lbl_percentComplete.Name = "lbl_percentComplete";
            this.lbl_percentComplete.Size = new System.Drawing.Size(293, 57);
            this.lbl_percentComplete.TabIndex = 2;
            this.lbl_percentComplete.Text = "% Done";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(258, 109);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(85, 27);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // lbl_ErrorIcon
            // 
            this.lbl_ErrorIcon.Image = ((System.Drawing.Image)(resources.GetObject("lbl_ErrorIcon.Image")));
            this.lbl_ErrorIcon.Location = new System.Drawing.Point(12, 49);
            this.lbl_ErrorIcon.Name = "lbl_ErrorIcon";
            this.lbl_ErrorIcon.Size = new System.Drawing.Size(32, 32);
            this.lbl_ErrorIcon.TabIndex = 4;
            this.lbl_ErrorIcon.Visible = false;
            // 
            // FileIOProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(355, 148);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_ErrorIcon);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.lbl_percentComplete);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileIOProgressDialog";
            this.Text = "FileIOProgressDialog";
            this.Load += new System.EventHandler(this.FileIOProgressDialog_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void FileIOProgressDialog_Load(object sender, EventArgs e)
        {
            m_operationIsRunning = true;

            lbl_percentComplete.Text = "0 % Complete";
            if (m_operation == IOOperationType.FileRead)
                m_operationDescription = "Reading File.";
            else
                m_operationDescription = "Writing File.";

            // No separator is added, so a write starts with the title "Writing File.0 % Complete".
            this.Text = m_operationDescription + lbl_percentComplete.Text;

            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            progressBar.Value = 0;
            m_progress = 0.0;
        }

        /// <summary>
        /// File progress callback; it may come on the reading or writing thread, so the window is
        /// updated on its own thread.
        /// </summary>
        public unsafe void OnFileProgress(uint fileIndex, int status, double progress, void* userData, sbyte* errorMessages)
        {
            m_curStatus = status;
            m_progress = progress;
            // The native text is copied into a managed string here, so the window thread never
            // dereferences the callback's pointer.
            m_errorMessage = (null != errorMessages) ? new string(errorMessages) : null;
            // BeginInvoke does not wait, and the queued update reads the shared fields only when
            // it runs, so several quick callbacks may all show the latest values.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(UpdateWindow_OnFileProgress));
            else
                UpdateWindow_OnFileProgress();
        }

        private void UpdateWindow_OnFileProgress()
        {
            switch (m_curStatus)
            {
                case FILE_IO_PROGRESS:
                    // The bar is clamped to 0–100 and truncated, but the label rounds the raw
                    // value: 42.6 gives bar 42 and "43 % Complete"; 123.4 gives bar 100 and "123 %
                    // Complete".
                    progressBar.Value = (int)Math.Max(0.0, Math.Min(100.0, m_progress));
                    lbl_percentComplete.Text = String.Format("{0:F0} % Complete", m_progress);

                    this.Text = m_operationDescription + lbl_percentComplete.Text;

                    m_operationIsRunning = true;
                    break;

                case CANCEL:
                    lbl_percentComplete.Text = "Operation Cancelled";
                    m_operationIsRunning = false;

                    raise_OnOperationCanceled();

                    Close();
                    break;

                case SUCCESS:
                    lbl_percentComplete.Text = "Operation Success!";
                    m_operationIsRunning = false;

                    raise_OnOperationSuccess();

                    Close();
                    break;

                // The window stays open after a failure and shows the error icon; with a null
                // message the label keeps its previous text.
                case ERROR_FAIL:
                    if (m_errorMessage != null)
                        lbl_percentComplete.Text = "Operation Failed! " + m_errorMessage;

                    m_operationIsRunning = false;
                    lbl_ErrorIcon.Visible = true;

                    raise_OnOperationFailed();
                    break;
            }

            // Once stopped, the same button closes the window instead of setting the cancel flag.
            if (!m_operationIsRunning)
            {
                btn_Cancel.Text = "Close";
            }
        }

        private unsafe void btn_Cancel_Click(object sender, EventArgs e)
        {
            // While running, a click only raises the flag; the window stays open until a later
            // status reports an outcome.
            if (m_operationIsRunning)
                *m_fCancel = true;
            else
                this.Close();
        }
    }
}

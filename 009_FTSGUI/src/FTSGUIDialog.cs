namespace FTSGUI
{
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for FTSGUIDialog.
    /// </summary>
    public class FTSGUIDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// If InitializeComponent throws, the half-built form is disposed before the exception
        /// leaves the constructor.
        /// </summary>
        public FTSGUIDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            bool _success = false;
            try
            {
                InitializeComponent();
                _success = true;
            }
            finally
            {
                if (!_success)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing )
        {
            // Components are released only on an explicit Dispose, not from the finalizer path.
            if( disposing )
            {
                try{
                    // The finally ensures the base form is disposed even if releasing components
                    // throws.
                    DisposeComponents();
                    
                }
                finally{
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
            return ;
            
        }
        
        /// <summary>
        /// Tolerates a null container, which is the case when InitializeComponent failed before
        /// creating it.
        /// </summary>
        private void DisposeComponents()
        {
            //in order to make it more robust
            //we check here if components is null
            //otherwise it will crash if
            //the constructor fails and then the
            //user call the destructor
            if(components != null)     
            {
                    components.Dispose();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
           
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "FTSGUIDialog";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        /// <summary>
        /// Escape closes the dialog from any focused child control; returning true marks the key as
        /// handled so children never see it.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            else
            {
                // Every other key follows normal command-key processing.
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }

}

/*
 * A Windows Forms dialog lets the user choose an apodization window from a fixed list and plots
 * that window when the base class's preview flag is set. On load, the base class allocates plot
 * buffers, the first entry is selected and the preview is drawn. Each later selection redraws it
 * through CalculatePreview, which passes the y buffer and the list index to a native routine. Ok
 * stores the index in m_selectedType and closes.
 */
namespace FTSGUI
{
    using LinePlot;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml.Linq;

    internal class ApodizationOptionDialog : MathOperationOptionDialog
    {
        private ComboBox cbApodisationType;
        private IContainer components = null;
        private GroupBox gbPreview;
        private GroupBox groupBox1;
        private Label label1;
        /// <summary>
        /// Index into the list built in InitializeComponent; only Ok assigns it, so after Cancel it
        /// keeps its earlier value.
        /// </summary>
        public int m_selectedType;

        public ApodizationOptionDialog()
        {
            try
            {
                this.InitializeComponent();
            }
            catch
            {
                // Releases controls that were already created before the failure is rethrown.
                base.Dispose(true);
                throw;
            }
        }

        private void ApodisationOptionDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void ApodisationOptionDialog_Load(object sender, EventArgs e)
        {
            this.AllocateDataForPlot();
            // Moving from no selection to index 0 raises SelectedIndexChanged, so a preview update
            // runs here before the explicit one below.
            this.cbApodisationType.SelectedIndex = 0;
            if (this.m_showPreview)
            {
                this.UpdatePreview(true);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.m_selectedType = this.cbApodisationType.SelectedIndex;
            base.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cbApodisationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdatePreview(false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override unsafe void CalculatePreview(float* x, float* y, uint length)
        {
            // Only y is filled and x keeps whatever the base class put there; the list order must
            // match the native routine's numbering of window types.
            Module1.FTS_Apodisation_Array(y, length, this.cbApodisationType.SelectedIndex);
        }

        protected override void ExtractValuesFromDialog()
        {
        }

        private void InitializeComponent()
        {
            this.gbPreview = new GroupBox();
            this.lpGraph = new LinePlotControl();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.cbApodisationType = new ComboBox();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.gbPreview.SuspendLayout();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.gbPreview.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
            this.gbPreview.Controls.Add(this.lpGraph);
            this.gbPreview.Location = new Point(0x148, 10);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new Size(0x11f, 0xa5);
            this.gbPreview.TabIndex = 13;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            this.lpGraph.BackColor = Color.White;
            this.lpGraph.BackgroundColor = Color.White;
            this.lpGraph.Dock = DockStyle.Fill;
            this.lpGraph.Fixed = false;
            this.lpGraph.FixedMarkerColor = Color.White;
            this.lpGraph.GridColor = Color.DarkGray;
            this.lpGraph.GridDensity = new Point(9, 9);
            this.lpGraph.HBarColor = Color.OrangeRed;
            this.lpGraph.ShowHighLightedRegion = false;
            this.lpGraph.LineWidth = 1;
            this.lpGraph.Location = new Point(3, 0x10);
            this.lpGraph.Name = "lpGraph";
            this.lpGraph.Size = new Size(0x119, 0x92);
            this.lpGraph.TabIndex = 4;
            this.lpGraph.VBarColor = Color.Lime;
            this.lpGraph.Zoomable = true;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0xf1, 0xb7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnOk.Location = new Point(160, 0xb7);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(0x4b, 0x17);
            this.btnOk.TabIndex = 11;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.cbApodisationType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbApodisationType.FormattingEnabled = true;
            this.cbApodisationType.Items.AddRange(new object[] { "None", "Norton-Beer (weak)", "Norton-Beer (medium)", "Norton-Beer (strong)", "Triangular", "Cosine", "Hann", "Hamming", "3-term Blackman-Harris", "4-term Blackman-Harris", "Gaussian" });
            this.cbApodisationType.Location = new Point(0x94, 0x18);
            this.cbApodisationType.Name = "cbApodisationType";
            this.cbApodisationType.Size = new Size(0x79, 0x15);
            this.cbApodisationType.TabIndex = 3;
            this.cbApodisationType.SelectedIndexChanged += new EventHandler(this.cbApodisationType_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x1a, 0x1c);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1f, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type";
            this.groupBox1.Controls.Add(this.cbApodisationType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x12f, 0xa2);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            this.AcceptButton = this.btnOk;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x271, 0xd1);
            base.ControlBox = false;
            base.Controls.Add(this.gbPreview);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.groupBox1);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.MinimumSize = new Size(320, 0xf7);
            base.Name = "ApodizationOptionDialog";
            base.ShowIcon = false;
            this.Text = "Apodization";
            base.Load += new EventHandler(this.ApodisationOptionDialog_Load);
            base.FormClosing += new FormClosingEventHandler(this.ApodisationOptionDialog_FormClosing);
            this.gbPreview.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        protected override void UpdateValuesInDialog()
        {
        }

        /// <summary>
        /// No state is saved: the getter returns an empty element and the setter discards its
        /// input.
        /// </summary>
        public override XElement Configuration
        {
            get
            {
                return new XElement("ApodizationOptionDialogContents");
            }
            set
            {
            }
        }
    }
}

/*
 * Shows a modal curve-fit options dialog where the user picks the curve type, the data region to
 * fit and the trace to save the result to, with a plot preview. On Load it fills the lists,
 * spin-box ranges and unit label from the CurveFitController given to the constructor, and enables
 * the marker options only when the controller allows them. Pressing Ok copies the choices into the
 * public fields and closes with DialogResult.OK, so callers should read those fields only after an
 * OK result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FTSGUI
{
    class CurveFitDialog : MathOperationOptionDialog
    {
        //The result of the users option selection
        public int OutputIndex;
        /// <summary>
        /// Set by btnOk_Click from whichever data radio button is checked; Load checks the first
        /// one, so one option is always chosen when the dialog opens.
        /// </summary>
        public CurveFitController.FIT_REGION_OPTION RegionOption;

        /// <summary>
        /// X-axis values from the From/To spin boxes, in the unit shown by lbl_xAxisUnit, not list
        /// positions; written only when the user-defined range option is chosen and otherwise keep
        /// their earlier values.
        /// </summary>
        public float UserDefinedRegion_LowIndex;
        public float UserDefinedRegion_HighIndex;

        /// <summary>
        /// Index into the list from m_controller.GetCurveTypes(), because Load replaces the
        /// designer's items; -1 if nothing is selected.
        /// </summary>
        public int CurveTypeIndex;

        #region UIControls

        private global::System.Windows.Forms.GroupBox gb_curveSelection;
        private global::System.Windows.Forms.GroupBox gb_data;
        private global::System.Windows.Forms.GroupBox gb_output;
        private global::System.Windows.Forms.ComboBox cb_outputTrace;
        private global::System.Windows.Forms.Label lbl_saveTo;
        private global::System.Windows.Forms.Button btnOk;
        private global::System.Windows.Forms.Button btnCancel;
        
        private System.Windows.Forms.ComboBox cb_curveType;
        private global::System.Windows.Forms.RadioButton rb_data5;
        private global::System.Windows.Forms.RadioButton rb_data4;
        private global::System.Windows.Forms.RadioButton rb_data3;
        private global::System.Windows.Forms.RadioButton rb_data2;
        private global::System.Windows.Forms.RadioButton rb_data1;
        private global::System.Windows.Forms.NumericUpDown nud_to;
        private global::System.Windows.Forms.NumericUpDown nud_from;
        private System.Windows.Forms.Label lbl_xAxisUnit;
        private global::System.Windows.Forms.Label lbl_to;

        private System.ComponentModel.Container components;

        #endregion

        /// <summary>
        /// Supplies every data-dependent value the dialog shows: curve types, marker availability,
        /// x range and unit, and output traces.
        /// </summary>
        private CurveFitController m_controller;

        public CurveFitDialog(CurveFitController controller)
        {
            this.m_controller = controller;
            InitializeComponent();
        }

        public override XElement Configuration
        {
            get
            {
                // The getter returns an empty element each time, and the setter ignores what it is
                // given.
                return new XElement("CurveFitDialogConfiguration");
            }
            set
            {
            }
        }

        protected override void ExtractValuesFromDialog()
        {
        }

        protected override void UpdateValuesInDialog()
        {
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveFitDialog));
            this.lpGraph = new LinePlot.LinePlotControl();
            this.gb_curveSelection = new System.Windows.Forms.GroupBox();
            this.cb_curveType = new System.Windows.Forms.ComboBox();
            this.gb_data = new System.Windows.Forms.GroupBox();
            this.nud_to = new System.Windows.Forms.NumericUpDown();
            this.nud_from = new System.Windows.Forms.NumericUpDown();
            this.rb_data5 = new System.Windows.Forms.RadioButton();
            this.rb_data4 = new System.Windows.Forms.RadioButton();
            this.rb_data3 = new System.Windows.Forms.RadioButton();
            this.rb_data2 = new System.Windows.Forms.RadioButton();
            this.rb_data1 = new System.Windows.Forms.RadioButton();
            this.gb_output = new System.Windows.Forms.GroupBox();
            this.cb_outputTrace = new System.Windows.Forms.ComboBox();
            this.lbl_saveTo = new System.Windows.Forms.Label();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbl_to = new System.Windows.Forms.Label();
            this.lbl_xAxisUnit = new System.Windows.Forms.Label();
            this.gb_curveSelection.SuspendLayout();
            this.gb_data.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_to)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_from)).BeginInit();
            this.gb_output.SuspendLayout();
            this.SuspendLayout();
            // 
            // lpGraph
            // 
            this.lpGraph.BackColor = System.Drawing.Color.White;
            this.lpGraph.BackgroundColor = System.Drawing.Color.White;
            this.lpGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lpGraph.Fixed = false;
            this.lpGraph.FixedMarkerColor = System.Drawing.Color.White;
            this.lpGraph.FocusStealing = true;
            this.lpGraph.GridColor = System.Drawing.Color.DarkGray;
            this.lpGraph.GridDensity = new System.Drawing.Point(9, 9);
            this.lpGraph.HBarColor = System.Drawing.Color.OrangeRed;
            this.lpGraph.ShowHighLightedRegion = false;
            this.lpGraph.LineWidth = 1;
            this.lpGraph.Location = new System.Drawing.Point(3, 16);
            this.lpGraph.Name = "lpGraph";
            this.lpGraph.Size = new System.Drawing.Size(640, 368);
            this.lpGraph.TabIndex = 4;
            this.lpGraph.VBarColor = System.Drawing.Color.Lime;
            this.lpGraph.Zoomable = true;
            // 
            // gb_curveSelection
            // 
            this.gb_curveSelection.Controls.Add(this.cb_curveType);
            this.gb_curveSelection.Location = new System.Drawing.Point(13, 13);
            this.gb_curveSelection.Name = "gb_curveSelection";
            this.gb_curveSelection.Size = new System.Drawing.Size(236, 72);
            this.gb_curveSelection.TabIndex = 0;
            this.gb_curveSelection.TabStop = false;
            this.gb_curveSelection.Text = "Curve To Fit";
            // 
            // cb_curveType
            // 
            this.cb_curveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_curveType.FormattingEnabled = true;
            this.cb_curveType.Items.AddRange(new object[] {
            "Gaussian",
            "Lorentzian",
            "0th Order Polynomial",
            "1st Order Polynomial",
            "2nd Order Polynomial",
            "3rd Order Polynomial",
            "4th Order Polynomial"});
            this.cb_curveType.Location = new System.Drawing.Point(90, 30);
            this.cb_curveType.Name = "cb_curveType";
            this.cb_curveType.Size = new System.Drawing.Size(121, 21);
            this.cb_curveType.TabIndex = 0;
            this.cb_curveType.SelectedIndexChanged += new System.EventHandler(this.cb_curveType_SelectedIndexChanged);
            // 
            // gb_data
            // 
            this.gb_data.Controls.Add(this.lbl_xAxisUnit);
            this.gb_data.Controls.Add(this.lbl_to);
            this.gb_data.Controls.Add(this.nud_to);
            this.gb_data.Controls.Add(this.nud_from);
            this.gb_data.Controls.Add(this.rb_data5);
            this.gb_data.Controls.Add(this.rb_data4);
            this.gb_data.Controls.Add(this.rb_data3);
            this.gb_data.Controls.Add(this.rb_data2);
            this.gb_data.Controls.Add(this.rb_data1);
            this.gb_data.Location = new System.Drawing.Point(13, 91);
            this.gb_data.Name = "gb_data";
            this.gb_data.Size = new System.Drawing.Size(236, 160);
            this.gb_data.TabIndex = 1;
            this.gb_data.TabStop = false;
            this.gb_data.Text = "Data";
            // 
            // nud_to
            // 
            this.nud_to.Location = new System.Drawing.Point(112, 134);
            this.nud_to.Name = "nud_to";
            this.nud_to.Size = new System.Drawing.Size(88, 20);
            this.nud_to.TabIndex = 6;
            this.nud_to.ValueChanged += new System.EventHandler(this.nud_to_ValueChanged);
            // 
            // nud_from
            // 
            this.nud_from.Location = new System.Drawing.Point(112, 113);
            this.nud_from.Name = "nud_from";
            this.nud_from.Size = new System.Drawing.Size(88, 20);
            this.nud_from.TabIndex = 5;
            this.nud_from.ValueChanged += new System.EventHandler(this.nud_from_ValueChanged);
            // 
            // rb_data5
            // 
            this.rb_data5.AutoSize = true;
            this.rb_data5.Location = new System.Drawing.Point(25, 112);
            this.rb_data5.Name = "rb_data5";
            this.rb_data5.Size = new System.Drawing.Size(80, 17);
            this.rb_data5.TabIndex = 4;
            this.rb_data5.TabStop = true;
            this.rb_data5.Text = "This Range";
            this.rb_data5.UseVisualStyleBackColor = true;
            // 
            // rb_data4
            // 
            this.rb_data4.AutoSize = true;
            this.rb_data4.Location = new System.Drawing.Point(25, 89);
            this.rb_data4.Name = "rb_data4";
            this.rb_data4.Size = new System.Drawing.Size(91, 17);
            this.rb_data4.TabIndex = 3;
            this.rb_data4.TabStop = true;
            this.rb_data4.Text = "Fixed Markers";
            this.rb_data4.UseVisualStyleBackColor = true;
            // 
            // rb_data3
            // 
            this.rb_data3.AutoSize = true;
            this.rb_data3.Location = new System.Drawing.Point(25, 66);
            this.rb_data3.Name = "rb_data3";
            this.rb_data3.Size = new System.Drawing.Size(149, 17);
            this.rb_data3.TabIndex = 2;
            this.rb_data3.TabStop = true;
            this.rb_data3.Text = "Displayed Range of Trace";
            this.rb_data3.UseVisualStyleBackColor = true;
            // 
            // rb_data2
            // 
            this.rb_data2.AutoSize = true;
            this.rb_data2.Location = new System.Drawing.Point(25, 43);
            this.rb_data2.Name = "rb_data2";
            this.rb_data2.Size = new System.Drawing.Size(139, 17);
            this.rb_data2.TabIndex = 1;
            this.rb_data2.TabStop = true;
            this.rb_data2.Text = "Trace Between Markers";
            this.rb_data2.UseVisualStyleBackColor = true;
            // 
            // rb_data1
            // 
            this.rb_data1.AutoSize = true;
            this.rb_data1.Location = new System.Drawing.Point(25, 20);
            this.rb_data1.Name = "rb_data1";
            this.rb_data1.Size = new System.Drawing.Size(83, 17);
            this.rb_data1.TabIndex = 0;
            this.rb_data1.TabStop = true;
            this.rb_data1.Text = "Entire Trace";
            this.rb_data1.UseVisualStyleBackColor = true;
            this.rb_data1.CheckedChanged += new System.EventHandler(this.rb_data1_CheckedChanged);
            // 
            // gb_output
            // 
            this.gb_output.Controls.Add(this.cb_outputTrace);
            this.gb_output.Controls.Add(this.lbl_saveTo);
            this.gb_output.Location = new System.Drawing.Point(13, 257);
            this.gb_output.Name = "gb_output";
            this.gb_output.Size = new System.Drawing.Size(236, 68);
            this.gb_output.TabIndex = 1;
            this.gb_output.TabStop = false;
            this.gb_output.Text = "Output";
            // 
            // cb_outputTrace
            // 
            this.cb_outputTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_outputTrace.FormattingEnabled = true;
            this.cb_outputTrace.Location = new System.Drawing.Point(90, 27);
            this.cb_outputTrace.Name = "cb_outputTrace";
            this.cb_outputTrace.Size = new System.Drawing.Size(121, 21);
            this.cb_outputTrace.TabIndex = 1;
            // 
            // lbl_saveTo
            // 
            this.lbl_saveTo.AutoSize = true;
            this.lbl_saveTo.Location = new System.Drawing.Point(22, 30);
            this.lbl_saveTo.Name = "lbl_saveTo";
            this.lbl_saveTo.Size = new System.Drawing.Size(51, 13);
            this.lbl_saveTo.TabIndex = 0;
            this.lbl_saveTo.Text = "Save To:";
            // 
            // gbPreview
            // 
            this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPreview.Location = new System.Drawing.Point(255, 13);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(567, 341);
            this.gbPreview.TabIndex = 1;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            this.gbPreview.Controls.Add(this.lpGraph);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(93, 331);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(174, 331);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbl_to
            // 
            this.lbl_to.AutoSize = true;
            this.lbl_to.Location = new System.Drawing.Point(206, 116);
            this.lbl_to.Name = "lbl_to";
            this.lbl_to.Size = new System.Drawing.Size(16, 13);
            this.lbl_to.TabIndex = 7;
            this.lbl_to.Text = "to";
            // 
            // lbl_xAxisUnit
            // 
            this.lbl_xAxisUnit.AutoSize = true;
            this.lbl_xAxisUnit.Location = new System.Drawing.Point(206, 136);
            this.lbl_xAxisUnit.Name = "lbl_xAxisUnit";
            this.lbl_xAxisUnit.Size = new System.Drawing.Size(21, 13);
            this.lbl_xAxisUnit.TabIndex = 8;
            this.lbl_xAxisUnit.Text = "nm";
            // 
            // CurveFitDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(834, 364);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.gb_output);
            this.Controls.Add(this.gb_data);
            this.Controls.Add(this.gb_curveSelection);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CurveFitDialog";
            this.Text = "CurveFitDialog";
            this.Load += new System.EventHandler(this.CurveFitDialog_Load);
            this.gb_curveSelection.ResumeLayout(false);
            this.gb_data.ResumeLayout(false);
            this.gb_data.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_to)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_from)).EndInit();
            this.gb_output.ResumeLayout(false);
            this.gb_output.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Events

        private void rb_data1_CheckedChanged(object sender, EventArgs e)
        {}

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (UseEntireTrace())
            {
                RegionOption = CurveFitController.FIT_REGION_OPTION.DATA_ENTIRE_TRACE;
            }
            else if (UseTraceBetweenMarkers())
            {
                RegionOption = CurveFitController.FIT_REGION_OPTION.DATA_TRACE_BETWEEN_MARKERS;
            }
            else if (UseDisplayedTrace())
            {
                RegionOption = CurveFitController.FIT_REGION_OPTION.DATA_DISPLAYED_TRACE;
            }
            else if (UseFixedMarkers())
            {
                RegionOption = CurveFitController.FIT_REGION_OPTION.DATA_FIXED_MARKERS;
            }
            else if (UseUserDefinedRange())
            {
                // Math.Min/Max order the bounds, so From 1600 and To 1500 give low 1500 and high
                // 1600.
                RegionOption = CurveFitController.FIT_REGION_OPTION.DATA_USER_DEFINED_RANGE;
                decimal min = nud_to.Value;
                UserDefinedRegion_LowIndex = (float)Math.Min(nud_from.Value, min);
                decimal max = nud_to.Value;
                UserDefinedRegion_HighIndex = (float)Math.Max(nud_from.Value, max);
            }

            // -1 if the output list is empty or has no selection.
            OutputIndex = cb_outputTrace.SelectedIndex;
            CurveTypeIndex = cb_curveType.SelectedIndex;

            // Setting DialogResult on a modal form also ends ShowDialog; Close is needed when the
            // form is shown modelessly.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void cb_curveType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void nud_from_ValueChanged(object sender, EventArgs e)
        {
        }

        private void nud_to_ValueChanged(object sender, EventArgs e)
        {
        }

        private void CurveFitDialog_Load(object sender, EventArgs e)
        {
            //Allocate the data point to be display
            this.AllocateDataForPlot();

            //The developer can decide the possible fitting types
            //based on the input curve
            cb_curveType.Items.Clear();
            // GetCurveTypes must return at least one entry, because selecting index 0 of an empty
            // list throws.
            cb_curveType.Items.AddRange(m_controller.GetCurveTypes());
            cb_curveType.SelectedIndex = 0;

            rb_data1.Checked = true;
            // Only these two options depend on the controller; the others stay enabled.
            rb_data4.Enabled = m_controller.EnableGetFromFixedMarkers();
            rb_data2.Enabled = m_controller.EnableGetFromMovableMarkers();

            // Minimum and Maximum are set before Value, because NumericUpDown throws when Value
            // falls outside the current range.
            this.nud_from.Minimum = (decimal)m_controller.GetXMin();
            this.nud_from.Maximum = (decimal)m_controller.GetXMax();
            this.nud_from.Value = (decimal)m_controller.GetXMin();

            this.nud_to.Minimum = (decimal)m_controller.GetXMin();
            this.nud_to.Maximum = (decimal)m_controller.GetXMax();
            // To starts at the x maximum and From at the minimum, so the user-defined range covers
            // the whole trace by default.
            this.nud_to.Value = (decimal)m_controller.GetXMax();

            this.lbl_xAxisUnit.Text = m_controller.GetXAxisUnit();

            this.cb_outputTrace.Items.Clear();
            this.cb_outputTrace.Items.AddRange(m_controller.GetPossibleOutputTraces());
            // The returned index must be valid for the list just loaded, or -1.
            this.cb_outputTrace.SelectedIndex = m_controller.GetAvailableOutputTrace();

            UpdatePreview();
            lpGraph.Focus();
        }

        #endregion

        #region Helper
        private bool UseEntireTrace()
        {
            return rb_data1.Checked;
        }

        private bool UseTraceBetweenMarkers()
        {
            return rb_data2.Checked;
        }

        private bool UseDisplayedTrace()
        {
            return rb_data3.Checked;
        }

        private bool UseFixedMarkers()
        {
            return rb_data4.Checked;
        }

        private bool UseUserDefinedRange()
        {
            return rb_data5.Checked;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    // Placed in finally so the base form is still disposed if disposing components
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}

/*
 * Shows a modal form for the parameters of a black body spectrum and hands the user's choices back
 * through public fields. The caller fills the temperature limits, default values, trace name lists
 * and unit text before showing the form. The Load handler copies those fields into the controls.
 * The OK handler copies the control values back, sets DialogResult to OK and closes the form. The
 * caller reads the result fields only after an OK result. The two radio buttons decide which group
 * of X axis controls is enabled and which result fields OK fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// X axis of a generated black body spectrum: evenly spaced points, or those of a trace.
    /// </summary>
    public enum CALCULATION_XAXIS_OPTION { CALCULATION_XAXIS_EVENLY_SPACED, CALCULATION_XAXIS_SAME_AS_TRACE }

    /// <summary>
    /// This form class is used for user to specify black body spectrum parameters.
    /// </summary>
    internal class BlackBodySpectrumDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Black body temperature in Kelvins
        /// </summary>
        public double Temperature_K;

        /// <summary>
        /// The trace on which the generated black body data is saved in.
        /// </summary>
        public ushort SelectedOutputTrace;

        /// <summary>
        /// The calculation option with which user specifies how the black body data should be calculated on X axis. There are two options from CX enumeration constant CALCULATION_XAXIS_OPTION.
        /// </summary>
        public CALCULATION_XAXIS_OPTION XAxisOption;

        /// <summary>
        /// The index of the trace whose X axis data is used for Black body data if XAxisOption is CALCULATION_XAXIS_SAME_AS_TRACE.
        /// </summary>
        public ushort SelectedXAxisTraceIndex;

        /// <summary>
        /// Minimum value for X axis data if XAxisOption is CALCULATION_XAXIS_EVENLY_SPACED.
        /// </summary>
        public double SelectedXAxis_Min;

        /// <summary>
        /// Maximum value for X axis data if XAxisOption is CALCULATION_XAXIS_EVENLY_SPACED.
        /// </summary>
        public double SelectedXAxis_Max;

        /// <summary>
        /// Number of datapoints on X axis data if XAxisOption is CALCULATION_XAXIS_EVENLY_SPACED.
        /// </summary>
        public uint SelectedXAxis_Length;

        /// <summary>
        /// This value contains the minimum value a user can specify for black body temperature.
        /// </summary>
        public double Minimum_Temperature_K;

        /// <summary>
        /// This value contains the maximum value a user can specify for black body temperature.
        /// </summary>
        public double Maximum_Temperature_K;

        /// <summary>
        /// This string array contains the list of traces which has valid X axis data.
        /// It is used to set the X axis data items in the combo box in the dialog.
        /// </summary>
        public string[] m_tracesWithXAxisData;

        /// <summary>
        /// This string array contains the list of output traces where user may store the generated black body data.
        /// It is used to set the output trace name items in the combo box in the dialog.
        /// </summary>
        public string[] m_availableOutputTraces;

        /// <summary>
        /// The caption string for X axis unit.
        /// It is used to set the label on the dialog to correctly indicate the unit for the X axis.
        /// </summary>
        public string m_xAxisUnitText;

        /// <summary>
        /// The default value for the X axis Minimum data.
        /// It is used to initialize the edit box in the X axis groupbox.
        /// </summary>
        public double m_default_xMin;

        /// <summary>
        /// The default value for the X axis Maximum datas
        /// It is used to initialize the edit box in the X axis groupbox
        /// </summary>
        public double m_default_xMax;
        /// <summary>
        /// Controls created and laid out by InitializeComponent; the handlers below read and enable
        /// them, and they keep no values of their own between showings.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lbl_SaveTo;
        private System.Windows.Forms.Label lbl_With;
        private System.Windows.Forms.NumericUpDown nud_DataPointNum;
        private System.Windows.Forms.Label lbl_DataPoints;
        private System.Windows.Forms.ComboBox combo_OutputTrace;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nud_Temperature;
        private System.Windows.Forms.Label lbl_Kelvin;
        private System.Windows.Forms.RadioButton rb_Evenly;
        private System.Windows.Forms.RadioButton rb_SameAsTrace;
        private System.Windows.Forms.NumericUpDown nud_XMin;
        private System.Windows.Forms.NumericUpDown nud_XMax;
        private System.Windows.Forms.Label lbl_XAxisUnit;
        private System.Windows.Forms.Label lbl_and;
        private System.Windows.Forms.ComboBox combo_TraceList;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds only the controls. The public fields must be assigned after construction and
        /// before the form is shown, because the Load handler reads them.
        /// </summary>
        public BlackBodySpectrumDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only on explicit disposal are the designer components released; on the finalizer
            // path only the base class runs.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlackBodySpectrumDialog));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.nud_Temperature = new System.Windows.Forms.NumericUpDown();
            this.lbl_Kelvin = new System.Windows.Forms.Label();
            this.rb_Evenly = new System.Windows.Forms.RadioButton();
            this.rb_SameAsTrace = new System.Windows.Forms.RadioButton();
            this.nud_XMin = new System.Windows.Forms.NumericUpDown();
            this.nud_XMax = new System.Windows.Forms.NumericUpDown();
            this.lbl_XAxisUnit = new System.Windows.Forms.Label();
            this.lbl_and = new System.Windows.Forms.Label();
            this.combo_TraceList = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbl_SaveTo = new System.Windows.Forms.Label();
            this.combo_OutputTrace = new System.Windows.Forms.ComboBox();
            this.lbl_With = new System.Windows.Forms.Label();
            this.lbl_DataPoints = new System.Windows.Forms.Label();
            this.nud_DataPointNum = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Temperature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_XMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_XMax)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_DataPointNum)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(389, 307);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Ok.Location = new System.Drawing.Point(308, 307);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 1;
            this.btn_Ok.Text = "Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Temperature";
            // 
            // nud_Temperature
            // 
            this.nud_Temperature.Location = new System.Drawing.Point(98, 19);
            this.nud_Temperature.Name = "nud_Temperature";
            this.nud_Temperature.Size = new System.Drawing.Size(120, 20);
            this.nud_Temperature.TabIndex = 3;
            // 
            // lbl_Kelvin
            // 
            this.lbl_Kelvin.AutoSize = true;
            this.lbl_Kelvin.Location = new System.Drawing.Point(225, 23);
            this.lbl_Kelvin.Name = "lbl_Kelvin";
            this.lbl_Kelvin.Size = new System.Drawing.Size(20, 13);
            this.lbl_Kelvin.TabIndex = 4;
            this.lbl_Kelvin.Text = "[K]";
            // 
            // rb_Evenly
            // 
            this.rb_Evenly.AutoSize = true;
            this.rb_Evenly.Location = new System.Drawing.Point(21, 27);
            this.rb_Evenly.Name = "rb_Evenly";
            this.rb_Evenly.Size = new System.Drawing.Size(104, 17);
            this.rb_Evenly.TabIndex = 6;
            this.rb_Evenly.TabStop = true;
            this.rb_Evenly.Text = "Evenly between:";
            this.rb_Evenly.UseVisualStyleBackColor = true;
            this.rb_Evenly.CheckedChanged += new System.EventHandler(this.rb_Evenly_CheckedChanged);
            // 
            // rb_SameAsTrace
            // 
            this.rb_SameAsTrace.AutoSize = true;
            this.rb_SameAsTrace.Location = new System.Drawing.Point(21, 92);
            this.rb_SameAsTrace.Name = "rb_SameAsTrace";
            this.rb_SameAsTrace.Size = new System.Drawing.Size(108, 17);
            this.rb_SameAsTrace.TabIndex = 7;
            this.rb_SameAsTrace.TabStop = true;
            this.rb_SameAsTrace.Text = "Same as in Trace";
            this.rb_SameAsTrace.UseVisualStyleBackColor = true;
            this.rb_SameAsTrace.CheckedChanged += new System.EventHandler(this.rb_SameAsTrace_CheckedChanged);
            // 
            // nud_XMin
            // 
            this.nud_XMin.DecimalPlaces = 4;
            this.nud_XMin.Location = new System.Drawing.Point(136, 25);
            this.nud_XMin.Name = "nud_XMin";
            this.nud_XMin.Size = new System.Drawing.Size(84, 20);
            this.nud_XMin.TabIndex = 8;
            // 
            // nud_XMax
            // 
            this.nud_XMax.DecimalPlaces = 4;
            this.nud_XMax.Location = new System.Drawing.Point(259, 25);
            this.nud_XMax.Name = "nud_XMax";
            this.nud_XMax.Size = new System.Drawing.Size(84, 20);
            this.nud_XMax.TabIndex = 9;
            // 
            // lbl_XAxisUnit
            // 
            this.lbl_XAxisUnit.AutoSize = true;
            this.lbl_XAxisUnit.Location = new System.Drawing.Point(350, 29);
            this.lbl_XAxisUnit.Name = "lbl_XAxisUnit";
            this.lbl_XAxisUnit.Size = new System.Drawing.Size(58, 13);
            this.lbl_XAxisUnit.TabIndex = 10;
            this.lbl_XAxisUnit.Text = "[XAxisUnit]";
            // 
            // lbl_and
            // 
            this.lbl_and.AutoSize = true;
            this.lbl_and.Location = new System.Drawing.Point(227, 29);
            this.lbl_and.Name = "lbl_and";
            this.lbl_and.Size = new System.Drawing.Size(25, 13);
            this.lbl_and.TabIndex = 11;
            this.lbl_and.Text = "and";
            // 
            // combo_TraceList
            // 
            this.combo_TraceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_TraceList.FormattingEnabled = true;
            this.combo_TraceList.Location = new System.Drawing.Point(136, 92);
            this.combo_TraceList.Name = "combo_TraceList";
            this.combo_TraceList.Size = new System.Drawing.Size(121, 21);
            this.combo_TraceList.TabIndex = 12;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nud_Temperature);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lbl_Kelvin);
            this.groupBox1.Location = new System.Drawing.Point(35, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(421, 58);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nud_DataPointNum);
            this.groupBox2.Controls.Add(this.lbl_DataPoints);
            this.groupBox2.Controls.Add(this.lbl_With);
            this.groupBox2.Controls.Add(this.rb_SameAsTrace);
            this.groupBox2.Controls.Add(this.rb_Evenly);
            this.groupBox2.Controls.Add(this.combo_TraceList);
            this.groupBox2.Controls.Add(this.nud_XMin);
            this.groupBox2.Controls.Add(this.lbl_and);
            this.groupBox2.Controls.Add(this.nud_XMax);
            this.groupBox2.Controls.Add(this.lbl_XAxisUnit);
            this.groupBox2.Location = new System.Drawing.Point(35, 69);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(421, 150);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "X-Axis Data";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbl_SaveTo);
            this.groupBox3.Controls.Add(this.combo_OutputTrace);
            this.groupBox3.Location = new System.Drawing.Point(35, 225);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(421, 64);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Output";
            // 
            // lbl_SaveTo
            // 
            this.lbl_SaveTo.AutoSize = true;
            this.lbl_SaveTo.Location = new System.Drawing.Point(18, 29);
            this.lbl_SaveTo.Name = "lbl_SaveTo";
            this.lbl_SaveTo.Size = new System.Drawing.Size(51, 13);
            this.lbl_SaveTo.TabIndex = 14;
            this.lbl_SaveTo.Text = "Save To:";
            // 
            // combo_OutputTrace
            // 
            this.combo_OutputTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_OutputTrace.FormattingEnabled = true;
            this.combo_OutputTrace.Location = new System.Drawing.Point(136, 25);
            this.combo_OutputTrace.Name = "combo_OutputTrace";
            this.combo_OutputTrace.Size = new System.Drawing.Size(121, 21);
            this.combo_OutputTrace.TabIndex = 13;
            // 
            // lbl_With
            // 
            this.lbl_With.AutoSize = true;
            this.lbl_With.Location = new System.Drawing.Point(133, 60);
            this.lbl_With.Name = "lbl_With";
            this.lbl_With.Size = new System.Drawing.Size(26, 13);
            this.lbl_With.TabIndex = 13;
            this.lbl_With.Text = "with";
            // 
            // lbl_DataPoints
            // 
            this.lbl_DataPoints.AutoSize = true;
            this.lbl_DataPoints.Location = new System.Drawing.Point(282, 60);
            this.lbl_DataPoints.Name = "lbl_DataPoints";
            this.lbl_DataPoints.Size = new System.Drawing.Size(56, 13);
            this.lbl_DataPoints.TabIndex = 14;
            this.lbl_DataPoints.Text = "datapoints";
            // 
            // nud_DataPointNum
            // 
            this.nud_DataPointNum.Location = new System.Drawing.Point(165, 58);
            this.nud_DataPointNum.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nud_DataPointNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_DataPointNum.Name = "nud_DataPointNum";
            this.nud_DataPointNum.Size = new System.Drawing.Size(111, 20);
            this.nud_DataPointNum.TabIndex = 15;
            this.nud_DataPointNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // BlackBodySpectrumDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(468, 336);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BlackBodySpectrumDialog";
            this.Text = "Create Black Body Spectrum";
            this.Load += new System.EventHandler(this.BlackBodySpectrumDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_Temperature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_XMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_XMax)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_DataPointNum)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs once when the form is first shown, turning the caller's public fields into control
        /// ranges, items and selections.
        /// </summary>
        private void BlackBodySpectrumDialog_Load(object sender, System.EventArgs e)
        {
            //Draw the user interface based on the member variables initialized by caller.

            //Draw temperature related UI
            nud_Temperature.Minimum = (decimal)Minimum_Temperature_K;
            // Minimum and Maximum are set before Value, because NumericUpDown rejects a Value
            // outside its range. Temperature_K must therefore lie between the two limits.
            nud_Temperature.Maximum = (decimal)Maximum_Temperature_K;
            nud_Temperature.Value = (decimal)Temperature_K;
            // The point count always starts at this fixed value, whatever the caller set in
            // SelectedXAxis_Length. It lies inside the control's range of 1 to 1000000.
            nud_DataPointNum.Value = 516096;

            //Draw X axis related UI and populate the available X axis data
            combo_TraceList.Items.Clear();
            // A null list leaves the trace combo empty and, further down, forces the evenly spaced
            // option.
            if (m_tracesWithXAxisData != null)
            {
                combo_TraceList.Items.AddRange(m_tracesWithXAxisData);
                // Selecting index 0 requires a non-null list to hold at least one name.
                combo_TraceList.SelectedIndex = 0;
            }
            combo_OutputTrace.Items.Clear();
            // The output list must be non-null and non-empty, since AddRange and selecting index 0
            // both need entries.
            combo_OutputTrace.Items.AddRange(m_availableOutputTraces);
            combo_OutputTrace.SelectedIndex = 0;


            lbl_XAxisUnit.Text = m_xAxisUnitText;

            // Both X limits accept only non-negative values, so m_default_xMin and m_default_xMax
            // must be zero or greater.
            nud_XMin.Minimum = 0;
            nud_XMin.Maximum = decimal.MaxValue;
            nud_XMin.Value = (decimal)m_default_xMin;

            nud_XMax.Minimum = 0;
            nud_XMax.Maximum = decimal.MaxValue;
            nud_XMax.Value = (decimal)m_default_xMax;

            // Setting Checked raises that button's CheckedChanged handler, which enables or
            // disables its dependent controls.
            if (m_tracesWithXAxisData != null)
                rb_SameAsTrace.Checked = true;
            else
            {
                rb_Evenly.Checked = true;
                // With no trace to copy an X axis from, the user cannot switch back to that
                // option.
                rb_SameAsTrace.Enabled = false;
            }

        }

        /// <summary>
        /// Copies the control values into the public result fields. Only the fields of the chosen X
        /// axis option are written; the others keep their previous values.
        /// </summary>
        private void btn_Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                Temperature_K = (float)nud_Temperature.Value;

                // The stored value is the position in m_availableOutputTraces, not a trace name.
                // For example, picking the third entry stores 2.
                SelectedOutputTrace = (ushort)combo_OutputTrace.SelectedIndex;

                if (rb_Evenly.Checked)
                {
                    XAxisOption = CALCULATION_XAXIS_OPTION.CALCULATION_XAXIS_EVENLY_SPACED;
                    SelectedXAxis_Min = (float)nud_XMin.Value;
                    SelectedXAxis_Max = (double)nud_XMax.Value;
                    // A decimal between 1 and 1000000 always fits in uint.
                    SelectedXAxis_Length = (uint)nud_DataPointNum.Value;
                }
                else
                {
                    XAxisOption = CALCULATION_XAXIS_OPTION.CALCULATION_XAXIS_SAME_AS_TRACE;
                    // The stored value is a position in m_tracesWithXAxisData, which matches the
                    // order in which Load added the names.
                    SelectedXAxisTraceIndex = (ushort)combo_TraceList.SelectedIndex;
                }

                DialogResult = System.Windows.Forms.DialogResult.OK;

                this.Close();
            }
            catch (System.Exception fault)
            {
                // On a failure the form stays open and DialogResult is not set to OK. Fields
                // assigned before the failing step keep their new values.
                MessageBox.Show("Failed to generate black body spectrum. " + fault.Message);
            }
        }

        private void btn_Cancel_Click(object sender, System.EventArgs e)
        {
            // The button also has DialogResult Cancel and is the form's CancelButton, so Escape
            // ends the form the same way. The result fields keep whatever the caller set.
            DialogResult = DialogResult.Cancel;

            Close();
        }

        private void rb_Evenly_CheckedChanged(object sender, System.EventArgs e)
        {
            // The minimum, maximum and point count apply only to evenly spaced data, so they are
            // editable only while this option is checked.
            nud_XMin.Enabled = rb_Evenly.Checked;
            nud_XMax.Enabled = rb_Evenly.Checked;
            nud_DataPointNum.Enabled = rb_Evenly.Checked;
        }

        private void rb_SameAsTrace_CheckedChanged(object sender, System.EventArgs e)
        {
            // The trace list is usable only while its option is checked.
            combo_TraceList.Enabled = rb_SameAsTrace.Checked;
        }
    }
}

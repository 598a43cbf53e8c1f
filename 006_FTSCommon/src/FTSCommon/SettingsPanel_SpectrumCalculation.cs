/*
 * A WinForms settings panel that keeps the spectrum-calculation options in public fields and
 * copies them to and from its controls. These options are the zero fill factor, the smoothing type
 * with two parameters, the phase correction and a crop range. StoreValuesToDialog first sets
 * control limits through InitControls and then writes the fields into the controls, while
 * ReadValuesFromDialog copies the controls back into the fields. The crop boxes show values in
 * Unit_xAxis, and the fields hold the values after ConvertValueTo. The Load handler calls
 * StoreValuesToDialog, so callers set the fields and Unit_xAxis before the panel loads. Focus-loss
 * handlers check the typed text of the numeric boxes and show an error balloon when it is out of
 * range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FTSCommon
{
    public class SettingsPanel_SpectrumCalculation : OSASettingsPanel
    {
        /// <summary>
        /// Option values read from and written to the controls; the smoothing type and phase
        /// correction are stored as combo box indices.
        /// </summary>
        public ushort Value_ZeroFillFactor;
        public ushort Value_PhaseCorrectionType;
        public ushort Value_SmoothType;
        public ushort Value_SmoothParam1;
        public ushort Value_SmoothParam2;
        /// <summary>
        /// Current crop range in the units these fields use, kept ordered by ReadValuesFromDialog.
        /// </summary>
        public double Value_minWavenumber;
        public double Value_maxWavenumber;
        /// <summary>
        /// Allowed crop range; InitControls converts it into the Minimum and Maximum of both crop
        /// boxes.
        /// </summary>
        public double Limit_minWavenumber;
        public double Limit_maxWavenumber;
        /// <summary>
        /// Unit in which the crop boxes and the unit label are shown; it defaults to wavenumbers.
        /// </summary>
        public Unit Unit_xAxis;

        private Label lbl_zerofill;
        private Label lbl_zeroFillExplanation;
        private Label lbl_cropSpectrum;
        private Label lbl_arrow;
        private Label lbl_xAxisUnit;
        private Label lbl_smoothing;
        private Label lbl_smoothParam1_description;
        private Label lbl_smoothParam2_description;
        private Label lbl_phaseCorrections;
        private NumericUpDown nud_zeroFill;
        private NumericUpDown nud_cropFrom;
        private NumericUpDown nud_cropTo;
        private ComboBox cb_smoothTypes;
        private ComboBox cb_phaseCorrections;
        private NumericUpDown nud_smoothParam1;
        private NumericUpDown nud_smoothParam2;
        private IContainer components;
        private ToolTip ballon_inputError;
        private ToolTip toolTipCtrl;
        
        public SettingsPanel_SpectrumCalculation()
        {
            InitializeComponent();

            Unit_xAxis = new Unit_X_wavenumbers();

            Value_ZeroFillFactor = 0;
            Value_PhaseCorrectionType = 0;
            Value_SmoothType = 0;
            Value_SmoothParam1 = 0;
            Value_SmoothParam2 = 0;
            // The defaults make the crop range equal its limits, so a fresh panel covers the full
            // allowed span.
            Limit_minWavenumber = 10000.0;
            Limit_maxWavenumber = 27770.0;
            Value_minWavenumber = 10000.0;
            Value_maxWavenumber = 27770.0;
        }

        public override void ReadValuesFromDialog()
        {
            AtmosphericEnvironment env;
            double u2, u1;
            decimal x1, x2;

            Value_ZeroFillFactor = (ushort)nud_zeroFill.Value;
            Value_SmoothType = (ushort)cb_smoothTypes.SelectedIndex;
            Value_SmoothParam1 = (ushort)nud_smoothParam1.Value;
            Value_SmoothParam2 = (ushort)nud_smoothParam2.Value;
            Value_PhaseCorrectionType = (ushort)cb_phaseCorrections.SelectedIndex;

            env = new AtmosphericEnvironment();
            x1 = nud_cropFrom.Value;
            // Each crop box value goes through ConvertValueTo separately, so after conversion the
            // pair may come out in either order.
            u1 = (new Unit_X_wavenumbers()).ConvertValueTo((double)x1, Unit_xAxis.ToInt(), env);
            x2 = nud_cropTo.Value;
            u2 = (new Unit_X_wavenumbers()).ConvertValueTo((double)x2, Unit_xAxis.ToInt(), env);

            // The pair is ordered before it is stored, so a reversed pair such as u1 = 20000 and
            // u2 = 15000 gives minimum 15000 and maximum 20000.
            MinMax.Order(ref u1, ref u2);

            Value_minWavenumber = u1;
            Value_maxWavenumber = u2;
        }

        public override void StoreValuesToDialog() 
        {
            // The limits and the phase-correction list must exist before the values below are
            // assigned to the controls.
            InitControls();

            WinFormUtil.SetValueOfNud(nud_zeroFill, (decimal)Value_ZeroFillFactor);
            // A change of SelectedIndex raises cb_smoothTypes_SelectedIndexChanged, which resets
            // parameter 1 to its default, so the stored parameters are written after it.
            cb_smoothTypes.SelectedIndex = (int)Value_SmoothType;
            WinFormUtil.SetValueOfNud(nud_smoothParam1, (decimal)Value_SmoothParam1);
            WinFormUtil.SetValueOfNud(nud_smoothParam2, (decimal)Value_SmoothParam2);
            // The phase list holds only "None" and "Mertz", so type 1 selects index 1, and type 2
            // or any other value falls back to index 0.
            switch ((int)Value_PhaseCorrectionType)
            {
                case 0: cb_phaseCorrections.SelectedIndex = 0; break;
                case 1: cb_phaseCorrections.SelectedIndex = 1; break;
                case 2: cb_phaseCorrections.SelectedIndex = 0; break;
                default: cb_phaseCorrections.SelectedIndex = 0; break;
            }
            AtmosphericEnvironment env = new AtmosphericEnvironment();
            decimal t1 = (decimal)Unit_xAxis.ConvertValueTo(Value_minWavenumber, 2, env);
            decimal t2 = (decimal)Unit_xAxis.ConvertValueTo(Value_maxWavenumber, 2, env);

            // The converted values are ordered again before they reach the crop boxes, so the
            // "from" box never holds the larger value.
            MinMax.Order(ref t1, ref t2);

            WinFormUtil.SetValueOfNud(nud_cropFrom, t1);
            WinFormUtil.SetValueOfNud(nud_cropTo, t2);
        }
        #region Windows Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_zerofill = new System.Windows.Forms.Label();
            this.lbl_zeroFillExplanation = new System.Windows.Forms.Label();
            this.lbl_cropSpectrum = new System.Windows.Forms.Label();
            this.lbl_arrow = new System.Windows.Forms.Label();
            this.lbl_xAxisUnit = new System.Windows.Forms.Label();
            this.lbl_smoothing = new System.Windows.Forms.Label();
            this.lbl_smoothParam1_description = new System.Windows.Forms.Label();
            this.lbl_smoothParam2_description = new System.Windows.Forms.Label();
            this.lbl_phaseCorrections = new System.Windows.Forms.Label();
            this.nud_zeroFill = new System.Windows.Forms.NumericUpDown();
            this.nud_cropFrom = new System.Windows.Forms.NumericUpDown();
            this.nud_cropTo = new System.Windows.Forms.NumericUpDown();
            this.cb_smoothTypes = new System.Windows.Forms.ComboBox();
            this.cb_phaseCorrections = new System.Windows.Forms.ComboBox();
            this.nud_smoothParam1 = new System.Windows.Forms.NumericUpDown();
            this.nud_smoothParam2 = new System.Windows.Forms.NumericUpDown();
            this.ballon_inputError = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nud_zeroFill)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_cropFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_cropTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_smoothParam1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_smoothParam2)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_zerofill
            // 
            this.lbl_zerofill.AutoSize = true;
            this.lbl_zerofill.Location = new System.Drawing.Point(46, 46);
            this.lbl_zerofill.Name = "lbl_zerofill";
            this.lbl_zerofill.Size = new System.Drawing.Size(77, 13);
            this.lbl_zerofill.TabIndex = 0;
            this.lbl_zerofill.Text = "Zero Fill Factor";
            // 
            // lbl_zeroFillExplanation
            // 
            this.lbl_zeroFillExplanation.AutoSize = true;
            this.lbl_zeroFillExplanation.Location = new System.Drawing.Point(265, 46);
            this.lbl_zeroFillExplanation.Name = "lbl_zeroFillExplanation";
            this.lbl_zeroFillExplanation.Size = new System.Drawing.Size(223, 13);
            this.lbl_zeroFillExplanation.TabIndex = 1;
            this.lbl_zeroFillExplanation.Text = "(0 corresponds to no extension of the spectra)";
            // 
            // lbl_cropSpectrum
            // 
            this.lbl_cropSpectrum.AutoSize = true;
            this.lbl_cropSpectrum.Location = new System.Drawing.Point(46, 84);
            this.lbl_cropSpectrum.Name = "lbl_cropSpectrum";
            this.lbl_cropSpectrum.Size = new System.Drawing.Size(77, 13);
            this.lbl_cropSpectrum.TabIndex = 2;
            this.lbl_cropSpectrum.Text = "Crop Spectrum";
            // 
            // lbl_arrow
            // 
            this.lbl_arrow.AutoSize = true;
            this.lbl_arrow.Location = new System.Drawing.Point(246, 84);
            this.lbl_arrow.Name = "lbl_arrow";
            this.lbl_arrow.Size = new System.Drawing.Size(16, 13);
            this.lbl_arrow.TabIndex = 3;
            this.lbl_arrow.Text = "->";
            // 
            // lbl_xAxisUnit
            // 
            this.lbl_xAxisUnit.AutoSize = true;
            this.lbl_xAxisUnit.Location = new System.Drawing.Point(371, 84);
            this.lbl_xAxisUnit.Name = "lbl_xAxisUnit";
            this.lbl_xAxisUnit.Size = new System.Drawing.Size(35, 13);
            this.lbl_xAxisUnit.TabIndex = 4;
            this.lbl_xAxisUnit.Text = "label5";
            // 
            // lbl_smoothing
            // 
            this.lbl_smoothing.AutoSize = true;
            this.lbl_smoothing.Location = new System.Drawing.Point(46, 122);
            this.lbl_smoothing.Name = "lbl_smoothing";
            this.lbl_smoothing.Size = new System.Drawing.Size(99, 13);
            this.lbl_smoothing.TabIndex = 5;
            this.lbl_smoothing.Text = "Spectral Smoothing";
            // 
            // lbl_smoothParam1_description
            // 
            this.lbl_smoothParam1_description.Location = new System.Drawing.Point(151, 148);
            this.lbl_smoothParam1_description.Name = "lbl_smoothParam1_description";
            this.lbl_smoothParam1_description.Size = new System.Drawing.Size(113, 23);
            this.lbl_smoothParam1_description.TabIndex = 6;
            this.lbl_smoothParam1_description.Text = "...";
            this.lbl_smoothParam1_description.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_smoothParam2_description
            // 
            this.lbl_smoothParam2_description.Location = new System.Drawing.Point(151, 180);
            this.lbl_smoothParam2_description.Name = "lbl_smoothParam2_description";
            this.lbl_smoothParam2_description.Size = new System.Drawing.Size(113, 23);
            this.lbl_smoothParam2_description.TabIndex = 7;
            this.lbl_smoothParam2_description.Text = "...";
            this.lbl_smoothParam2_description.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_phaseCorrections
            // 
            this.lbl_phaseCorrections.AutoSize = true;
            this.lbl_phaseCorrections.Location = new System.Drawing.Point(46, 216);
            this.lbl_phaseCorrections.Name = "lbl_phaseCorrections";
            this.lbl_phaseCorrections.Size = new System.Drawing.Size(88, 13);
            this.lbl_phaseCorrections.TabIndex = 8;
            this.lbl_phaseCorrections.Text = "Phase Correction";
            // 
            // nud_zeroFill
            // 
            this.nud_zeroFill.CausesValidation = false;
            this.nud_zeroFill.Location = new System.Drawing.Point(151, 42);
            this.nud_zeroFill.Name = "nud_zeroFill";
            this.nud_zeroFill.Size = new System.Drawing.Size(84, 20);
            this.nud_zeroFill.TabIndex = 9;
            this.nud_zeroFill.Leave += new System.EventHandler(this.nud_zeroFill_LooseFocus);
            this.nud_zeroFill.LostFocus += new System.EventHandler(this.nud_zeroFill_LooseFocus);
            // 
            // nud_cropFrom
            // 
            this.nud_cropFrom.DecimalPlaces = 2;
            this.nud_cropFrom.Location = new System.Drawing.Point(151, 80);
            this.nud_cropFrom.Name = "nud_cropFrom";
            this.nud_cropFrom.Size = new System.Drawing.Size(83, 20);
            this.nud_cropFrom.TabIndex = 10;
            this.nud_cropFrom.Leave += new System.EventHandler(this.nud_cropFrom_LooseFocus);
            this.nud_cropFrom.LostFocus += new System.EventHandler(this.nud_cropFrom_LooseFocus);
            // 
            // nud_cropTo
            // 
            this.nud_cropTo.DecimalPlaces = 2;
            this.nud_cropTo.Location = new System.Drawing.Point(268, 80);
            this.nud_cropTo.Name = "nud_cropTo";
            this.nud_cropTo.Size = new System.Drawing.Size(83, 20);
            this.nud_cropTo.TabIndex = 11;
            this.nud_cropTo.Leave += new System.EventHandler(this.nud_cropTo_LooseFocus);
            this.nud_cropTo.LostFocus += new System.EventHandler(this.nud_cropTo_LooseFocus);
            // 
            // cb_smoothTypes
            // 
            this.cb_smoothTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_smoothTypes.FormattingEnabled = true;
            this.cb_smoothTypes.Items.AddRange(new object[] {
            "None",
            "Binomial",
            "Savitsky-Golay",
            "Fourier",
            "Moving Average",
            "Gaussian"});
            this.cb_smoothTypes.Location = new System.Drawing.Point(151, 118);
            this.cb_smoothTypes.Name = "cb_smoothTypes";
            this.cb_smoothTypes.Size = new System.Drawing.Size(121, 21);
            this.cb_smoothTypes.TabIndex = 12;
            this.cb_smoothTypes.SelectedIndexChanged += new System.EventHandler(this.cb_smoothTypes_SelectedIndexChanged);
            // 
            // cb_phaseCorrections
            // 
            this.cb_phaseCorrections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_phaseCorrections.FormattingEnabled = true;
            this.cb_phaseCorrections.Location = new System.Drawing.Point(151, 212);
            this.cb_phaseCorrections.Name = "cb_phaseCorrections";
            this.cb_phaseCorrections.Size = new System.Drawing.Size(121, 21);
            this.cb_phaseCorrections.TabIndex = 13;
            // 
            // nud_smoothParam1
            // 
            this.nud_smoothParam1.Location = new System.Drawing.Point(270, 149);
            this.nud_smoothParam1.Name = "nud_smoothParam1";
            this.nud_smoothParam1.Size = new System.Drawing.Size(83, 20);
            this.nud_smoothParam1.TabIndex = 14;
            // 
            // nud_smoothParam2
            // 
            this.nud_smoothParam2.Location = new System.Drawing.Point(270, 181);
            this.nud_smoothParam2.Name = "nud_smoothParam2";
            this.nud_smoothParam2.Size = new System.Drawing.Size(83, 20);
            this.nud_smoothParam2.TabIndex = 15;
            // 
            // ballon_inputError
            // 
            this.ballon_inputError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.ballon_inputError.ToolTipTitle = "Error in input";
            // 
            // SettingsPanel_SpectrumCalculation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nud_smoothParam2);
            this.Controls.Add(this.nud_smoothParam1);
            this.Controls.Add(this.cb_phaseCorrections);
            this.Controls.Add(this.cb_smoothTypes);
            this.Controls.Add(this.nud_cropTo);
            this.Controls.Add(this.nud_cropFrom);
            this.Controls.Add(this.nud_zeroFill);
            this.Controls.Add(this.lbl_phaseCorrections);
            this.Controls.Add(this.lbl_smoothParam2_description);
            this.Controls.Add(this.lbl_smoothParam1_description);
            this.Controls.Add(this.lbl_smoothing);
            this.Controls.Add(this.lbl_xAxisUnit);
            this.Controls.Add(this.lbl_arrow);
            this.Controls.Add(this.lbl_cropSpectrum);
            this.Controls.Add(this.lbl_zeroFillExplanation);
            this.Controls.Add(this.lbl_zerofill);
            this.Name = "SettingsPanel_SpectrumCalculation";
            this.Size = new System.Drawing.Size(510, 297);
            this.Load += new System.EventHandler(this.SettingsPanel_SpectrumCalculation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_zeroFill)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_cropFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_cropTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_smoothParam1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_smoothParam2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion		
        /// <summary>
        /// Any smoothing type other than index 0 ("None") enables the parameter controls and takes
        /// their descriptions and ranges from the SmoothType of that index.
        /// </summary>
        private void cb_smoothTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_smoothTypes.SelectedIndex != -1
                &&
                cb_smoothTypes.SelectedIndex != 0)
            {
                nud_smoothParam1.Enabled = true;
                nud_smoothParam2.Enabled = true;
                lbl_smoothParam1_description.Enabled = true;
                lbl_smoothParam2_description.Enabled = true;

                SmoothType smoothtype = SmoothTypes.GetInstance((ushort)cb_smoothTypes.SelectedIndex);

                lbl_smoothParam1_description.Text = smoothtype.GetParameterDescription(0);
                lbl_smoothParam2_description.Text = smoothtype.GetParameterDescription(1);
                decimal t;

                // Parameter 1 gets its minimum, maximum, increment and default value in that
                // order; parameter 2 below gets only its range and increment, and its current
                // value is kept.
                t = (decimal)smoothtype.GetParameterMinimumValue(0);
                nud_smoothParam1.Minimum = t;
                t = (decimal)smoothtype.GetParameterMaximumValue(0);
                nud_smoothParam1.Maximum = t;
                t = (decimal)smoothtype.GetParameterValueIncrement(0);
                nud_smoothParam1.Increment = t;
                t = (decimal)smoothtype.GetParameterDefaultValue(0);
                nud_smoothParam1.Value = t;


                t = (decimal)smoothtype.GetParameterMinimumValue(1);
                nud_smoothParam2.Minimum = t;
                t = (decimal)smoothtype.GetParameterMaximumValue(1);
                nud_smoothParam2.Maximum = t;
                t = (decimal)smoothtype.GetParameterValueIncrement(1);
                nud_smoothParam2.Increment = t;
                
            }
            else
            {

                // With no smoothing, or with no selection at all, the parameter controls are
                // disabled and the labels show their fixed texts.
                nud_smoothParam1.Enabled = false;
                nud_smoothParam2.Enabled = false;
                lbl_smoothParam1_description.Enabled = false;
                lbl_smoothParam2_description.Enabled = false;

                lbl_smoothParam1_description.Text = "Width";
                lbl_smoothParam2_description.Text = "Number of Passes";
            }
        }


        /// <summary>
        /// Filling the controls on Load means fields set after construction but before display show
        /// up in the panel.
        /// </summary>
        private void SettingsPanel_SpectrumCalculation_Load(object sender, EventArgs e)
        {
            StoreValuesToDialog();

            toolTipCtrl.SetToolTip(this.nud_zeroFill, "Zero Fill Factor larger than zero extends the collected interferograms a factor of two (zff=1) or four (zff=2)");
            toolTipCtrl.SetToolTip(this.nud_cropFrom, "The spectra can be cropped to a smaller wavelength/frequency range to reduce the amount of data needed to process");
            toolTipCtrl.SetToolTip(this.nud_cropTo, "The spectra can be cropped to a smaller wavelength/frequency range to reduce the amount of data needed to process");
            toolTipCtrl.SetToolTip(this.cb_smoothTypes, "Smoothing the spectrum applies a low pass filtering to the spectrum, reducing noise but also removing sharp spectral features");
        }

        /// <summary>
        /// Sets the limits and lists that StoreValuesToDialog relies on; the zero fill factor is an
        /// integer from 0 to 2.
        /// </summary>
        private void InitControls()
        {
            nud_zeroFill.Minimum = (decimal)(0);
            nud_zeroFill.Maximum = (decimal)(2);
            nud_zeroFill.DecimalPlaces = 0;

            // The list is cleared first, so repeated calls from StoreValuesToDialog do not add
            // duplicate entries.
            cb_phaseCorrections.Items.Clear();
            cb_phaseCorrections.Items.AddRange(new object[] { "None", "Mertz" });

            decimal t1, t2;
            AtmosphericEnvironment env = new AtmosphericEnvironment();
            // Both crop boxes share the same converted and ordered limits, so either end can take
            // any value in the allowed span.
            t1 = (decimal)Unit_xAxis.ConvertValueTo(Limit_minWavenumber, 2, env);
            t2 = (decimal)Unit_xAxis.ConvertValueTo(Limit_maxWavenumber, 2, env);

            MinMax.Order(ref t1, ref t2);


            nud_cropFrom.Minimum = t1;
            nud_cropFrom.Maximum = t2;
            nud_cropTo.Minimum = t1;
            nud_cropTo.Maximum = t2;


            lbl_xAxisUnit.Text = Unit_xAxis.ToString();
        }

        /// <summary>
        /// Reads the typed text from the child text box at Controls[1] rather than Value and
        /// compares it with the limits; typing 3 exceeds the maximum of 2, so the text is selected
        /// and the balloon shows for 5000 ms.
        /// </summary>
        private void nud_zeroFill_LooseFocus(object sender, EventArgs e)
        {
            TextBox txtBox = (TextBox)nud_zeroFill.Controls[1];
            try
            {
                decimal v = decimal.Parse(txtBox.Text);
                if (v > nud_zeroFill.Maximum || v < nud_zeroFill.Minimum)
                {
                    txtBox.Select(0, txtBox.Text.Length);
                    ballon_inputError.Show("Zero fill can only be 0, 1 or 2", nud_zeroFill, 5000);
                }
            }
            catch (FormatException)
            {}
        }       

        /// <summary>
        /// Both crop boxes share one check and differ only in the control passed.
        /// </summary>
        private void nud_cropFrom_LooseFocus(object sender, EventArgs e)
        {
            On_NudCrop_LooseFocus(nud_cropFrom);
        }

        private void nud_cropTo_LooseFocus(object sender, EventArgs e)
        {
            On_NudCrop_LooseFocus(nud_cropTo);
        }

        /// <summary>
        /// Same check as for the zero fill box, but the message also names the limits, formatted
        /// with {0:F}, and the unit. With limits 10000 and 27770, an entry of 9000 is below the
        /// minimum and triggers the balloon.
        /// </summary>
        private void On_NudCrop_LooseFocus(NumericUpDown nudControl)
        {
            TextBox txtBox = (TextBox)nudControl.Controls[1];
            try
            {
                decimal v = decimal.Parse(txtBox.Text);
                if (v > nudControl.Maximum || v < nudControl.Minimum)
                {
                    txtBox.Select(0, txtBox.Text.Length);
                    string error = String.Format("Spectrum can only be cropped within {0:F} to {1:F} {2:S}", nudControl.Minimum, nudControl.Maximum, Unit_xAxis.ToString());
                    ballon_inputError.Show(error, nudControl, 5000);
                }
            }
            catch (FormatException)
            { }
        }
    }
}

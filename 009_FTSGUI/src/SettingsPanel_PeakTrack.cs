/*
 * Holds the peak-search settings (threshold, minimum peak height, search range) as public fields
 * and moves them between those fields and the panel's numeric controls. The fields keep canonical
 * units: the threshold is in mW when the y-axis is linear power, and the range is always in
 * wavenumbers. StoreValuesInDialog first calls InitControls to set control bounds and unit widgets
 * from Unit_yAxis and Unit_xAxis, then converts the fields for display. ReadValuesFromDialog
 * converts back. Callers set the units and fields before the Load event, which calls
 * StoreValuesInDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using FTSCommon;


namespace FTSGUI
{
    public class SettingsPanel_PeakTrack : UserControl
    {
        #region Attributes

        /// <summary>
        /// In linear-power mode this is stored in mW whatever prefix the combo box shows; in other
        /// modes it is the raw number in Unit_yAxis.
        /// </summary>
        public double Value_threshold;
        public double Value_minPeakHeight_dB;
        /// <summary>
        /// Search range, always in wavenumbers; it is converted to Unit_xAxis only for display.
        /// </summary>
        public double Value_minWavenumber;
        public double Value_maxWavenumber;
        /// <summary>
        /// Bounds for both range controls, in wavenumbers; InitControls converts them to Unit_xAxis
        /// to set each control's Minimum and Maximum.
        /// </summary>
        public double Limit_minWavenumber;
        public double Limit_maxWavenumber;
        public Unit Unit_yAxis; // axis connected to threshold
        public Unit Unit_xAxis; // axis connected to min/max 

        #endregion Attributes
        
        #region Constructor
        /// <summary>
        /// Class 'SettingsPanel_PeakTrack' CONSTRUCTOR.
        /// </summary>
        public SettingsPanel_PeakTrack()
            : base()
        {
            InitializeComponent();
            Unit_yAxis = new Unit_Y_mW();
            Unit_xAxis = new Unit_X_wavenumbers();
            // The default search range equals the limits, so the whole allowed span is searched
            // until the caller narrows it.
            Limit_minWavenumber = 1e4;
            Limit_maxWavenumber = 27770;
            // 1e-3 mW in the default Unit_Y_mW, which StoreValuesInDialog displays as 1000 nW (see
            // the prefix selection there).
            Value_threshold = 1e-3;
            Value_minPeakHeight_dB = 3;
            Value_minWavenumber = 1e4; 
            Value_maxWavenumber = 27770; 

        }

        #endregion Constructor 

        #region Methods 

        public void ReadValuesFromDialog()
        {
            // Raw control number; in linear-power mode the combo box gives its prefix and the
            // switch below rescales it to mW.
            Value_threshold = (double)nud_threshold.Value;
            if (Unit_yAxis.IsLinearPower())
            {
                // Each factor converts the shown prefix to mW, e.g. 5 nW gives 5 × 1e-6 = 5e-6 mW.
                // Index 3 (mW) and any other index, including -1 for no selection, leave the
                // number as read.
                switch (cb_thresholdUnit.SelectedIndex)
                {
                    case 0: // pW
                        {
                            Value_threshold = Value_threshold * 1.0e-9;
                        } break;
                    case 1: // nW
                        {
                            Value_threshold = Value_threshold * 1.0e-6;
                        } break;
                    case 2: // µW
                        {
                            Value_threshold = Value_threshold * 1.0e-3;
                        } break;
                    case 3: // mW
                        {
                        } break;
                    default:
                        {
                        } break;
                }
            }
            Value_minPeakHeight_dB = (double)nud_minPeakHeight.Value;
            AtmosphericEnvironment atmEnv = new AtmosphericEnvironment();
            // The range controls show values in Unit_xAxis, so both ends are converted back into
            // wavenumbers before being stored.
            double temp_min =  new Unit_X_wavenumbers().ConvertValueTo((double)nud_xMin.Value, Unit_xAxis.ToInt(), atmEnv);
            double temp_max  = new Unit_X_wavenumbers().ConvertValueTo((double)nud_xMax.Value, Unit_xAxis.ToInt(), atmEnv);
            // The pair goes through MinMax.Order before being stored, since converted values need
            // not come out in the same order as the two controls.
            MinMax.Order(ref temp_min, ref temp_max);
            Value_minWavenumber = temp_min;
            Value_maxWavenumber = temp_max;
        }

        public void StoreValuesInDialog()
        {
            // Bounds and unit widgets must match the current units before values are written, so
            // this runs first.
            InitControls();
            // A NaN or infinite double cannot be cast to decimal, so it is shown as 0 and the
            // field itself is reset to 0.
            if (double.IsNaN(Value_threshold) || double.IsInfinity(Value_threshold))
            {
                Value_threshold = 0;
            }

            if (Unit_yAxis.IsLinearPower())
            {
                double value = Value_threshold;
                // Picks the prefix from the mW value: below 1e-6 is pW (×1e9), below 1e-3 is nW
                // (×1e6), below 1 is µW (×1000), otherwise mW. For example 0.5 mW shows as 500 µW.
                // The bounds are float literals widened to double, and 1e-3f is slightly above
                // 0.001, so exactly 1e-3 mW takes the nW branch.
                if (value < 1.0e-6f)
                {
                    cb_thresholdUnit.SelectedIndex = 0;
                    try
                    {
                        // A scaled value beyond decimal's range makes the cast throw
                        // OverflowException; each branch then shows 0 instead.
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(Value_threshold * 1.0e9));
                    }
                    catch (OverflowException)
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(0));
                    }
                }
                else if (value < 1.0e-3f)
                {
                    cb_thresholdUnit.SelectedIndex = 1;
                    try
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(Value_threshold * 1.0e6));
                    }
                    catch (OverflowException)
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(0));
                    }
                }
                else if (value < 1)
                {
                    cb_thresholdUnit.SelectedIndex = 2;
                    try
                    {   
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(Value_threshold * 1000));
                    }
                    catch (OverflowException)
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(0));
                    }
                }
                else
                {
                    cb_thresholdUnit.SelectedIndex = 3;
                    try
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)Value_threshold);
                    }
                    catch (OverflowException)
                    {
                        WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(0));
                    }
                }
            }
            else
            {
                // Outside linear-power mode there is no prefix, so the stored number is shown as
                // it is.
                try
                {
                    WinFormUtil.SetValueOfNud(nud_threshold, (decimal)Value_threshold);
                }
                catch (OverflowException)
                {
                    WinFormUtil.SetValueOfNud(nud_threshold, (decimal)(0));
                }
            }
            WinFormUtil.SetValueOfNud(nud_minPeakHeight, (decimal)Value_minPeakHeight_dB);
            AtmosphericEnvironment atm = new AtmosphericEnvironment();
            // Opposite of ReadValuesFromDialog: wavenumbers are converted into Unit_xAxis and
            // ordered so the smaller value lands in nud_xMin.
            decimal temp_min = (decimal)Unit_xAxis.ConvertValueTo(Value_minWavenumber, new Unit_X_wavenumbers(), atm);
            decimal temp_max = (decimal)Unit_xAxis.ConvertValueTo(Value_maxWavenumber, new Unit_X_wavenumbers(), atm);
            MinMax.Order<decimal>(ref temp_min, ref temp_max);
            WinFormUtil.SetValueOfNud(nud_xMin, temp_min);
            WinFormUtil.SetValueOfNud(nud_xMax, temp_max);
        }

        #endregion Methods

        #region Class 'SettingsPanel_PeakTrack' EventHandler

        /// <summary>
        /// Because the controls are filled only here, fields changed after the panel has loaded
        /// need another call to StoreValuesInDialog to show.
        /// </summary>
        private void SettingsPanel_PeakTrack_Load(object sender, EventArgs e) 
        {
            StoreValuesInDialog();

            toolTipCtrl.SetToolTip(nud_threshold, "Only peaks with an peak level higher than the threshold will be returned by the peak search.");
            toolTipCtrl.SetToolTip(nud_minPeakHeight, "Only peaks with an peak-to-baseline ratio higher than the 'Minimum Peak Height' will be returned by the peak search.");
            toolTipCtrl.SetToolTip(nud_xMin, "Only peaks to the right of this value will be returned by the peak search.");
            toolTipCtrl.SetToolTip(nud_xMax, "Only peaks to the left of this value will be returned by the peak search.");
        }

        #endregion Class 'SettingsPanel_PeakTrack' EventHandler

        #region Class 'SettingsPanel_PeakTrack' private functions 

        /// <summary>
        /// Configures the threshold control for the y-axis unit. Log power uses -150..100 with a
        /// fixed dBm label. Linear power uses 1e-9..1e9 in the chosen prefix and shows the prefix
        /// combo box. The intensity units use 0..1, other linear units use ±1e9, and any remaining
        /// unit uses -150..100 labelled with its name.
        /// </summary>
        private void InitControls()
        {
            // threshold:
            if (Unit_yAxis.IsLogPower())
            {
                nud_threshold.Minimum = (decimal)-150;
                nud_threshold.Maximum = (decimal)+100;
                lbl_thresholdUnit.Visible = true;
                lbl_thresholdUnit.Text = "dBm";
                cb_thresholdUnit.Visible = false;
            }
            else if (Unit_yAxis.IsLinearPower())
            {
                nud_threshold.Minimum = (decimal)1.0e-9;
                nud_threshold.Maximum = (decimal)1.0e+9;
                lbl_thresholdUnit.Visible = false;
                cb_thresholdUnit.Visible = true;
                // Moves the combo box to the hidden label's x-position so it takes that label's
                // place beside the control.
                cb_thresholdUnit.Location = new Point(lbl_thresholdUnit.Location.X, cb_thresholdUnit.Location.Y);
            }
            else if (Unit_yAxis.IsLinear())
            {
                // The two intensity unit types are matched with Equals against fresh instances,
                // not by type checks.
                if (Unit_yAxis.Equals(new Unit_Y_CalibratedIntensity()) || Unit_yAxis.Equals(new Unit_Y_Intensity()))
                {
                    nud_threshold.Minimum = (decimal)0;
                    nud_threshold.Maximum = (decimal)1.0;
                }
                else
                {
                    nud_threshold.Minimum = (decimal)-1.0e9;
                    nud_threshold.Maximum = (decimal)1.0e9;
                } 
                lbl_thresholdUnit.Visible = true;
                lbl_thresholdUnit.Text = Unit_yAxis.ToString();
                cb_thresholdUnit.Visible = false;
            }
            else
            {
                nud_threshold.Minimum = (decimal)(-150);
                nud_threshold.Maximum = (decimal)(+100);
                lbl_thresholdUnit.Visible = true;
                lbl_thresholdUnit.Text = Unit_yAxis.ToString();
                cb_thresholdUnit.Visible = false;
            }

            lbl_xAxisRange.Text = Unit_xAxis.ToString_Description() + " range";

            // minimum peak height
            nud_minPeakHeight.Minimum = (decimal)0.01;
            nud_minPeakHeight.Maximum = (decimal)1000;

            // x axis range:
            AtmosphericEnvironment atm = new AtmosphericEnvironment();
            // Both range controls get the same converted bounds, so each can take any value in the
            // span. Their relative order is settled by MinMax.Order when values are read.
            decimal temp_min = (decimal)Unit_xAxis.ConvertValueTo(Limit_minWavenumber, new Unit_X_wavenumbers(), atm);
            decimal temp_max = (decimal)Unit_xAxis.ConvertValueTo(Limit_maxWavenumber, new Unit_X_wavenumbers(), atm);
            MinMax.Order(ref temp_min, ref temp_max);
            nud_xMin.Minimum = temp_min;
            nud_xMin.Maximum = temp_max;
            nud_xMax.Minimum = temp_min;
            nud_xMax.Maximum = temp_max;
            lbl_xAxisUnit.Text = Unit_xAxis.ToString();
        }

        private void nud_threshold_Leave(object sender, EventArgs e)
        {
            // Child index 1 of the NumericUpDown is cast as its edit box. The typed text is
            // checked against bounds rounded to DecimalPlaces. Out of range, the text is selected
            // and a balloon is shown for 5000 ms. The value itself is left unchanged, and text
            // that does not parse is ignored. InitializeComponent wires this to both Leave and
            // LostFocus.
            TextBox textBox = (TextBox)nud_threshold.Controls[1];
            try
            {
                decimal currentValue = decimal.Parse(textBox.Text);
                decimal upperLimit = Math.Round(nud_threshold.Maximum, nud_threshold.DecimalPlaces);
                decimal lowerLimit = Math.Round(nud_threshold.Minimum, nud_threshold.DecimalPlaces);
                if (currentValue > upperLimit || currentValue < lowerLimit)
                {
                    textBox.Select(0, textBox.Text.Length);
                    string message = String.Format("Threshold must be between {0:F} and {1:F} {2:S}", lowerLimit, upperLimit, Unit_yAxis.ToString());
                    ballon_inputError.Show(message,
                        nud_threshold,
                        5000);
                }
            }
            catch (FormatException)
            {
            }
        }

        private void nud_minPeakHeight_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)nud_minPeakHeight.Controls[1];
            try
            {
                decimal currentValue = decimal.Parse(nud_minPeakHeight.Text);
                decimal upperLimit = Math.Round(nud_minPeakHeight.Maximum, nud_minPeakHeight.DecimalPlaces);
                decimal lowerLimit = Math.Round(nud_minPeakHeight.Minimum, nud_minPeakHeight.DecimalPlaces);
                if (currentValue > upperLimit || currentValue < lowerLimit)
                {
                    textBox.Select(0, textBox.Text.Length);
                    string message = String.Format("Minimum peak height must be between {0:F} and {1:F} dB", lowerLimit, upperLimit);
                    ballon_inputError.Show(message,
                        nud_minPeakHeight,
                        5000);
                }
            }
            catch (FormatException)
            {
            }
        }

        private void nud_xMin_Leave(object sender, EventArgs e)
        {
            On_NudXLimt_LooseFocus(nud_xMin);
        }

        private void nud_xMax_Leave(object sender, EventArgs e)
        {
            On_NudXLimt_LooseFocus(nud_xMax);
        }

        /// <summary>
        /// Shared by nud_xMin and nud_xMax, with a message that names the x-axis unit.
        /// </summary>
        private void On_NudXLimt_LooseFocus(NumericUpDown nudControl)
        {
            TextBox textBox = (TextBox)nudControl.Controls[1];
            try
            {
                decimal currentValue = decimal.Parse(textBox.Text);
                decimal upperLimit = Math.Round(nudControl.Maximum, nudControl.DecimalPlaces);
                decimal lowerLimit = Math.Round(nudControl.Minimum, nudControl.DecimalPlaces);
                if (currentValue > upperLimit || currentValue < lowerLimit)
                {
                    textBox.Select(0, textBox.Text.Length);
                    string message = String.Format("Search interval must be between {0:F} and {1:F} {2:S}", lowerLimit, upperLimit, Unit_xAxis.ToString());
                    ballon_inputError.Show(message,
                        nudControl,
                        5000);
                }
            }
            catch (FormatException)
            {
            }
        }
        #endregion Class 'SettingsPanel_PeakTrack' private functions 

        #region Class 'SettingsPanel_PeakTrack' variable 

        private Label lbl_Threshold;

        private Label lbl_MinPeakHeight;

        private Label lbl_xAxisRange;

        private Label lbl_thresholdUnit;

        private NumericUpDown nud_threshold;

        private NumericUpDown nud_minPeakHeight;

        private Label lbl_minPeakHeightUnit;

        private NumericUpDown nud_xMin;

        private NumericUpDown nud_xMax;

        private Label lbl_xAxisUnit;

        private ComboBox cb_thresholdUnit;

        private Label lbl_to;

        private IContainer components; 

        private ToolTip ballon_inputError;
        private ToolTip toolTipCtrl; // The '.IContainer' object contains the tooltip.
        #endregion Class 'SettingsPanel_PeakTrack' variable 

        #region Class 'SettingsPanel_PeakTrack' private functions 

        /// <summary>
        /// The container owns both ToolTip components created in InitializeComponent, so disposing
        /// it releases them.
        /// </summary>
        private void DisposeComponents()
        {
            IContainer container = components;
            if (container != null)
            {
                container.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_Threshold = new System.Windows.Forms.Label();
            this.lbl_MinPeakHeight = new System.Windows.Forms.Label();
            this.lbl_xAxisRange = new System.Windows.Forms.Label();
            this.lbl_thresholdUnit = new System.Windows.Forms.Label();
            this.nud_threshold = new System.Windows.Forms.NumericUpDown();
            this.nud_minPeakHeight = new System.Windows.Forms.NumericUpDown();
            this.lbl_minPeakHeightUnit = new System.Windows.Forms.Label();
            this.nud_xMin = new System.Windows.Forms.NumericUpDown();
            this.nud_xMax = new System.Windows.Forms.NumericUpDown();
            this.lbl_xAxisUnit = new System.Windows.Forms.Label();
            this.cb_thresholdUnit = new System.Windows.Forms.ComboBox();
            this.lbl_to = new System.Windows.Forms.Label();
            this.ballon_inputError = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nud_threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minPeakHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_xMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_xMax)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Threshold
            // 
            this.lbl_Threshold.AutoSize = true;
            this.lbl_Threshold.Location = new System.Drawing.Point(73, 71);
            this.lbl_Threshold.Name = "lbl_Threshold";
            this.lbl_Threshold.Size = new System.Drawing.Size(54, 13);
            this.lbl_Threshold.TabIndex = 0;
            this.lbl_Threshold.Text = "Threshold";
            // 
            // lbl_MinPeakHeight
            // 
            this.lbl_MinPeakHeight.AutoSize = true;
            this.lbl_MinPeakHeight.Location = new System.Drawing.Point(73, 110);
            this.lbl_MinPeakHeight.Name = "lbl_MinPeakHeight";
            this.lbl_MinPeakHeight.Size = new System.Drawing.Size(110, 13);
            this.lbl_MinPeakHeight.TabIndex = 1;
            this.lbl_MinPeakHeight.Text = "Minimum Peak Height";
            // 
            // lbl_xAxisRange
            // 
            this.lbl_xAxisRange.AutoSize = true;
            this.lbl_xAxisRange.Location = new System.Drawing.Point(73, 149);
            this.lbl_xAxisRange.Name = "lbl_xAxisRange";
            this.lbl_xAxisRange.Size = new System.Drawing.Size(95, 13);
            this.lbl_xAxisRange.TabIndex = 2;
            this.lbl_xAxisRange.Text = "Wavelength range";
            // 
            // lbl_thresholdUnit
            // 
            this.lbl_thresholdUnit.AutoSize = true;
            this.lbl_thresholdUnit.Location = new System.Drawing.Point(299, 71);
            this.lbl_thresholdUnit.Name = "lbl_thresholdUnit";
            this.lbl_thresholdUnit.Size = new System.Drawing.Size(35, 13);
            this.lbl_thresholdUnit.TabIndex = 3;
            this.lbl_thresholdUnit.Text = "label1";
            // 
            // nud_threshold
            // 
            this.nud_threshold.DecimalPlaces = 2;
            this.nud_threshold.Location = new System.Drawing.Point(201, 67);
            this.nud_threshold.Name = "nud_threshold";
            this.nud_threshold.Size = new System.Drawing.Size(92, 20);
            this.nud_threshold.TabIndex = 4;
            this.nud_threshold.Leave += new System.EventHandler(this.nud_threshold_Leave);
            this.nud_threshold.LostFocus += new System.EventHandler(this.nud_threshold_Leave);
            // 
            // nud_minPeakHeight
            // 
            this.nud_minPeakHeight.DecimalPlaces = 2;
            this.nud_minPeakHeight.Location = new System.Drawing.Point(201, 106);
            this.nud_minPeakHeight.Name = "nud_minPeakHeight";
            this.nud_minPeakHeight.Size = new System.Drawing.Size(92, 20);
            this.nud_minPeakHeight.TabIndex = 5;
            this.nud_minPeakHeight.Leave += new System.EventHandler(this.nud_minPeakHeight_Leave);
            this.nud_minPeakHeight.LostFocus += new System.EventHandler(this.nud_minPeakHeight_Leave);
            // 
            // lbl_minPeakHeightUnit
            // 
            this.lbl_minPeakHeightUnit.AutoSize = true;
            this.lbl_minPeakHeightUnit.Location = new System.Drawing.Point(299, 110);
            this.lbl_minPeakHeightUnit.Name = "lbl_minPeakHeightUnit";
            this.lbl_minPeakHeightUnit.Size = new System.Drawing.Size(20, 13);
            this.lbl_minPeakHeightUnit.TabIndex = 6;
            this.lbl_minPeakHeightUnit.Text = "dB";
            // 
            // nud_xMin
            // 
            this.nud_xMin.DecimalPlaces = 3;
            this.nud_xMin.Location = new System.Drawing.Point(201, 145);
            this.nud_xMin.Name = "nud_xMin";
            this.nud_xMin.Size = new System.Drawing.Size(92, 20);
            this.nud_xMin.TabIndex = 7;
            this.nud_xMin.Leave += new System.EventHandler(this.nud_xMin_Leave);
            this.nud_xMin.LostFocus += new System.EventHandler(this.nud_xMin_Leave);
            // 
            // nud_xMax
            // 
            this.nud_xMax.DecimalPlaces = 3;
            this.nud_xMax.Location = new System.Drawing.Point(320, 145);
            this.nud_xMax.Name = "nud_xMax";
            this.nud_xMax.Size = new System.Drawing.Size(92, 20);
            this.nud_xMax.TabIndex = 8;
            this.nud_xMax.Leave += new System.EventHandler(this.nud_xMax_Leave);
            this.nud_xMax.LostFocus += new System.EventHandler(this.nud_xMax_Leave);
            // 
            // lbl_xAxisUnit
            // 
            this.lbl_xAxisUnit.AutoSize = true;
            this.lbl_xAxisUnit.Location = new System.Drawing.Point(419, 149);
            this.lbl_xAxisUnit.Name = "lbl_xAxisUnit";
            this.lbl_xAxisUnit.Size = new System.Drawing.Size(35, 13);
            this.lbl_xAxisUnit.TabIndex = 9;
            this.lbl_xAxisUnit.Text = "label3";
            // 
            // cb_thresholdUnit
            // 
            this.cb_thresholdUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_thresholdUnit.FormattingEnabled = true;
            this.cb_thresholdUnit.Items.AddRange(new object[] {
            "pW",
            "nW",
            "µW",
            "mW"});
            this.cb_thresholdUnit.Location = new System.Drawing.Point(360, 67);
            this.cb_thresholdUnit.Name = "cb_thresholdUnit";
            this.cb_thresholdUnit.Size = new System.Drawing.Size(60, 21);
            this.cb_thresholdUnit.TabIndex = 10;
            // 
            // lbl_to
            // 
            this.lbl_to.AutoSize = true;
            this.lbl_to.Location = new System.Drawing.Point(299, 149);
            this.lbl_to.Name = "lbl_to";
            this.lbl_to.Size = new System.Drawing.Size(16, 13);
            this.lbl_to.TabIndex = 11;
            this.lbl_to.Text = "->";
            // 
            // ballon_inputError
            // 
            this.ballon_inputError.IsBalloon = true;
            this.ballon_inputError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.ballon_inputError.ToolTipTitle = "Error in input";
            // 
            // SettingsPanel_PeakTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_to);
            this.Controls.Add(this.cb_thresholdUnit);
            this.Controls.Add(this.lbl_xAxisUnit);
            this.Controls.Add(this.nud_xMax);
            this.Controls.Add(this.nud_xMin);
            this.Controls.Add(this.lbl_minPeakHeightUnit);
            this.Controls.Add(this.nud_minPeakHeight);
            this.Controls.Add(this.nud_threshold);
            this.Controls.Add(this.lbl_thresholdUnit);
            this.Controls.Add(this.lbl_xAxisRange);
            this.Controls.Add(this.lbl_MinPeakHeight);
            this.Controls.Add(this.lbl_Threshold);
            this.Name = "SettingsPanel_PeakTrack";
            this.Size = new System.Drawing.Size(507, 244);
            this.Load += new System.EventHandler(this.SettingsPanel_PeakTrack_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minPeakHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_xMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_xMax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Class 'SettingsPanel_PeakTrack' private functions 

        # region Clean up any resources being used

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The finally block ensures base.Dispose(true) still runs if disposing the components
            // throws.
            if (disposing)
            {
                // release my resources
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion Clean up any resources being used
    }
}

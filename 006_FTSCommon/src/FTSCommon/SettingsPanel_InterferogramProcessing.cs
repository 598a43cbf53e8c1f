/*
 * Moves interferogram-processing settings between the public fields and the panel's WinForms
 * controls. StoreValuesToDialog first calls InitControls to fill the apodization list and set the
 * OPD ranges, then pushes the field values into the controls; ReadValuesFromDialog copies the
 * control state back into the fields. The two event handlers keep the OPD spinners enabled in step
 * with the cut checkbox and reconfigure the smoothing parameter spinners from the selected
 * SmoothType. The apodization list is filled only in InitControls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTSCommon
{
    internal partial class SettingsPanel_InterferogramProcessing : OSASettingsPanel
    {
        public SettingsPanel_InterferogramProcessing()
        {
            InitializeComponent();
            // InitControls reads this flag to decide whether the apodization combo and the cut
            // checkbox can be edited.
            m_IsReadOnly = false;
        }

        public override void ReadValuesFromDialog()
        {
            Value_ApodizationType = (UInt16)cbApodisation.SelectedIndex;

            Enable_CutInterferogram = cbCutInterferogram.Checked;
            if (cbCutInterferogram.Checked)
            {
                // The spinner holds the total OPD in mm; d * 0.05 halves it and converts mm to cm,
                // so 20 mm becomes -1 cm to +1 cm, centred on zero.
                Double d = (Double)nudTotalOPD.Value;
                CutInterferogram_MinOPD_cm = d * -0.05;
                CutInterferogram_MaxOPD_cm = d * 0.05;
            }
            else
            {
                // With cutting off, both limits are zero, and StoreValuesToDialog then derives a
                // total of 0, which is clamped up to 0.01.
                CutInterferogram_MinOPD_cm = 0;
                CutInterferogram_MaxOPD_cm = 0;
            }

            // Index 0 ("None") and -1 (no selection) both count as no smoothing, so the type and
            // both parameters are zeroed.
            if (cbISmoothType.SelectedIndex > 0)
            {
                Value_SmoothType = (UInt16)cbISmoothType.SelectedIndex;
                // Decimal.ToInt32 truncates toward zero before the unsigned cast.
                Value_SmoothParam1 = (UInt32)(Decimal.ToInt32(nudISmoothParam1.Value));
                Value_SmoothParam2 = (UInt32)(Decimal.ToInt32(nudISmoothParam2.Value));
            }
            else
            {
                Value_SmoothType = 0;
                Value_SmoothParam1 = 0;
                Value_SmoothParam2 = 0;
            }
        }

        public override void StoreValuesToDialog()
        {
            InitControls();

            this.cbApodisation.SelectedIndex = Value_ApodizationType;

            this.cbCutInterferogram.Checked = Enable_CutInterferogram;

            // Setting the index fires cbISmoothType_SelectedIndexChanged, which resets the spinner
            // ranges and parameter 1's default, so the stored parameters must be assigned after
            // this line.
            this.cbISmoothType.SelectedIndex = Value_SmoothType;

            nudISmoothParam1.Value = Value_SmoothParam1;
            nudISmoothParam2.Value = Value_SmoothParam2;

            // Reverses ReadValuesFromDialog: (1 - (-1)) cm * 10 = 20 mm. It is clamped because
            // assigning a NumericUpDown value outside Minimum..Maximum throws.
            Decimal new_total = (Decimal)((CutInterferogram_MaxOPD_cm - CutInterferogram_MinOPD_cm) * 10);
            new_total = Math.Min(Math.Max(new_total, nudTotalOPD.Minimum), nudTotalOPD.Maximum);
            this.nudTotalOPD.Value = new_total;
        }

        public UInt16 Value_ApodizationType;

        public Boolean Enable_CutInterferogram;
        public Double CutInterferogram_MinOPD_cm;
        public Double CutInterferogram_MaxOPD_cm;

        public UInt16 Value_SmoothType;
        public UInt32 Value_SmoothParam1;
        public UInt32 Value_SmoothParam2;

        private void cbCutInterferogram_CheckedChanged(object sender, EventArgs e)
        {
            // The min/max spinners are toggled too, though the designer keeps them hidden.
            nudTotalOPD.Enabled = cbCutInterferogram.Checked;
            nudMinOPD.Enabled = cbCutInterferogram.Checked;
            nudMaxOPD.Enabled = cbCutInterferogram.Checked;
        }

        private void cbISmoothType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "None", "Binomial", "Savitsky-Golay", "Fourier", "Moving Average", "Gaussian"
            if ((cbISmoothType.SelectedIndex != -1) && (cbISmoothType.SelectedIndex != 0))
            {
                // non zero smoothing - all properties are valid
                nudISmoothParam1.Enabled = true;
                nudISmoothParam2.Enabled = true;
                lbl_IParam1.Enabled = true;
                lbl_IParam2.Enabled = true;

                // get the actual object
                SmoothType st = SmoothTypes.GetInstance((UInt16)this.cbISmoothType.SelectedIndex);

                // update the labels
                lbl_IParam1.Text = st.GetParameterDescription(0);
                lbl_IParam2.Text = st.GetParameterDescription(1);

                // update the numericalUpDowns
                nudISmoothParam1.Minimum = (Decimal)(st.GetParameterMinimumValue(0));
                nudISmoothParam1.Increment = (Decimal)(st.GetParameterValueIncrement(0));
                nudISmoothParam1.Maximum = (Decimal)(st.GetParameterMaximumValue(0));
                nudISmoothParam1.Value = (Decimal)(st.GetParameterDefaultValue(0));

                nudISmoothParam2.Minimum = (Decimal)(st.GetParameterMinimumValue(1));
                nudISmoothParam2.Increment = (Decimal)(st.GetParameterValueIncrement(1));
                nudISmoothParam2.Maximum = (Decimal)(st.GetParameterMaximumValue(1));
            }
            else
            {
                // disable 'parameter 1' and 'parameter 2' modifications for all its subproperties               
                nudISmoothParam1.Enabled = false;
                nudISmoothParam2.Enabled = false;
                lbl_IParam1.Enabled = false;
                lbl_IParam2.Enabled = false;
            }
        }

        private void SettingsPanel_InterferogramProcessing_Load(object sender, EventArgs e)
        {
        }

        private void InitControls()
        {
            const Double OPDmin = -80.0;
            const Double OPDmax = 80.0;
            const Double deltaOPD = 0.01;

            String[] apodTypes = new String[12];
            // The combo position is stored as Value_ApodizationType, so entry i must be the name
            // for type i.
            for (byte i = 0; i < 12; i++)
                apodTypes[i] = ApodisationTypes.GetApodizationTypeName(i);

            cbApodisation.Items.Clear();
            cbApodisation.Items.AddRange(apodTypes);
            cbApodisation.SelectedIndex = 0;

            cbApodisation.Enabled = !m_IsReadOnly;
            cbCutInterferogram.Enabled = !m_IsReadOnly;

            // OPD
            nudMinOPD.Minimum = (Decimal)OPDmin;
            nudMinOPD.Maximum = (Decimal)OPDmax;

            nudMaxOPD.Minimum = (Decimal)OPDmin;
            nudMaxOPD.Maximum = (Decimal)OPDmax;

            nudTotalOPD.Minimum = (Decimal)deltaOPD;
            nudTotalOPD.Maximum = (Decimal)OPDmax;

            // Smoothing stays disabled here, so a stored type is displayed but the user cannot
            // change it.
            cbISmoothType.Enabled = false;
        }
    }
}

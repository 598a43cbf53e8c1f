/*
 * Dialog that asks for a wavenumber range in two numeric boxes with one decimal place, preset to
 * 4000 and 11000. Pressing OK copies both values into the public fields and sets result to OK.
 * Cancel, Escape or closing the window leaves result at Cancel and leaves the fields untouched.
 * The caller reads result and then the two fields once the dialog has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// Asks for the wavenumber range of the instrument that recorded an interferogram. The answer
    /// is in result, m_minWavenumber and m_maxWavenumber.
    /// </summary>
    class QueryInstrumentPropertiesDlg : FTSGUIDialog
    {
        /// <summary>
        /// Starts as Cancel, and only btn_Ok_Click changes it, so result reads OK only after the OK
        /// button has run.
        /// </summary>
        public DialogResult result = DialogResult.Cancel;
        public float m_minWavenumber;
        public float m_maxWavenumber;
        private NumericUpDown nud_Min = new NumericUpDown();
        private NumericUpDown nud_Max = new NumericUpDown();

        public QueryInstrumentPropertiesDlg()
        {
            Label lbl_Min = new Label(), lbl_Max = new Label();
            Button btn_Ok = new Button(), btn_Cancel = new Button();
            this.Text = "Instrument Properties";
            this.ClientSize = new Size(300, 110);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            lbl_Min.SetBounds(10, 12, 160, 20);
            lbl_Min.Text = "Minimum wavenumber [cm⁻¹]";
            lbl_Max.SetBounds(10, 42, 160, 20);
            lbl_Max.Text = "Maximum wavenumber [cm⁻¹]";
            foreach (NumericUpDown nud in new NumericUpDown[] { nud_Min, nud_Max })
            {
                // Both boxes get the larger limit before their values are set. A NumericUpDown
                // throws when Value goes past Maximum, and its default Maximum of 100 is below the
                // 4000 and 11000 presets.
                nud.Maximum = 100000;
                nud.DecimalPlaces = 1;
            }
            nud_Min.SetBounds(180, 10, 110, 20);
            nud_Min.Value = 4000;
            nud_Max.SetBounds(180, 40, 110, 20);
            nud_Max.Value = 11000;
            btn_Ok.SetBounds(134, 75, 75, 25);
            btn_Ok.Text = "OK";
            btn_Ok.Click += new EventHandler(this.btn_Ok_Click);
            btn_Cancel.SetBounds(215, 75, 75, 25);
            btn_Cancel.Text = "Cancel";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btn_Ok;
            this.CancelButton = btn_Cancel;
            this.Controls.AddRange(new Control[] { lbl_Min, nud_Min, lbl_Max, nud_Max, btn_Ok, btn_Cancel });
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // The decimal box values are narrowed to float, so 4000.0 becomes 4000f.
            m_minWavenumber = (float)nud_Min.Value;
            m_maxWavenumber = (float)nud_Max.Value;
            result = DialogResult.OK;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

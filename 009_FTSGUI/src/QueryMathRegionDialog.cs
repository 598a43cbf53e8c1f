/*
 * Dialog that asks for the x range a trace operation works on, offering four mutually exclusive
 * choices. Before showing it, the caller sets spec, the displayed range and optionally the marker
 * range. On Load, the marker choice is enabled only when m_markerLow is a number, and the typed
 * boxes are prefilled with the displayed range. OK copies the low and high ends of the chosen
 * range into m_selectedLowX and m_selectedHighX.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Asks for the x range a trace operation works on: the entire trace, the range between the
    /// two line markers (when the caller gave it), the displayed range, or a typed range. The
    /// answer is in m_selectedLowX and m_selectedHighX.
    /// </summary>
    class QueryMathRegionDialog : FTSGUIDialog
    {
        /// <summary>
        /// NaN means the caller gave no marker range. Only m_markerLow is tested, so a caller that
        /// sets it must set m_markerHigh too.
        /// </summary>
        public double m_markerLow = double.NaN;
        public double m_markerHigh = double.NaN;
        public double m_displayedLowX;
        public double m_displayedHighX;
        public ISpectrum spec;
        public double m_selectedLowX;
        public double m_selectedHighX;

        /// <summary>
        /// All four radio buttons share one container, so checking one clears the others. rb_Entire
        /// starts checked, so exactly one is checked when OK is pressed.
        /// </summary>
        private RadioButton rb_Entire = new RadioButton(), rb_Markers = new RadioButton(), rb_Display = new RadioButton(), rb_User = new RadioButton();
        private NumericUpDown nud_Low = new NumericUpDown(), nud_High = new NumericUpDown();

        public QueryMathRegionDialog()
        {
            Button btn_Ok = new Button(), btn_Cancel = new Button();
            this.Text = "Region";
            this.ClientSize = new Size(300, 175);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            rb_Entire.SetBounds(10, 10, 280, 20);
            rb_Entire.Text = "Entire trace";
            rb_Entire.Checked = true;
            rb_Markers.SetBounds(10, 35, 280, 20);
            rb_Markers.Text = "Between line markers";
            rb_Display.SetBounds(10, 60, 280, 20);
            rb_Display.Text = "Displayed range";
            rb_User.SetBounds(10, 85, 120, 20);
            rb_User.Text = "From - to";
            foreach (NumericUpDown nud in new NumericUpDown[] { nud_Low, nud_High })
            {
                // The limits of plus and minus one million with three decimals bound what can be
                // typed for the From - to choice.
                nud.Minimum = -1000000;
                nud.Maximum = 1000000;
                nud.DecimalPlaces = 3;
            }
            nud_Low.SetBounds(130, 85, 75, 20);
            nud_High.SetBounds(215, 85, 75, 20);
            btn_Ok.SetBounds(134, 140, 75, 25);
            btn_Ok.Text = "OK";
            btn_Ok.Click += new EventHandler(this.btn_Ok_Click);
            btn_Cancel.SetBounds(215, 140, 75, 25);
            btn_Cancel.Text = "Cancel";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btn_Ok;
            this.CancelButton = btn_Cancel;
            this.Controls.AddRange(new Control[] { rb_Entire, rb_Markers, rb_Display, rb_User, nud_Low, nud_High, btn_Ok, btn_Cancel });
            this.Load += new EventHandler(this.QueryMathRegionDialog_Load);
        }

        private void QueryMathRegionDialog_Load(object sender, EventArgs e)
        {
            rb_Markers.Enabled = !double.IsNaN(m_markerLow);
            // The prefill runs in Load and not in the constructor, so it picks up the displayed
            // range the caller set after construction.
            WinFormUtil.SetValueOfNud(nud_Low, (decimal)m_displayedLowX);
            WinFormUtil.SetValueOfNud(nud_High, (decimal)m_displayedHighX);
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Entire needs spec to be set and reads its XMin and XMax. The markers branch is only
            // reachable when Load enabled that choice. The typed range is taken as entered, in the
            // order of the two boxes.
            if (rb_Entire.Checked) { m_selectedLowX = spec.XMin; m_selectedHighX = spec.XMax; }
            else if (rb_Markers.Checked) { m_selectedLowX = m_markerLow; m_selectedHighX = m_markerHigh; }
            else if (rb_Display.Checked) { m_selectedLowX = m_displayedLowX; m_selectedHighX = m_displayedHighX; }
            else { m_selectedLowX = (double)nud_Low.Value; m_selectedHighX = (double)nud_High.Value; }
            // This is set only here, so any other way of closing leaves the result at Cancel and
            // the selected fields unchanged.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

/*
 * Builds a fixed-size trace math dialog in code, with the controller's explanation, a list
 * choosing the output trace, an expression box and OK/Cancel buttons. After the dialog closes with
 * OK, the caller reads ExpressionToCalculate and SelectedOutputTrace. FixedOutputTrace can lock
 * the output choice. Configuration saves and restores both entries as XML, and OK closes the
 * dialog only once the controller accepts the expression for the chosen trace.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Asks for a trace math expression and the trace that receives its result. OK is accepted
    /// only for an expression the controller can parse.
    /// </summary>
    class AdvancedMathWindow : FTSGUIDialog
    {
        private AdvancedTraceMathController m_controller;
        private Label lbl_Explanation = new Label();
        private TextBox tb_Expression = new TextBox();
        private ComboBox cb_OutputTrace = new ComboBox();
        private Button btn_Ok = new Button();
        private Button btn_Cancel = new Button();

        public AdvancedMathWindow(TraceCollection traces, AdvancedTraceMathController controller)
        {
            m_controller = controller;
            this.Text = "Trace Math";
            this.ClientSize = new Size(420, 210);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            lbl_Explanation.SetBounds(10, 10, 400, 100);
            lbl_Explanation.Text = controller.GetExplanationString();
            cb_OutputTrace.SetBounds(10, 118, 80, 21);
            cb_OutputTrace.DropDownStyle = ComboBoxStyle.DropDownList;
            // There is one entry per trace, so list index i stands for trace index i, labelled by
            // Trace.GetLetterStringFromIndex.
            for (uint i = 0; i < traces.Count(); i++)
            {
                cb_OutputTrace.Items.Add(Trace.GetLetterStringFromIndex(i) + " =");
            }
            // This needs at least one trace, because setting index 0 on an empty list throws
            // ArgumentOutOfRangeException.
            cb_OutputTrace.SelectedIndex = 0;
            tb_Expression.SetBounds(100, 118, 310, 21);
            btn_Ok.SetBounds(254, 170, 75, 25);
            btn_Ok.Text = "OK";
            // OK has no DialogResult of its own, so a click or Enter (via AcceptButton) runs
            // btn_Ok_Click, which sets the result only after validation.
            btn_Ok.Click += new EventHandler(this.btn_Ok_Click);
            btn_Cancel.SetBounds(335, 170, 75, 25);
            btn_Cancel.Text = "Cancel";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btn_Ok;
            this.CancelButton = btn_Cancel;
            this.Controls.AddRange(new Control[] { lbl_Explanation, cb_OutputTrace, tb_Expression, btn_Ok, btn_Cancel });
        }

        public bool FixedOutputTrace
        {
            set { cb_OutputTrace.Enabled = !value; }
        }

        public int SelectedOutputTrace
        {
            get { return cb_OutputTrace.SelectedIndex; }
            // An index past the end is capped to the last entry; for example, 5 with three traces
            // selects index 2.
            set { cb_OutputTrace.SelectedIndex = Math.Min(value, cb_OutputTrace.Items.Count - 1); }
        }

        public string ExpressionToCalculate
        {
            get { return tb_Expression.Text; }
        }

        /// <summary>
        /// The last expression and output trace, kept in the user settings between uses.
        /// </summary>
        public XElement Configuration
        {
            get
            {
                return new XElement("AdvancedMathWindow",
                                    new XElement("Expression", tb_Expression.Text),
                                    new XElement("OutputTrace", SelectedOutputTrace));
            }
            set
            {
                if (null == value)
                    return;
                XElement expression = value.Element("Expression");
                XElement outputTrace = value.Element("OutputTrace");
                if (null != expression)
                    tb_Expression.Text = expression.Value;
                // A locked output trace is not replaced by the stored one.
                if (null != outputTrace && cb_OutputTrace.Enabled)
                    SelectedOutputTrace = Int32.Parse(outputTrace.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // When validation fails, the dialog stays open with the entered text so it can be
            // corrected.
            if (!m_controller.CanParseExpression(tb_Expression.Text, SelectedOutputTrace))
            {
                MessageBox.Show("The expression cannot be calculated. Please check it.", "Trace Math", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

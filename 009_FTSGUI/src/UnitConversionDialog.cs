/*
 * Converts a typed number from one unit to another chosen in two lists and shows the result in a
 * label, recomputing it whenever a unit, the value or the position text changes. Choosing a mode
 * sets the controller's mode and refills both unit lists. Each input change then parses the texts
 * and stores them with the chosen units in the controller's fields, and converts with them. In
 * resolution mode the width is converted through its two edges around the position. Unparsable
 * input blanks the result, and a ConversionException shows its message instead.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Converts a value between x-axis units, between power units, or a resolution (a width at a
    /// given position, both in the source unit) between x-axis units. The result follows every
    /// change of the inputs.
    /// </summary>
    class UnitConversionDialog : FTSGUIDialog
    {
        /// <summary>
        /// Carries the state every conversion reads: the mode, the from and to units, the parsed
        /// value and position, and env.
        /// </summary>
        private UnitConversionDialogController m_logic = new UnitConversionDialogController();
        private ComboBox cb_Mode = new ComboBox();
        private ComboBox cb_From = new ComboBox();
        private ComboBox cb_To = new ComboBox();
        private TextBox tb_Value = new TextBox();
        private TextBox tb_At = new TextBox();
        private Label lbl_At = new Label();
        private Label lbl_Result = new Label();

        public UnitConversionDialog()
        {
            this.Text = "Unit Conversion";
            this.ClientSize = new Size(330, 130);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            cb_Mode.SetBounds(10, 10, 310, 21);
            cb_Mode.DropDownStyle = cb_From.DropDownStyle = cb_To.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_Mode.Items.AddRange(new object[] { "Position (x-axis units)", "Power (y-axis units)", "Resolution (x-axis units)" });
            tb_Value.SetBounds(10, 40, 150, 21);
            cb_From.SetBounds(170, 40, 150, 21);
            lbl_At.SetBounds(10, 70, 30, 21);
            lbl_At.Text = "at";
            tb_At.SetBounds(40, 70, 120, 21);
            tb_At.Text = "1550";
            lbl_Result.SetBounds(10, 100, 150, 21);
            lbl_Result.BorderStyle = BorderStyle.Fixed3D;
            cb_To.SetBounds(170, 100, 150, 21);
            cb_Mode.SelectedIndexChanged += new EventHandler(this.cb_Mode_SelectedIndexChanged);
            cb_From.SelectedIndexChanged += new EventHandler(this.OnInputChanged);
            cb_To.SelectedIndexChanged += new EventHandler(this.OnInputChanged);
            tb_Value.TextChanged += new EventHandler(this.OnInputChanged);
            tb_At.TextChanged += new EventHandler(this.OnInputChanged);
            this.Controls.AddRange(new Control[] { cb_Mode, tb_Value, cb_From, lbl_At, tb_At, lbl_Result, cb_To });
            // Set only after the handlers are attached, so that this fires the mode handler; until
            // then both unit lists are empty.
            cb_Mode.SelectedIndex = 0;
        }

        private void cb_Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is power; indices 0 and 2, position and resolution, both use the x-axis unit
            // list.
            bool power = (1 == cb_Mode.SelectedIndex);
            if (power) m_logic.SetToYAxisUnitMode();
            else if (0 == cb_Mode.SelectedIndex) m_logic.SetToXAxisUnitMode();
            else m_logic.SetToResolutionUnitMode();
            lbl_At.Visible = tb_At.Visible = (2 == cb_Mode.SelectedIndex);
            string[] units = power ? m_logic.GetYAxisUnitList() : m_logic.GetXAxisUnitList();
            cb_From.Items.Clear();
            cb_To.Items.Clear();
            cb_From.Items.AddRange(units);
            cb_To.Items.AddRange(units);
            // nm (air) to cm-1, or mW to dBm
            cb_From.SelectedIndex = power ? 0 : 1;
            cb_To.SelectedIndex = power ? 1 : 0;
        }

        private void OnInputChanged(object sender, EventArgs e)
        {
            // While the lists are refilled, cb_From gets its selection first and fires this
            // handler while cb_To is still at -1, so only the second assignment computes a result.
            if (cb_From.SelectedIndex < 0 || cb_To.SelectedIndex < 0)
                return;
            bool power = (1 == cb_Mode.SelectedIndex);
            m_logic.m_unitFrom = power ? m_logic.ConvertYAxisUnitIndexToUnit(cb_From.SelectedIndex) : m_logic.ConvertXAxisUnitIndexToUnit(cb_From.SelectedIndex);
            m_logic.m_unitTo = power ? m_logic.ConvertYAxisUnitIndexToUnit(cb_To.SelectedIndex) : m_logic.ConvertXAxisUnitIndexToUnit(cb_To.SelectedIndex);
            // The position text is parsed in every mode, including those where it is hidden.
            if (!Double.TryParse(tb_Value.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out m_logic.m_inputValue)
                || !Double.TryParse(tb_At.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out m_logic.m_resolutionAt))
            {
                lbl_Result.Text = "";
                return;
            }
            try
            {
                double result;
                if (2 == cb_Mode.SelectedIndex)
                {
                    // The width is mapped through both of its edges around the position.
                    double half = m_logic.m_inputValue / 2.0;
                    // Example: width 0.2 at 1550 converts the edges 1550.1 and 1549.9; the
                    // absolute difference keeps the width positive even for a target unit that
                    // falls as the source rises.
                    result = Math.Abs(m_logic.m_unitTo.ConvertValueTo(m_logic.m_resolutionAt + half, m_logic.m_unitFrom, m_logic.env)
                                    - m_logic.m_unitTo.ConvertValueTo(m_logic.m_resolutionAt - half, m_logic.m_unitFrom, m_logic.env));
                }
                else
                {
                    result = m_logic.m_unitTo.ConvertValueTo(m_logic.m_inputValue, m_logic.m_unitFrom, m_logic.env);
                }
                // Seven significant digits, in the invariant format used for parsing.
                lbl_Result.Text = result.ToString("G7", CultureInfo.InvariantCulture);
            }
            catch (ConversionException ex)
            {
                lbl_Result.Text = ex.Message;
            }
        }
    }
}

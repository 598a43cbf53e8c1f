/*
 * A modal dialog that asks the user for one answer, either a pick from a combo box, a number from
 * a numeric box with arrow buttons, or free text. Each kind of input sits on its own page of a tab
 * control whose button-style tab strip is set one pixel high, so pages are chosen only through
 * Mode, which calls UpdateControls. On_Show then focuses the control on that page. The caller sets
 * Query, the value properties and Mode, shows the dialog, and after OK reads SelectedValue or
 * SelectedString.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    public class QuerySelectionDialog : Form
    {
        public QuerySelectionDialog()
        {
            InitializeComponent();
            // Minus one marks no selection, and RegisterElements uses this value as the starting
            // combo index.
            m_selectedValue = -1;
            m_selectedString = "";

            // Setting the field rather than Mode skips UpdateControls, so the designer's first
            // page, the combo box, stays shown.
            m_mode = 1;
            m_smallIncrement = 1;
            m_largeIncrement = 10;
        }

        #region Component Designer generated code

        ///
        /// Required designer variable.
        ///
        private System.ComponentModel.IContainer components = null;

        /**
         * Clean up any resources being used.
         **/
        override protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            else
                base.Dispose(disposing);
        }

        /**
         * Required method for Designer support - do not modify
         * the contents of this method with the code editor.
         * */
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuerySelectionDialog));
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.textBox = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.numericBox = new NumericBox.NumericBoxControl();
            this.btnDown = new System.Windows.Forms.Button();
            this.ArrowImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnUpUp = new System.Windows.Forms.Button();
            this.btnDownDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelString = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.page_ComboBox = new System.Windows.Forms.TabPage();
            this.page_IntegerSelect = new System.Windows.Forms.TabPage();
            this.page_StringQuery = new System.Windows.Forms.TabPage();
            this.panel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelString.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.page_ComboBox.SuspendLayout();
            this.page_IntegerSelect.SuspendLayout();
            this.page_StringQuery.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(6, 22);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(268, 21);
            this.comboBox.TabIndex = 0;
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(6, 22);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(268, 21);
            this.textBox.TabIndex = 0;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(155, 102);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(236, 102);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // numericBox
            // 
            this.numericBox.DecimalPlaces = ((uint)(3u));
            this.numericBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericBox.Location = new System.Drawing.Point(15, 17);
            this.numericBox.Maximum = 1e+99;
            this.numericBox.Minimum = -1e+99;
            this.numericBox.Name = "numericBox";
            this.numericBox.Size = new System.Drawing.Size(121, 31);
            this.numericBox.TabIndex = 4;
            this.numericBox.Value = 0;
            // 
            // btnDown
            // 
            this.btnDown.ImageIndex = 2;
            this.btnDown.ImageList = this.ArrowImageList;
            this.btnDown.Location = new System.Drawing.Point(142, 35);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(25, 25);
            this.btnDown.TabIndex = 6;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // ArrowImageList
            // 
            this.ArrowImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ArrowImageList.ImageStream")));
            this.ArrowImageList.TransparentColor = System.Drawing.Color.Silver;
            this.ArrowImageList.Images.SetKeyName(0, "UpArrow.bmp");
            this.ArrowImageList.Images.SetKeyName(1, "UpUpArrow.bmp");
            this.ArrowImageList.Images.SetKeyName(2, "DownArrow.bmp");
            this.ArrowImageList.Images.SetKeyName(3, "DownDownArrow.bmp");
            // 
            // btnUpUp
            // 
            this.btnUpUp.ImageIndex = 1;
            this.btnUpUp.ImageList = this.ArrowImageList;
            this.btnUpUp.Location = new System.Drawing.Point(172, 5);
            this.btnUpUp.Name = "btnUpUp";
            this.btnUpUp.Size = new System.Drawing.Size(25, 25);
            this.btnUpUp.TabIndex = 7;
            this.btnUpUp.UseVisualStyleBackColor = true;
            this.btnUpUp.Click += new System.EventHandler(this.btnUpUp_Click);
            // 
            // btnDownDown
            // 
            this.btnDownDown.ImageIndex = 3;
            this.btnDownDown.ImageList = this.ArrowImageList;
            this.btnDownDown.Location = new System.Drawing.Point(172, 35);
            this.btnDownDown.Name = "btnDownDown";
            this.btnDownDown.Size = new System.Drawing.Size(25, 25);
            this.btnDownDown.TabIndex = 8;
            this.btnDownDown.UseVisualStyleBackColor = true;
            this.btnDownDown.Click += new System.EventHandler(this.btnDownDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.ImageIndex = 0;
            this.btnUp.ImageList = this.ArrowImageList;
            this.btnUp.Location = new System.Drawing.Point(142, 5);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(25, 25);
            this.btnUp.TabIndex = 9;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.numericBox);
            this.panel.Controls.Add(this.btnUp);
            this.panel.Controls.Add(this.btnDown);
            this.panel.Controls.Add(this.btnDownDown);
            this.panel.Controls.Add(this.btnUpUp);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(3, 3);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(290, 73);
            this.panel.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.comboBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(296, 73);
            this.panel2.TabIndex = 11;
            // 
            // panelString
            // 
            this.panelString.Controls.Add(this.textBox);
            this.panelString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelString.Location = new System.Drawing.Point(3, 3);
            this.panelString.Name = "panelString";
            this.panelString.Size = new System.Drawing.Size(296, 73);
            this.panelString.TabIndex = 11;
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabControl.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabControl.Controls.Add(this.page_ComboBox);
            this.tabControl.Controls.Add(this.page_IntegerSelect);
            this.tabControl.Controls.Add(this.page_StringQuery);
            this.tabControl.Location = new System.Drawing.Point(7, 9);
            this.tabControl.ItemSize = new System.Drawing.Size(0, 1);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(352, 87);
            this.tabControl.TabIndex = 12;
            // 
            // page_ComboBox
            // 
            this.page_ComboBox.Controls.Add(this.panel2);
            this.page_ComboBox.Location = new System.Drawing.Point(4, 4);
            this.page_ComboBox.Name = "page_ComboBox";
            this.page_ComboBox.Padding = new System.Windows.Forms.Padding(3);
            this.page_ComboBox.Size = new System.Drawing.Size(302, 79);
            this.page_ComboBox.TabIndex = 0;
            this.page_ComboBox.Text = "Select";
            this.page_ComboBox.UseVisualStyleBackColor = true;
            // 
            // page_IntegerSelect
            // 
            this.page_IntegerSelect.Controls.Add(this.panel);
            this.page_IntegerSelect.Location = new System.Drawing.Point(4, 4);
            this.page_IntegerSelect.Name = "page_IntegerSelect";
            this.page_IntegerSelect.Padding = new System.Windows.Forms.Padding(3);
            this.page_IntegerSelect.Size = new System.Drawing.Size(296, 79);
            this.page_IntegerSelect.TabIndex = 1;
            this.page_IntegerSelect.Text = "Value";
            this.page_IntegerSelect.UseVisualStyleBackColor = true;
            // 
            // page_StringQuery
            // 
            this.page_StringQuery.Controls.Add(this.panelString);
            this.page_StringQuery.Location = new System.Drawing.Point(4, 4);
            this.page_StringQuery.Name = "page_StringQuery";
            this.page_StringQuery.Padding = new System.Windows.Forms.Padding(3);
            this.page_StringQuery.Size = new System.Drawing.Size(296, 79);
            this.page_StringQuery.TabIndex = 1;
            this.page_StringQuery.Text = "String";
            this.page_StringQuery.UseVisualStyleBackColor = true;
            // 
            // QuerySelectionDialog
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(313, 128);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuerySelectionDialog";
            this.Text = "Text";
            this.Shown += new System.EventHandler(this.On_Show);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelString.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.page_ComboBox.ResumeLayout(false);
            this.page_IntegerSelect.ResumeLayout(false);
            this.page_StringQuery.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ComboBox comboBox;
        private Button btn_OK;
        private Button btn_Cancel;
        private NumericBox.NumericBoxControl numericBox;
        private Button btnDown;
        private Button btnUpUp;
        private Button btnDownDown;
        private Button btnUp;
        private ImageList ArrowImageList;
        private Panel panel;
        private TextBox textBox;
        private Panel panel2;
        private Panel panelString;
        private TabControl tabControl;
        private TabPage page_ComboBox;
        private TabPage page_IntegerSelect;
        private TabPage page_StringQuery;

        #endregion

        /// <summary>
        /// The query text is the window caption.
        /// </summary>
        [Category("Properties")]
        [Description("Query")]
        public string Query
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Holds the combo index in mode 1 and the number in modes 2 and 4, and UpdateControls
        /// copies it into the numeric box, so set it before Mode.
        /// </summary>
        private double m_selectedValue;
        [Category("Properties")]
        [Description("Selected Item")]
        public double SelectedValue
        {
            get { return m_selectedValue; }
            set { m_selectedValue = value; }
        }

        private string m_selectedString;
        [Category("Properties")]
        [Description("Selected Item")]
        public string SelectedString
        {
            get { return m_selectedString; }
            set { m_selectedString = value; }
        }

        /// <summary>
        /// Values of Mode: 1 combo box, 2 integer, 3 text, 4 real number.
        /// </summary>
        public static class ModeCode
        {
            /// <summary>
            /// Only mode 4 has a named constant here; modes 1 to 3 appear as bare literals in the
            /// switches below.
            /// </summary>
            public const int DECIMAL_MODE = 4;
        }

        private int m_mode;
        [Category("Properties")]
        [Description("Mode")]
        public int Mode
        {
            get { return m_mode; }
            // Setting the mode refreshes the controls at once, so SelectedValue and Decimals
            // should already hold their final values.
            set { m_mode = value; UpdateControls(); }
        }

        [Category("Properties")]
        [Description("MinValue")]
        public double MinValue
        {
            // The range is kept by the numeric box itself, not in a field of this dialog.
            get { return this.numericBox.Minimum; }
            set { this.numericBox.Minimum = value; }
        }

        [Category("Properties")]
        [Description("MaxValue")]
        public double MaxValue
        {
            get { return this.numericBox.Maximum; }
            set { this.numericBox.Maximum = value; }
        }

        private double m_decimalPlaces;
        [Category("Properties")]
        [Description("Decimals")]
        public double Decimals
        {
            get { return m_decimalPlaces; }
            // Used only in mode 4, where it is cast to uint. Setting it also reruns
            // UpdateControls, which copies SelectedValue into the box again.
            set { m_decimalPlaces = value; UpdateControls(); }
        }

        /// <summary>
        /// Step for the single-arrow buttons, default 1; LargeIncrement (default 10) drives the
        /// double arrows.
        /// </summary>
        private double m_smallIncrement;
        [Category("Properties")]
        [Description("Small Increment")]
        public double SmallIncrement
        {
            get { return m_smallIncrement; }
            set { m_smallIncrement = value; }
        }

        private double m_largeIncrement;
        [Category("Properties")]
        [Description("Large Increment")]
        public double LargeIncrement
        {
            get { return m_largeIncrement; }
            set { m_largeIncrement = value; }
        }

        /**
         * Registeres items to be shown in combobox.
         * */
        public void RegisterElements(string[] items)
        {
            // Items are replaced, not appended, so repeated calls don't pile up entries.
            comboBox.Items.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                comboBox.Items.Add(items[i]);
            }
            // SelectedValue is truncated to an index, so set it before this call to preselect an
            // item; at -1 nothing is selected.
            comboBox.SelectedIndex = (int)m_selectedValue;
        }

        /**
         * Eventhandler for cancel button.
         * */
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Only SelectedValue is reset; SelectedString keeps whatever it held.
            m_selectedValue = -1;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /**
         * Eventhandler for OK button.
         * */
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Only the active mode's control is read; the other result field keeps its earlier
            // value. An unknown mode copies nothing but still returns OK.
            switch (this.m_mode)
            {
                case 1:
                    // With no item chosen this stores -1, the same mark that Cancel leaves.
                    m_selectedValue = comboBox.SelectedIndex;
                    break;
                case 2:
                case 4:
                    m_selectedValue = numericBox.Value;
                    break;
                case 3:
                    m_selectedString = textBox.Text;
                    break;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void UpdateControls()
        {
            switch (this.m_mode)
            {
                case 1:
                    tabControl.SelectedTab = tabControl.TabPages[page_ComboBox.Name];
                    break;
                case 2:
                    tabControl.SelectedTab = tabControl.TabPages[page_IntegerSelect.Name];
                    numericBox.Value = m_selectedValue;
                    numericBox.DecimalPlaces = 0;
                    // The box's own increment of 5 is separate from SmallIncrement and
                    // LargeIncrement used by the arrow buttons.
                    numericBox.Increment = 5;
                    break;
                case 4: // real
                    tabControl.SelectedTab = tabControl.TabPages[page_IntegerSelect.Name];
                    numericBox.Value = m_selectedValue;
                    numericBox.DecimalPlaces = (uint)m_decimalPlaces;
                    numericBox.Increment = 5;
                    break;
                case 3:
                    tabControl.SelectedTab = tabControl.TabPages[page_StringQuery.Name];
                    break;
            }
        }

        private void On_Show(object sender, EventArgs e)
        {
            switch (m_mode)
            {
                case 1:
                    comboBox.Focus();
                    break;
                case 2:
                case 4:
                    numericBox.Focus();
                    // Selecting all the text lets typing replace the shown value instead of
                    // appending to it.
                    numericBox.Select(0, numericBox.Text.Length);
                    break;
                case 3:
                    textBox.Focus();
                    textBox.Select(0, textBox.Text.Length);
                    break;
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                // If the step raises an exception, the value is set to Maximum instead.
                numericBox.Value += m_smallIncrement;
            }
            catch (Exception)
            {
                numericBox.Value = numericBox.Maximum;
            }
        }

        private void btnUpUp_Click(object sender, EventArgs e)
        {
            try
            {
                // At Minimum the value is set to LargeIncrement instead of being stepped. With
                // Minimum at -1e99, -1e99 + 10 rounds back to -1e99 in double arithmetic, so
                // adding would not move it.
                if (numericBox.Value == numericBox.Minimum)
                {
                    numericBox.Value = m_largeIncrement;
                }
                else
                {
                    numericBox.Value += m_largeIncrement;
                }
            }
            catch (Exception)
            {
                numericBox.Value = numericBox.Maximum;
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                // If the step raises an exception, the value is set to Minimum instead.
                numericBox.Value -= m_smallIncrement;
            }
            catch (Exception)
            {
                numericBox.Value = numericBox.Minimum;
            }
        }

        private void btnDownDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike btnUpUp_Click, this has no special case at the far end of the range.
                numericBox.Value -= m_largeIncrement;
            }
            catch (Exception)
            {
                numericBox.Value = numericBox.Minimum;
            }
        }
    }
}

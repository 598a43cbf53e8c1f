/*
 * User control that edits two CSV characters through drop-down lists and can hide the decimal mark
 * row. Values are held in public fields. StoreValuesInDialog copies them into the combo boxes, and
 * ReadValuesFromDialog copies the selections back. Both map a fixed set of characters to list
 * positions, and anything outside that set falls back to the first entry. The control's own Load
 * and its hosting dialog both call StoreValuesInDialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSGUI
{
    public class SettingsPanel_CSVExport : UserControl
    {
        public char DecimalMark;
        public char ColumnSeparator;
        public bool QueryForDecimalMark;

        public SettingsPanel_CSVExport()
        {
            InitializeComponent();

            // Defaults shown when a host leaves the fields unchanged.
            DecimalMark = '.';
            ColumnSeparator = ';';
        }

        public void ReadValuesFromDialog()
        {
            // List positions follow the Items order in InitializeComponent: 0 Semicolon, 1 Comma,
            // 2 Tab; no selection (-1) falls back to ';'.
            switch (cb_Separator.SelectedIndex)
            {
                case 0:
                    this.ColumnSeparator = ';';
                    break;
                case 1:
                    this.ColumnSeparator = ',';
                    break;
                case 2:
                    this.ColumnSeparator = '\t';
                    break;
                default:
                    this.ColumnSeparator = ';';
                    break;
            }

            // Positions 0 and 1 are the full stop and comma entries; anything else gives '.'.
            switch (cb_decimalMark.SelectedIndex)
            {
                case 0:
                    this.DecimalMark = '.';
                    break;
                case 1:
                    this.DecimalMark = ',';
                    break;
                default:
                    this.DecimalMark = '.';
                    break;
            }
        }

        public void StoreValuesInDialog()
        {
            // The decimal mark controls start hidden and are shown only when asked for.
            lbl_decimalMark.Visible = QueryForDecimalMark;
            cb_decimalMark.Visible = QueryForDecimalMark;

            // An unlisted character such as '|' selects Semicolon, so reading back without a
            // change turns it into ';'.
            switch (this.ColumnSeparator)
            {
                case ';':
                    cb_Separator.SelectedIndex = 0;
                    break;
                case ',':
                    cb_Separator.SelectedIndex = 1;
                    break;
                case '\t':
                    cb_Separator.SelectedIndex = 2;
                    break;
                default:
                    cb_Separator.SelectedIndex = 0;
                    break;
            }

            // A hidden decimal mark list still gets a selection, so ReadValuesFromDialog always
            // yields '.' or ','.
            switch (this.DecimalMark)
            {
                case '.':
                    cb_decimalMark.SelectedIndex = 0;
                    break;
                case ',':
                    cb_decimalMark.SelectedIndex = 1;
                    break;
                default:
                    cb_decimalMark.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gb_ExportOptions = new System.Windows.Forms.GroupBox();
            this.cb_decimalMark = new System.Windows.Forms.ComboBox();
            this.cb_Separator = new System.Windows.Forms.ComboBox();
            this.lbl_decimalMark = new System.Windows.Forms.Label();
            this.lbl_separator = new System.Windows.Forms.Label();
            this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.gb_ExportOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_ExportOptions
            // 
            this.gb_ExportOptions.Controls.Add(this.cb_decimalMark);
            this.gb_ExportOptions.Controls.Add(this.cb_Separator);
            this.gb_ExportOptions.Controls.Add(this.lbl_decimalMark);
            this.gb_ExportOptions.Controls.Add(this.lbl_separator);
            this.gb_ExportOptions.Location = new System.Drawing.Point(3, 3);
            this.gb_ExportOptions.Name = "gb_ExportOptions";
            this.gb_ExportOptions.Size = new System.Drawing.Size(277, 113);
            this.gb_ExportOptions.TabIndex = 0;
            this.gb_ExportOptions.TabStop = false;
            this.gb_ExportOptions.Text = "CSV Export Options";
            // 
            // cb_decimalMark
            // 
            this.cb_decimalMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_decimalMark.FormattingEnabled = true;
            this.cb_decimalMark.Items.AddRange(new object[] {
            "Full Stop \'.\'",
            "Comma \',\'"});
            this.cb_decimalMark.Location = new System.Drawing.Point(122, 72);
            this.cb_decimalMark.Name = "cb_decimalMark";
            this.cb_decimalMark.Size = new System.Drawing.Size(121, 21);
            this.cb_decimalMark.TabIndex = 3;
            this.cb_decimalMark.Visible = false;
            // 
            // cb_Separator
            // 
            this.cb_Separator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Separator.FormattingEnabled = true;
            this.cb_Separator.Items.AddRange(new object[] {
            "Semicolon",
            "Comma",
            "Tab"});
            this.cb_Separator.Location = new System.Drawing.Point(122, 33);
            this.cb_Separator.Name = "cb_Separator";
            this.cb_Separator.Size = new System.Drawing.Size(121, 21);
            this.cb_Separator.TabIndex = 2;
            // 
            // lbl_decimalMark
            // 
            this.lbl_decimalMark.AutoSize = true;
            this.lbl_decimalMark.Location = new System.Drawing.Point(25, 76);
            this.lbl_decimalMark.Name = "lbl_decimalMark";
            this.lbl_decimalMark.Size = new System.Drawing.Size(72, 13);
            this.lbl_decimalMark.TabIndex = 1;
            this.lbl_decimalMark.Text = "Decimal Mark";
            this.lbl_decimalMark.Visible = false;
            // 
            // lbl_separator
            // 
            this.lbl_separator.AutoSize = true;
            this.lbl_separator.Location = new System.Drawing.Point(25, 37);
            this.lbl_separator.Name = "lbl_separator";
            this.lbl_separator.Size = new System.Drawing.Size(91, 13);
            this.lbl_separator.TabIndex = 0;
            this.lbl_separator.Text = "Column Separator";
            // 
            // SettingsPanel_CSVExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_ExportOptions);
            this.Name = "SettingsPanel_CSVExport";
            this.Size = new System.Drawing.Size(283, 120);
            this.Load += new System.EventHandler(this.SettingsPanel_CSVExport_Load);
            this.gb_ExportOptions.ResumeLayout(false);
            this.gb_ExportOptions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.GroupBox gb_ExportOptions;

        // ToolTip to display operations information to the user
        private System.Windows.Forms.ToolTip				toolTipCtrl;
        private System.Windows.Forms.ComboBox				cb_decimalMark;
        private System.Windows.Forms.ComboBox				cb_Separator;
        private System.Windows.Forms.Label					lbl_decimalMark;
        private System.Windows.Forms.Label					lbl_separator;
        private System.ComponentModel.IContainer			components;

        private void SettingsPanel_CSVExport_Load(object sender, EventArgs e)
        {
            toolTipCtrl.SetToolTip(cb_decimalMark, "Select which character is used to separate the decimals from the integral part");
            toolTipCtrl.SetToolTip(cb_Separator, "Select which character is used to separate the values");

            // Runs again when the control loads, so values set on the fields beforehand show in
            // the lists.
            StoreValuesInDialog();
        }
    }
}

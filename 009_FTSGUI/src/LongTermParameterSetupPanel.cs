/*
 * Lets the user set options and choose parameters for a long-term run: an X-axis range, a
 * threshold and an array size, each in its own panel that can be shown or hidden. Below these is a
 * list of parameters, each with a checkbox. Callers set the Query flags and values, then call
 * UpdateDisplay to rebuild the options table. They read the choices back through the Selected
 * properties and Parameters. The parameter list is owner-drawn, and its draw handler keeps the
 * overlaid checkboxes aligned with their rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FTSTimeSeries;
using FTSCommon;
using System.Collections.Generic;
using System.Linq;

namespace FTSGUI
{
    /// <summary>
    /// Summary description for LongTermParameterSetupPanel.
    /// </summary>
    public class LongTermParameterSetupPanel : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox gb_Options;
        private System.Windows.Forms.GroupBox gb_Parameters;
        /// <summary>
        /// A plain ListBox. Its check state lives in the separate checkBoxes array, with one entry
        /// per item in the same order.
        /// </summary>
        private System.Windows.Forms.ListBox checkedListBox_Parameters;
        private System.Windows.Forms.CheckBox[] checkBoxes;
        private System.Windows.Forms.NumericUpDown nud_Threshold;
        private System.Windows.Forms.NumericUpDown nud_HighX;
        private System.Windows.Forms.NumericUpDown nud_LowX;
        private System.Windows.Forms.Label lbl_NoOptions;
        private System.Windows.Forms.Label lbl_YAxisUnit;
        private System.Windows.Forms.Label lbl_threshold;
        private System.Windows.Forms.Label lbl_XAxisUnit;
        private System.Windows.Forms.Label lbl_ArraySize;
        private System.Windows.Forms.NumericUpDown nud_ArraySize;
        private System.Windows.Forms.Label lbl_To;
        private System.Windows.Forms.Label lbl_From;
        private System.Windows.Forms.Panel panel_QueryThreshold;
        private System.Windows.Forms.Panel panel_QueryArraySize;
        private System.Windows.Forms.Panel panel_QueryXAxisRange;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Options;
        /// <summary>
        /// The numeric controls hold only numbers, so the units given to the setters are kept here
        /// and handed back by the getters.
        /// </summary>
        private Unit selectedXAxisUnit;
        private Unit thresholdUnit;

        public LongTermParameterSetupPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            bool _success = false;
            try
            {
                // If this throws, the finally disposes the base control before the exception goes
                // on to the caller.
                InitializeComponent();
                _success = true;
            }
            finally
            {
                if (!_success)
                {
                    base.Dispose(true);
                }
            }
        }

        public bool QueryXAxisRange
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { 
                // UpdateDisplay reads this visibility to decide whether the X-range panel gets row
                // 0 of the options table.
                return this.panel_QueryXAxisRange.Visible;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.panel_QueryXAxisRange.Visible = value;
            }
        }
        public bool QueryThreshold
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get {return this.panel_QueryThreshold.Visible;}
            [param: MarshalAs(UnmanagedType.U1)]
            set {this.panel_QueryThreshold.Visible = value;}
        }
	
        public bool QueryArraySize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.panel_QueryArraySize.Visible;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.panel_QueryArraySize.Visible = value;
            }
        }

        public XAxisRange SelectedXAxisRange
        {
            get
            {
                // Each read builds a new XAxisRange and converts the decimal control values to
                // double.
                XAxisRange retval = new XAxisRange();
                decimal curValue = this.nud_LowX.Value;
                retval.Low = (double)curValue;
                curValue = this.nud_HighX.Value;
                retval.High = (double)curValue;
                retval.Unit = this.selectedXAxisUnit;
                return retval;
            }
            set
            {
                // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside its
                // Minimum and Maximum, which InitializeComponent sets to -100000 and 100000.
                decimal curValue = new decimal(value.Low);
                this.nud_LowX.Value = curValue;
                curValue = new decimal(value.High);
                this.nud_HighX.Value = curValue;
                Unit unit = value.Unit;
                this.selectedXAxisUnit = unit;
                // The unit is shown in brackets. For example, a unit whose ToString gives "nm"
                // appears as "[nm]".
                this.lbl_XAxisUnit.Text = "[" + unit.ToString() + "]";
            }
        }

        public PhyscialValue SelectedThreshold
        {
            get
            {
                PhyscialValue retval = new PhyscialValue();
                decimal curValue = this.nud_Threshold.Value;
                retval.Value = (double)curValue;
                retval.Unit = this.thresholdUnit;
                return retval;
            }
            set
            {
                decimal curValue = new decimal(value.Value);
                this.nud_Threshold.Value = curValue;
                Unit unit = value.Unit;
                this.thresholdUnit = unit;
                // A null unit is still stored, but the label keeps its previous text.
                if (null != (object)unit)
                {
                    this.lbl_YAxisUnit.Text = "[" + unit.ToString() + "]";
                }

            }
        }

        public UInt32 SelectedArraySize
        {
            // The control's minimum is 0, so the cast to UInt32 does not see a negative value.
            get { return (UInt32)this.nud_ArraySize.Value; }
            set
            {
                // Values above the control's maximum of 100000 make the assignment throw.
                decimal d = new decimal((UInt32)value);
                this.nud_ArraySize.Value = d;
            }
        }

        public LinkedList<ParameterIdentifyer> Parameters
        {
            get
            {
                // Walks the items in list order and copies each row's checkbox state into that
                // item's Enabled field. It returns every item, whether checked or not. This relies
                // on checkBoxes matching Items one to one, which the setter keeps. An empty list
                // gives an empty result.
                UInt32 i = 0;
                ParameterIdentifyer tmp;
                LinkedList<ParameterIdentifyer> enabledParameters = new LinkedList<ParameterIdentifyer>();
                if (i < (UInt32)this.checkedListBox_Parameters.Items.Count)
                {
                    do
                    {
                        // The item is changed in place, so the caller gets the same objects that
                        // the list box holds.
                        tmp = this.checkedListBox_Parameters.Items[(int)i] as ParameterIdentifyer;
                        tmp.Enabled = this.checkBoxes[i].Checked;
                        enabledParameters.AddLast(tmp);
                        unchecked { i++; }
                    }
                    while (i < (UInt32)this.checkedListBox_Parameters.Items.Count);
                }
                return enabledParameters;
            }
            set
            {
                // Old checkboxes and items are removed first, so setting the list again does not
                // stack rows on top of each other.
                this.checkedListBox_Parameters.Controls.Clear();
                this.checkedListBox_Parameters.Items.Clear();
                // The array is sized to the incoming count, so index cbCounter stays in range for
                // every element.
                this.checkBoxes = new CheckBox[value.Count];
                int cbCounter = 0;

                ParameterIdentifyer param;
                Point tmpPoint;
                foreach (ParameterIdentifyer curParam in value)
                {
                    param = curParam;
                    this.checkBoxes[cbCounter] = new CheckBox();
                    this.checkBoxes[cbCounter].Text = "";
                    this.checkBoxes[cbCounter].Checked = param.Enabled;
                    // Each checkbox is placed over row cbCounter at y = ItemHeight * cbCounter,
                    // e.g. row 3 with ItemHeight 13 sits at y = 39; the draw handler moves it with
                    // its row when the list is scrolled.
                    this.checkBoxes[cbCounter].Height = this.checkedListBox_Parameters.ItemHeight;
                    this.checkBoxes[cbCounter].Width = 15;
                    tmpPoint = new Point(0, this.checkedListBox_Parameters.ItemHeight * cbCounter);
                    this.checkBoxes[cbCounter].Location = tmpPoint;
                    this.checkedListBox_Parameters.Controls.Add(this.checkBoxes[cbCounter]);
                    this.checkedListBox_Parameters.Items.Add(param);
                    cbCounter++;
                }
            }
        }

        public void UpdateDisplay()
        {
            // The table is emptied and refilled from the panels' Visible flags. The X range takes
            // row 0 and the threshold takes the next free row.
            this.tableLayoutPanel_Options.Controls.Clear();
            int tableLayoutPanelCounter = 0;
            if (this.panel_QueryXAxisRange.Visible)
            {
                // The counter records that row 0 is taken. With both panels visible, the threshold
                // goes to row 1.
                tableLayoutPanelCounter = 1;
                this.tableLayoutPanel_Options.Controls.Add(this.panel_QueryXAxisRange, 0, 0);
            }
            if (this.panel_QueryThreshold.Visible)
            {
                // Post-increment places the threshold at the current counter and then advances it.
                // For example, with only the threshold visible it lands in row 0 and the counter
                // becomes 1, which hides the no-options label.
                this.tableLayoutPanel_Options.Controls.Add(this.panel_QueryThreshold, 0, tableLayoutPanelCounter++);
            }
            // A zero counter means neither panel was placed, so the label fills row 0 instead.
            if (0 == tableLayoutPanelCounter) {
                this.lbl_NoOptions.Visible = true;
                this.tableLayoutPanel_Options.Controls.Add(this.lbl_NoOptions, 0, 0);
            } else {
                this.lbl_NoOptions.Visible = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Managed components are disposed first, and the finally still runs the base dispose
            // if that step throws.
            if (disposing)
            {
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

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        private void DisposeComponents()
        {
            // This null check covers a constructor that failed before InitializeComponent created
            // the container.
            if (components != null)
            {
                components.Dispose();
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_Options = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel_Options = new System.Windows.Forms.TableLayoutPanel();
            this.panel_QueryXAxisRange = new System.Windows.Forms.Panel();
            this.lbl_From = new System.Windows.Forms.Label();
            this.lbl_To = new System.Windows.Forms.Label();
            this.nud_HighX = new System.Windows.Forms.NumericUpDown();
            this.lbl_XAxisUnit = new System.Windows.Forms.Label();
            this.nud_LowX = new System.Windows.Forms.NumericUpDown();
            this.panel_QueryThreshold = new System.Windows.Forms.Panel();
            this.panel_QueryArraySize = new System.Windows.Forms.Panel();
            this.lbl_threshold = new System.Windows.Forms.Label();
            this.lbl_ArraySize = new System.Windows.Forms.Label();
            this.lbl_YAxisUnit = new System.Windows.Forms.Label();
            this.nud_Threshold = new System.Windows.Forms.NumericUpDown();
            this.nud_ArraySize = new System.Windows.Forms.NumericUpDown();
            this.lbl_NoOptions = new System.Windows.Forms.Label();
            this.gb_Parameters = new System.Windows.Forms.GroupBox();
            this.checkedListBox_Parameters = new System.Windows.Forms.ListBox();

            this.gb_Options.SuspendLayout();
            this.tableLayoutPanel_Options.SuspendLayout();
            this.panel_QueryXAxisRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_HighX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_LowX)).BeginInit();
            this.panel_QueryThreshold.SuspendLayout();
            this.panel_QueryArraySize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ArraySize)).BeginInit();
            this.gb_Parameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_Options
            // 
            this.gb_Options.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Options.Controls.Add(this.tableLayoutPanel_Options);
            this.gb_Options.Controls.Add(this.lbl_NoOptions);
            this.gb_Options.Location = new System.Drawing.Point(4, 4);
            this.gb_Options.Name = "gb_Options";
            this.gb_Options.Size = new System.Drawing.Size(423, 138);
            this.gb_Options.TabIndex = 0;
            this.gb_Options.TabStop = false;
            this.gb_Options.Text = "Options";
            // 
            // tableLayoutPanel_Options
            // 
            this.tableLayoutPanel_Options.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel_Options.ColumnCount = 1;
            this.tableLayoutPanel_Options.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Options.Controls.Add(this.panel_QueryXAxisRange, 0, 0);
            this.tableLayoutPanel_Options.Controls.Add(this.panel_QueryThreshold, 0, 1);
            this.tableLayoutPanel_Options.Controls.Add(this.panel_QueryArraySize, 0, 2);
            this.tableLayoutPanel_Options.Location = new System.Drawing.Point(7, 19);
            this.tableLayoutPanel_Options.Name = "tableLayoutPanel_Options";
            this.tableLayoutPanel_Options.RowCount = 3;
            this.tableLayoutPanel_Options.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Options.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Options.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Options.Size = new System.Drawing.Size(409, 97);
            this.tableLayoutPanel_Options.TabIndex = 11;
            // 
            // panel_QueryXAxisRange
            // 
            this.panel_QueryXAxisRange.Controls.Add(this.lbl_From);
            this.panel_QueryXAxisRange.Controls.Add(this.lbl_To);
            this.panel_QueryXAxisRange.Controls.Add(this.nud_HighX);
            this.panel_QueryXAxisRange.Controls.Add(this.lbl_XAxisUnit);
            this.panel_QueryXAxisRange.Controls.Add(this.nud_LowX);
            this.panel_QueryXAxisRange.Location = new System.Drawing.Point(3, 3);
            this.panel_QueryXAxisRange.Name = "panel_QueryXAxisRange";
            this.panel_QueryXAxisRange.Size = new System.Drawing.Size(399, 34);
            this.panel_QueryXAxisRange.TabIndex = 9;
            // 
            // lbl_From
            // 
            this.lbl_From.AutoSize = true;
            this.lbl_From.Location = new System.Drawing.Point(3, 6);
            this.lbl_From.Name = "lbl_From";
            this.lbl_From.Size = new System.Drawing.Size(30, 13);
            this.lbl_From.TabIndex = 0;
            this.lbl_From.Text = "From";
            // 
            // lbl_To
            // 
            this.lbl_To.AutoSize = true;
            this.lbl_To.Location = new System.Drawing.Point(155, 6);
            this.lbl_To.Name = "lbl_To";
            this.lbl_To.Size = new System.Drawing.Size(20, 13);
            this.lbl_To.TabIndex = 1;
            this.lbl_To.Text = "To";
            // 
            // nud_HighX
            // 
            this.nud_HighX.DecimalPlaces = 4;
            this.nud_HighX.Location = new System.Drawing.Point(180, 3);
            this.nud_HighX.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_HighX.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nud_HighX.Name = "nud_HighX";
            this.nud_HighX.Size = new System.Drawing.Size(110, 20);
            this.nud_HighX.TabIndex = 7;
            // 
            // lbl_XAxisUnit
            // 
            this.lbl_XAxisUnit.AutoSize = true;
            this.lbl_XAxisUnit.Location = new System.Drawing.Point(300, 3);
            this.lbl_XAxisUnit.Name = "lbl_XAxisUnit";
            this.lbl_XAxisUnit.Size = new System.Drawing.Size(58, 13);
            this.lbl_XAxisUnit.TabIndex = 2;
            this.lbl_XAxisUnit.Text = "[XAxisUnit]";
            // 
            // nud_LowX
            // 
            this.nud_LowX.DecimalPlaces = 4;
            this.nud_LowX.Location = new System.Drawing.Point(40, 3);
            this.nud_LowX.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_LowX.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nud_LowX.Name = "nud_LowX";
            this.nud_LowX.Size = new System.Drawing.Size(110, 20);
            this.nud_LowX.TabIndex = 6;
            // 
            // panel_QueryThreshold
            // 
            this.panel_QueryThreshold.Controls.Add(this.lbl_threshold);
            this.panel_QueryThreshold.Controls.Add(this.lbl_YAxisUnit);
            this.panel_QueryThreshold.Controls.Add(this.nud_Threshold);
            this.panel_QueryThreshold.Location = new System.Drawing.Point(3, 51);
            this.panel_QueryThreshold.Name = "panel_QueryThreshold";
            this.panel_QueryThreshold.Size = new System.Drawing.Size(399, 34);
            this.panel_QueryThreshold.TabIndex = 10;
            // 
            // panel_QueryArraySize
            // 
            this.panel_QueryArraySize.Controls.Add(this.lbl_ArraySize);
            this.panel_QueryArraySize.Controls.Add(this.nud_ArraySize);
            this.panel_QueryArraySize.Location = new System.Drawing.Point(3, 51);
            this.panel_QueryArraySize.Name = "panel_QueryArraySize";
            this.panel_QueryArraySize.Size = new System.Drawing.Size(399, 34);
            this.panel_QueryArraySize.TabIndex = 10;
            // 
            // lbl_threshold
            // 
            this.lbl_threshold.AutoSize = true;
            this.lbl_threshold.Location = new System.Drawing.Point(3, 9);
            this.lbl_threshold.Name = "lbl_threshold";
            this.lbl_threshold.Size = new System.Drawing.Size(54, 13);
            this.lbl_threshold.TabIndex = 3;
            this.lbl_threshold.Text = "Threshold";
            // 
            // lbl_ArraySize
            // 
            this.lbl_ArraySize.AutoSize = true;
            this.lbl_ArraySize.Location = new System.Drawing.Point(3, 9);
            this.lbl_ArraySize.Name = "lbl_ArraySize";
            this.lbl_ArraySize.Size = new System.Drawing.Size(54, 13);
            this.lbl_ArraySize.TabIndex = 3;
            this.lbl_ArraySize.Text = "Array Size";
            // 
            // lbl_YAxisUnit
            // 
            this.lbl_YAxisUnit.AutoSize = true;
            this.lbl_YAxisUnit.Location = new System.Drawing.Point(189, 9);
            this.lbl_YAxisUnit.Name = "lbl_YAxisUnit";
            this.lbl_YAxisUnit.Size = new System.Drawing.Size(58, 13);
            this.lbl_YAxisUnit.TabIndex = 4;
            this.lbl_YAxisUnit.Text = "[YAxisUnit]";
            // 
            // nud_Threshold
            // 
            this.nud_Threshold.DecimalPlaces = 4;
            this.nud_Threshold.Location = new System.Drawing.Point(65, 7);
            this.nud_Threshold.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_Threshold.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nud_Threshold.Name = "nud_Threshold";
            this.nud_Threshold.Size = new System.Drawing.Size(118, 20);
            this.nud_Threshold.TabIndex = 8;
            // 
            // nud_ArraySize
            // 
            this.nud_ArraySize.DecimalPlaces = 0;
            this.nud_ArraySize.Location = new System.Drawing.Point(65, 7);
            this.nud_ArraySize.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nud_ArraySize.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nud_ArraySize.Name = "nud_ArraySize";
            this.nud_ArraySize.Size = new System.Drawing.Size(118, 20);
            this.nud_ArraySize.TabIndex = 8;
            // 
            // lbl_NoOptions
            // 
            this.lbl_NoOptions.AutoSize = true;
            this.lbl_NoOptions.Location = new System.Drawing.Point(13, 107);
            this.lbl_NoOptions.Name = "lbl_NoOptions";
            this.lbl_NoOptions.Size = new System.Drawing.Size(60, 13);
            this.lbl_NoOptions.TabIndex = 5;
            this.lbl_NoOptions.Text = "No Options";
            // 
            // gb_Parameters
            // 
            this.gb_Parameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gb_Parameters.Controls.Add(this.checkedListBox_Parameters);
            this.gb_Parameters.Location = new System.Drawing.Point(4, 148);
            this.gb_Parameters.Name = "gb_Parameters";
            this.gb_Parameters.Size = new System.Drawing.Size(423, 234);
            this.gb_Parameters.TabIndex = 1;
            this.gb_Parameters.TabStop = false;
            this.gb_Parameters.Text = "Parameters";
            this.gb_Parameters.Padding = new System.Windows.Forms.Padding(7);

            // 
            // checkedListBox_Parameters
            // 
            this.checkedListBox_Parameters.Dock = DockStyle.Fill;
            this.checkedListBox_Parameters.FormattingEnabled = true;
            this.checkedListBox_Parameters.Location = new System.Drawing.Point(7, 20);
            this.checkedListBox_Parameters.Name = "checkedListBox_Parameters";
            this.checkedListBox_Parameters.Size = new System.Drawing.Size(409, 207);
            this.checkedListBox_Parameters.TabIndex = 0;
            this.checkedListBox_Parameters.DrawMode = DrawMode.OwnerDrawFixed;
            this.checkedListBox_Parameters.DrawItem += new DrawItemEventHandler(this.checkedListBox_Parameters_DrawItem);
            // 
            // LongTermParameterSetupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_Parameters);
            this.Controls.Add(this.gb_Options);
            this.Name = "LongTermParameterSetupPanel";
            this.Size = new System.Drawing.Size(430, 385);
            this.gb_Options.ResumeLayout(false);
            this.gb_Options.PerformLayout();
            this.tableLayoutPanel_Options.ResumeLayout(false);
            this.panel_QueryXAxisRange.ResumeLayout(false);
            this.panel_QueryXAxisRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_HighX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_LowX)).EndInit();
            this.panel_QueryThreshold.ResumeLayout(false);
            this.panel_QueryArraySize.ResumeLayout(false);
            this.panel_QueryThreshold.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ArraySize)).EndInit();
            this.gb_Parameters.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void checkedListBox_Parameters_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The background is painted before the index check, so a draw request with index -1
            // (an empty list) still clears the area.
            e.DrawBackground();
            if (e.Index < 0)
            {
                return;
            }
            // The checkboxes follow their rows: a scrolled list draws from TopIndex at y = 0.
            for (int i = 0; i < this.checkedListBox_Parameters.Items.Count; i++)
            {
                // Every checkbox is moved on each item draw. For example, with TopIndex 2 and
                // ItemHeight 13, row 5 goes to y = 39, while rows 0 and 1 get -26 and -13 and sit
                // above the visible area.
                this.checkBoxes[i].Top = this.checkedListBox_Parameters.ItemHeight * (i - this.checkedListBox_Parameters.TopIndex);
            }
            RectangleF rec = e.Bounds;
            // The text starts at x = 16, just past the 15-pixel-wide checkbox laid over the row.
            rec.X = 16;
            // Items flagged as Debug are drawn in italics built from the row's own font family and
            // size. All other items use the row's font unchanged.
            if (((FTSTimeSeries.ParameterIdentifyer)this.checkedListBox_Parameters.Items[e.Index]).Debug)
            {
                Font fnt = new Font(e.Font.FontFamily, e.Font.Size, System.Drawing.FontStyle.Italic);
                e.Graphics.DrawString(this.checkedListBox_Parameters.Items[e.Index].ToString(), fnt, new SolidBrush(e.ForeColor), rec);
            }
            else
            {
                e.Graphics.DrawString(this.checkedListBox_Parameters.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), rec);
            }
        }
    }
}

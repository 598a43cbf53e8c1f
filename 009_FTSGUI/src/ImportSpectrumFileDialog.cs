/*
 * Asks the user what kind of data a file of unknown origin holds, its type and its x and y units,
 * and previews the data in a plot. The caller passes raw float arrays to SetData, which hands the
 * pointers to the controller and copies the values into the preview trace in m_traces. On load the
 * type list is filled and its first entry selected, which refills both unit lists, writes the
 * chosen units into m_settings (the settings the graph reads) and redraws. Ok stores the three
 * selected indices in m_controller, from which the choice is read after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using DataPlot;
using FTSCommon;


namespace FTSGUI
{
    internal class ImportSpectrumFileDialog : Form
    {
        private Container components;
        private DataPlotControl graph;

        /// <summary>
        /// Public so the caller can read the chosen type and units after the dialog closes.
        /// </summary>
        public ImportSpectrumFileDialogController m_controller;

        private TraceCollection m_traces;
        private UserSettings m_settings;
        private bool m_fillingUnits;
        #region UI-components
        private TableLayoutPanel tableLayoutPanel1;
        private Button btn_Cancel;
        private Button btn_ok;
        private Label lbl_info;
        private ComboBox combo_YAxisUnit;
        private ComboBox combo_XAxisUnit;
        private Label label1;
        private Label label2;
        private Label label3;
        private ComboBox combo_Type;
        #endregion

        #region Constructor and Destructor

        public ImportSpectrumFileDialog()
        {
            bool constructed = false;
            try
            {
                m_controller = new ImportSpectrumFileDialogController();
                InitializeComponent();
                constructed = true;
            }
            finally
            {
                // Release the form if construction failed.
                if (!constructed)
                    base.Dispose(true);
            }
        }


        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                        components.Dispose();
                }
                finally
                {

                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Event handlers

        private void ImportSpectrumFileDialog_Load(object sender, EventArgs e)
        {
            combo_Type.Items.Clear();
            combo_Type.Items.AddRange(m_controller.GetTypes());
            // Setting index 0 raises combo_Type_SelectedIndexChanged, which fills the unit lists
            // and draws the preview for the first type, Interferogram.
            combo_Type.SelectedIndex = 0;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;

            m_controller.SetSelectedType(combo_Type.SelectedIndex);
            m_controller.SetSelectedXAxisUnit(combo_XAxisUnit.SelectedIndex);
            m_controller.SetSelectedYAxisUnit(combo_YAxisUnit.SelectedIndex);
        }

        /// <summary>
        /// The data to import: kept by the controller for its checks, and copied into the preview
        /// trace.
        /// </summary>
        public unsafe void SetData(float* xValues, float* yValues, UInt32 nLength)
        {
            // The controller keeps only the pointers, so the arrays must stay valid while the
            // dialog can still run its type check; yValues must hold nLength values, and xValues
            // may be null.
            m_controller.SetData(xValues, yValues, nLength);
            Spectrum preview = new Spectrum(nLength, null != xValues, false);
            preview.Length = nLength;
            for (UInt32 i = 0; i < nLength; i++)
            {
                preview.set_Value(i, yValues[i]);
                if (null != xValues) preview.set_X(i, xValues[i]);
            }
            preview.xValueFormat = (null != xValues) ? ValueFormat.VALUE_FORMAT_ARRAY : ValueFormat.VALUE_FORMAT_MIN_MAX;
            // Only the first and last x are compared, so data sorted either way gets the right
            // range: x running from 4000 down to 400 gives XMin 400 and XMax 4000. Without x
            // values the range is 0 to nLength, e.g. 0 to 1024 for 1024 points.
            preview.XMin = (null != xValues && nLength > 0) ? Math.Min(xValues[0], xValues[nLength - 1]) : 0;
            preview.XMax = (null != xValues && nLength > 0) ? Math.Max(xValues[0], xValues[nLength - 1]) : nLength;
            preview.UpdateYLimits();
            m_traces.SetData(0, TraceData_ArrayData.Create(preview));
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The type must be stored before the units are resolved, because both unit getters look up
        /// their arrays by the stored type.
        /// </summary>
        private void UpdateUnitsInGraph()
        {
            m_controller.SetSelectedType(combo_Type.SelectedIndex);
            // Math.Max turns -1 into 0, the index a unit combo reports when it has no selection.
            m_controller.SetSelectedXAxisUnit(Math.Max(0,combo_XAxisUnit.SelectedIndex));
            m_controller.SetSelectedYAxisUnit(Math.Max(0,combo_YAxisUnit.SelectedIndex));

            m_settings.xAxisUnit = m_controller.GetSelectedXAxisUnit();
            m_settings.set_yAxisUnit(0, m_controller.GetSelectedYAxisUnit());
            graph.UpdateDisplay(true, true);
        }

        private void combo_Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            string a = null;
            // A mismatch only shows a warning; the type stays selected and the unit lists are
            // still refilled.
            if(!m_controller.IsSelectedTypeValidToData(combo_Type.SelectedIndex, ref a))
            {
                MessageBox.Show(a, "Selected spectrum type", MessageBoxButtons.OK);
            }

            // Without the flag, clearing the X list would run UpdateUnitsInGraph while the Y list
            // still holds the old type's index: going from Spectrum with Kelvin (Y index 5) to
            // Interferogram, whose Y array has two units, would look up index 5 in a two-element
            // array and throw.
            m_fillingUnits = true;
            combo_XAxisUnit.Items.Clear();
            combo_XAxisUnit.Items.AddRange(m_controller.GetXAxisUnits(combo_Type.SelectedIndex));
            // combo_SelectedUnitChanged ignores these changes while both lists are refilled;
            // the graph is redrawn once below.
            combo_XAxisUnit.SelectedIndex = 0;
            
            combo_YAxisUnit.Items.Clear();
            combo_YAxisUnit.Items.AddRange(m_controller.GetYAxisUnits(combo_Type.SelectedIndex));
            combo_YAxisUnit.SelectedIndex = 0;
            m_fillingUnits = false;

            UpdateUnitsInGraph();
        }

        private void combo_SelectedUnitChanged(object sender, EventArgs e)
        {
            if (m_fillingUnits)
                return;
            UpdateUnitsInGraph();
        }
        #endregion

        #region Method

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportSpectrumFileDialog));
            this.lbl_info = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.combo_YAxisUnit = new ComboBox();
            this.combo_XAxisUnit = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.combo_Type = new ComboBox();
            this.btn_Cancel = new Button();
            this.btn_ok = new Button();
            this.m_traces = new TraceCollection(1);
            this.m_settings = new UserSettings();
            this.graph = new DataPlotControl(m_settings, m_traces);
            this.graph.Traces = m_traces;
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            //
            // lbl_info
            //
            this.lbl_info.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.lbl_info.Location = new Point(12, 9);
            this.lbl_info.Name = "lbl_info";
            this.lbl_info.Size = new Size(814, 21);
            this.lbl_info.TabIndex = 0;
            this.lbl_info.Text = "You have opened a file from an unknown source. Please provide some additional inf" +
                "ormation on the data so that the spectrum/interferogram can be properly handled." +
                "";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.49801F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.50199F));
            this.tableLayoutPanel1.Controls.Add(this.combo_YAxisUnit, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.combo_XAxisUnit, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.combo_Type, 1, 0);
            this.tableLayoutPanel1.Location = new Point(15, 33);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new Size(251, 125);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // combo_YAxisUnit
            // 
            this.combo_YAxisUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_YAxisUnit.FormattingEnabled = true;
            this.combo_YAxisUnit.Location = new Point(67, 63);
            this.combo_YAxisUnit.Name = "combo_YAxisUnit";
            this.combo_YAxisUnit.Size = new Size(181, 21);
            this.combo_YAxisUnit.TabIndex = 5;
            this.combo_YAxisUnit.SelectedIndexChanged+=new EventHandler(combo_SelectedUnitChanged);
            // 
            // combo_XAxisUnit
            // 
            this.combo_XAxisUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_XAxisUnit.FormattingEnabled = true;
            this.combo_XAxisUnit.Location = new Point(67, 33);
            this.combo_XAxisUnit.Name = "combo_XAxisUnit";
            this.combo_XAxisUnit.Size = new Size(181, 21);
            this.combo_XAxisUnit.TabIndex = 4;
            this.combo_XAxisUnit.SelectedIndexChanged+=new EventHandler(combo_SelectedUnitChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 30);
            this.label2.Name = "label2";
            this.label2.Size = new Size(58, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "X-Axis Unit";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 60);
            this.label3.Name = "label3";
            this.label3.Size = new Size(58, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Y-Axis Unit";
            // 
            // combo_Type
            // 
            this.combo_Type.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_Type.FormattingEnabled = true;
            this.combo_Type.Location = new Point(67, 3);
            this.combo_Type.Name = "combo_Type";
            this.combo_Type.Size = new Size(181, 21);
            this.combo_Type.TabIndex = 3;
            this.combo_Type.SelectedIndexChanged+=new EventHandler(combo_Type_SelectedIndexChanged);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(96, 192);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_ok.Location = new Point(15, 192);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(75, 23);
            this.btn_ok.TabIndex = 3;
            this.btn_ok.Text = "Ok";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);

            // 
            // graph
            // 
            this.graph.BackgroundColor = Color.White;
            this.graph.Name = "ChartArea1";
            this.graph.Location = new Point(272, 33);
            this.graph.Name = "Preview_Chart";
            this.graph.Size = new Size(534, 182);
            this.graph.TabIndex = 4;
            this.graph.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left)| AnchorStyles.Right);
            this.graph.InitMode(0);
            this.graph.ShowSecondaryY = false;
            this.graph.TabIndex = 4;
            this.graph.FocusStealing = false;
            
            
            // 
            // ImportSpectrumFileDialog
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(838, 228);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lbl_info);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImportSpectrumFileDialog";
            this.Text = "Import Spectrum";
            this.Load += new EventHandler(ImportSpectrumFileDialog_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }

}

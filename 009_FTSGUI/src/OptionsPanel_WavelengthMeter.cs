/*
 * Offers the wavelength meter's display options: how many interferograms to average, how many
 * decimals to show, and a button that restarts the average. Each control forwards its change to an
 * AnalysisController_InterferogramAnalysis attached by AddController. The controller also writes
 * its current settings back into the controls. m_fUpdatingValues is raised during that write-back,
 * so the averaging control's change event does not send the controller its own value again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    internal class OptionsPanel_WavelengthMeter : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lbl_Average;
        private System.Windows.Forms.Label lbl_DecimalsDisplayed;
        private NumericUpDown nud_AverageNum;
        private ComboBox cbDecimals;
        private Button btnClearAverage;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip_Control;
        private bool m_fUpdatingValues = false;
        private AnalysisController_InterferogramAnalysis m_controller;

        public OptionsPanel_WavelengthMeter()
        {
            InitializeComponent();
        }

        public void AddController(AnalysisController_InterferogramAnalysis c)
        {
            m_controller = c;
        }

        public void EnableClearAverage(bool enable)
        {
            // The button hides itself when clicked, and it shows again only when the owning panel
            // passes true here.
            btnClearAverage.Visible = enable;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPanel_WavelengthMeter));
            this.lbl_Average = new System.Windows.Forms.Label();
            this.lbl_DecimalsDisplayed = new System.Windows.Forms.Label();
            this.nud_AverageNum = new System.Windows.Forms.NumericUpDown();
            this.cbDecimals = new System.Windows.Forms.ComboBox();
            this.btnClearAverage = new System.Windows.Forms.Button();
            this.toolTip_Control = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nud_AverageNum)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Average
            // 
            this.lbl_Average.AutoSize = true;
            this.lbl_Average.Location = new System.Drawing.Point(0, 0);
            this.lbl_Average.Name = "lbl_Average";
            this.lbl_Average.Size = new System.Drawing.Size(47, 13);
            this.lbl_Average.TabIndex = 0;
            this.lbl_Average.Text = "Average";
            // 
            // lbl_DecimalsDisplayed
            // 
            this.lbl_DecimalsDisplayed.AutoSize = true;
            this.lbl_DecimalsDisplayed.Location = new System.Drawing.Point(0, 48);
            this.lbl_DecimalsDisplayed.Name = "lbl_DecimalsDisplayed";
            this.lbl_DecimalsDisplayed.Size = new System.Drawing.Size(99, 13);
            this.lbl_DecimalsDisplayed.TabIndex = 1;
            this.lbl_DecimalsDisplayed.Text = "Decimals Displayed";
            // 
            // nud_AverageNum
            // 
            this.nud_AverageNum.Location = new System.Drawing.Point(11, 15);
            this.nud_AverageNum.Name = "nud_AverageNum";
            this.nud_AverageNum.Size = new System.Drawing.Size(62, 20);
            this.nud_AverageNum.TabIndex = 3;
            this.nud_AverageNum.ValueChanged += new System.EventHandler(this.nud_AverageNum_ValueChanged);
            // 
            // cbDecimals
            // 
            this.cbDecimals.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDecimals.FormattingEnabled = true;
            this.cbDecimals.Items.AddRange(new object[] {
            "Auto",
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9"});
            this.cbDecimals.Location = new System.Drawing.Point(14, 66);
            this.cbDecimals.Name = "cbDecimals";
            this.cbDecimals.Size = new System.Drawing.Size(62, 21);
            this.cbDecimals.TabIndex = 4;
            this.cbDecimals.SelectedIndexChanged += new System.EventHandler(this.cbDecimals_SelectedIndexChanged);
            // 
            // btnClearAverage
            // 
            this.btnClearAverage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClearAverage.BackgroundImage")));
            this.btnClearAverage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnClearAverage.Location = new System.Drawing.Point(77, 14);
            this.btnClearAverage.Name = "btnClearAverage";
            this.btnClearAverage.Size = new System.Drawing.Size(23, 23);
            this.btnClearAverage.TabIndex = 5;
            this.btnClearAverage.UseVisualStyleBackColor = true;
            this.btnClearAverage.Click += new System.EventHandler(this.btnClearAverage_Click);
            // 
            // OptionsPanel_WavelengthMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClearAverage);
            this.Controls.Add(this.cbDecimals);
            this.Controls.Add(this.nud_AverageNum);
            this.Controls.Add(this.lbl_DecimalsDisplayed);
            this.Controls.Add(this.lbl_Average);
            this.Name = "OptionsPanel_WavelengthMeter";
            this.Size = new System.Drawing.Size(103, 181);
            this.Load += new System.EventHandler(this.WavemeterOptionsPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_AverageNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void nud_AverageNum_ValueChanged(object sender, EventArgs e)
        {
            if (!m_fUpdatingValues)
            {
                decimal averageVal = nud_AverageNum.Value;
                m_controller.AverageNumChanged(Convert.ToDouble(averageVal));
            }
        }

        private void cbDecimals_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The raw index is passed on: index 0 is the Auto entry, and index 3, for example, is
            // the entry 2.
            m_controller.UserChangedDisplayDecimals(cbDecimals.SelectedIndex);
        }

        private void WavemeterOptionsPanel_Load(object sender, EventArgs e)
        {
            toolTip_Control.SetToolTip(this.nud_AverageNum, "Calculates the average wavelength meter value of the last X interferograms");
            toolTip_Control.SetToolTip(this.cbDecimals, "Decide how many decimals to present the wavelength meter value with");
            toolTip_Control.SetToolTip(this.btnClearAverage, "Restart the averaging. Clears the currently calculated average");

            // Update the optionspanel
            m_fUpdatingValues = false;
            Update();
        }

        /// <summary>
        /// Inside this class this method hides the inherited Control.Update, so calls made here
        /// reload the settings instead of only repainting.
        /// </summary>
        private void Update()
        {
            m_fUpdatingValues = true;

            // Skipped while the average box has focus, so a number the user is typing is not
            // overwritten.
            if (!nud_AverageNum.Focused)
            {
                m_controller.SetupAverageSelector(nud_AverageNum);
            }
            
            m_controller.SetupDecimalsSelector(cbDecimals);

            m_fUpdatingValues = false;
        }

        private void btnClearAverage_Click(object sender, EventArgs e)
        {
            m_controller.ClearAverage();
            btnClearAverage.Visible = false;
        }
    }
}

/*
 * Displays the power of one trace as a single value with a power-meter options panel, and can also
 * draw itself onto a Graphics for printing. AddController must be called after construction:
 * UpdateResult reads the value, unit, error status and message from the controller, and the
 * options panel is connected there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using FTSCommon;

namespace FTSGUI
{
    class AnalysisPanel_Power : Analysis_SingleValue, AnalysisView
    {


        private System.ComponentModel.Container components = null;
        private OptionsPanel_PowerMeter optionsPanel;
        private AnalysisController_Power m_controller;

        public AnalysisPanel_Power()
        {
            // If construction fails, the partly built control is disposed before the exception is
            // rethrown.
            try
            {
                InitializeComponent();
                Title = "Power";
            }
            catch
            {
                base.Dispose(/* disposing = */ true);
                throw;
            }
        }

        public void AddController(AnalysisController_Power newController)
        {
            m_controller = newController;
            optionsPanel.AddController(newController);
        }

        /// <summary>
        /// Printing draws the value label and the title into the given area, then frames it with a
        /// 2-pixel black rectangle along its edges.
        /// </summary>
        public override void PrintDisplay(System.Drawing.Graphics g, uint plotWidth, uint plotHeight)
        {
            // ClearType grid fitting is set on the print Graphics before any text is drawn.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            valueLabel.PrintDisplay(g, plotWidth, plotHeight);
            DrawTitle(g, plotWidth, plotHeight);

            Color lineColor = Color.Black;
            Pen pen1 = new Pen(lineColor, 2.0F);
            g.DrawRectangle(pen1, 0, 0, (int)plotWidth, (int)plotHeight);
        }

        public virtual void UpdateResult()
        {
            valueLabel.UpdateValue(m_controller.GetPowerValue(), (int)m_controller.GetPowerUnit(), m_controller.GetErrorStatus(), m_controller.GetErrorMessage());
            // The title shows the trace as a letter derived from the controller's trace index.
            Title = "Power of Trace " + FTSCommon.Trace.GetLetterStringFromIndex((uint)m_controller.AnalyzedTraceIdx);
        }

        public virtual void UpdateOptions()
        {
            optionsPanel.Update();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if ( disposing ) 
            {
                // base.Dispose sits in finally, so it still runs if disposing the components
                // throws.
                try
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose( disposing );
                }
            }
            else
            {
                //this means disposing == false;
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Analysis_SingleValue Implementation

        protected override void btn_Close_Click(object sender, EventArgs e)
        {
            // Tells listeners to close the power analysis.
            raise_OnQuitAnalysis(typeof(PowerAnalysis));

        }

        protected override UserControl GetOptionsPanel()
        {
            if (optionsPanel == null)
            {
                optionsPanel = new OptionsPanel_PowerMeter();

            }

            return optionsPanel;
        }

        protected override System.Drawing.Size GetOptionPanelSize()
        {
            Size maxSize = new Size(160, 300);
            return maxSize;
        }

        #endregion Analysis_SingleValue Implementation
        /// <summary>
        /// Attached to Load in InitializeComponent; refreshes the options panel once the control
        /// has loaded.
        /// </summary>
        protected void On_Load(object sender, System.EventArgs e)
        {
            optionsPanel.Update();
        }
        private void InitializeComponent()
        {
            valueLabel = new FTSGUI.PowerMeterValueLabel();
            this.SuspendLayout();

            SetupOptionsPanel();
            LayoutComponents();

            this.Name = "AnalysisPanel_Power";
            this.Size = new System.Drawing.Size(782, 417);
            Load += new EventHandler(On_Load);
            tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

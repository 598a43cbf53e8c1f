/*
 * Shows a wavelength meter reading as one large value with an options panel beside it, and acts as
 * the view its controller refreshes through AnalysisView. The constructor makes a
 * WavelengthMeterValueLabel the value display. AddController then gives a single controller to
 * this panel, its options panel and that label, so all three read the same state. UpdateResult
 * refreshes the clear-average button, the title and the value label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    internal class AnalysisPanel_WavelengthMeter : Analysis_SingleValue, AnalysisView   
    {
        protected OptionsPanel_WavelengthMeter optionsPanel;
        protected AnalysisController_WavelengthMeter m_controller;

        public AnalysisPanel_WavelengthMeter()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            this.Title = "Wavelength Meter";
         }

        /// <summary>
        /// optionsPanel is used without a null check, so GetOptionsPanel must already have created
        /// it when this runs.
        /// </summary>
        public void AddController(AnalysisController_WavelengthMeter c)
        {
            m_controller = c;
            optionsPanel.AddController(c);
            ((WavelengthMeterValueLabel)valueLabel).AddController(c);
        }

        #region implement AnalysisView
        public virtual void UpdateResult()
        {
            optionsPanel.EnableClearAverage(m_controller.EnableClearAverage());
            this.Title = "Wavelength Meter of input to " + m_controller.GetAnalyzedDevice();
            // Invalidate only queues a repaint; the value label draws the controller's current
            // value when it is painted.
            this.valueLabel.Invalidate();
        }

        public virtual void UpdateOptions()
        {
            optionsPanel.Update();
        }

        #endregion implement AnalysisView

        #region Wedge Up events
        override protected void btn_Close_Click(Object sender, System.EventArgs e)
        {
            raise_OnQuitAnalysis(typeof(FTSCommon.WavemeterAnalysis));
        }

        override protected UserControl GetOptionsPanel()
        {
            // Created on the first request and reused afterwards, so every later call returns the
            // same panel that AddController and UpdateResult work on.
            if (null == optionsPanel)
            {
                optionsPanel = new OptionsPanel_WavelengthMeter();
            }
            return this.optionsPanel;
        }
        override protected System.Drawing.Size GetOptionPanelSize()
        {
            Size size = new Size(110, 300);
            return size;
        }
        #endregion Wedge Up events

        protected void AnalysisPanel_WavelengthMeter_Load(object sender, EventArgs e)
        {
            optionsPanel.Update();
        }

		#region Component Designer generated code

		private System.ComponentModel.Container components = null;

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
            this.valueLabel = new WavelengthMeterValueLabel();
            this.SuspendLayout();
            SetupOptionsPanel();
            LayoutComponents();
            // 
            // AnalysisPanel_WavelengthMeter
            // 
            this.Name = "AnalysisPanel_WavelengthMeter";
            this.Size = new System.Drawing.Size(782, 417);
            this.Load += new System.EventHandler(this.AnalysisPanel_WavelengthMeter_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    }
}

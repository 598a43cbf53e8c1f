/*
 * Displays the coherence length from a coherence controller as a single large value, with a
 * wavelength-meter options panel beside it. The constructor builds the label and layout, and
 * AddController must be called before any update. UpdateResult reads the controller, and
 * AddController connects both the options panel and the value label to it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using FTSCommon;

namespace FTSGUI
{
    class AnalysisPanel_Coherence : Analysis_SingleValue, AnalysisView
    {


        #region Fields
        protected OptionsPanel_WavelengthMeter optionsPanel;
        protected AnalysisController_Coherence m_controller;
        private System.ComponentModel.Container components = null;
        #endregion


        #region Initialization

        public AnalysisPanel_Coherence()
        {
            // If construction fails, the partly built control is disposed before the exception is
            // rethrown.
            try
            {
                InitializeComponent();
                Title = "Coherence Length";
            }
            catch
            {
                base.Dispose(/* disposing = */ true);
                throw;
            }

        }

        public void AddController(AnalysisController_Coherence newController)
        {
            m_controller = newController;
            optionsPanel.AddController(newController);

            // InitializeComponent creates a WavelengthMeterValueLabel, so the cast fails only if
            // valueLabel has been replaced; that case throws instead of leaving the label without
            // a controller.
            WavelengthMeterValueLabel valueLabelTemp = valueLabel as WavelengthMeterValueLabel;
            if (valueLabelTemp != null)
            {
                valueLabelTemp.AddController(newController);
            }
            else
            {
                throw new System.Exception("Failed to cast valueLabel to WavelengthMeterValueLabel in AnalysisPanel_Coherence::AddController.");
            }
        }



        public virtual void UpdateResult()
        {
            // Whether Clear Average is available comes from the controller, and the title names
            // the analyzed device.
            optionsPanel.EnableClearAverage(m_controller.EnableClearAverage());
            Title = "Coherence Length of input to " + m_controller.GetAnalyzedDevice();
            valueLabel.Invalidate();
        }


        public virtual void UpdateOptions()
        {
            optionsPanel.Update();
        }

        #endregion INITIALIZATION

        #region METHODS

        #region Analysis_SingleValue Implementation


        /// <summary>
        /// Event handler of "close" button clicks to close self.
        /// </summary>
        protected override void btn_Close_Click(object sender, EventArgs e)
        {
            raise_OnQuitAnalysis(typeof(FTSCommon.CoherenceAnalysis));
        }

        /// <summary>
        /// Created on first request and reused afterwards, so every call returns the same panel
        /// that AddController later connects.
        /// </summary>
        protected override UserControl GetOptionsPanel()
        {
            if (optionsPanel == null)
            {
                optionsPanel = new FTSGUI.OptionsPanel_WavelengthMeter();

            }

            return optionsPanel;
        }

        protected override System.Drawing.Size GetOptionPanelSize()
        {
            // Fixed width and height requested for the options area.
            Size maxSize = new Size(110, 300);
            return maxSize;
        }

        #endregion Analysis_SingleValue Implementation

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

        /// <summary>
        /// Refreshes the options panel once the control has loaded.
        /// </summary>
        protected void AnalysisPanel_Coherence_Load(object sender, System.EventArgs e)
        {
            optionsPanel.Update();
        }

        /// <summary>
        /// valueLabel is assigned before the base layout helpers run, and the Load handler is
        /// attached here.
        /// </summary>
        private void InitializeComponent() 
        {
            valueLabel = new FTSGUI.WavelengthMeterValueLabel();
            this.SuspendLayout();

            SetupOptionsPanel();
            LayoutComponents();

            this.Name = "AnalysisPanel_Coherence";
            this.Size = new System.Drawing.Size(782, 417);
            Load += new EventHandler(AnalysisPanel_Coherence_Load);
            tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated code

        #endregion METHODS

    }
}

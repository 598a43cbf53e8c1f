/*
 * Shows the interferogram signal strength as a single value: the largest peak-to-peak signal in
 * percent together with the position where it occurs. An intensity options panel sits beside it.
 * The value label is an IntensityValueLabel created in InitializeComponent. AddController must
 * supply the signal controller before UpdateResult or UpdateOptions is called.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;


namespace FTSGUI
{
    class AnalysisPanel_Intensity : Analysis_SingleValue, AnalysisView 
    {
        #region Fields
        protected OptionsPanel_Intensity optionsPanel;
        protected AnalysisController_Signal m_controller;
        private System.ComponentModel.Container components = null;
        private double intensityValue;
        private double intensityPosition;
        #endregion

        #region Initialization

        public AnalysisPanel_Intensity()
        {
            // If construction fails, the partly built control is disposed before the exception is
            // rethrown.
            try
            {
                InitializeComponent();
                // Double buffering, with all painting done in WM_PAINT by the control itself,
                // reduces flicker when the value is redrawn.
                SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);

                Title = "Interferogram Signal";
            }
            catch
            {
                base.Dispose(/* disposing = */ true);
                throw;
            }
        }

        public void AddController(AnalysisController_Signal newController)
        {
            m_controller = newController;
            optionsPanel.AddController(newController);
        }



        public virtual void UpdateResult()
        {
            // The value is passed with the integer code of the percent unit. The position goes
            // through a cast to IntensityValueLabel, which relies on the label type set in
            // InitializeComponent.
            valueLabel.UpdateValue(m_controller.GetData().MaxPeakToPeakSignal_percent, (new Unit_Y_Percent()).ToInt());
            ((IntensityValueLabel)valueLabel).UpdatePosition((float)m_controller.GetData().MaxPeakToPeakPosition_cm);
            Title = "Intensity Analysis of " + m_controller.GetData().AnalyzedDevice;
            valueLabel.Invalidate();
        }

        public virtual void UpdateOptions()
        {
            // When called off the UI thread, the gain-level refresh is marshalled onto the
            // control's thread with a blocking Invoke. Any exception from that call is discarded.
            if (InvokeRequired)
            {
                try
                {
                    MethodInvoker d = new MethodInvoker(optionsPanel.OnChangeGainLevel);
                    Invoke((Delegate)d);
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                optionsPanel.OnChangeGainLevel();
            }
        }

        #endregion FIELDS

        #region METHODS

        #region Initialization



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
        #endregion Initialization

        #region Analysis_SingleValue Implementation

        /// <summary>
        /// Event handler called on when the close button is clicked.
        /// </summary>
        protected override void btn_Close_Click(object sender, System.EventArgs e)
        {
            raise_OnQuitAnalysis(typeof(DetectorSignalAnalysis));
        }

        protected override UserControl GetOptionsPanel()
        {
            // Created on first request and then reused, so AddController and UpdateOptions work on
            // the same instance.
            if ( optionsPanel == null )
            {
                optionsPanel = new OptionsPanel_Intensity();
            }
            return optionsPanel;
        }

        protected override System.Drawing.Size GetOptionPanelSize()
        {
            Size maxSize = new Size(130, 300);
            return maxSize;
        }

        #endregion Analysis_SingleValue Implementation
#region Component Designer generated code


        /// <summary>
        /// Unlike the coherence and power panels, no Load handler is attached, so the options panel
        /// is refreshed only through UpdateOptions.
        /// </summary>
        private void InitializeComponent() 
        {
            valueLabel = new FTSGUI.IntensityValueLabel();
            this.SuspendLayout();

            SetupOptionsPanel();
            LayoutComponents();

            this.Name = "AnalysisPanel_Intensity";
            this.Size = new System.Drawing.Size(782, 417);
            tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #endregion METHODS

    }
}

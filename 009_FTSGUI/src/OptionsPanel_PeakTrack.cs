/*
 * Windows Forms panel for peak-search options: threshold, minimum peak height, the x-axis search
 * range and a column-selection button. The panel keeps no option values itself. AddController must
 * be called before Load, because the Load handler and Update read everything from the
 * extreme-point analysis controller and write it into the controls. User edits go back to the
 * controller through the ValueChanged handlers. updatingInterface is set during programmatic
 * refreshes so those handlers do not send the controller's own values back to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace FTSGUI
{
    internal class OptionsPanel_PeakTrack : UserControl
    {
        ButtonPressedNotification m_selectColumnsButtonPressed;
        /// <summary>
        /// Subscribers are stored in m_selectColumnsButtonPressed; Synchronized locks the instance
        /// while a handler is combined or removed.
        /// </summary>
        public event ButtonPressedNotification OnSelectColumnsButtonPressed{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ m_selectColumnsButtonPressed=(ButtonPressedNotification)Delegate.Combine(m_selectColumnsButtonPressed,value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ m_selectColumnsButtonPressed=(ButtonPressedNotification)Delegate.Remove(m_selectColumnsButtonPressed,value); }
		}
        protected void raise_OnSelectColumnsButtonPressed(){
			// Copying to a local first means a handler removed between the null check and the call
			// cannot cause a NullReferenceException.
			ButtonPressedNotification handler = m_selectColumnsButtonPressed;
			if(handler!=null)
				handler();
		}

        #region Member Variables
        /// <summary>
        /// True while the panel writes controller values into its controls; the ValueChanged
        /// handlers check it and do not notify the controller.
        /// </summary>
        protected bool updatingInterface;
        private System.Windows.Forms.GroupBox gb_YAxisLimits;
        private System.Windows.Forms.NumericUpDown nud_Threshold;
        private System.Windows.Forms.Label lbl_threshold;
        private System.Windows.Forms.Label lbl_ThresholdUnit;
        private System.Windows.Forms.Button btnGetThresholdFromMarker;
        private System.Windows.Forms.Label lblPeakHeight;
        private System.Windows.Forms.NumericUpDown nud_MinPeakHeight;
        private System.Windows.Forms.Label lblUnitdB;
        private System.Windows.Forms.Button btn_SelectColumns;
        private System.Windows.Forms.ToolTip toolTipCtrl;
        private XAxisRangeControl ctrl_XAxisLimits;
        private AnalysisController_ExtremePointAnalysis m_controller;
        private System.ComponentModel.Container components;
        #endregion

        #region Constructors and Destructors
        public OptionsPanel_PeakTrack()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public API
        /// <summary>
        /// Subscribes the panel to the controller's enable/disable notifications, so both marker
        /// buttons follow the controller's state.
        /// </summary>
        public void AddController(AnalysisController_ExtremePointAnalysis c)
        {
            m_controller = c;

            m_controller.EnableDisableGetFromMarkerRange += new UserInteractionNotification(this.EnableDisableGetFromMarkers);
            m_controller.OnEnableDisableGetThresholdFromMarker += new UserInteractionNotification(this.UpdateGetThresholdFromMarkerButton);

        }
        /// <summary>
        /// Refreshes the controls from the controller. A focused numeric box is skipped so a value
        /// being typed is not overwritten, and the range boxes are refreshed only when neither has
        /// focus. Text and enabled state are written only when they differ from the current value.
        /// </summary>
        public void Update()
        {
            updatingInterface = true;
            if (!nud_Threshold.Focused)
            {
                m_controller.SetupThresholdSelector(nud_Threshold);


                string newLabel = m_controller.GetThresholdUnitString();
                if (newLabel != null)
                {
                    if (! newLabel.Equals(lbl_ThresholdUnit.Text))
                    {
                        this.lbl_ThresholdUnit.Text = newLabel;
                    }
                }
            }


            string groupBoxName = m_controller.GetRangeLabel();
            if (null != groupBoxName)
            {
                if (!groupBoxName.Equals(ctrl_XAxisLimits.groupBox.Text))
                {
                    ctrl_XAxisLimits.groupBox.Text = groupBoxName;
                }
            }

            if ( m_controller.EnableGetFromMarkers() != ctrl_XAxisLimits.btn_GetFromMarkers.Enabled )
            {
                ctrl_XAxisLimits.btn_GetFromMarkers.Enabled = m_controller.EnableGetFromMarkers();
            }

            if (!nud_MinPeakHeight.Focused)
            {
                m_controller.SetupMinPeakHeightSelector(nud_MinPeakHeight);
            }

            if (!ctrl_XAxisLimits.nud_From.Focused && !ctrl_XAxisLimits.nud_To.Focused)
            {
            XAxisRangeControl xc = ctrl_XAxisLimits;
                m_controller.SetupXAxisRangeSelectors(xc.nud_From, xc.nud_To);

            }


            // Update the help tip string for the threshold unit.
            // The threshold will still depend on the y-axis unit, so
            // we need to update this from time to time.
            string toolTipThreshold = String.Format("The unit of the threshold. Current value is {0:S}",
                m_controller.GetThresholdUnitString());

            if ( ! toolTipThreshold.Equals( toolTipCtrl.GetToolTip(lbl_ThresholdUnit) ) )
            {
                toolTipCtrl.SetToolTip(this.lbl_ThresholdUnit, toolTipThreshold);
            }

            updatingInterface = false;
        }

        /// <summary>
        /// Called through the controller's OnEnableDisableGetThresholdFromMarker notification; it
        /// also sets the button's tooltip to the controller's explanation text.
        /// </summary>
        public void UpdateGetThresholdFromMarkerButton()
        {
            btnGetThresholdFromMarker.Enabled = m_controller.EnableGetThresholdFromMarkers();
            if (toolTipCtrl != null)
            {
                toolTipCtrl.SetToolTip(this.btnGetThresholdFromMarker, m_controller.GetThresholdFromMarkersExplanation());
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. In decimal(int[]), flags 262144 mean scale 4, so a value of 1 is
        /// 0.0001: the minimum and start value for the threshold and both range boxes. Min peak
        /// height starts at 1 and cannot go below it, and From is capped at 100000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPanel_PeakTrack));
            this.nud_Threshold = new System.Windows.Forms.NumericUpDown();
            this.lbl_threshold = new System.Windows.Forms.Label();
            this.btnGetThresholdFromMarker = new System.Windows.Forms.Button();
            this.lblPeakHeight = new System.Windows.Forms.Label();
            this.nud_MinPeakHeight = new System.Windows.Forms.NumericUpDown();
            this.btn_SelectColumns = new System.Windows.Forms.Button();
            this.lbl_ThresholdUnit = new System.Windows.Forms.Label();
            this.lblUnitdB = new System.Windows.Forms.Label();
            this.toolTipCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.gb_YAxisLimits = new System.Windows.Forms.GroupBox();
            this.ctrl_XAxisLimits = new XAxisRangeControl();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_MinPeakHeight)).BeginInit();
            this.gb_YAxisLimits.SuspendLayout();
            this.SuspendLayout();
            // 
            // nud_Threshold
            // 
            this.nud_Threshold.DecimalPlaces = 2;
            this.nud_Threshold.Location = new System.Drawing.Point(85, 9);
            this.nud_Threshold.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nud_Threshold.Name = "nud_Threshold";
            this.nud_Threshold.Size = new System.Drawing.Size(71, 18);
            this.nud_Threshold.TabIndex = 0;
            this.nud_Threshold.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nud_Threshold.ValueChanged += new System.EventHandler(this.nud_Threshold_ValueChanged);
            // 
            // lbl_threshold
            // 
            this.lbl_threshold.AutoSize = true;
            this.lbl_threshold.Location = new System.Drawing.Point(1, 13);
            this.lbl_threshold.Name = "lbl_threshold";
            this.lbl_threshold.Size = new System.Drawing.Size(54, 13);
            this.lbl_threshold.TabIndex = 1;
            this.lbl_threshold.Text = "Threshold";
            // 
            // btnGetThresholdFromMarker
            // 
            this.btnGetThresholdFromMarker.Location = new System.Drawing.Point(65, 11);
            this.btnGetThresholdFromMarker.Name = "btnGetThresholdFromMarker";
            this.btnGetThresholdFromMarker.Size = new System.Drawing.Size(18, 18);
            this.btnGetThresholdFromMarker.TabIndex = 4;
            this.btnGetThresholdFromMarker.Text = "";
            this.btnGetThresholdFromMarker.UseVisualStyleBackColor = true;
            this.btnGetThresholdFromMarker.Image = ((System.Drawing.Image)(resources.GetObject("GetThresholdFromMarkers.Image")));
            this.btnGetThresholdFromMarker.Click += new System.EventHandler(this.btnGetThresholdFromMarker_Click);
            // 
            // lbl_ThresholdUnit
            // 
            this.lbl_ThresholdUnit.AutoSize = true;
            this.lbl_ThresholdUnit.Location = new System.Drawing.Point(157, 13);
            this.lbl_ThresholdUnit.Name = "lbl_ThresholdUnit";
            this.lbl_ThresholdUnit.Size = new System.Drawing.Size(28, 13);
            this.lbl_ThresholdUnit.TabIndex = 11;
            this.lbl_ThresholdUnit.Text = "dBm";
            // 
            // lblPeakHeight
            // 
            this.lblPeakHeight.AutoSize = true;
            this.lblPeakHeight.Location = new System.Drawing.Point(1, 36);
            this.lblPeakHeight.Name = "lblPeakHeight";
            this.lblPeakHeight.Size = new System.Drawing.Size(64, 13);
            this.lblPeakHeight.TabIndex = 3;
            this.lblPeakHeight.Text = "Min Peak Height";
            // 
            // nud_MinPeakHeight
            // 
            this.nud_MinPeakHeight.DecimalPlaces = 2;
            this.nud_MinPeakHeight.Location = new System.Drawing.Point(85, 32);
            this.nud_MinPeakHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_MinPeakHeight.Name = "nud_MinPeakHeight";
            this.nud_MinPeakHeight.Size = new System.Drawing.Size(71, 18);
            this.nud_MinPeakHeight.TabIndex = 2;
            this.nud_MinPeakHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_MinPeakHeight.ValueChanged += new System.EventHandler(this.nud_MinPeakHeight_ValueChanged);
            // 
            // lblUnitdB
            // 
            this.lblUnitdB.AutoSize = true;
            this.lblUnitdB.Location = new System.Drawing.Point(160, 36);
            this.lblUnitdB.Name = "lblUnitdB";
            this.lblUnitdB.Size = new System.Drawing.Size(20, 13);
            this.lblUnitdB.TabIndex = 12;
            this.lblUnitdB.Text = "dB";
            // 
            // gb_YAxisLimits
            // 
            this.gb_YAxisLimits.Controls.Add(this.nud_MinPeakHeight);
            this.gb_YAxisLimits.Controls.Add(this.nud_Threshold);
            this.gb_YAxisLimits.Controls.Add(this.lblUnitdB);
            this.gb_YAxisLimits.Controls.Add(this.lbl_threshold);
            this.gb_YAxisLimits.Controls.Add(this.lbl_ThresholdUnit);
            this.gb_YAxisLimits.Controls.Add(this.lblPeakHeight);
            this.gb_YAxisLimits.Controls.Add(this.btnGetThresholdFromMarker);
            this.gb_YAxisLimits.Location = new System.Drawing.Point(1, -4);
            this.gb_YAxisLimits.Name = "gb_YAxisLimits";
            this.gb_YAxisLimits.Size = new System.Drawing.Size(181, 60);
            this.gb_YAxisLimits.TabIndex = 14;
            this.gb_YAxisLimits.TabStop = false;
            // 
            // ctrl_XAxisLimits
            // 
            this.ctrl_XAxisLimits.Location = new System.Drawing.Point(1, 60);
            this.ctrl_XAxisLimits.Margin = new System.Windows.Forms.Padding(0);
            this.ctrl_XAxisLimits.Name = "ctrl_XAxisLimits";
            this.ctrl_XAxisLimits.Padding = new System.Windows.Forms.Padding(0);
            this.ctrl_XAxisLimits.Size = new System.Drawing.Size(181, 90);
            this.ctrl_XAxisLimits.TabIndex = 15;
            this.ctrl_XAxisLimits.TabStop = false;
            this.ctrl_XAxisLimits.Text = "Wavelength Range";
            this.ctrl_XAxisLimits.btn_GetFromDisplayRange.Click += new System.EventHandler(this.btnGetXRangeFromDisplay_Click);
            this.ctrl_XAxisLimits.btn_GetFromMarkers.Click += new System.EventHandler(this.btnGetXRangeFromMarkers_Click);
            this.ctrl_XAxisLimits.nud_To.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.ctrl_XAxisLimits.nud_To.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.ctrl_XAxisLimits.nud_To.ValueChanged += new System.EventHandler(this.nud_XAxisRange_ValueChanged);
            this.ctrl_XAxisLimits.nud_From.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.ctrl_XAxisLimits.nud_From.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.ctrl_XAxisLimits.nud_From.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.ctrl_XAxisLimits.nud_From.ValueChanged += new System.EventHandler(this.nud_XAxisRange_ValueChanged);
            this.ctrl_XAxisLimits.check_FollowMarkers.Visible = false;
            // 
            // btn_SelectColumns
            // 
            this.btn_SelectColumns.Location = new System.Drawing.Point(10, 150);
            this.btn_SelectColumns.Name = "btn_SelectColumns";
            this.btn_SelectColumns.Size = new System.Drawing.Size(89, 23);
            this.btn_SelectColumns.TabIndex = 4;
            this.btn_SelectColumns.Text = "Select Columns";
            this.btn_SelectColumns.UseVisualStyleBackColor = true;
            this.btn_SelectColumns.Click += new System.EventHandler(this.btn_SelectColumns_Click);
            // 
            // OptionsPanel_PeakTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_YAxisLimits);
            this.Controls.Add(this.ctrl_XAxisLimits);
            this.Controls.Add(this.btn_SelectColumns);
            this.Name = "OptionsPanel_PeakTrack";
            this.Size = new System.Drawing.Size(191, 226);
            this.Load += new System.EventHandler(this.On_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_Threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_MinPeakHeight)).EndInit();
            this.gb_YAxisLimits.ResumeLayout(false);
            this.gb_YAxisLimits.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler for the controller's EnableDisableGetFromMarkerRange notification, registered in
        /// AddController.
        /// </summary>
        private void EnableDisableGetFromMarkers()
        {
            ctrl_XAxisLimits.btn_GetFromMarkers.Enabled = m_controller.EnableGetFromMarkers();
        }

        /// <summary>
        /// Sets the fixed tooltips, shows Select Columns only when the controller allows
        /// configurable columns, then does a first refresh; m_controller must already be set.
        /// </summary>
        private void On_Load(object sender, EventArgs e)
        {
            toolTipCtrl.SetToolTip(this.nud_Threshold, "Only peaks with maximum intensity above this value will be found by the peak search");
            toolTipCtrl.SetToolTip(this.lbl_threshold, "Only peaks with maximum intensity above this value will be found by the peak search");
            toolTipCtrl.SetToolTip(this.nud_MinPeakHeight, "Only peaks with a peak to base height above this value will be found by the peak search");
            toolTipCtrl.SetToolTip(this.lblPeakHeight, "Only peaks with a peak to base height above this value will be found by the peak search");
            toolTipCtrl.SetToolTip(this.btn_SelectColumns, "Select which columns to display in the results table.");

            toolTipCtrl.SetToolTip(this.ctrl_XAxisLimits.btn_GetFromMarkers, "Get Search Range From Markers.");
            toolTipCtrl.SetToolTip(this.ctrl_XAxisLimits.btn_GetFromDisplayRange, "Get Search Range From Currently Displayed Range.");
            toolTipCtrl.SetToolTip(this.ctrl_XAxisLimits.nud_From, "Sets the lower limit of the x-axis range over which the peak search is performed.");
            toolTipCtrl.SetToolTip(this.ctrl_XAxisLimits.nud_To, "Sets the upper limit of the x-axis range over which the peak search is performed.");
            toolTipCtrl.SetToolTip(this.ctrl_XAxisLimits.lbl_To, "Sets the upper limit of the x-axis range over which the peak search is performed.");

            btn_SelectColumns.Visible = m_controller.AllowConfigurableColumns();

            Update();
        }

        private void nud_Threshold_ValueChanged(object sender, EventArgs e)
        {
            // Skipped during programmatic refreshes, so the controller only hears about user
            // edits.
            if (!updatingInterface)
            {
                decimal threshVal = nud_Threshold.Value;
                m_controller.UserChangedThreshold((float)threshVal);
            }
        }

        private void nud_MinPeakHeight_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingInterface)
            {
                decimal minPeakHeight = nud_MinPeakHeight.Value;
                m_controller.UserChangedMinPeakHeight((float)minPeakHeight);
            }
        }


        /// <summary>
        /// Both range boxes share this handler, and any change sends the full From/To pair as min
        /// and max. Each decimal is converted to float before being widened to double, so the
        /// controller gets float precision; for example, 1550.1234 arrives as the nearest float.
        /// </summary>
        private void nud_XAxisRange_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingInterface)
            {
                XAxisRangeControl xr = ctrl_XAxisLimits;
                decimal xMax = xr.nud_To.Value;
                decimal xMin = xr.nud_From.Value;
                m_controller.SetNewRange((double)(float)xMin, (double)(float)xMax);
            }
        }

        private void btn_SelectColumns_Click(object sender, EventArgs e)
        {
            raise_OnSelectColumnsButtonPressed();
        }

        /// <summary>
        /// Asks the controller to take its range from the markers, then writes that range into the
        /// boxes with updatingInterface set, so their ValueChanged events do not send it straight
        /// back.
        /// </summary>
        private void btnGetXRangeFromMarkers_Click(object sender, EventArgs e)
        {
            m_controller.GetLimitFromMarkers();
            updatingInterface = true;
            XAxisRangeControl yc = ctrl_XAxisLimits;
            m_controller.SetupXAxisRangeSelectors(yc.nud_From, yc.nud_To);
            updatingInterface = false;

        }

        /// <summary>
        /// Same sequence as the marker button, but it uses the currently displayed region.
        /// </summary>
        private void btnGetXRangeFromDisplay_Click(object sender, EventArgs e)
        {
            m_controller.GetLimitFromDisplayedRegion();
            updatingInterface = true;
            XAxisRangeControl yc = ctrl_XAxisLimits;
            m_controller.SetupXAxisRangeSelectors(yc.nud_From, yc.nud_To);
            updatingInterface = false;
        }

        /// <summary>
        /// updatingInterface is not set here, so if SetupThresholdSelector changes the box value,
        /// nud_Threshold_ValueChanged passes it to UserChangedThreshold.
        /// </summary>
        private void btnGetThresholdFromMarker_Click(object sender, EventArgs e)
        {
            m_controller.GetThresholdFromMarker();
            m_controller.SetupThresholdSelector(this.nud_Threshold);
        }


        #endregion
    }
}

/*
 * Options panel that edits an analysis's x-axis range limits through an XAxisRangeControl. Edits
 * in the two numeric fields and button clicks go to the AnalysisController_XAxisRange given by
 * AddController. Update pulls the limits, the range label and the button states back from that
 * controller. The updatingInterface flag is set while the panel writes the fields itself, so their
 * ValueChanged handlers don't send those values back to the controller.
 */
using System.Windows.Forms;

namespace FTSGUI
{
	internal class OptionsPanel_PowerMeter : UserControl
	{
		protected bool updatingInterface = false;

		protected System.ValueType m_displayRange;			// {double, int}
		AnalysisController_XAxisRange m_controller;
		XAxisRangeControl ctrl_XAxisLimits;

		private System.ComponentModel.Container components;

		public OptionsPanel_PowerMeter()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Subscribes to the controller's event so the marker button can be toggled; each call adds
		/// another subscription.
		/// </summary>
		public void AddController(AnalysisController_XAxisRange controller)
		{
			m_controller = controller;
			m_controller.EnableDisableGetFromMarkerRange += EnableDisableGetFromMarkers;
		}

		public void Update()
		{
			updatingInterface = true;

			// A field that has focus is left alone so that a value being typed is not overwritten.
			if(!ctrl_XAxisLimits.nud_From.Focused)
			{
				m_controller.SetupLowerLimitSelector(ctrl_XAxisLimits.nud_From);
			}
			if(!ctrl_XAxisLimits.nud_To.Focused)
			{
				m_controller.SetupUpperLimitSelector(ctrl_XAxisLimits.nud_To);
			}
			
			string vrangeLabel = m_controller.GetRangeLabel();
			// The label is assigned only when its text differs.
			if (!vrangeLabel.Equals(ctrl_XAxisLimits.groupBox.Text))
			{
				ctrl_XAxisLimits.groupBox.Text = vrangeLabel;
			}

			UpdateGetFromMarkers(m_controller.EnableGetFromMarkers());
			UpdateGetFromDisplayRange(m_controller.EnableGetFromDisplayRange());
			updatingInterface = false;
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
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctrl_XAxisLimits = new FTSGUI.XAxisRangeControl();
			this.SuspendLayout();
			// 
			// ctrl_XAxisLimits
			// 
			this.ctrl_XAxisLimits.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctrl_XAxisLimits.Location = new System.Drawing.Point(0, 3);
			this.ctrl_XAxisLimits.Margin = new System.Windows.Forms.Padding(0);
			this.ctrl_XAxisLimits.Name = "ctrl_XAxisLimits";
			this.ctrl_XAxisLimits.Padding = new System.Windows.Forms.Padding(0);
			this.ctrl_XAxisLimits.Size = new System.Drawing.Size(155, 155);
			this.ctrl_XAxisLimits.TabIndex = 15;
			this.ctrl_XAxisLimits.TabStop = false;
			this.ctrl_XAxisLimits.Text = "Wavelength Range";
			this.ctrl_XAxisLimits.btn_GetFromDisplayRange.Click += new System.EventHandler(this.btnGetFromDisplayRange_Click);
			this.ctrl_XAxisLimits.btn_GetFromMarkers.Click += new System.EventHandler(this.btnGetFromMarkers_Click);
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
			this.ctrl_XAxisLimits.nud_To.ValueChanged += new System.EventHandler(this.nudTo_ValueChanged);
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
			this.ctrl_XAxisLimits.nud_From.ValueChanged += new System.EventHandler(this.nudFrom_ValueChanged);

			this.ctrl_XAxisLimits.check_FollowMarkers.Visible = false;
			this.ctrl_XAxisLimits.check_FollowMarkers.CheckedChanged += new System.EventHandler(this.checkFollowMarkers_Changed);
			// 
			// OptionsPanel_PowerMeter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ctrl_XAxisLimits);
			this.Name = "OptionsPanel_PowerMeter";
			this.Size = new System.Drawing.Size(158, 226);
			this.Load += new System.EventHandler(this.On_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Controls Announced to Controller
		private void EnableDisableGetFromMarkers()
		{
			UpdateGetFromMarkers(m_controller.EnableGetFromMarkers());
		}
		#endregion

		#region Actions from Controls
		private void On_Load(object sender, System.EventArgs e)
		{
			if (m_controller != null)
			{
				Update();
			}
		}


		/// <summary>
		/// Forwards the new lower limit as a double, unless the panel itself is writing the field.
		/// </summary>
		private void nudFrom_ValueChanged(object sender, System.EventArgs e)
		{
			if (!updatingInterface)
			{
				decimal valueChanged = ctrl_XAxisLimits.nud_From.Value;
				m_controller.OnChangeLowerLimit((double)valueChanged);
			}
		}

		private void nudTo_ValueChanged(object sender, System.EventArgs e)
		{

			if (!updatingInterface)
			{
				decimal valueChanged = ctrl_XAxisLimits.nud_To.Value;
				m_controller.OnChangeUpperLimit((double)valueChanged);
			}
		}

		/// <summary>
		/// After the controller takes limits from the markers, the fields are rewritten and follow
		/// mode is cleared.
		/// </summary>
		private void btnGetFromMarkers_Click(object sender, System.EventArgs e)
		{
			m_controller.GetLimitFromMarkers();
			UpdateLimitControls();
		}

		private void btnGetFromDisplayRange_Click(object sender, System.EventArgs e)
		{
			m_controller.GetLimitFromDisplayedRegion();
			UpdateLimitControls();
		}

		private void checkFollowMarkers_Changed(object sender, System.EventArgs e)
		{
			if (!updatingInterface)
			{
				// Turning follow mode on first copies the marker limits, and then the setting is
				// passed to the controller.
				if(ctrl_XAxisLimits.check_FollowMarkers.Checked)
				{
					m_controller.GetLimitFromMarkers();
				}
				m_controller.EnableFollowMarkers(ctrl_XAxisLimits.check_FollowMarkers.Checked);
			}
		}


		/// <summary>
		/// The follow-markers check box is shown only when limits can be taken from markers.
		/// </summary>
		private void UpdateGetFromMarkers(bool on)
		{
			ctrl_XAxisLimits.btn_GetFromMarkers.Enabled = on;
			ctrl_XAxisLimits.check_FollowMarkers.Visible = on;
		}

		private void UpdateGetFromDisplayRange(bool on)
		{
			ctrl_XAxisLimits.btn_GetFromDisplayRange.Enabled = on;
		}


		private void UpdateLimitControls()
		{
			// Unchecked before the guard is set, so checkFollowMarkers_Changed still runs and
			// tells the controller to stop following markers if the box was checked.
			ctrl_XAxisLimits.check_FollowMarkers.Checked = false;
			updatingInterface = true;
			m_controller.SetupLowerLimitSelector(ctrl_XAxisLimits.nud_From);
			m_controller.SetupUpperLimitSelector(ctrl_XAxisLimits.nud_To);
			updatingInterface = false;
		}
		#endregion
	}
}

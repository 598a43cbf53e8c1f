/*
 * A Windows Forms setup panel that shows a CCS device's model, serial and firmware revision, and
 * lets the user edit the device's integration time and trigger mode plus the amplitude correction
 * settings held by the device's spectrum calculator. The constructor builds the controls and keeps
 * each change handler in a field, so the very same delegate can later be detached and reattached.
 * RegisterDevice has to succeed before Update runs or any handler fires, because both dereference
 * the stored device and calculator. Update copies device and calculator values into the controls
 * with the matching handlers detached, so loading a value never writes it back. Afterwards the
 * handlers push each user edit straight into the device or calculator and refresh the labels
 * derived from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Plugin_CCS
{
    class CCSDeviceSetupPanel : FTSCommon.DeviceSetupPanel
    {
        private System.Windows.Forms.TabControl CCS_Main_TabControl;
		private System.Windows.Forms.TabPage Common_TabPage;
		private System.Windows.Forms.TabPage AmplitudeCorrection_TabPage;

        private System.Windows.Forms.GroupBox InfoGroupBox;
        private System.Windows.Forms.Label InstrumentNameContentLabel;
        private System.Windows.Forms.Label InstrumentNameLabel;
        private System.Windows.Forms.Label SerialNumberLabel;
        private System.Windows.Forms.Label SerialNumberContentLabel;
        private System.Windows.Forms.Label FirmwareRevisionContentLabel;
        private System.Windows.Forms.Label FirmwareRevisionLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		private System.Windows.Forms.Label IntegrationTimeLabel;
		private System.Windows.Forms.NumericUpDown Integration_Time_NumericUpDown;
		private System.Windows.Forms.Label TriggerModeLabel;
		private System.Windows.Forms.ComboBox TriggerMode_ComboBox;
		private System.Windows.Forms.Label SetupModeLabel;
		private System.Windows.Forms.ComboBox AmplCorrSetupmode_ComboBox;
		private System.Windows.Forms.GroupBox WavelengthRangeGroupBox;
		private System.Windows.Forms.Label NoiseAmplificationValueLabel;
		private System.Windows.Forms.NumericUpDown MaxWavelength_NumericUpDown;
		private System.Windows.Forms.NumericUpDown MinWavelength_NumericUpDown;
		private System.Windows.Forms.Label NoiseAmplificationWLRangeLabel;
		private System.Windows.Forms.Label WavelengthMaxLabel;
		private System.Windows.Forms.Label WavelengthMinLabel;
		private System.Windows.Forms.GroupBox NoiseAmplificationGroupBox;
		private System.Windows.Forms.Label ResultingMaxWavelengthValueLabel;
		private System.Windows.Forms.Label ResultingMaxWavelengthLabel;
		private System.Windows.Forms.Label ResultingMinWavelengthValueLabel;
		private System.Windows.Forms.Label ResultingMinWavelengthLabel;
		private System.Windows.Forms.NumericUpDown CenterWavelength_NumericUpDown;
		private System.Windows.Forms.Label CenterWavelengthLabel;
		private System.Windows.Forms.NumericUpDown NoiseAmplification_NumericUpDown;
		private System.Windows.Forms.Label NoiseAmplificationLabel;

		/// <summary>
		/// Stored so that Update and the wavelength range handlers can remove the exact delegate
		/// instance with -= and add it again after changing a value in code; a freshly created
		/// delegate would also work for -=, but keeping one per control keeps each detach and
		/// reattach paired.
		/// </summary>
		private EventHandler m_Integration_Time_Handler;
		private EventHandler m_TriggerMode_Handler;
		private EventHandler m_EnableAmplitudeCorrection_Handler;
		private EventHandler m_AmplCorrSetupMode_Handler;
		private EventHandler m_NoiseAmplification_Handler;
		private EventHandler m_CenterWavelength_Handler;
		private EventHandler m_MaxWavelength_Handler;
		private EventHandler m_MinWavelength_Handler;

		private System.Windows.Forms.CheckBox AmplCorrActivation_CheckBox;
		private System.Windows.Forms.TabPage WavelengthCalibration_TabPage;
		private WavelengthCalibrationView wavelengthCalibrationView1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by RegisterDevice and null until then; Update throws ArgumentNullException while it
        /// is null, and every handler dereferences it.
        /// </summary>
        private CCSDeviceBase m_CCSDevice;
		/// <summary>
		/// Obtained from the device in RegisterDevice; holds every amplitude correction value the
		/// second tab reads and writes.
		/// </summary>
		private CCSSpectrumCalculator m_CCSSpectrumCalculator;

        /// <summary>
        /// Stored by RegisterUserSettings, which rejects null.
        /// </summary>
        private FTSCommon.UserSettings m_settings;
        private bool m_isReadOnly;

        public CCSDeviceSetupPanel()
        {
            // If building the controls or attaching a handler throws, the partly built panel is
            // disposed before the exception is rethrown, so its controls are released rather than
            // left to the caller.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

				// Each handler is created once here and reused by every later detach and reattach
				// in Update and in the range handlers.
				this.m_Integration_Time_Handler				= new EventHandler(this.Integration_Time_NumericUpDown_ValueChanged);
				this.m_TriggerMode_Handler					= new EventHandler(this.TriggerMode_ComboBox_SelectedIndexChanged);
				this.m_EnableAmplitudeCorrection_Handler	= new EventHandler(this.EnableAmplitudeCorrection_CheckedChanged);
				this.m_AmplCorrSetupMode_Handler			= new EventHandler(this.AmplCorrSetupMode_ComboBox_SelectedIndexChanged);
				this.m_NoiseAmplification_Handler			= new EventHandler(this.NoiseAmplification_NumericUpDown_ValueChanged);
				this.m_CenterWavelength_Handler				= new EventHandler(this.CenterWavelength_NumericUpDown_ValueChanged);
				this.m_MaxWavelength_Handler				= new EventHandler(this.MaxWavelength_NumericUpDown_ValueChanged);
				this.m_MinWavelength_Handler				= new EventHandler(this.MinWavelength_NumericUpDown_ValueChanged);

				// Add delegates
				this.Integration_Time_NumericUpDown.ValueChanged		+= this.m_Integration_Time_Handler;
				this.TriggerMode_ComboBox.SelectedIndexChanged			+= this.m_TriggerMode_Handler;
				this.AmplCorrActivation_CheckBox.CheckedChanged			+= this.m_EnableAmplitudeCorrection_Handler;
				this.AmplCorrSetupmode_ComboBox.SelectedIndexChanged	+= this.m_AmplCorrSetupMode_Handler;
				this.NoiseAmplification_NumericUpDown.ValueChanged		+= this.m_NoiseAmplification_Handler;
				this.CenterWavelength_NumericUpDown.ValueChanged		+= this.m_CenterWavelength_Handler;
				this.MaxWavelength_NumericUpDown.ValueChanged			+= this.m_MaxWavelength_Handler;
				this.MinWavelength_NumericUpDown.ValueChanged			+= this.m_MinWavelength_Handler;
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// The device must derive from CCSDeviceBase; any other ISpectrumDevice is rejected with
        /// ArgumentNullException rather than an invalid cast. The calibration view is bound before
        /// the calculator is checked, so a device that yields no calculator still leaves the view
        /// holding it when the exception is thrown.
        /// </summary>
        public override void RegisterDevice(FTSCommon.ISpectrumDevice device)
        {
            if (null == device) throw new ArgumentNullException("CCSDeviceSetupPanel::RegisterDevice called with a null device. ");
            m_CCSDevice = device as CCSDeviceBase;
            if (null == m_CCSDevice) throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterDevice Can't cast to a ccs device. ");

			if (wavelengthCalibrationView1 != null)
			{
				this.wavelengthCalibrationView1.SetCCSDevice(m_CCSDevice);
				this.wavelengthCalibrationView1.Update();
			}

            m_CCSSpectrumCalculator = m_CCSDevice.GetCCSSpectrumCalculator();
            if (null == m_CCSSpectrumCalculator) throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterDevice Can't get m_CCSSpectrumCalculator. ");

            // Fills every control from the newly registered device; if a stored value lies outside
            // its control's limits, the NumericUpDown throws here.
            Update();
        }

        public override void RegisterUserSettings(FTSCommon.UserSettings settings)
        {
            if (null == settings) throw new ArgumentNullException("CCSDeviceSetupPanel::RegisterUserSettings called with a null device. ");
            m_settings = settings;
        }

        /// <summary>
        /// Each control group follows the same steps: detach its handler, set limits, set the
        /// value, reattach. Value is set after the limits because NumericUpDown throws
        /// ArgumentOutOfRangeException for a value outside Minimum..Maximum, and because moving a
        /// limit can clamp the current value and raise ValueChanged, which the detached handler
        /// must not see.
        /// </summary>
        public override void Update()
        {
			// noise amplituemd values limits and resolution
			double NoiseAmplMinVal = 0.1;
			// Fixed limits for the noise amplification box, whose label gives the unit as dB; a
			// calculator value outside 0.1..30.0 makes Update throw.
			double NoiseAmplMaxVal = 30.0;

			CCSDeviceBase dev = this.m_CCSDevice;
			if (null == dev) throw new ArgumentNullException("CCSDeviceSetupPanel::Update called with a null device (m_CCSDevice). ");
			if (null == this.m_CCSSpectrumCalculator) throw new ArgumentNullException("CCSDeviceSetupPanel::Update called with a null device (m_CCSSpectrumCalculator). ");

			InstrumentNameContentLabel.Text = dev.GetDeviceModel();
			SerialNumberContentLabel.Text = this.m_CCSDevice.GetSerial();
			FirmwareRevisionContentLabel.Text = this.m_CCSDevice.GetFirmwareRevision();


			Integration_Time_NumericUpDown.ValueChanged -= this.m_Integration_Time_Handler;
			Integration_Time_NumericUpDown.Maximum	= (decimal)dev.IntegrationTime_ms_Max;
			Integration_Time_NumericUpDown.Minimum	= (decimal)dev.IntegrationTime_ms_Min;
			Integration_Time_NumericUpDown.Value	= (decimal)dev.IntegrationTime_ms;
			Integration_Time_NumericUpDown.ValueChanged += this.m_Integration_Time_Handler;


			TriggerMode_ComboBox.SelectedIndexChanged -= this.m_TriggerMode_Handler;
			// The trigger mode is only editable while the device reports no running acquisition
			// and its status is not scanning. The cast requires the device to implement
			// IAcquisitionDevice, otherwise InvalidCastException is thrown.
			if (((FTSCommon.IAcquisitionDevice)m_CCSDevice).IsRunningAcquisition() == false && (int)m_CCSDevice.GetDeviceStatus() != (int)CCSDeviceBase.CCS_STATUS.CCS_STATUS_SCANNING)
			{
				TriggerMode_ComboBox.Enabled = true;
			}
			else
			{
			    TriggerMode_ComboBox.Enabled = false;
			}
			// The enum's integer value is used directly as the list index, so the enum order must
			// match the item order "Software", "External"; an index past the two items throws.
			TriggerMode_ComboBox.SelectedIndex = (int)dev.TriggerMode;
			TriggerMode_ComboBox.SelectedIndexChanged += this.m_TriggerMode_Handler;

			AmplCorrActivation_CheckBox.CheckedChanged -= m_EnableAmplitudeCorrection_Handler;
			AmplCorrActivation_CheckBox.Checked = this.m_CCSSpectrumCalculator.EnableAmplitudeCorrection;
			AmplCorrActivation_CheckBox.CheckedChanged += m_EnableAmplitudeCorrection_Handler;
			

			// The two range boxes are cross-limited: the min box may not go above the current
			// maximum setting, and the max box may not go below the current minimum setting.
			// Example: a device covering 200..1000 nm with limits 300..800 gives a min box of
			// 200..800 and a max box of 300..1000. Both handlers stay detached until both boxes
			// are set.
			MaxWavelength_NumericUpDown.ValueChanged -= m_MaxWavelength_Handler;
			MinWavelength_NumericUpDown.ValueChanged -= m_MinWavelength_Handler;
			MinWavelength_NumericUpDown.Minimum	= (decimal)m_CCSDevice.MinimumWavelength();
			MinWavelength_NumericUpDown.Maximum	= (decimal)this.m_CCSSpectrumCalculator.MaxWavelengthLimitAmplCorr;
			MinWavelength_NumericUpDown.Value	= (decimal)this.m_CCSSpectrumCalculator.MinWavelengthLimitAmplCorr;
			MaxWavelength_NumericUpDown.Minimum	= (decimal)this.m_CCSSpectrumCalculator.MinWavelengthLimitAmplCorr;
			MaxWavelength_NumericUpDown.Maximum	= (decimal)m_CCSDevice.MaximumWavelength();
			MaxWavelength_NumericUpDown.Value	= (decimal)this.m_CCSSpectrumCalculator.MaxWavelengthLimitAmplCorr;
			// "{0:0.##}" prints at most two decimals and drops trailing zeros, so 3.456 shows as
			// "3.46" and 3.0 as "3".
			NoiseAmplificationValueLabel.Text = String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.GetNoiseAmplificationValueWlRange());
			MinWavelength_NumericUpDown.ValueChanged += m_MinWavelength_Handler;
			MaxWavelength_NumericUpDown.ValueChanged += m_MaxWavelength_Handler;

			// The center wavelength box spans the device's whole range. The resulting min and max
			// labels come from the calculator, which derives them from the noise amplification
			// value and the center wavelength.
			NoiseAmplification_NumericUpDown.ValueChanged -= m_NoiseAmplification_Handler;
			CenterWavelength_NumericUpDown.ValueChanged -= m_CenterWavelength_Handler;
			NoiseAmplification_NumericUpDown.Minimum	= (decimal)NoiseAmplMinVal;
			NoiseAmplification_NumericUpDown.Maximum	= (decimal)NoiseAmplMaxVal;
			NoiseAmplification_NumericUpDown.Value		= (decimal)this.m_CCSSpectrumCalculator.NoiseAmplificationValue;			
			CenterWavelength_NumericUpDown.Minimum		= (decimal)m_CCSDevice.MinimumWavelength();
			CenterWavelength_NumericUpDown.Maximum		= (decimal)m_CCSDevice.MaximumWavelength();
			CenterWavelength_NumericUpDown.Value		= (decimal)this.m_CCSSpectrumCalculator.CenterWavelength;
			ResultingMinWavelengthValueLabel.Text		= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMinWavelength());
			ResultingMaxWavelengthValueLabel.Text		= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMaxWavelength());
			CenterWavelength_NumericUpDown.ValueChanged += m_CenterWavelength_Handler;
			NoiseAmplification_NumericUpDown.ValueChanged += m_NoiseAmplification_Handler;
			

			// The mode handler stays detached while the stored mode is shown and the group boxes
			// are enabled to match, so the mode is not written back to the calculator.
			AmplCorrSetupmode_ComboBox.SelectedIndexChanged -= this.m_AmplCorrSetupMode_Handler;
			AmplCorrSetupmode_ComboBox.SelectedIndex = (int)m_CCSSpectrumCalculator.AmplCorrSetupMode;
			UpdateAmplCorrSetupMode();
			AmplCorrSetupmode_ComboBox.SelectedIndexChanged += this.m_AmplCorrSetupMode_Handler;
        }

        /// <summary>
        /// Empty because every edit is already written to the device or calculator as soon as its
        /// control changes.
        /// </summary>
        public override void ApplySettings()
        {
        }

        public override void ToggleUserXPMode()
        {
        }

        /// <summary>
        ///  Gets or sets a value indicating whether or not to enable read-only mode
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
    
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose; the base call then disposes the
            // child controls, including the calibration view.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.CCS_Main_TabControl = new System.Windows.Forms.TabControl();
			this.Common_TabPage = new System.Windows.Forms.TabPage();
			this.TriggerMode_ComboBox = new System.Windows.Forms.ComboBox();
			this.TriggerModeLabel = new System.Windows.Forms.Label();
			this.IntegrationTimeLabel = new System.Windows.Forms.Label();
			this.Integration_Time_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.AmplitudeCorrection_TabPage = new System.Windows.Forms.TabPage();
			this.AmplCorrActivation_CheckBox = new System.Windows.Forms.CheckBox();
			this.WavelengthRangeGroupBox = new System.Windows.Forms.GroupBox();
			this.NoiseAmplificationValueLabel = new System.Windows.Forms.Label();
			this.MaxWavelength_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.MinWavelength_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.NoiseAmplificationWLRangeLabel = new System.Windows.Forms.Label();
			this.WavelengthMaxLabel = new System.Windows.Forms.Label();
			this.WavelengthMinLabel = new System.Windows.Forms.Label();
			this.NoiseAmplificationGroupBox = new System.Windows.Forms.GroupBox();
			this.ResultingMaxWavelengthValueLabel = new System.Windows.Forms.Label();
			this.ResultingMaxWavelengthLabel = new System.Windows.Forms.Label();
			this.ResultingMinWavelengthValueLabel = new System.Windows.Forms.Label();
			this.ResultingMinWavelengthLabel = new System.Windows.Forms.Label();
			this.CenterWavelength_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.CenterWavelengthLabel = new System.Windows.Forms.Label();
			this.NoiseAmplification_NumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.NoiseAmplificationLabel = new System.Windows.Forms.Label();
			this.AmplCorrSetupmode_ComboBox = new System.Windows.Forms.ComboBox();
			this.SetupModeLabel = new System.Windows.Forms.Label();
			this.WavelengthCalibration_TabPage = new System.Windows.Forms.TabPage();
			this.InfoGroupBox = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.InstrumentNameContentLabel = new System.Windows.Forms.Label();
			this.FirmwareRevisionContentLabel = new System.Windows.Forms.Label();
			this.InstrumentNameLabel = new System.Windows.Forms.Label();
			this.FirmwareRevisionLabel = new System.Windows.Forms.Label();
			this.SerialNumberContentLabel = new System.Windows.Forms.Label();
			this.SerialNumberLabel = new System.Windows.Forms.Label();
			this.wavelengthCalibrationView1 = new Plugin_CCS.WavelengthCalibrationView();
			this.CCS_Main_TabControl.SuspendLayout();
			this.Common_TabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Integration_Time_NumericUpDown)).BeginInit();
			this.AmplitudeCorrection_TabPage.SuspendLayout();
			this.WavelengthRangeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MaxWavelength_NumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MinWavelength_NumericUpDown)).BeginInit();
			this.NoiseAmplificationGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CenterWavelength_NumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NoiseAmplification_NumericUpDown)).BeginInit();
			this.WavelengthCalibration_TabPage.SuspendLayout();
			this.InfoGroupBox.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// CCS_Main_TabControl
			// 
			this.CCS_Main_TabControl.Controls.Add(this.Common_TabPage);
			this.CCS_Main_TabControl.Controls.Add(this.AmplitudeCorrection_TabPage);
			this.CCS_Main_TabControl.Controls.Add(this.WavelengthCalibration_TabPage);
			this.CCS_Main_TabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CCS_Main_TabControl.Location = new System.Drawing.Point(0, 91);
			this.CCS_Main_TabControl.Name = "CCS_Main_TabControl";
			this.CCS_Main_TabControl.SelectedIndex = 0;
			this.CCS_Main_TabControl.Size = new System.Drawing.Size(623, 339);
			this.CCS_Main_TabControl.TabIndex = 0;
			// 
			// Common_TabPage
			// 
			this.Common_TabPage.Controls.Add(this.TriggerMode_ComboBox);
			this.Common_TabPage.Controls.Add(this.TriggerModeLabel);
			this.Common_TabPage.Controls.Add(this.IntegrationTimeLabel);
			this.Common_TabPage.Controls.Add(this.Integration_Time_NumericUpDown);
			this.Common_TabPage.Location = new System.Drawing.Point(4, 22);
			this.Common_TabPage.Name = "Common_TabPage";
			this.Common_TabPage.Padding = new System.Windows.Forms.Padding(3);
			this.Common_TabPage.Size = new System.Drawing.Size(615, 313);
			this.Common_TabPage.TabIndex = 0;
			this.Common_TabPage.Text = "Common";
			this.Common_TabPage.UseVisualStyleBackColor = true;
			// 
			// TriggerMode_ComboBox
			// 
			this.TriggerMode_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TriggerMode_ComboBox.FormattingEnabled = true;
			this.TriggerMode_ComboBox.Items.AddRange(new object[] {
            "Software",
            "External"});
			this.TriggerMode_ComboBox.Location = new System.Drawing.Point(165, 53);
			this.TriggerMode_ComboBox.Name = "TriggerMode_ComboBox";
			this.TriggerMode_ComboBox.Size = new System.Drawing.Size(75, 21);
			this.TriggerMode_ComboBox.TabIndex = 4;
			// 
			// TriggerModeLabel
			// 
			this.TriggerModeLabel.AutoSize = true;
			this.TriggerModeLabel.Location = new System.Drawing.Point(41, 61);
			this.TriggerModeLabel.Name = "TriggerModeLabel";
			this.TriggerModeLabel.Size = new System.Drawing.Size(73, 13);
			this.TriggerModeLabel.TabIndex = 3;
			this.TriggerModeLabel.Text = "Trigger Mode:";
			// 
			// IntegrationTimeLabel
			// 
			this.IntegrationTimeLabel.AutoSize = true;
			this.IntegrationTimeLabel.Location = new System.Drawing.Point(6, 30);
			this.IntegrationTimeLabel.Name = "IntegrationTimeLabel";
			this.IntegrationTimeLabel.Size = new System.Drawing.Size(108, 13);
			this.IntegrationTimeLabel.TabIndex = 1;
			this.IntegrationTimeLabel.Text = "Integration Time [ms]:";
			// 
			// Integration_Time_NumericUpDown
			// 
			this.Integration_Time_NumericUpDown.DecimalPlaces = 2;
			this.Integration_Time_NumericUpDown.Location = new System.Drawing.Point(120, 28);
			this.Integration_Time_NumericUpDown.Name = "Integration_Time_NumericUpDown";
			this.Integration_Time_NumericUpDown.Size = new System.Drawing.Size(120, 20);
			this.Integration_Time_NumericUpDown.TabIndex = 0;
			// 
			// AmplitudeCorrection_TabPage
			// 
			this.AmplitudeCorrection_TabPage.Controls.Add(this.AmplCorrActivation_CheckBox);
			this.AmplitudeCorrection_TabPage.Controls.Add(this.WavelengthRangeGroupBox);
			this.AmplitudeCorrection_TabPage.Controls.Add(this.NoiseAmplificationGroupBox);
			this.AmplitudeCorrection_TabPage.Controls.Add(this.AmplCorrSetupmode_ComboBox);
			this.AmplitudeCorrection_TabPage.Controls.Add(this.SetupModeLabel);
			this.AmplitudeCorrection_TabPage.Location = new System.Drawing.Point(4, 22);
			this.AmplitudeCorrection_TabPage.Name = "AmplitudeCorrection_TabPage";
			this.AmplitudeCorrection_TabPage.Padding = new System.Windows.Forms.Padding(3);
			this.AmplitudeCorrection_TabPage.Size = new System.Drawing.Size(615, 313);
			this.AmplitudeCorrection_TabPage.TabIndex = 1;
			this.AmplitudeCorrection_TabPage.Text = "Amplitude Correction";
			this.AmplitudeCorrection_TabPage.UseVisualStyleBackColor = true;
			// 
			// AmplCorrActivation_CheckBox
			// 
			this.AmplCorrActivation_CheckBox.AutoSize = true;
			this.AmplCorrActivation_CheckBox.Location = new System.Drawing.Point(158, 31);
			this.AmplCorrActivation_CheckBox.Name = "AmplCorrActivation_CheckBox";
			this.AmplCorrActivation_CheckBox.Size = new System.Drawing.Size(159, 17);
			this.AmplCorrActivation_CheckBox.TabIndex = 6;
			this.AmplCorrActivation_CheckBox.Text = "Enable Amplitude Correction";
			this.AmplCorrActivation_CheckBox.UseVisualStyleBackColor = true;
			// 
			// WavelengthRangeGroupBox
			// 
			this.WavelengthRangeGroupBox.Controls.Add(this.NoiseAmplificationValueLabel);
			this.WavelengthRangeGroupBox.Controls.Add(this.MaxWavelength_NumericUpDown);
			this.WavelengthRangeGroupBox.Controls.Add(this.MinWavelength_NumericUpDown);
			this.WavelengthRangeGroupBox.Controls.Add(this.NoiseAmplificationWLRangeLabel);
			this.WavelengthRangeGroupBox.Controls.Add(this.WavelengthMaxLabel);
			this.WavelengthRangeGroupBox.Controls.Add(this.WavelengthMinLabel);
			this.WavelengthRangeGroupBox.Location = new System.Drawing.Point(317, 112);
			this.WavelengthRangeGroupBox.Name = "WavelengthRangeGroupBox";
			this.WavelengthRangeGroupBox.Size = new System.Drawing.Size(269, 171);
			this.WavelengthRangeGroupBox.TabIndex = 5;
			this.WavelengthRangeGroupBox.TabStop = false;
			this.WavelengthRangeGroupBox.Text = "Wavelength Range";
			// 
			// NoiseAmplificationValueLabel
			// 
			this.NoiseAmplificationValueLabel.AutoSize = true;
			this.NoiseAmplificationValueLabel.Location = new System.Drawing.Point(139, 112);
			this.NoiseAmplificationValueLabel.Name = "NoiseAmplificationValueLabel";
			this.NoiseAmplificationValueLabel.Size = new System.Drawing.Size(13, 13);
			this.NoiseAmplificationValueLabel.TabIndex = 5;
			this.NoiseAmplificationValueLabel.Text = "0";
			// 
			// MaxWavelength_NumericUpDown
			// 
			this.MaxWavelength_NumericUpDown.DecimalPlaces = 2;
			this.MaxWavelength_NumericUpDown.Location = new System.Drawing.Point(139, 75);
			this.MaxWavelength_NumericUpDown.Name = "MaxWavelength_NumericUpDown";
			this.MaxWavelength_NumericUpDown.Size = new System.Drawing.Size(86, 20);
			this.MaxWavelength_NumericUpDown.TabIndex = 4;
			// 
			// MinWavelength_NumericUpDown
			// 
			this.MinWavelength_NumericUpDown.DecimalPlaces = 2;
			this.MinWavelength_NumericUpDown.Location = new System.Drawing.Point(139, 38);
			this.MinWavelength_NumericUpDown.Name = "MinWavelength_NumericUpDown";
			this.MinWavelength_NumericUpDown.Size = new System.Drawing.Size(86, 20);
			this.MinWavelength_NumericUpDown.TabIndex = 3;
			// 
			// NoiseAmplificationWLRangeLabel
			// 
			this.NoiseAmplificationWLRangeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.NoiseAmplificationWLRangeLabel.AutoSize = true;
			this.NoiseAmplificationWLRangeLabel.Location = new System.Drawing.Point(3, 112);
			this.NoiseAmplificationWLRangeLabel.Name = "NoiseAmplificationWLRangeLabel";
			this.NoiseAmplificationWLRangeLabel.Size = new System.Drawing.Size(118, 13);
			this.NoiseAmplificationWLRangeLabel.TabIndex = 2;
			this.NoiseAmplificationWLRangeLabel.Text = "Noise Amplification [dB]";
			// 
			// WavelengthMaxLabel
			// 
			this.WavelengthMaxLabel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.WavelengthMaxLabel.AutoSize = true;
			this.WavelengthMaxLabel.Location = new System.Drawing.Point(3, 75);
			this.WavelengthMaxLabel.Name = "WavelengthMaxLabel";
			this.WavelengthMaxLabel.Size = new System.Drawing.Size(113, 13);
			this.WavelengthMaxLabel.TabIndex = 1;
			this.WavelengthMaxLabel.Text = "max. Wavelength [nm]";
			// 
			// WavelengthMinLabel
			// 
			this.WavelengthMinLabel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.WavelengthMinLabel.AutoSize = true;
			this.WavelengthMinLabel.Location = new System.Drawing.Point(6, 38);
			this.WavelengthMinLabel.Name = "WavelengthMinLabel";
			this.WavelengthMinLabel.Size = new System.Drawing.Size(110, 13);
			this.WavelengthMinLabel.TabIndex = 0;
			this.WavelengthMinLabel.Text = "min. Wavelength [nm]";
			// 
			// NoiseAmplificationGroupBox
			// 
			this.NoiseAmplificationGroupBox.Controls.Add(this.ResultingMaxWavelengthValueLabel);
			this.NoiseAmplificationGroupBox.Controls.Add(this.ResultingMaxWavelengthLabel);
			this.NoiseAmplificationGroupBox.Controls.Add(this.ResultingMinWavelengthValueLabel);
			this.NoiseAmplificationGroupBox.Controls.Add(this.ResultingMinWavelengthLabel);
			this.NoiseAmplificationGroupBox.Controls.Add(this.CenterWavelength_NumericUpDown);
			this.NoiseAmplificationGroupBox.Controls.Add(this.CenterWavelengthLabel);
			this.NoiseAmplificationGroupBox.Controls.Add(this.NoiseAmplification_NumericUpDown);
			this.NoiseAmplificationGroupBox.Controls.Add(this.NoiseAmplificationLabel);
			this.NoiseAmplificationGroupBox.Location = new System.Drawing.Point(42, 112);
			this.NoiseAmplificationGroupBox.Name = "NoiseAmplificationGroupBox";
			this.NoiseAmplificationGroupBox.Size = new System.Drawing.Size(269, 171);
			this.NoiseAmplificationGroupBox.TabIndex = 4;
			this.NoiseAmplificationGroupBox.TabStop = false;
			this.NoiseAmplificationGroupBox.Text = "Noise Amplification";
			// 
			// ResultingMaxWavelengthValueLabel
			// 
			this.ResultingMaxWavelengthValueLabel.AutoSize = true;
			this.ResultingMaxWavelengthValueLabel.Location = new System.Drawing.Point(220, 123);
			this.ResultingMaxWavelengthValueLabel.Name = "ResultingMaxWavelengthValueLabel";
			this.ResultingMaxWavelengthValueLabel.Size = new System.Drawing.Size(13, 13);
			this.ResultingMaxWavelengthValueLabel.TabIndex = 7;
			this.ResultingMaxWavelengthValueLabel.Text = "0";
			// 
			// ResultingMaxWavelengthLabel
			// 
			this.ResultingMaxWavelengthLabel.AutoSize = true;
			this.ResultingMaxWavelengthLabel.Location = new System.Drawing.Point(6, 123);
			this.ResultingMaxWavelengthLabel.Name = "ResultingMaxWavelengthLabel";
			this.ResultingMaxWavelengthLabel.Size = new System.Drawing.Size(160, 13);
			this.ResultingMaxWavelengthLabel.TabIndex = 6;
			this.ResultingMaxWavelengthLabel.Text = "Resulting max. Wavelength [nm]";
			// 
			// ResultingMinWavelengthValueLabel
			// 
			this.ResultingMinWavelengthValueLabel.AutoSize = true;
			this.ResultingMinWavelengthValueLabel.Location = new System.Drawing.Point(220, 92);
			this.ResultingMinWavelengthValueLabel.Name = "ResultingMinWavelengthValueLabel";
			this.ResultingMinWavelengthValueLabel.Size = new System.Drawing.Size(13, 13);
			this.ResultingMinWavelengthValueLabel.TabIndex = 5;
			this.ResultingMinWavelengthValueLabel.Text = "0";
			// 
			// ResultingMinWavelengthLabel
			// 
			this.ResultingMinWavelengthLabel.AutoSize = true;
			this.ResultingMinWavelengthLabel.Location = new System.Drawing.Point(6, 92);
			this.ResultingMinWavelengthLabel.Name = "ResultingMinWavelengthLabel";
			this.ResultingMinWavelengthLabel.Size = new System.Drawing.Size(157, 13);
			this.ResultingMinWavelengthLabel.TabIndex = 4;
			this.ResultingMinWavelengthLabel.Text = "Resulting min. Wavelength [nm]";
			// 
			// CenterWavelength_NumericUpDown
			// 
			this.CenterWavelength_NumericUpDown.DecimalPlaces = 2;
			this.CenterWavelength_NumericUpDown.Location = new System.Drawing.Point(150, 59);
			this.CenterWavelength_NumericUpDown.Name = "CenterWavelength_NumericUpDown";
			this.CenterWavelength_NumericUpDown.Size = new System.Drawing.Size(83, 20);
			this.CenterWavelength_NumericUpDown.TabIndex = 3;
			// 
			// CenterWavelengthLabel
			// 
			this.CenterWavelengthLabel.AutoSize = true;
			this.CenterWavelengthLabel.Location = new System.Drawing.Point(6, 61);
			this.CenterWavelengthLabel.Name = "CenterWavelengthLabel";
			this.CenterWavelengthLabel.Size = new System.Drawing.Size(122, 13);
			this.CenterWavelengthLabel.TabIndex = 2;
			this.CenterWavelengthLabel.Text = "Center Wavelength [nm]";
			// 
			// NoiseAmplification_NumericUpDown
			// 
			this.NoiseAmplification_NumericUpDown.DecimalPlaces = 2;
			this.NoiseAmplification_NumericUpDown.Location = new System.Drawing.Point(150, 24);
			this.NoiseAmplification_NumericUpDown.Name = "NoiseAmplification_NumericUpDown";
			this.NoiseAmplification_NumericUpDown.Size = new System.Drawing.Size(83, 20);
			this.NoiseAmplification_NumericUpDown.TabIndex = 1;
			// 
			// NoiseAmplificationLabel
			// 
			this.NoiseAmplificationLabel.AutoSize = true;
			this.NoiseAmplificationLabel.Location = new System.Drawing.Point(6, 26);
			this.NoiseAmplificationLabel.Name = "NoiseAmplificationLabel";
			this.NoiseAmplificationLabel.Size = new System.Drawing.Size(118, 13);
			this.NoiseAmplificationLabel.TabIndex = 0;
			this.NoiseAmplificationLabel.Text = "Noise Amplification [dB]";
			// 
			// AmplCorrSetupmode_ComboBox
			// 
			this.AmplCorrSetupmode_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AmplCorrSetupmode_ComboBox.FormattingEnabled = true;
			this.AmplCorrSetupmode_ComboBox.Items.AddRange(new object[] {
            "Noise Amplification",
            "Wavelength Range"});
			this.AmplCorrSetupmode_ComboBox.Location = new System.Drawing.Point(190, 68);
			this.AmplCorrSetupmode_ComboBox.Name = "AmplCorrSetupmode_ComboBox";
			this.AmplCorrSetupmode_ComboBox.Size = new System.Drawing.Size(121, 21);
			this.AmplCorrSetupmode_ComboBox.TabIndex = 3;
			// 
			// SetupModeLabel
			// 
			this.SetupModeLabel.AutoSize = true;
			this.SetupModeLabel.Location = new System.Drawing.Point(116, 71);
			this.SetupModeLabel.Name = "SetupModeLabel";
			this.SetupModeLabel.Size = new System.Drawing.Size(68, 13);
			this.SetupModeLabel.TabIndex = 2;
			this.SetupModeLabel.Text = "Setup Mode:";
			// 
			// WavelengthCalibration_TabPage
			// 
			this.WavelengthCalibration_TabPage.Controls.Add(this.wavelengthCalibrationView1);
			this.WavelengthCalibration_TabPage.Location = new System.Drawing.Point(4, 22);
			this.WavelengthCalibration_TabPage.Name = "WavelengthCalibration_TabPage";
			this.WavelengthCalibration_TabPage.Padding = new System.Windows.Forms.Padding(3);
			this.WavelengthCalibration_TabPage.Size = new System.Drawing.Size(615, 313);
			this.WavelengthCalibration_TabPage.TabIndex = 2;
			this.WavelengthCalibration_TabPage.Text = "Wavelength Calibration";
			this.WavelengthCalibration_TabPage.UseVisualStyleBackColor = true;
			// 
			// InfoGroupBox
			// 
			this.InfoGroupBox.Controls.Add(this.tableLayoutPanel1);
			this.InfoGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.InfoGroupBox.Location = new System.Drawing.Point(0, 0);
			this.InfoGroupBox.Name = "InfoGroupBox";
			this.InfoGroupBox.Size = new System.Drawing.Size(623, 91);
			this.InfoGroupBox.TabIndex = 1;
			this.InfoGroupBox.TabStop = false;
			this.InfoGroupBox.Text = "Info";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.56892F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.43108F));
			this.tableLayoutPanel1.Controls.Add(this.InstrumentNameContentLabel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.FirmwareRevisionContentLabel, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.InstrumentNameLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.FirmwareRevisionLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.SerialNumberContentLabel, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.SerialNumberLabel, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 19);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(399, 66);
			this.tableLayoutPanel1.TabIndex = 6;
			// 
			// InstrumentNameContentLabel
			// 
			this.InstrumentNameContentLabel.AutoSize = true;
			this.InstrumentNameContentLabel.Location = new System.Drawing.Point(112, 0);
			this.InstrumentNameContentLabel.Name = "InstrumentNameContentLabel";
			this.InstrumentNameContentLabel.Size = new System.Drawing.Size(16, 13);
			this.InstrumentNameContentLabel.TabIndex = 1;
			this.InstrumentNameContentLabel.Text = "...";
			// 
			// FirmwareRevisionContentLabel
			// 
			this.FirmwareRevisionContentLabel.AutoSize = true;
			this.FirmwareRevisionContentLabel.Location = new System.Drawing.Point(112, 43);
			this.FirmwareRevisionContentLabel.Name = "FirmwareRevisionContentLabel";
			this.FirmwareRevisionContentLabel.Size = new System.Drawing.Size(16, 13);
			this.FirmwareRevisionContentLabel.TabIndex = 5;
			this.FirmwareRevisionContentLabel.Text = "...";
			// 
			// InstrumentNameLabel
			// 
			this.InstrumentNameLabel.AutoSize = true;
			this.InstrumentNameLabel.Location = new System.Drawing.Point(3, 0);
			this.InstrumentNameLabel.Name = "InstrumentNameLabel";
			this.InstrumentNameLabel.Size = new System.Drawing.Size(90, 13);
			this.InstrumentNameLabel.TabIndex = 0;
			this.InstrumentNameLabel.Text = "Instrument Name:";
			// 
			// FirmwareRevisionLabel
			// 
			this.FirmwareRevisionLabel.AutoSize = true;
			this.FirmwareRevisionLabel.Location = new System.Drawing.Point(3, 43);
			this.FirmwareRevisionLabel.Name = "FirmwareRevisionLabel";
			this.FirmwareRevisionLabel.Size = new System.Drawing.Size(96, 13);
			this.FirmwareRevisionLabel.TabIndex = 4;
			this.FirmwareRevisionLabel.Text = "Firmware Revision:";
			// 
			// SerialNumberContentLabel
			// 
			this.SerialNumberContentLabel.AutoSize = true;
			this.SerialNumberContentLabel.Location = new System.Drawing.Point(112, 21);
			this.SerialNumberContentLabel.Name = "SerialNumberContentLabel";
			this.SerialNumberContentLabel.Size = new System.Drawing.Size(16, 13);
			this.SerialNumberContentLabel.TabIndex = 3;
			this.SerialNumberContentLabel.Text = "...";
			// 
			// SerialNumberLabel
			// 
			this.SerialNumberLabel.AutoSize = true;
			this.SerialNumberLabel.Location = new System.Drawing.Point(3, 21);
			this.SerialNumberLabel.Name = "SerialNumberLabel";
			this.SerialNumberLabel.Size = new System.Drawing.Size(76, 13);
			this.SerialNumberLabel.TabIndex = 2;
			this.SerialNumberLabel.Text = "Serial Number:";
			// 
			// wavelengthCalibrationView1
			// 
			this.wavelengthCalibrationView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wavelengthCalibrationView1.Location = new System.Drawing.Point(9, 17);
			this.wavelengthCalibrationView1.Name = "wavelengthCalibrationView1";
			this.wavelengthCalibrationView1.Size = new System.Drawing.Size(284, 262);
			this.wavelengthCalibrationView1.TabIndex = 0;
			// 
			// CCSDeviceSetupPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(623, 430);
			this.Controls.Add(this.CCS_Main_TabControl);
			this.Controls.Add(this.InfoGroupBox);
			this.Name = "CCSDeviceSetupPanel";
			this.Text = "CCSDeviceSetupPanel";
			this.CCS_Main_TabControl.ResumeLayout(false);
			this.Common_TabPage.ResumeLayout(false);
			this.Common_TabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Integration_Time_NumericUpDown)).EndInit();
			this.AmplitudeCorrection_TabPage.ResumeLayout(false);
			this.AmplitudeCorrection_TabPage.PerformLayout();
			this.WavelengthRangeGroupBox.ResumeLayout(false);
			this.WavelengthRangeGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MaxWavelength_NumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MinWavelength_NumericUpDown)).EndInit();
			this.NoiseAmplificationGroupBox.ResumeLayout(false);
			this.NoiseAmplificationGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CenterWavelength_NumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NoiseAmplification_NumericUpDown)).EndInit();
			this.WavelengthCalibration_TabPage.ResumeLayout(false);
			this.InfoGroupBox.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handler

		/// <summary>
		/// Raised for each step of the box, so each arrow click sends a new integration time to the
		/// device at once.
		/// </summary>
		private void Integration_Time_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			decimal newVal = this.Integration_Time_NumericUpDown.Value;
			this.m_CCSDevice.IntegrationTime_ms = (double)newVal;
		}

		private void TriggerMode_ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list index is cast straight to the enum, relying on the item order that Update
			// also assumes.
			this.m_CCSDevice.TriggerMode = (CCSDeviceBase.TRIGGER_MODE)this.TriggerMode_ComboBox.SelectedIndex;
		}

		private void EnableAmplitudeCorrection_CheckedChanged(object sender, System.EventArgs e)
		{
			this.m_CCSSpectrumCalculator.EnableAmplitudeCorrection = this.AmplCorrActivation_CheckBox.Checked;
		}

		private void AmplCorrSetupMode_ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The mode is written first and the group boxes are switched afterwards, so the
			// enabled group always follows the selection just stored.
			m_CCSSpectrumCalculator.AmplCorrSetupMode = (CCSSpectrumCalculator.AMPL_CORR_SETUP_MODE)AmplCorrSetupmode_ComboBox.SelectedIndex;
			UpdateAmplCorrSetupMode();
		}

		/// <summary>
		/// The resulting wavelength labels are recomputed after every change, because the
		/// calculator derives them from the value just set.
		/// </summary>
		private void NoiseAmplification_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			decimal newVal					= this.NoiseAmplification_NumericUpDown.Value;
			m_CCSSpectrumCalculator.NoiseAmplificationValue = (double)newVal;
			ResultingMinWavelengthValueLabel.Text	= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMinWavelength());
			ResultingMaxWavelengthValueLabel.Text	= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMaxWavelength());
		}
		private void CenterWavelength_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			decimal newVal					= this.CenterWavelength_NumericUpDown.Value;
			m_CCSSpectrumCalculator.CenterWavelength = (double)newVal;
			ResultingMinWavelengthValueLabel.Text	= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMinWavelength());
			ResultingMaxWavelengthValueLabel.Text	= String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.getResultingMaxWavelength());
		}
		/// <summary>
		/// Keeps max from falling below min. The handler detaches itself first so that correcting
		/// the value does not re-enter it. Example: with min at 400 and the user entering 350, the
		/// box is reset to 400 and 400 is passed to the calculator. The noise amplification label
		/// is then refreshed for the new range.
		/// </summary>
		private void MaxWavelength_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			this.MaxWavelength_NumericUpDown.ValueChanged -= m_MaxWavelength_Handler;
			decimal minVal		= this.MinWavelength_NumericUpDown.Value;
			if (this.MaxWavelength_NumericUpDown.Value < minVal) 
			{
				this.MaxWavelength_NumericUpDown.Value = MinWavelength_NumericUpDown.Value;
			}
			this.MaxWavelength_NumericUpDown.ValueChanged += m_MaxWavelength_Handler;
			decimal newVal		= this.MaxWavelength_NumericUpDown.Value;
			m_CCSSpectrumCalculator.MaxWavelengthLimitAmplCorr = (double)newVal;
			NoiseAmplificationValueLabel.Text = String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.GetNoiseAmplificationValueWlRange());
		}
		/// <summary>
		/// Mirror of the max handler: a min above the current max is pulled down to equal it before
		/// the calculator's lower limit is set and the noise amplification label is refreshed.
		/// </summary>
		private void MinWavelength_NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			this.MinWavelength_NumericUpDown.ValueChanged -= m_MinWavelength_Handler;
			decimal maxVal		= this.MaxWavelength_NumericUpDown.Value;
			if (this.MinWavelength_NumericUpDown.Value > maxVal) 
			{
				this.MinWavelength_NumericUpDown.Value = MaxWavelength_NumericUpDown.Value;
			}
			this.MinWavelength_NumericUpDown.ValueChanged += m_MinWavelength_Handler;
			decimal newVal		= this.MinWavelength_NumericUpDown.Value;
			m_CCSSpectrumCalculator.MinWavelengthLimitAmplCorr = (double)newVal;
			NoiseAmplificationValueLabel.Text = String.Format("{0:0.##}", this.m_CCSSpectrumCalculator.GetNoiseAmplificationValueWlRange());
		}
		#endregion

		/// <summary>
		/// Index 0 ("Noise Amplification") enables that group and disables the range group. Any
		/// other index, including -1 when nothing is selected, does the reverse, so exactly one of
		/// the two groups is editable.
		/// </summary>
		private void UpdateAmplCorrSetupMode()
		{
			if(this.AmplCorrSetupmode_ComboBox.SelectedIndex == 0)
			{
				this.NoiseAmplificationGroupBox.Enabled = true;
				this.WavelengthRangeGroupBox.Enabled = false;
			}
			else
			{
				this.NoiseAmplificationGroupBox.Enabled = false;
				this.WavelengthRangeGroupBox.Enabled = true;
			}
		}
    }
}

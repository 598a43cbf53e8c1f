/*
 * Hosts the setup tabs for an OSA device, showing either a short basic set of pages or the full
 * advanced set, depending on the user experience mode in the registered settings. A caller
 * registers the device and the user settings first. The Load handler and ToggleUserXPMode then
 * rebuild the tab list with SetVisiblePages and fill the shown pages with SetupPages. While the
 * control lives, gain, resolution and sensitivity change events from the device are routed to the
 * panels, and Dispose detaches those handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTSCommon
{
    partial class OSADeviceSetupPanel : DeviceSetupPanel
    {
        /// <summary>
        /// Starts with no pages attached: InitializeComponent builds every page and panel but
        /// leaves adding them to SetVisiblePages.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage_basicSettings;
        private System.Windows.Forms.TabPage tabPage_acquisition;
        private System.Windows.Forms.TabPage tabPage_environment;
        private System.Windows.Forms.TabPage tabPage_interferogram;
        private System.Windows.Forms.TabPage tabPage_spectrumCalculation;
        private System.Windows.Forms.TabPage tabPage_autoSave;
        private SettingsPanel_BasicOSASettings settingsPanel_basicSettings;
        private SettingsPanel_Acquisition settingsPanel_acquisition;
        private SettingsPanel_Environment settingsPanel_environment;
        private SettingsPanel_InterferogramProcessing settingsPanel_interferogram;
        private SettingsPanel_SpectrumCalculation settingsPanel_spectrumCalculation;

        private SettingsPanel_AutoSave settingsPanel_autoSave;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Null until RegisterDevice succeeds; the Load handler and Dispose both check it before
        /// use.
        /// </summary>
        private OSADevice m_device;
        /// <summary>
        /// Must be set before ToggleUserXPMode is called, since the page selection reads the user
        /// experience mode from it without a null check.
        /// </summary>
        private UserSettings m_settings;
        private bool m_isReadOnly = false;

        public OSADeviceSetupPanel()
            : base()
        {
            InitializeComponent();
        }


        #region InterfaceMethods
        /*
         * Implementation of the virtual functions declared in DeviceSetupPanel
         */
        public override void RegisterDevice(ISpectrumDevice cppDevice)
        {
            if (null == cppDevice)
                throw new System.ArgumentNullException("OSADeviceSetupPanel::RegisterDevice called with a null device. ");

            // The as cast yields null for any device that is not an OSADevice, so a wrong device
            // type fails with the same exception type as a null one.
            m_device = cppDevice as OSADevice;
            if (null == m_device)
                throw new System.ArgumentNullException("OSADeviceSetupPanel::RegisterDevice called with a device which is not an OSADevice. ");

            // These subscriptions keep a reference to this panel on the device until Dispose
            // removes them.
            m_device.OnChangeGainLevel += new InstrumentGainLevelChange(this.OnChangeGainLevel);

            m_device.OnResolutionChanged += new DeviceEvent(this.OnChangeResolutionMode);
            m_device.OnSensitivityChanged += new DeviceEvent(OnChangeSensitivityMode);
        }

        public override void RegisterUserSettings(UserSettings settings)
        {
            if (null == settings)
                throw new System.ArgumentNullException("OSADeviceSetupPanel::RegisterUserSettings called with a null device. ");

            m_settings = settings;
        }

        public override void Update()
        {
        }

        public override void ToggleUserXPMode()
        {
            // The page list is rebuilt before SetupPages so that the setup work matches the newly
            // chosen mode.
            SetVisiblePages();
            SetupPages();
        }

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
        #endregion //InterfaceMethods

        #region DeviceManagement
        /*
         * Trying to respond to state changes of the device
         * 
         */
        public void OnChangeGainLevel(IGainSwitchableDevice sender)
        {
            DeviceGain gainManager = (sender).GetDeviceGainManager();
            // Only the acquisition panel shows the gain level, so the current gain read from the
            // sender's gain manager is forwarded there.
            settingsPanel_acquisition.UpdateCurrentGainLevel(gainManager.CurrentGain());
        }

        #endregion //DeviceManagement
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

                if (m_device != null)
                {
                    // A new delegate with the same target and method compares equal to the one
                    // added in RegisterDevice, so this removes that subscription.
                    m_device.OnChangeGainLevel -= new InstrumentGainLevelChange(this.OnChangeGainLevel);
                    m_device.OnResolutionChanged -= new DeviceEvent(this.OnChangeResolutionMode);
                    m_device.OnSensitivityChanged -= new DeviceEvent(OnChangeSensitivityMode);
                }
            }
            base.Dispose(disposing);
        }

        private void UpdateGUIWithNewSensitivityMode(UInt16 newSensitivityMode)
        {
            // Gain controls are rebuilt before the acquisition panel receives the new sensitivity
            // mode.
            Setup_GainControls();
            settingsPanel_acquisition.UpdateCurrentSensitivityMode(newSensitivityMode);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage_basicSettings = new System.Windows.Forms.TabPage();
            this.tabPage_acquisition = new System.Windows.Forms.TabPage();
            this.tabPage_environment = new System.Windows.Forms.TabPage();
            this.tabPage_interferogram = new System.Windows.Forms.TabPage();
            this.tabPage_spectrumCalculation = new System.Windows.Forms.TabPage();
            this.tabPage_autoSave = new System.Windows.Forms.TabPage();

            this.settingsPanel_basicSettings = new SettingsPanel_BasicOSASettings();
            this.settingsPanel_acquisition = new SettingsPanel_Acquisition();
            this.settingsPanel_environment = new SettingsPanel_Environment();
            this.settingsPanel_interferogram = new SettingsPanel_InterferogramProcessing();
            this.settingsPanel_spectrumCalculation = new SettingsPanel_SpectrumCalculation();
            this.settingsPanel_autoSave = new SettingsPanel_AutoSave();
            this.tabControl.SuspendLayout();

            this.tabPage_basicSettings.SuspendLayout();
            this.tabPage_acquisition.SuspendLayout();

            this.tabPage_environment.SuspendLayout();
            this.tabPage_interferogram.SuspendLayout();
            this.tabPage_spectrumCalculation.SuspendLayout();
            this.tabPage_autoSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.ItemSize = new System.Drawing.Size(70, 50);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(596, 380);
            this.tabControl.TabIndex = 0;
            this.tabControl.ShowToolTips = true;

            // 
            // tabPage_basicSettings
            // 
            this.tabPage_basicSettings.Controls.Add(this.settingsPanel_basicSettings);
            this.tabPage_basicSettings.Location = new System.Drawing.Point(4, 64);
            this.tabPage_basicSettings.Name = "tabPage_basicSettings";
            this.tabPage_basicSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_basicSettings.Size = new System.Drawing.Size(600, 310);
            this.tabPage_basicSettings.TabIndex = 2;
            this.tabPage_basicSettings.Text = "Spectrum";
            this.tabPage_basicSettings.UseVisualStyleBackColor = true;
            this.tabPage_basicSettings.ToolTipText = "Setup the properties for spectrum acquisition";

            // 
            // tabPage_acquisition
            // 
            this.tabPage_acquisition.Controls.Add(this.settingsPanel_acquisition);
            this.tabPage_acquisition.Location = new System.Drawing.Point(4, 64);
            this.tabPage_acquisition.Name = "tabPage_acquisition";
            this.tabPage_acquisition.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_acquisition.Size = new System.Drawing.Size(600, 310);
            this.tabPage_acquisition.TabIndex = 2;
            this.tabPage_acquisition.Text = "Acquisition";
            this.tabPage_acquisition.UseVisualStyleBackColor = true;
            this.tabPage_acquisition.ToolTipText = "Controls the acquisition of the interferograms";

            // 
            // tabPage_environment
            // 
            this.tabPage_environment.Controls.Add(this.settingsPanel_environment);
            this.tabPage_environment.Location = new System.Drawing.Point(4, 64);
            this.tabPage_environment.Name = "tabPage_environment";
            this.tabPage_environment.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_environment.Size = new System.Drawing.Size(600, 310);
            this.tabPage_environment.TabIndex = 4;
            this.tabPage_environment.Text = "Environment";
            this.tabPage_environment.UseVisualStyleBackColor = true;
            this.tabPage_environment.ToolTipText = "Setup the acquisition of environmental parameters";

            // 
            // tabPage_interferogram
            // 
            this.tabPage_interferogram.Controls.Add(this.settingsPanel_interferogram);
            this.tabPage_interferogram.Location = new System.Drawing.Point(4, 64);
            this.tabPage_interferogram.Name = "tabPage_interferogram";
            this.tabPage_interferogram.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_interferogram.Size = new System.Drawing.Size(600, 310);
            this.tabPage_interferogram.TabIndex = 2;
            this.tabPage_interferogram.Text = "Interferogram";
            this.tabPage_interferogram.UseVisualStyleBackColor = true;
            this.tabPage_interferogram.ToolTipText = "Setup the how the interferograms are processed prior to calculating the spectra";

            // 
            // tabPage_spectrumCalculation
            // 
            this.tabPage_spectrumCalculation.Controls.Add(this.settingsPanel_spectrumCalculation);
            this.tabPage_spectrumCalculation.Location = new System.Drawing.Point(4, 64);
            this.tabPage_spectrumCalculation.Name = "tabPage_spectrumCalculation";
            this.tabPage_spectrumCalculation.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_spectrumCalculation.Size = new System.Drawing.Size(600, 310);
            this.tabPage_spectrumCalculation.TabIndex = 2;
            this.tabPage_spectrumCalculation.Text = "Spectrum";
            this.tabPage_spectrumCalculation.UseVisualStyleBackColor = true;
            this.tabPage_spectrumCalculation.ToolTipText = "Controls how spectra are calculated from the interferograms";

            // 
            // tabPage_autoSave
            // 
            this.tabPage_autoSave.Controls.Add(this.settingsPanel_autoSave);
            this.tabPage_autoSave.Location = new System.Drawing.Point(4, 64);
            this.tabPage_autoSave.Name = "tabPage_autoSave";
            this.tabPage_autoSave.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_autoSave.Size = new System.Drawing.Size(600, 310);
            this.tabPage_autoSave.TabIndex = 2;
            this.tabPage_autoSave.Text = "Auto Save";
            this.tabPage_autoSave.UseVisualStyleBackColor = true;
            this.tabPage_autoSave.ToolTipText = "Controls if interferograms/spectra are automatically stored to disk upon collection";

            // 
            // settingsPanel_basicSettings
            // 
            this.settingsPanel_basicSettings.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // settingsPanel_acquisition
            // 
            this.settingsPanel_acquisition.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // settingsPanel_environment
            // 
            this.settingsPanel_environment.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // settingsPanel_interferogram
            // 
            this.settingsPanel_interferogram.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // settingsPanel_spectrumCalculation
            // 
            this.settingsPanel_spectrumCalculation.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // settingsPanel_autoSave
            // 
            this.settingsPanel_autoSave.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // OSADeviceSetupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "OSADeviceSetupPanel";
            this.Size = new System.Drawing.Size(596, 380);
            this.Load += new System.EventHandler(this.OSADeviceSetupPanel_Load);
            this.tabPage_basicSettings.ResumeLayout(false);
            this.tabPage_basicSettings.PerformLayout();
            this.tabPage_acquisition.ResumeLayout(false);
            this.tabPage_acquisition.PerformLayout();
            this.tabPage_environment.ResumeLayout(false);
            this.tabPage_environment.PerformLayout();
            this.tabPage_interferogram.ResumeLayout(false);
            this.tabPage_interferogram.PerformLayout();
            this.tabPage_spectrumCalculation.ResumeLayout(false);
            this.tabPage_spectrumCalculation.PerformLayout();
            this.tabPage_autoSave.ResumeLayout(false);
            this.tabPage_autoSave.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void OSADeviceSetupPanel_Load(object sender, System.EventArgs e)
        {
            // If either registration is missing when the control loads, no pages are added and the
            // tab control stays empty.
            if ((null != m_device) && (null != m_settings))
            {
                SetVisiblePages();
                SetupPages();
            }
        }

        private void LoadPages_Advanced()
        {
            this.tabControl.Controls.Add(this.tabPage_acquisition);
            this.tabControl.Controls.Add(this.tabPage_environment);
            this.tabControl.Controls.Add(this.tabPage_interferogram);
            this.tabControl.Controls.Add(this.tabPage_spectrumCalculation);
            this.tabControl.Controls.Add(this.tabPage_autoSave);
        }
        private void LoadPages_Basic()
        {
            this.tabControl.Controls.Add(this.tabPage_basicSettings);
            this.tabControl.Controls.Add(this.tabPage_autoSave);
        }

        private void SetVisiblePages()
        {
            // Clear only detaches the pages. The same page and panel instances are re-added on
            // every call, so switching modes keeps their controls.
            tabControl.Controls.Clear();
            // Any mode value other than basic falls through to the advanced set. Basic shows the
            // basic-settings and auto-save pages. Advanced shows acquisition, environment,
            // interferogram, spectrum calculation and auto save.
            if ((int)m_settings.basicSettings.userXPMode == (int)EFTSUserXPMode.EFUXPM_Basic)
            {
                LoadPages_Basic();
            }
            else
            {
                LoadPages_Advanced();
            }
        }

        private void SetupPages()
        {
            // Uses the same mode test as SetVisiblePages, so only the pages currently attached are
            // set up.
            if ((int)m_settings.basicSettings.userXPMode == (int)EFTSUserXPMode.EFUXPM_Basic)
            {
                SetupPage_BasicSettings();
            }
            else
            {
                SetupPage_Acquisition();
                SetupPage_Environment();
                SetupPage_Interferogram();
                SetupPage_SpectrumCalculation();
            }
            // Both modes show the auto save page.
            SetupPage_AutoSave();

        }
    }
}

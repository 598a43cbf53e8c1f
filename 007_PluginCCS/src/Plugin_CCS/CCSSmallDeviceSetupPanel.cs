/*
 * Binds three device settings to Windows Forms controls: an integration-time spin box, an
 * amplitude-correction check box and a trigger-mode drop-down. RegisterDevice must run first. It
 * casts the device to CCSDeviceBase, fetches its CCSSpectrumCalculator and calls Update. Update
 * copies the device's limits and values into the controls with their change handlers detached, so
 * those writes are not sent back. After that, each user edit goes straight through a handler to
 * the device or the calculator. Each Update also decides again whether the trigger-mode button is
 * enabled, from the acquisition state and the device status.
 */
using System;
using System.Windows.Forms;
using FTSCommon;

namespace Plugin_CCS
{
    class CCSSmallDeviceSetupPanel : DeviceSetupPanel
    {
        #region Member Fields

        /// <summary>
        /// Kept as fields so Update can remove and re-add exactly these delegate instances around
        /// its own writes to the controls.
        /// </summary>
        EventHandler m_Integration_Time_Handler;
        EventHandler m_EnableAmplitudeCorrection_Handler;

        CCSDeviceBase m_CCSDevice; //!< FTS small unit use this to access other than ISpectrumDevice interface members
        /// <summary>
        /// Taken from the device in RegisterDevice. The amplitude-correction check box reads and
        /// writes this calculator's EnableAmplitudeCorrection flag.
        /// </summary>
        CCSSpectrumCalculator m_CCSSpectrumCalculator;
        UserSettings m_settings; //!< FTS Common user settings
        bool m_isReadOnly; //!< Flag is user changes are accepted or ignored

        #endregion // Member Fields
               
        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public CCSSmallDeviceSetupPanel()
        {
            // If any setup step throws, the base form is disposed before the exception is
            // rethrown, so a half-built panel is not left behind for the caller.
            try
            {
                // Required to call by windows forms designer
                InitializeComponent();

                //Ensure user can change settings
                m_isReadOnly = false;

                // Initialize control-event handlers
                m_Integration_Time_Handler = new EventHandler(Integration_Time_NumericUpDown_ValueChanged);
                m_EnableAmplitudeCorrection_Handler = new EventHandler(EnableAmplitudeCorrection_CheckedChanged);

                // Attach the control-event handlers to the corresponding controls
                Integration_Time_NumericUpDown.ValueChanged += m_Integration_Time_Handler;
                // The drop-down gets its two fixed items here, each wired to
                // UserChangeTriggerMode. Their check marks and the button text are set later by
                // Update_TriggerMode.
                combo_TriggerMode.DropDownItems.AddRange(GetTriggerModeList(UserChangeTriggerMode));
                AmplCorrActivation_CheckBox.CheckedChanged += m_EnableAmplitudeCorrection_Handler;
                
            }
            catch
            {
                // If anything goes wrong in construction, clean up
                base.Dispose(true);
                // Pass exception up the line
                throw;
            }
        }
        #endregion // Construction

        #region Overrides

        /// <summary>
        /// Get the device of interest...
        /// </summary>
        /// <param name="device"> our spectrum device</param> 
        public override void RegisterDevice(ISpectrumDevice device)
        {
            if (null == device)
            {
                throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterDevice called with a null device. ");
            }

            // The field is assigned before the null check, so a device of another type leaves
            // m_CCSDevice null and a later Update throws.
            CCSDeviceBase myCCSDevice = device as CCSDeviceBase;
            m_CCSDevice = myCCSDevice;
            if (null == myCCSDevice)
            {
                throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterDevice Can't cast to a ccs device. ");
            }

            // Also stored before its check. Update reads this calculator's amplitude-correction
            // flag, so it must not be null.
            CCSSpectrumCalculator ccsCalculator = myCCSDevice.GetCCSSpectrumCalculator();
            m_CCSSpectrumCalculator = ccsCalculator;
            if (null == ccsCalculator)
            {
                throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterDevice Can't get m_CCSSpectrumCalculator. ");
            }

            // Fills the controls from the newly registered device and calculator.
            Update();
        }

        /// <summary>
        /// Get standard FTS user settings
        /// </summary>
        /// <param name="userSetting">standard user settings interface</param> 
        public override void RegisterUserSettings(UserSettings userSetting)
        {
            if (null == userSetting)
            {
                throw new ArgumentNullException("CCSSmallDeviceSetupPanel::RegisterUserSettings called with a null device. ");
            }

            m_settings = userSetting;
        }

        /// <summary>
        /// Whenever something has changed...
        /// </summary>
        public override void Update()
        {
            // Every step below dereferences the device, so Update depends on a successful
            // RegisterDevice.
            if (null == m_CCSDevice)
            {
                throw new ArgumentNullException("CCSSmallDeviceSetupPanel::Update called with a null device (m_CCSDevice). ");
            }

            // Temporary deregister
            Integration_Time_NumericUpDown.ValueChanged -= m_Integration_Time_Handler;

            // Set integration time GUI element
            decimal myValue = (decimal)this.m_CCSDevice.IntegrationTime_ms_Max;
            // Maximum goes first, then Minimum, then Value. NumericUpDown pulls Minimum down to a
            // new Maximum below it and raises Maximum to a new Minimum above it, and both can
            // clamp the current Value and raise ValueChanged, which is why the handler is detached
            // above. The Value setter throws ArgumentOutOfRangeException if the device's current
            // time lies outside the range just set. Example: limits 1 and 60000 ms with a time of
            // 10 ms show 10.000.
            this.Integration_Time_NumericUpDown.Maximum = myValue;
            myValue = (decimal)this.m_CCSDevice.IntegrationTime_ms_Min;
            this.Integration_Time_NumericUpDown.Minimum = myValue;
            myValue = (decimal)this.m_CCSDevice.IntegrationTime_ms;
            this.Integration_Time_NumericUpDown.Value = myValue;

            // Register again
            Integration_Time_NumericUpDown.ValueChanged += m_Integration_Time_Handler;

            // Set amplitude correction GUI element
            this.AmplCorrActivation_CheckBox.CheckedChanged -= m_EnableAmplitudeCorrection_Handler;
            // The handler is detached around this write so that showing the calculator's state
            // does not trigger a write back to the calculator.
            AmplCorrActivation_CheckBox.Checked = m_CCSSpectrumCalculator.EnableAmplitudeCorrection;
            this.AmplCorrActivation_CheckBox.CheckedChanged += m_EnableAmplitudeCorrection_Handler;

            // Set trigger mode 
            Update_TriggerMode((uint)m_CCSDevice.TriggerMode);
        }

        /// <summary>
        /// Whenever user changes settings...
        /// </summary>
        public override void ApplySettings()
        {
        }

        public override void ToggleUserXPMode()
        {
        }

        /// <summary>
        /// Accessor for the read-only flag
        /// </summary>
        public override bool ReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return m_isReadOnly;
            }
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                m_isReadOnly = value;
            }
        }

        #endregion // DeviceSetupPanel Overrides

        #region Windows Inherited Members (Designer)

        private System.Windows.Forms.Label IntegrationTimeLabel;
        private System.Windows.Forms.NumericUpDown Integration_Time_NumericUpDown;
        private System.Windows.Forms.ToolStrip ts_CCS_Settings;
        private System.Windows.Forms.ToolStripDropDownButton combo_TriggerMode;
        private System.Windows.Forms.CheckBox AmplCorrActivation_CheckBox;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Dispose of us...
        /// </summary>
        /// <param name="disposing"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Components are disposed only on the disposing path. The finally block makes sure the
            // base form is still disposed if that throws.
            if ((disposing))
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void DisposeComponents()
        {
            // InitializeComponent does not create this container, so it can be null here, which
            // the check covers.
            System.ComponentModel.Container objA = this.components;
            if (objA != null)
            {
                objA.Dispose();
            }
        }

        /// <summary>
        /// NOTE: The following procedure is required by the Windows Form Designer
        /// It can be modified using the Windows Form Designer.  
        /// Do not modify it using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.IntegrationTimeLabel = new System.Windows.Forms.Label();
            this.Integration_Time_NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ts_CCS_Settings = new System.Windows.Forms.ToolStrip();
            this.combo_TriggerMode = new System.Windows.Forms.ToolStripDropDownButton();
            this.AmplCorrActivation_CheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.Integration_Time_NumericUpDown)).BeginInit();
            this.ts_CCS_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // IntegrationTimeLabel
            // 
            this.IntegrationTimeLabel.AutoSize = true;
            this.IntegrationTimeLabel.Location = new System.Drawing.Point(0, 7);
            this.IntegrationTimeLabel.Name = "IntegrationTimeLabel";
            this.IntegrationTimeLabel.Size = new System.Drawing.Size(108, 13);
            this.IntegrationTimeLabel.TabIndex = 0;
            this.IntegrationTimeLabel.Text = "Integration Time [ms]:";
            // 
            // Integration_Time_NumericUpDown
            // 
            this.Integration_Time_NumericUpDown.DecimalPlaces = 3;
            this.Integration_Time_NumericUpDown.Location = new System.Drawing.Point(112, 5);
            this.Integration_Time_NumericUpDown.Name = "Integration_Time_NumericUpDown";
            this.Integration_Time_NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.Integration_Time_NumericUpDown.TabIndex = 1;
            // 
            // ts_CCS_Settings
            // 
            this.ts_CCS_Settings.Dock = System.Windows.Forms.DockStyle.None;
            this.ts_CCS_Settings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ts_CCS_Settings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.combo_TriggerMode});
            this.ts_CCS_Settings.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.ts_CCS_Settings.Location = new System.Drawing.Point(395, 0);
            this.ts_CCS_Settings.Name = "ts_CCS_Settings";
            this.ts_CCS_Settings.Padding = new System.Windows.Forms.Padding(0);
            this.ts_CCS_Settings.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ts_CCS_Settings.Size = new System.Drawing.Size(94, 25);
            this.ts_CCS_Settings.Stretch = true;
            this.ts_CCS_Settings.TabIndex = 3;
            // 
            // combo_TriggerMode
            // 
            this.combo_TriggerMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.combo_TriggerMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.combo_TriggerMode.Name = "combo_TriggerMode";
            this.combo_TriggerMode.Size = new System.Drawing.Size(92, 22);
            this.combo_TriggerMode.Text = "Trigger Mode";
            this.combo_TriggerMode.ToolTipText = "Change the trigger mode";
            // 
            // AmplCorrActivation_CheckBox
            // 
            this.AmplCorrActivation_CheckBox.AutoSize = true;
            this.AmplCorrActivation_CheckBox.Location = new System.Drawing.Point(235, 5);
            this.AmplCorrActivation_CheckBox.Name = "AmplCorrActivation_CheckBox";
            this.AmplCorrActivation_CheckBox.Size = new System.Drawing.Size(160, 17);
            this.AmplCorrActivation_CheckBox.TabIndex = 4;
            this.AmplCorrActivation_CheckBox.Text = "Enable Amplitude Correction";
            this.AmplCorrActivation_CheckBox.UseVisualStyleBackColor = true;
            // 
            // CCSSmallDeviceSetupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(915, 134);
            this.Controls.Add(this.AmplCorrActivation_CheckBox);
            this.Controls.Add(this.ts_CCS_Settings);
            this.Controls.Add(this.IntegrationTimeLabel);
            this.Controls.Add(this.Integration_Time_NumericUpDown);
            this.Name = "CCSSmallDeviceSetupPanel";
            this.Text = "CCSSmallDeviceSetupPanel";
            ((System.ComponentModel.ISupportInitialize)(this.Integration_Time_NumericUpDown)).EndInit();
            this.ts_CCS_Settings.ResumeLayout(false);
            this.ts_CCS_Settings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion //Windows Inherited Members (Designer)

        #region Events

        /// <summary>
        /// Whenever the integration time has been changed (event)...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Integration_Time_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Runs on every value change while the handler is attached, typed entries included,
            // and converts the decimal value to the device's double milliseconds.
            decimal myValue = Integration_Time_NumericUpDown.Value;
            this.m_CCSDevice.IntegrationTime_ms = (double)myValue;
        }

        /// <summary>
        /// Helper: Create list for context menu strip for trigger mode switch
        /// </summary>
        /// <param name="evHandler"></param>
        /// <returns></returns>
        private ToolStripMenuItem[] GetTriggerModeList(EventHandler evHandler)
        {
            // Builds exactly two items whose Tag is the numeric trigger mode. The Tag is boxed as
            // uint because GetSelectedIndexForToolStripDropDownItem and Update_TriggerMode unbox
            // it with a (uint) cast, and that cast throws InvalidCastException on a boxed int.
            ToolStripMenuItem[] menuItems = new ToolStripMenuItem[2];

            string myString = "Software";
            menuItems[0] = new ToolStripMenuItem();
            menuItems[0].Name = "tsbd_QuickSelectTriggerMode_" + myString;
            menuItems[0].Text = myString;
            menuItems[0].Click += evHandler;
            menuItems[0].Tag = (uint)0;

            myString = "External";
            menuItems[1] = new ToolStripMenuItem();
            menuItems[1].Name = "tsbd_QuickSelectTriggerMode_" + myString;
            menuItems[1].Text = myString;
            menuItems[1].Click += evHandler;
            menuItems[1].Tag = (uint)1;

            return (menuItems);
        }

        /// <summary>
        /// index of a trigger mode menu item (its Tag)
        /// </summary>
        private uint GetSelectedIndexForToolStripDropDownItem(object sender)
        {
            // Expects sender to be one of the menu items from GetTriggerModeList. Any other
            // sender, or a Tag of another type, throws InvalidCastException.
            return (uint)((ToolStripMenuItem)sender).Tag;
        }

        /// <summary>
        /// User changed trigger mode via GUI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserChangeTriggerMode(object sender, EventArgs e)
        {
            // The device is written first, then the menu is redrawn from the chosen index.
            // Example: clicking External gives Tag 1, which sets TriggerMode to (TRIGGER_MODE)1,
            // checks that item and changes the button text to Trigger Mode: External.
            uint selectedIndex = (uint)GetSelectedIndexForToolStripDropDownItem(sender);
            m_CCSDevice.TriggerMode = (CCSDeviceBase.TRIGGER_MODE)(int)selectedIndex;
            Update_TriggerMode(selectedIndex);
        }

        /// <summary>
        /// Manage trigger mode switch: We cannot configure the unit while acquisition is running.
        /// </summary>
        /// <param name="selectedIndex"></param>
        private void Update_TriggerMode(uint selectedIndex)
        {
            // The trigger mode can be changed only when no acquisition is running and the device
            // status is not scanning; otherwise the drop-down is disabled.
            if (false == ((FTSCommon.IAcquisitionDevice)m_CCSDevice).IsRunningAcquisition()
                && (int)CCSDeviceBase.CCS_STATUS.CCS_STATUS_SCANNING != (int)m_CCSDevice.GetDeviceStatus())
            {
                // Not running...
                this.combo_TriggerMode.Enabled = true;
            }
            else
            {
                // Busy or capturing... don't can do
                this.combo_TriggerMode.Enabled = false;
            }    

            // select this trigger mode...
            foreach (ToolStripMenuItem menu in this.combo_TriggerMode.DropDownItems)
            {
                // When selectedIndex is 0 or 1, exactly one item is checked. Any other value
                // unchecks both items and leaves the button text as it was.
                if ((uint)menu.Tag == selectedIndex)
                {
                    menu.Checked = true;
                    this.combo_TriggerMode.Text = "Trigger Mode: " + menu.Text;
                }
                else
                {
                    menu.Checked = false;
                }
            }
        }

        /// <summary>
        /// Whenever the Enable Amplitude Correction CheckBox has been checked or unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnableAmplitudeCorrection_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the flag switches the calculator's per-index correction between its working
            // curve and a constant 1. The calculator ignores a write equal to its current value.
            m_CCSSpectrumCalculator.EnableAmplitudeCorrection = this.AmplCorrActivation_CheckBox.Checked;
        }

        #endregion // Events
    }
}

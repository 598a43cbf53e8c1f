/*
 * A Windows Forms dialog that shows information on one of several spectrum devices and lets the
 * user reboot it or view its calibration. Device list and selection live in a
 * SpectrumDeviceInfoDialogController built by the constructor, which is also handed the list view.
 * On Load the combo box is filled from the controller's ListDevices and set to its
 * SelectedDeviceIndex. From then on, picking an entry writes the index back to the controller. The
 * menu handlers act on the controller's SelectedDevice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// Dialog for obtaining information on a FTSCommon.SpectrumDevice. 
    /// </summary>
    class SpectrumDeviceInfoDialog : Form
    {
        /// <summary>
        /// Created in the constructor and used by every handler and by InitialSelection, so it is
        /// not null once construction has succeeded.
        /// </summary>
        protected SpectrumDeviceInfoDialogController m_controller;

        #region Constructors and Destructor.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="devices">
        /// All FTSCommon.SpectrumDevices that may be accessed from this form. 
        /// </param>
        public SpectrumDeviceInfoDialog(SpectrumDevice[] devices)
        {
            // Stays true unless every step below completes, so that a throw from
            // InitializeComponent or from the controller disposes the half-built form before the
            // exception leaves the constructor.
            bool fDispose = true;

            try
            {
                this.InitializeComponent();

                this.m_controller = new SpectrumDeviceInfoDialogController(devices);
                // The controller is given the list view; this form never writes rows into it
                // itself.
                this.m_controller.RegisterPropertiesListView(this.listView_DeviceInformation);

                fDispose = false;
            }
            finally
            {
                if (fDispose)
                {
                    this.Dispose();
                }
            }
        }
        #endregion Constructors and Destructor.

        #region Properties.
        /// <summary>
        /// Sets the instrument to select when opening the dialog. 
        /// </summary>
        /// <remarks>
        /// If the property is not set an instrument will be selected automatically. 
        /// </remarks>
        [DescriptionAttribute("Initially selected spectrometer"),
         CategoryAttribute("Display")]
        public SpectrumDevice InitialSelection
        {
            set
            {
                // Only forwarded to the controller. It affects the combo box only if set before
                // Load, since Load reads the selected index from the controller.
                this.m_controller.SelectedDevice = value;
            }
            get
            {
                return this.m_controller.SelectedDevice;
            }
        }
        #endregion Properties.

        #region Methods_private
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true the designer components go first, and base disposal runs in a
            // finally block so it happens even if that throws. With false only the base class is
            // disposed.
            if (disposing)
            {
                try
                {
                    if (components != null)
                        components.Dispose();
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

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumDeviceInfoDialog));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rebootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox_Information = new System.Windows.Forms.GroupBox();
            this.listView_DeviceInformation = new System.Windows.Forms.ListView();
            this.label_DeviceSerial = new System.Windows.Forms.Label();
            this.comboBox_DeviceSerials = new System.Windows.Forms.ComboBox();
            this.menuStrip.SuspendLayout();
            this.groupBox_Information.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deviceToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(1060, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rebootToolStripMenuItem,
            this.viewCalibrationToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.deviceToolStripMenuItem.Text = "Device";
            // 
            // rebootToolStripMenuItem
            // 
            this.rebootToolStripMenuItem.Name = "rebootToolStripMenuItem";
            this.rebootToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.rebootToolStripMenuItem.Text = "Reboot";
            this.rebootToolStripMenuItem.Click += new System.EventHandler(this.rebootToolStripMenuItem_Click);
            // 
            // viewCalibrationToolStripMenuItem
            // 
            this.viewCalibrationToolStripMenuItem.Name = "viewCalibrationToolStripMenuItem";
            this.viewCalibrationToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.viewCalibrationToolStripMenuItem.Text = "View Calibration";
            this.viewCalibrationToolStripMenuItem.Click += new System.EventHandler(this.viewCalibrationToolStripMenuItem_Click);
            // 
            // groupBox_Information
            // 
            this.groupBox_Information.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Information.Controls.Add(this.listView_DeviceInformation);
            this.groupBox_Information.Location = new System.Drawing.Point(14, 63);
            this.groupBox_Information.Margin = new System.Windows.Forms.Padding(10);
            this.groupBox_Information.Name = "groupBox_Information";
            this.groupBox_Information.Size = new System.Drawing.Size(272, 328);
            this.groupBox_Information.TabIndex = 1;
            this.groupBox_Information.TabStop = false;
            this.groupBox_Information.Text = "Information";
            // 
            // listView_DeviceInformation
            // 
            this.listView_DeviceInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_DeviceInformation.Location = new System.Drawing.Point(13, 26);
            this.listView_DeviceInformation.Margin = new System.Windows.Forms.Padding(10);
            this.listView_DeviceInformation.Name = "listView_DeviceInformation";
            this.listView_DeviceInformation.Size = new System.Drawing.Size(246, 289);
            this.listView_DeviceInformation.TabIndex = 0;
            this.listView_DeviceInformation.UseCompatibleStateImageBehavior = false;
            // 
            // label_DeviceSerial
            // 
            this.label_DeviceSerial.AutoSize = true;
            this.label_DeviceSerial.Location = new System.Drawing.Point(14, 35);
            this.label_DeviceSerial.Name = "label_DeviceSerial";
            this.label_DeviceSerial.Size = new System.Drawing.Size(68, 13);
            this.label_DeviceSerial.TabIndex = 2;
            this.label_DeviceSerial.Text = "View info on:";
            // 
            // comboBox_DeviceSerials
            // 
            this.comboBox_DeviceSerials.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DeviceSerials.FormattingEnabled = true;
            this.comboBox_DeviceSerials.Location = new System.Drawing.Point(88, 32);
            this.comboBox_DeviceSerials.Name = "comboBox_DeviceSerials";
            this.comboBox_DeviceSerials.Size = new System.Drawing.Size(160, 21);
            this.comboBox_DeviceSerials.TabIndex = 3;
            this.comboBox_DeviceSerials.SelectedIndexChanged += new System.EventHandler(this.comboBox_DeviceSerials_SelectedIndexChanged);
            // 
            // SpectrumDeviceInfoDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 403);
            this.Controls.Add(this.comboBox_DeviceSerials);
            this.Controls.Add(this.label_DeviceSerial);
            this.Controls.Add(this.groupBox_Information);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(240, 414);
            this.Name = "SpectrumDeviceInfoDialog";
            this.Text = "Show Information on Device";
            this.Load += new System.EventHandler(this.SpectrumDeviceInfoDialog_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.groupBox_Information.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private MenuStrip menuStrip;
        private ToolStripMenuItem deviceToolStripMenuItem;
        private ToolStripMenuItem rebootToolStripMenuItem;
        private ToolStripMenuItem viewCalibrationToolStripMenuItem;
        private GroupBox groupBox_Information;
        private ListView listView_DeviceInformation;
        private Label label_DeviceSerial;
        private ComboBox comboBox_DeviceSerials;

        #endregion Methods_private

        private void comboBox_DeviceSerials_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on the combo box items being in the same order as ListDevices returned them
            // in Load, so that a combo index is also a controller index.
            this.m_controller.SelectedDeviceIndex = (uint)this.comboBox_DeviceSerials.SelectedIndex;
        }

        private void rebootToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Button2 (No) is the default, so pressing Enter does not reboot the instrument.
            if (DialogResult.Yes == MessageBox.Show("This will reboot the instrument. Continue?",
                                                    "Reboot?",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button2))
            {
                // The confirmation box appears only if RebootInstrument returns. Any exception it
                // throws is shown as a plain error message instead.
                try
                {
                    this.m_controller.RebootInstrument();

                    MessageBox.Show("Instrument is rebooting. Please wait.",
                                    "Rebooting",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
                }
            }
        }

        private void viewCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The power-calibrated interface is tested first, so a device implementing both
            // interfaces opens with the power calibration overload of SetDevice. Each branch shows
            // the calibration window without blocking this dialog.
            FTSCommon.IPowerCalibratedDevice powerCalDevice = this.m_controller.SelectedDevice.device as FTSCommon.IPowerCalibratedDevice;

            if (null != powerCalDevice)
            {
                SpectrometerCalibrationDialog form = new SpectrometerCalibrationDialog();
                form.SetDevice(powerCalDevice);
                form.Show();
            }
            else
            {
                FTSCommon.IWavelengthCalibratedDevice spectCalDevice = this.m_controller.SelectedDevice.device as FTSCommon.IWavelengthCalibratedDevice;

                if (null != spectCalDevice)
                {
                    SpectrometerCalibrationDialog form = new SpectrometerCalibrationDialog();
                    form.SetDevice(spectCalDevice);
                    form.Show();
                }
                else
                {
                    // Reached when the selected device implements neither calibration interface.
                    MessageBox.Show("The currently selected device is not a calibrated device. Cannot view calibration.",
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
            }
        }

        private void SpectrumDeviceInfoDialog_Load(object sender, EventArgs e)
        {
            // Cleared first so that running this again does not duplicate the entries.
            this.comboBox_DeviceSerials.Items.Clear();
            
            this.comboBox_DeviceSerials.Items.AddRange(this.m_controller.ListDevices());
            // When this changes the index, SelectedIndexChanged fires and writes the same index
            // back to the controller.
            this.comboBox_DeviceSerials.SelectedIndex = (int)this.m_controller.SelectedDeviceIndex;
        }
    }
}

/*
 * Lays out a single top-docked row with an instrument-list toolbar, a slot for an instrument
 * panel, and a toolbar of quick-select drop-downs for view mode, x-axis unit, lin/log scaling and
 * power mode. Menu clicks are forwarded to the SettingsRowController, and Update redraws button
 * texts and checkmarks from GlobalData.UserSettings(). RegisterController must run first, because
 * it builds the child controls and they need the controller for the instrument list.
 * SetSmallDeviceSetupPanel can then swap in an instrument panel. PrintDisplay draws a text-only
 * snapshot of the row onto a Graphics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Settings toolbar row that also renders itself for printing through IPrintableUserControl.
    /// </summary>
    internal class SettingsRow : SettingsView, IPrintableUserControl
    {
        /// <summary>
        /// Assigned in RegisterController; every click handler and update step dereferences it.
        /// </summary>
        protected SettingsRowController m_controller;
        
        /// <summary>
        /// Stays null until InitializeComponent runs, which is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// Null until SetSmallDeviceSetupPanel receives a non-null panel; Update_InstrumentSettings
        /// skips it while null.
        /// </summary>
        private DeviceSetupPanel instrument_panel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.ToolStrip ts_InstrumentList;
        private System.Windows.Forms.ToolStrip ts_DisplaySettings;
        private System.Windows.Forms.Label lb_InstrumentPanelLabel;
        private System.Windows.Forms.ToolStripDropDownButton tsdb_ModeQuickSelect;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectSpecMode;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectIntMode;
        private System.Windows.Forms.ToolStripDropDownButton tsdb_LinLogQuickSelect;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectLin;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectLog;
        private System.Windows.Forms.ToolStripDropDownButton tsdb_XUnitQuickSelect;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectX_wavenr;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectX_nmair;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectX_nmvac;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectX_THz;
        private System.Windows.Forms.ToolStripMenuItem tsbd_QuickSelectX_eV;
        private ToolStripDropDownButton tsdb_PowerModeQuickSelect;
        private ToolStripMenuItem tsbd_QuickSelectAbsolutePower;
        private ToolStripMenuItem tsbd_QuickSelectPowerDensity;

        /// <summary>
        /// Builds no children; until RegisterController is called the row is empty and the control
        /// fields are null.
        /// </summary>
        public SettingsRow()
        {
        }

        /// <summary>
        /// Refreshes the instrument side first, then the display quick-selects.
        /// </summary>
        public override void Update()
        {
            Update_InstrumentSettings();
            Update_DisplaySettings();
        }

        /// <summary>
        /// Draws the mode, x-unit and lin/log button texts as boxed labels from left to right,
        /// followed by a GUI version label. The power-mode button is not drawn. One font is sized
        /// so that the first label's height lands between 70% and 80% of plotHeight, and all labels
        /// use it; plotWidth is not read.
        /// </summary>
        public virtual void PrintDisplay(Graphics g, uint plotWidth, uint plotHeight)
        {

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;


            // Brings the button texts up to date with the settings before they are measured and
            // printed.
            Update();

            // Despite its name, this value becomes the running x position of the next label
            // (starting at 7 after the reassignment below).
            float keyfont_size = 7f;

            float plotHeight_f = (float)plotHeight;


            Font FontHandle;
            string ksprintTmp;
            SizeF TextSize;

            // A stack reverses push order: the mode button, pushed last, is peeked for sizing and
            // popped first. The labels therefore print as mode, x-unit, lin/log.
            Stack DropDowns = new Stack();
            // Always present
            DropDowns.Push(tsdb_LinLogQuickSelect);
            DropDowns.Push(tsdb_XUnitQuickSelect);
            DropDowns.Push(tsdb_ModeQuickSelect);

            keyfont_size = 7;
            // Serves as the pixel font size in the loops below; it starts equal to the 12 px font
            // created next.
            float ySpacing = 12f;

            FontHandle = new Font("MS Reference Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Pixel);



            var item = (ToolStripDropDownButton)DropDowns.Peek();

            TextSize = g.MeasureString(item.Text, FontHandle, new PointF(7f, 3f), new StringFormat(StringFormatFlags.NoClip));

            // Example: plotHeight 30 gives a lower target of 21 here and an upper target of 24 in
            // the else branch. A 12 px label measuring 14 high grows 13, 14, … px until its height
            // reaches 21. A height already between 21 and 24 keeps the 12 px font.
            double fillHeight = plotHeight_f * 0.700000;


            if (TextSize.Height < fillHeight)
            {
                if (TextSize.Height < fillHeight)
                {
                    // Grows the font one pixel at a time, measuring only the mode label, until its
                    // height is at least 70% of the plot height.
                    do
                    {
                        ySpacing = ySpacing + 1;

                        FontHandle = new Font("MS Reference Sans Serif", ySpacing, FontStyle.Regular, GraphicsUnit.Pixel);
                        TextSize = g.MeasureString(item.Text, FontHandle, new PointF(7f, 3f), new StringFormat(StringFormatFlags.NoClip));
                    } while (TextSize.Height < fillHeight);
                }
            }
            else
            {
                double max_fillHeight = plotHeight_f * 0.800000;

                if (TextSize.Height > max_fillHeight)
                    if (TextSize.Height > max_fillHeight)
                    {
                        // Shrinks one pixel at a time until the height is no more than 80% of the
                        // plot height.
                        do
                        {
                            ySpacing = ySpacing - 1;
                            FontHandle = new Font("MS Reference Sans Serif", ySpacing, FontStyle.Regular, GraphicsUnit.Pixel);
                            TextSize = g.MeasureString(item.Text, FontHandle, new PointF(7f, 3f), new StringFormat(StringFormatFlags.NoClip));
                        } while (TextSize.Height > max_fillHeight);
                    }
            }

            if (DropDowns.Count > 0)
            {
                do
                {
                    var dropDownButton = (ToolStripDropDownButton)DropDowns.Pop();
                    var txtHeight = g.MeasureString(dropDownButton.Text, FontHandle, new PointF(keyfont_size, 3f), new StringFormat(StringFormatFlags.NoClip));

                    g.DrawString(dropDownButton.Text, FontHandle, new SolidBrush(Color.Black), keyfont_size, 3);
                    // The frame extends 2 px beyond the text on each side.
                    g.DrawRectangle(new Pen(Color.Black), keyfont_size - 2, 1, txtHeight.Width + 4, txtHeight.Height + 4);

                    // Advances past the text plus 5 px. Example: x 7 and width 60 give next x 72,
                    // so the next frame starts at 70, one pixel right of this frame's edge at 69.
                    keyfont_size = (float)txtHeight.Width + 5 + keyfont_size;
                } while (DropDowns.Count > 0);
            }

            // Always show GUI Info.

            // Display Drawer Version at fixed location
            var thisVersion = new VersionInfo();
            // Uses the same font and the x position left after the last drop-down label.
            ksprintTmp = string.Format("Thorlabs OSA, Version {0:S}", thisVersion.GetGUIVersion());
            TextSize = g.MeasureString(ksprintTmp, FontHandle, new PointF(keyfont_size, 3f), new StringFormat(StringFormatFlags.NoClip));
            g.DrawString(ksprintTmp, FontHandle, new SolidBrush(Color.Black), keyfont_size, 3);

            g.DrawRectangle(new Pen(Color.Black), keyfont_size - 2, 1, TextSize.Width + 4, TextSize.Height + 4);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The finally block ensures base.Dispose runs even if disposing the components
            // container throws.
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Stores the controller before InitializeComponent, which calls
        /// m_controller.GetInstrumentList() while filling the instrument toolbar.
        /// </summary>
        public virtual void RegisterController(SettingsRowController A_0)
        {
            m_controller = A_0;
            InitializeComponent();
        }

        /// <summary>
        /// Requires RegisterController to have run, since it uses ts_InstrumentList and
        /// flowLayoutPanel. A null panel leaves the row unchanged.
        /// </summary>
        public void SetSmallDeviceSetupPanel(DeviceSetupPanel panel)
        {
            if (null != panel)
            {
                instrument_panel = panel;
                instrument_panel.Padding = new Padding(0);
                instrument_panel.Margin = new Padding(0);
                instrument_panel.AutoSize = true;
                instrument_panel.Dock = DockStyle.None;
                // Gives the panel at least the instrument toolbar's height so the row stays level.
                instrument_panel.MinimumSize = new Size(0, ts_InstrumentList.PreferredSize.Height);

                // Index 1 holds the placeholder label after InitializeComponent, or a previously
                // set panel. Either one is removed, and the new panel is inserted back at index 1,
                // between the instrument toolbar and the display toolbar.
                flowLayoutPanel.Controls.RemoveAt(1);
                flowLayoutPanel.Controls.Add(panel);

                flowLayoutPanel.Controls.SetChildIndex(panel, 1);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsRow));
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ts_InstrumentList = new System.Windows.Forms.ToolStrip();
            this.ts_DisplaySettings = new System.Windows.Forms.ToolStrip();
            this.lb_InstrumentPanelLabel = new System.Windows.Forms.Label();
            this.tsdb_ModeQuickSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbd_QuickSelectSpecMode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectIntMode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsdb_LinLogQuickSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbd_QuickSelectLin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsdb_XUnitQuickSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbd_QuickSelectX_wavenr = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectX_nmair = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectX_nmvac = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectX_THz = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectX_eV = new System.Windows.Forms.ToolStripMenuItem();
            this.tsdb_PowerModeQuickSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbd_QuickSelectAbsolutePower = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbd_QuickSelectPowerDensity = new System.Windows.Forms.ToolStripMenuItem();
            this.lb_InstrumentPanelLabel.Name = "InstrumentPanelLabel";
            this.lb_InstrumentPanelLabel.Text = "...";
            // Quickselect Seetings DropDownButton 1
            this.tsdb_ModeQuickSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsdb_ModeQuickSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbd_QuickSelectSpecMode,
            this.tsbd_QuickSelectIntMode});
            this.tsdb_ModeQuickSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsdb_ModeQuickSelect.Image")));
            this.tsdb_ModeQuickSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdb_ModeQuickSelect.Name = "tsdb_ModeQuickSelect";
            this.tsdb_ModeQuickSelect.Size = new System.Drawing.Size(164, 20);
            this.tsdb_ModeQuickSelect.Text = "Spectrum";
            this.tsdb_ModeQuickSelect.ToolTipText = "Switch Between Working with Spectra and Working with Interferograms";
            // 
            // tsbd_QuickSelectSpecMode
            // 
            this.tsbd_QuickSelectSpecMode.Name = "tsbd_QuickSelectSpecMode";
            this.tsbd_QuickSelectSpecMode.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectSpecMode.Text = "Spectrum Mode";
            this.tsbd_QuickSelectSpecMode.Click += new System.EventHandler(this.tsbd_QuickSelectSpecMode_Click);
            // 
            // tsbd_QuickSelectIntMode
            // 
            this.tsbd_QuickSelectIntMode.Name = "tsbd_QuickSelectIntMode";
            this.tsbd_QuickSelectIntMode.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectIntMode.Text = "Interferogram Mode";
            this.tsbd_QuickSelectIntMode.Click += new System.EventHandler(this.tsbd_QuickSelectIntMode_Click);


            // Quickselect Seetings DropDownButton 2
            this.tsdb_LinLogQuickSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsdb_LinLogQuickSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbd_QuickSelectLin,
            this.tsbd_QuickSelectLog});
            this.tsdb_LinLogQuickSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsdb_LinLogQuickSelect.Image")));
            this.tsdb_LinLogQuickSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdb_LinLogQuickSelect.Name = "tsdb_LinLogQuickSelect";
            this.tsdb_LinLogQuickSelect.Size = new System.Drawing.Size(164, 20);
            this.tsdb_LinLogQuickSelect.Text = "Lin";
            this.tsdb_LinLogQuickSelect.ToolTipText = "Switch Between Linear and Logarithmic Mode";
            // 
            // tsbd_QuickSelectLin
            // 
            this.tsbd_QuickSelectLin.Name = "tsbd_QuickSelectLin";
            this.tsbd_QuickSelectLin.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectLin.Text = "Lin";
            this.tsbd_QuickSelectLin.Click += new System.EventHandler(this.tsbd_QuickSelectLin_Click);
            // 
            // tsbd_QuickSelectLog
            // 
            this.tsbd_QuickSelectLog.Name = "tsbd_QuickSelectLog";
            this.tsbd_QuickSelectLog.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectLog.Text = "Log";
            this.tsbd_QuickSelectLog.Click += new System.EventHandler(this.tsbd_QuickSelectLog_Click);

            // Quickselect Seetings DropDownButton 3
            this.tsdb_XUnitQuickSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsdb_XUnitQuickSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbd_QuickSelectX_wavenr,
            this.tsbd_QuickSelectX_nmair,
            this.tsbd_QuickSelectX_nmvac,
            this.tsbd_QuickSelectX_THz,
            this.tsbd_QuickSelectX_eV});
            this.tsdb_XUnitQuickSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsdb_XUnitQuickSelect.Image")));
            this.tsdb_XUnitQuickSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdb_XUnitQuickSelect.Name = "tsdb_XUnitQuickSelect";
            this.tsdb_XUnitQuickSelect.Size = new System.Drawing.Size(164, 20);
            this.tsdb_XUnitQuickSelect.Text = "nm";
            this.tsdb_XUnitQuickSelect.ToolTipText = "Switch X-Axis Unit";
            // 
            // tsbd_QuickSelectX_wavenr
            // 
            this.tsbd_QuickSelectX_wavenr.Name = "tsbd_QuickSelectX_wavenr";
            this.tsbd_QuickSelectX_wavenr.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectX_wavenr.Text = new Unit_X_wavenumbers().ToString();
            this.tsbd_QuickSelectX_wavenr.Click += new System.EventHandler(this.tsbd_QuickSelectX_wavenr_Click);
            // 
            // tsbd_QuickSelectX_nmair
            // 
            this.tsbd_QuickSelectX_nmair.Name = "tsbd_QuickSelectX_nmair";
            this.tsbd_QuickSelectX_nmair.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectX_nmair.Text = "nm(air)";
            this.tsbd_QuickSelectX_nmair.Click += new System.EventHandler(this.tsbd_QuickSelectX_nmair_Click);
            // 
            // tsbd_QuickSelectX_nmvac
            // 
            this.tsbd_QuickSelectX_nmvac.Name = "tsbd_QuickSelectX_nmvac";
            this.tsbd_QuickSelectX_nmvac.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectX_nmvac.Text = "nm(vac)";
            this.tsbd_QuickSelectX_nmvac.Click += new System.EventHandler(this.tsbd_QuickSelectX_nmvac_Click);
            // 
            // tsbd_QuickSelectX_THz
            // 
            this.tsbd_QuickSelectX_THz.Name = "tsbd_QuickSelectX_THz";
            this.tsbd_QuickSelectX_THz.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectX_THz.Text = "THz";
            this.tsbd_QuickSelectX_THz.Click += new System.EventHandler(this.tsbd_QuickSelectX_THz_Click);
            // 
            // tsbd_QuickSelectX_eV
            // 
            this.tsbd_QuickSelectX_eV.Name = "tsbd_QuickSelectX_eV";
            this.tsbd_QuickSelectX_eV.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectX_eV.Text = "eV";
            this.tsbd_QuickSelectX_eV.Click += new System.EventHandler(this.tsbd_QuickSelectX_eV_Click);


            // Quickselect Seetings DropDownButton 4
            this.tsdb_PowerModeQuickSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsdb_PowerModeQuickSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbd_QuickSelectAbsolutePower,
            this.tsbd_QuickSelectPowerDensity});
            this.tsdb_PowerModeQuickSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsdb_PowerModeQuickSelect.Image")));
            this.tsdb_PowerModeQuickSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdb_PowerModeQuickSelect.Name = "tsdb_PowerModeQuickSelect";
            this.tsdb_PowerModeQuickSelect.Size = new System.Drawing.Size(164, 20);
            this.tsdb_PowerModeQuickSelect.Text = "Absolute Power";
            this.tsdb_PowerModeQuickSelect.ToolTipText = "Switch between Power per Resolution Unit or Power per X-Axis Unit";
            // 
            // tsbd_QuickSelectAbsolutePower
            // 
            this.tsbd_QuickSelectAbsolutePower.Name = "tsbd_QuickSelectAbsolutePower";
            this.tsbd_QuickSelectAbsolutePower.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectAbsolutePower.Text = "Absolute Power";
            this.tsbd_QuickSelectAbsolutePower.Click += new System.EventHandler(this.tsbd_QuickSelectAbsolutePower_Click);
            this.tsbd_QuickSelectAbsolutePower.ToolTipText = "Work with Power per Resolution Unit";
            // 
            // tsbd_QuickSelectPowerDensity
            // 
            this.tsbd_QuickSelectPowerDensity.Name = "tsbd_QuickSelectPowerDensity";
            this.tsbd_QuickSelectPowerDensity.Size = new System.Drawing.Size(178, 22);
            this.tsbd_QuickSelectPowerDensity.Text = "Power Density";
            this.tsbd_QuickSelectPowerDensity.Click += new System.EventHandler(this.tsbd_QuickSelectPowerDensity_Click);
            this.tsbd_QuickSelectPowerDensity.ToolTipText = "Work with Power per X-Axis Unit";
 

            
            
                        // Instrument List

            this.ts_InstrumentList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                m_controller.GetInstrumentList(),
                new System.Windows.Forms.ToolStripSeparator()
            });
            this.ts_InstrumentList.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ts_InstrumentList.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ts_InstrumentList.Stretch = true;
            this.ts_InstrumentList.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.ts_InstrumentList.Dock = System.Windows.Forms.DockStyle.None;
            this.ts_InstrumentList.Name = "InstrumentList";
            this.ts_InstrumentList.AutoSize = true;
            this.ts_InstrumentList.Size = new System.Drawing.Size(200, 30);
            lb_InstrumentPanelLabel.Padding = new System.Windows.Forms.Padding(0);
            lb_InstrumentPanelLabel.Margin = new System.Windows.Forms.Padding(0);
            lb_InstrumentPanelLabel.Size = new System.Drawing.Size(160, 20);
            lb_InstrumentPanelLabel.AutoSize = true;
            lb_InstrumentPanelLabel.Dock = System.Windows.Forms.DockStyle.None;


            
            // Display Setting Quick Settings

            this.ts_DisplaySettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsdb_ModeQuickSelect,
            new System.Windows.Forms.ToolStripSeparator(),
            this.tsdb_XUnitQuickSelect,
            this.tsdb_LinLogQuickSelect,
            this.tsdb_PowerModeQuickSelect});
            this.ts_DisplaySettings.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ts_DisplaySettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ts_DisplaySettings.Stretch = true;
            this.ts_DisplaySettings.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.ts_DisplaySettings.Dock = System.Windows.Forms.DockStyle.None;
            this.ts_DisplaySettings.Name = "Settings";
            this.ts_DisplaySettings.AutoSize = true;
            this.ts_DisplaySettings.Size = new System.Drawing.Size(900, 30);

            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);

            this.flowLayoutPanel.Size = new System.Drawing.Size(1200, 30);

            this.flowLayoutPanel.Controls.Add(ts_InstrumentList);
            this.flowLayoutPanel.Controls.Add(lb_InstrumentPanelLabel);
            this.flowLayoutPanel.Controls.Add(this.ts_DisplaySettings);
            this.flowLayoutPanel.Controls.SetChildIndex(ts_InstrumentList, 0);
            this.flowLayoutPanel.Controls.SetChildIndex(lb_InstrumentPanelLabel, 1);
            this.flowLayoutPanel.Controls.SetChildIndex(this.ts_DisplaySettings, 2);
            this.flowLayoutPanel.AutoSize = true;

            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.Controls.Add(this.flowLayoutPanel);
        }
        #endregion

        private void tsbd_QuickSelectIntMode_Click(object sender, EventArgs e)
        {
            m_controller.SelectInterferogramMode();
        }

        private void tsbd_QuickSelectSpecMode_Click(object sender, EventArgs e)
        {
            m_controller.SelectSpectrumMode();
        }

        private void tsbd_QuickSelectLin_Click(object sender, EventArgs e)
        {
            m_controller.SetDisplayScaling(AXIS_SCALING.AXIS_SCALING_LIN);
        }

        private void tsbd_QuickSelectLog_Click(object sender, EventArgs e)
        {
            m_controller.SetDisplayScaling(AXIS_SCALING.AXIS_SCALING_LOG);
        }

        /// <summary>
        /// The codes sent by the x-unit handlers (2, 5, 4, 3, 6) must match the codes
        /// Update_XAxisUnit tests when it sets checkmarks.
        /// </summary>
        private void tsbd_QuickSelectX_wavenr_Click(object sender, EventArgs e)
        {
            m_controller.SetXAxisUnit(2);
        }

        private void tsbd_QuickSelectX_nmair_Click(object sender, EventArgs e)
        {
            m_controller.SetXAxisUnit(5);
        }

        private void tsbd_QuickSelectX_nmvac_Click(object sender, EventArgs e)
        {
            m_controller.SetXAxisUnit(4);
        }

        private void tsbd_QuickSelectX_THz_Click(object sender, EventArgs e)
        {
            m_controller.SetXAxisUnit(3);
        }

        private void tsbd_QuickSelectX_eV_Click(object sender, EventArgs e)
        {
            m_controller.SetXAxisUnit(6);
        }
        private void UserChangeApodizationType(object sender, EventArgs e)
        {
            // Unboxing requires the menu item's Tag to hold a uint; any other boxed type throws
            // InvalidCastException.
            uint typeTag = (uint)((ToolStripMenuItem)sender).Tag;
            this.OnChangeApodisationType((int)typeTag);
        }
                
        private void tsbd_QuickSelectAbsolutePower_Click(object sender, EventArgs e)
        {
            m_controller.SetDisplayPowerMode(AXIS_POWER_MODE.AXIS_POWER_MODE_POWER);
        }

        private void tsbd_QuickSelectPowerDensity_Click(object sender, EventArgs e)
        {
            m_controller.SetDisplayPowerMode(AXIS_POWER_MODE.AXIS_POWER_MODE_POWER_DENSITY);
        }

#region Update Display methods

        private void Update_Instruments()
        {
            m_controller.UpdateInstrumentControls();
        }

        private void Update_ModeSwitch()
        {
            // When the controller rules out interferograms, the mode button is hidden and the
            // controller is told to select spectrum mode.
            tsdb_ModeQuickSelect.Visible = m_controller.ShouldEnable_InterferogramView();

            if (false == tsdb_ModeQuickSelect.Visible)
            {
                //No Interferogram acquisition possible, stay in spectrum mode
                m_controller.SelectSpectrumMode();
            }
            else
            {
                String dropdownLabel;

                // The button shows the active mode, and its two menu items are checked so that
                // exactly one is marked.
                if (GlobalData.UserSettings().IsShowingInterferogram)
                    dropdownLabel = "Interferogram Mode";
                else
                    dropdownLabel = "Spectrum Mode";

                tsdb_ModeQuickSelect.Text = dropdownLabel;
                tsbd_QuickSelectSpecMode.Checked = (false == GlobalData.UserSettings().IsShowingInterferogram);

                tsbd_QuickSelectIntMode.Checked = GlobalData.UserSettings().IsShowingInterferogram;
            }
        }

        private void Update_LinLogScale()
        {
            // Interferograms are always shown linear: the button reads Lin and is disabled so it
            // cannot be changed.
            if (GlobalData.UserSettings().IsShowingInterferogram)
            {
                tsdb_LinLogQuickSelect.Text = "Lin";

                tsbd_QuickSelectLin.Checked = true;
                tsbd_QuickSelectLog.Checked = false;

                tsdb_LinLogQuickSelect.Enabled = false;
            }
            else
            {
                tsdb_LinLogQuickSelect.Enabled = true;

                // Spectrum
                switch (GlobalData.UserSettings().yAxisScaling)
                {
                    case AXIS_SCALING.AXIS_SCALING_LOG:
                        tsdb_LinLogQuickSelect.Text = "Log";

                        tsbd_QuickSelectLin.Checked = false;
                        tsbd_QuickSelectLog.Checked = true;

                        break;
                    case AXIS_SCALING.AXIS_SCALING_LIN:
                        tsdb_LinLogQuickSelect.Text = "Lin";

                        tsbd_QuickSelectLin.Checked = true;
                        tsbd_QuickSelectLog.Checked = false;

                        break;
                    // Any scaling other than LOG is shown as Lin.
                    default:
                        tsdb_LinLogQuickSelect.Text = "Lin";

                        tsbd_QuickSelectLin.Checked = true;
                        tsbd_QuickSelectLog.Checked = false;
                        break;
                }
            }
        }

        private void Update_XAxisUnit()
        {
            // In interferogram view the button shows cm and is disabled; its unit checkmarks keep
            // their last values.
            if (GlobalData.UserSettings().IsShowingInterferogram)
            {
                tsdb_XUnitQuickSelect.Text = "cm"; // Default

                tsdb_XUnitQuickSelect.Enabled = false;
            }
            else
            {
                tsdb_XUnitQuickSelect.Enabled = true;

                tsdb_XUnitQuickSelect.Text = GlobalData.UserSettings().xAxisUnit.ToString();

                // Exactly one item is checked when the code is 2 to 6; any other code leaves all
                // five unchecked.
                int tmpUnit = GlobalData.UserSettings().xAxisUnit.ToInt();

                tsbd_QuickSelectX_wavenr.Checked = (2 == tmpUnit);

                tsbd_QuickSelectX_nmair.Checked = (5 == tmpUnit);

                tsbd_QuickSelectX_nmvac.Checked = (4 == tmpUnit);

                tsbd_QuickSelectX_THz.Checked = (3 == tmpUnit);

                tsbd_QuickSelectX_eV.Checked = (6 == tmpUnit);
            }
        }

        private void Update_PowerMode()
        {
            tsdb_PowerModeQuickSelect.Visible = m_controller.ShouldEnable_PowerModeToggle();

            // While the button is hidden, its text and checkmarks are not updated (Available: its
            // own state, Visible reads false too before the window is shown).
            if (tsdb_PowerModeQuickSelect.Available)
            {
                switch (GlobalData.UserSettings().spectrumDisplay.yAxisPowerMode)
                {
                    case AXIS_POWER_MODE.AXIS_POWER_MODE_POWER:
                        tsdb_PowerModeQuickSelect.Text = tsbd_QuickSelectAbsolutePower.Text;
                        tsbd_QuickSelectAbsolutePower.Checked = true;
                        tsbd_QuickSelectPowerDensity.Checked = false;
                        break;
                    // Any power mode other than AXIS_POWER_MODE_POWER is shown as power density.
                    default:
                        tsdb_PowerModeQuickSelect.Text = tsbd_QuickSelectPowerDensity.Text;
                        tsbd_QuickSelectAbsolutePower.Checked = false;
                        tsbd_QuickSelectPowerDensity.Checked = true;
                        break;
                }
            }
        }

		private void Update_DisplaySettings()
        {
            // The mode switch runs first: it may call SelectSpectrumMode, and the later steps read
            // the settings after that call.
            Update_ModeSwitch();

            Update_LinLogScale();

            Update_XAxisUnit();

			Update_PowerMode();	
        }

        private void Update_InstrumentSettings()
        {
            Update_Instruments();

            // The panel is null until SetSmallDeviceSetupPanel supplies one, and it is then
            // skipped.
            DeviceSetupPanel panel = instrument_panel;

            if (null != panel)
            {
                panel.Update();
            }
        }

#endregion
    }
}

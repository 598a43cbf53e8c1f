/*
 * Runs a modal settings dialog that edits a shared UserSettings object. The caller fills the
 * public fields before showing the form. On Load they are registered with SetupWindow_Controller,
 * the active device's own setup panel is embedded, and the Display and Peak Track pages are filled
 * from the settings. OK and Apply push the device panel's settings first, then copy the control
 * values back into m_userSettings and raise ChangeUserSettings with a snapshot taken beforehand.
 * Restore Factory Settings resets through the controller, refreshes the Display page and raises
 * both events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using FTSCommon;
using FTSGUI;
using System.Collections.Generic;
using System.Linq;
using DataPlot;
using DortaTo;

namespace FTSGUI
{
	public class SetupWindow : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage_display;
        private System.Windows.Forms.TabPage tabPage_peakTrack;

        private System.Windows.Forms.TabPage tabPage_Device;
        private System.Windows.Forms.TabPage tabPage_Reset;
        /// <summary>
        /// Set during Load from the active device and left null when there is none; Apply, reset
        /// and the mode toggle all check it for null before use.
        /// </summary>
        private FTSCommon.DeviceSetupPanel panel_DeviceSetup;

        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbl_GraphBackgroundColor;
        private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.GroupBox gbColors;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lbl_GraphVBarColor;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lbl_GraphGridColor;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lbl_GraphFixedMarkerColor;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label lbl_GraphHBarColor;

        private FTSGUI.SettingsPanel_PeakTrack settingsPanel_peakTrack;
        private System.Windows.Forms.GroupBox gbTraces;
        private System.Windows.Forms.NumericUpDown nudLineWidth;
        private System.Windows.Forms.Label lbl_LineWidth;
        private System.Windows.Forms.Label lbl_Legend;
        private System.Windows.Forms.CheckBox cb_scaleIgram;
        private System.Windows.Forms.CheckBox cb_ShowDataCrosses;
        private System.Windows.Forms.CheckBox cb_EnableDisplayPersistence;
        private System.Windows.Forms.TrackBar trackBar_DisplayPersistenceSpeedPercent;
        private System.Windows.Forms.Label lbl_DisplayPersistenceSpeedPercentSlow;
        private System.Windows.Forms.Label lbl_DisplayPersistenceSpeedPercentFast;
        private System.Windows.Forms.GroupBox gb_PersistenceSpeed;
        private System.Windows.Forms.ComboBox cb_legendOption;
        private System.Windows.Forms.NumericUpDown nudTraceNum;
        private System.Windows.Forms.Label lbl_TraceNum;
        private System.Windows.Forms.Button btn_AdvSimpleMode;
        private System.Windows.Forms.GroupBox gbSpectrum_SpectrumPage;
        private System.Windows.Forms.Button btn_RestoreDefaultSettings;

        private System.ComponentModel.IContainer components;

        [System.ComponentModel.Category("Action")]
        public event UserSettingsChangeHandler ChangeUserSettings;

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void raise_ChangeUserSettings(FTSCommon.UserSettings oldSettings)
        {
            UserSettingsChangeHandler handler = ChangeUserSettings;
            if (handler != null)
            {
                handler(oldSettings);
            }
        }

        /// <summary>
        /// The RestoreDefaultSettings is triggered when the user chooses to restore all settings to their default values.
        /// </summary>
        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Description("RestoreDefaultSettings is triggered when the user chooses to restore all settings to their default values.")]
        public event SettingsChangedCallback RestoreDefaultSettings;

        protected void raise_RestoreDefaultSettings()
        {
            SettingsChangedCallback handler = RestoreDefaultSettings;
            if (handler != null)
            {
                handler();
            }
        }
    
        /// <summary>
        /// These must be assigned before the form loads, because SetupWindow_Load and the page
        /// loaders dereference them without checks. m_isReadOnly only disables the trace-count
        /// control.
        /// </summary>
        public UserSettings m_userSettings;
        public TraceCollection m_spectrumTraces;
        public TraceCollection m_interferogramTraces;
        public bool m_isReadOnly;

        public AnalysisManager m_analysis;

        private SetupWindow_Controller m_controller;


        public SetupWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_controller = new SetupWindow_Controller();
		}
        
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("The initially shown tab page")]
        public int SelectedTabPage
        {
            get
            {
                // After Load rebuilds the pages, this index counts from the rebuilt list. When the
                // device tab is shown it is index 0 and pushes Display, Peak Track and Reset up by
                // one.
                return this.tabControl.SelectedIndex;
            }
            set
            {
                this.tabControl.SelectedIndex = value;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupWindow));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.gbSpectrum_SpectrumPage = new System.Windows.Forms.GroupBox();
            this.tabPage_display = new System.Windows.Forms.TabPage();
            this.gbTraces = new System.Windows.Forms.GroupBox();
            this.nudTraceNum = new System.Windows.Forms.NumericUpDown();
            this.lbl_TraceNum = new System.Windows.Forms.Label();
            this.nudLineWidth = new System.Windows.Forms.NumericUpDown();
            this.lbl_LineWidth = new System.Windows.Forms.Label();
            this.lbl_Legend = new System.Windows.Forms.Label();
            this.cb_scaleIgram = new System.Windows.Forms.CheckBox();
            this.cb_ShowDataCrosses = new System.Windows.Forms.CheckBox();
            this.cb_EnableDisplayPersistence = new System.Windows.Forms.CheckBox();
            this.trackBar_DisplayPersistenceSpeedPercent = new System.Windows.Forms.TrackBar();
            this.lbl_DisplayPersistenceSpeedPercentSlow = new System.Windows.Forms.Label();
            this.lbl_DisplayPersistenceSpeedPercentFast = new System.Windows.Forms.Label();
            this.gb_PersistenceSpeed = new System.Windows.Forms.GroupBox();
            this.cb_legendOption = new System.Windows.Forms.ComboBox();
            this.gbColors = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.lbl_GraphFixedMarkerColor = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lbl_GraphHBarColor = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lbl_GraphVBarColor = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lbl_GraphGridColor = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lbl_GraphBackgroundColor = new System.Windows.Forms.Label();
            this.tabPage_Device = new System.Windows.Forms.TabPage();
            this.tabPage_peakTrack = new System.Windows.Forms.TabPage();
            this.tabPage_Reset = new System.Windows.Forms.TabPage();
            this.btn_RestoreDefaultSettings = new System.Windows.Forms.Button();
            this.settingsPanel_peakTrack = new FTSGUI.SettingsPanel_PeakTrack();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.btn_AdvSimpleMode = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.gbSpectrum_SpectrumPage.SuspendLayout();
            this.gbTraces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTraceNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            this.gbColors.SuspendLayout();
            this.tabPage_display.SuspendLayout();
            this.tabPage_Device.SuspendLayout();
            this.tabPage_peakTrack.SuspendLayout();
            this.tabPage_Reset.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.ItemSize = new System.Drawing.Size(70, 50);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.Location = new System.Drawing.Point(2, 12);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(608, 478);
            this.tabControl.TabIndex = 0;
            this.tabControl.ShowToolTips = true;
            // 
            // gbSpectrum_SpectrumPage
            // 
            this.gbSpectrum_SpectrumPage.Location = new System.Drawing.Point(29, 112);
            this.gbSpectrum_SpectrumPage.Name = "gbSpectrum_SpectrumPage";
            this.gbSpectrum_SpectrumPage.Size = new System.Drawing.Size(399, 55);
            this.gbSpectrum_SpectrumPage.TabIndex = 9;
            this.gbSpectrum_SpectrumPage.TabStop = false;
            this.gbSpectrum_SpectrumPage.Text = "Spectrum";
            // 
            // tabPage_display
            // 
            this.tabPage_display.Controls.Add(this.gbTraces);
            this.tabPage_display.Controls.Add(this.gbColors);
            this.tabPage_display.Location = new System.Drawing.Point(4, 64);
            this.tabPage_display.Name = "tabPage_display";
            this.tabPage_display.Size = new System.Drawing.Size(600, 310);
            this.tabPage_display.TabIndex = 3;
            this.tabPage_display.Text = "Display";
            this.tabPage_display.UseVisualStyleBackColor = true;
            this.tabPage_display.ToolTipText = "Setup the properties of the display";
            // 
            // gbTraces
            // 
            this.gbTraces.Controls.Add(this.nudTraceNum);
            this.gbTraces.Controls.Add(this.lbl_TraceNum);
            this.gbTraces.Controls.Add(this.nudLineWidth);
            this.gbTraces.Controls.Add(this.lbl_LineWidth);
            this.gbTraces.Controls.Add(this.cb_scaleIgram);
            this.gbTraces.Controls.Add(this.cb_ShowDataCrosses);
            this.gbTraces.Controls.Add(this.cb_EnableDisplayPersistence);
            this.gbTraces.Controls.Add(this.gb_PersistenceSpeed);
            this.gbTraces.Controls.Add(this.cb_legendOption);
            this.gbTraces.Controls.Add(this.lbl_Legend);
            this.gbTraces.Location = new System.Drawing.Point(251, 24);
            this.gbTraces.Name = "gbTraces";
            this.gbTraces.Size = new System.Drawing.Size(250, 300);
            this.gbTraces.TabIndex = 4;
            this.gbTraces.TabStop = false;
            this.gbTraces.Text = "Traces";
            // 
            // nudTraceNum
            // 
            this.nudTraceNum.Location = new System.Drawing.Point(119, 25);
            this.nudTraceNum.Maximum = new decimal(new int[] {
            26,
            0,
            0,
            0});
            this.nudTraceNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTraceNum.Name = "nudTraceNum";
            this.nudTraceNum.Size = new System.Drawing.Size(73, 20);
            this.nudTraceNum.TabIndex = 3;
            this.nudTraceNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_TraceNum
            // 
            this.lbl_TraceNum.AutoSize = true;
            this.lbl_TraceNum.Location = new System.Drawing.Point(21, 30);
            this.lbl_TraceNum.Name = "lbl_TraceNum";
            this.lbl_TraceNum.Size = new System.Drawing.Size(92, 13);
            this.lbl_TraceNum.TabIndex = 2;
            this.lbl_TraceNum.Text = "Number of Traces";
            // 
            // nudLineWidth
            // 
            this.nudLineWidth.Location = new System.Drawing.Point(119, 56);
            this.nudLineWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudLineWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Size = new System.Drawing.Size(73, 20);
            this.nudLineWidth.TabIndex = 1;
            this.nudLineWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_LineWidth
            // 
            this.lbl_LineWidth.AutoSize = true;
            this.lbl_LineWidth.Location = new System.Drawing.Point(21, 60);
            this.lbl_LineWidth.Name = "lbl_LineWidth";
            this.lbl_LineWidth.Size = new System.Drawing.Size(58, 13);
            this.lbl_LineWidth.TabIndex = 0;
            this.lbl_LineWidth.Text = "Line Width";
            // 
            // lbl_Legend
            // 
            this.lbl_Legend.AutoSize = true;
            this.lbl_Legend.Location = new System.Drawing.Point(21, 90);
            this.lbl_Legend.Name = "lbl_Legend";
            this.lbl_Legend.Size = new System.Drawing.Size(58, 13);
            this.lbl_Legend.TabIndex = 0;
            this.lbl_Legend.Text = "Legend";
            // 
            // cb_scaleIgram
            // 
            this.cb_scaleIgram.AutoSize = true;
            this.cb_scaleIgram.Location = new System.Drawing.Point(60, 120);
            this.cb_scaleIgram.Name = "cb_scaleIgram";
            this.cb_scaleIgram.Size = new System.Drawing.Size(206, 17);
            this.cb_scaleIgram.TabIndex = 0;
            this.cb_scaleIgram.Text = "Interferogram in Percent";
            this.cb_scaleIgram.UseVisualStyleBackColor = true;
            // 
            // cb_ShowDataCrosses
            // 
            this.cb_ShowDataCrosses.AutoSize = true;
            this.cb_ShowDataCrosses.Location = new System.Drawing.Point(60, 150);
            this.cb_ShowDataCrosses.Name = "cb_ShowDataCrosses";
            this.cb_ShowDataCrosses.Size = new System.Drawing.Size(206, 17);
            this.cb_ShowDataCrosses.TabIndex = 0;
            this.cb_ShowDataCrosses.Text = "Show Individual Data Points";
            this.cb_ShowDataCrosses.UseVisualStyleBackColor = true;
            // 
            // cb_EnableDisplayPersistence
            // 
            this.cb_EnableDisplayPersistence.AutoSize = true;
            this.cb_EnableDisplayPersistence.Location = new System.Drawing.Point(60, 180);
            this.cb_EnableDisplayPersistence.Name = "cb_EnableFadeOut";
            this.cb_EnableDisplayPersistence.Size = new System.Drawing.Size(206, 17);
            this.cb_EnableDisplayPersistence.TabIndex = 0;
            this.cb_EnableDisplayPersistence.Text = "Activate Persistence";
            this.cb_EnableDisplayPersistence.UseVisualStyleBackColor = true;
            // 
            // gb_PersistenceSpeed
            // 
            this.gb_PersistenceSpeed.Controls.Add(this.lbl_DisplayPersistenceSpeedPercentFast);
            this.gb_PersistenceSpeed.Controls.Add(this.lbl_DisplayPersistenceSpeedPercentSlow);
            this.gb_PersistenceSpeed.Controls.Add(this.trackBar_DisplayPersistenceSpeedPercent);
            this.gb_PersistenceSpeed.Location = new System.Drawing.Point(60, 200);
            this.gb_PersistenceSpeed.Name = "gb_PersistenceSpeed";
            this.gb_PersistenceSpeed.Size = new System.Drawing.Size(163, 76);
            this.gb_PersistenceSpeed.TabIndex = 4;
            this.gb_PersistenceSpeed.TabStop = false;
            this.gb_PersistenceSpeed.Text = "Persistence Speed";
            // 
            // trackBar_DisplayPersistenceSpeedPercent
            // 
            this.trackBar_DisplayPersistenceSpeedPercent.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.trackBar_DisplayPersistenceSpeedPercent.Location = new System.Drawing.Point(6, 19);
            this.trackBar_DisplayPersistenceSpeedPercent.Maximum = 100;
            this.trackBar_DisplayPersistenceSpeedPercent.Minimum = 0;
            this.trackBar_DisplayPersistenceSpeedPercent.Name = "trackBar_DisplayPersistenceSpeedPercent";
            this.trackBar_DisplayPersistenceSpeedPercent.Size = new System.Drawing.Size(149, 45);
            this.trackBar_DisplayPersistenceSpeedPercent.TabIndex = 0;
            this.trackBar_DisplayPersistenceSpeedPercent.Value = 50;
            // 
            // lbl_DisplayPersistenceSpeedPercentSlow
            // 
            this.lbl_DisplayPersistenceSpeedPercentSlow.AutoSize = true;
            this.lbl_DisplayPersistenceSpeedPercentSlow.Location = new System.Drawing.Point(6, 51);
            this.lbl_DisplayPersistenceSpeedPercentSlow.Name = "lbl_DisplayPersistenceSpeedPercentSlow";
            this.lbl_DisplayPersistenceSpeedPercentSlow.Size = new System.Drawing.Size(28, 13);
            this.lbl_DisplayPersistenceSpeedPercentSlow.TabIndex = 1;
            this.lbl_DisplayPersistenceSpeedPercentSlow.Text = "slow";
            // 
            // lbl_DisplayPersistenceSpeedPercentFast
            // 
            this.lbl_DisplayPersistenceSpeedPercentFast.AutoSize = true;
            this.lbl_DisplayPersistenceSpeedPercentFast.Location = new System.Drawing.Point(131, 51);
            this.lbl_DisplayPersistenceSpeedPercentFast.Name = "lbl_DisplayPersistenceSpeedPercentFast";
            this.lbl_DisplayPersistenceSpeedPercentFast.Size = new System.Drawing.Size(24, 13);
            this.lbl_DisplayPersistenceSpeedPercentFast.TabIndex = 2;
            this.lbl_DisplayPersistenceSpeedPercentFast.Text = "fast";
            // 
            // cb_legendOption
            // 
            this.cb_legendOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_legendOption.FormattingEnabled = true;
            this.cb_legendOption.Items.AddRange(new object[] {
            "No Legend",
            "Trace Name",
            "Trace Comment",
            "File Name"});
            this.cb_legendOption.Location = new System.Drawing.Point(102, 90);
            this.cb_legendOption.Name = "cb_legendOption";
            this.cb_legendOption.Size = new System.Drawing.Size(90, 20);
            this.cb_legendOption.TabIndex = 6;
            // 
            // gbColors
            // 
            this.gbColors.Controls.Add(this.label20);
            this.gbColors.Controls.Add(this.lbl_GraphFixedMarkerColor);
            this.gbColors.Controls.Add(this.label18);
            this.gbColors.Controls.Add(this.lbl_GraphHBarColor);
            this.gbColors.Controls.Add(this.label16);
            this.gbColors.Controls.Add(this.lbl_GraphVBarColor);
            this.gbColors.Controls.Add(this.label14);
            this.gbColors.Controls.Add(this.lbl_GraphGridColor);
            this.gbColors.Controls.Add(this.label13);
            this.gbColors.Controls.Add(this.lbl_GraphBackgroundColor);
            this.gbColors.Location = new System.Drawing.Point(17, 24);
            this.gbColors.Name = "gbColors";
            this.gbColors.Size = new System.Drawing.Size(217, 300);
            this.gbColors.TabIndex = 2;
            this.gbColors.TabStop = false;
            this.gbColors.Text = "Colors (click to change)";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(21, 150);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(105, 13);
            this.label20.TabIndex = 6;
            this.label20.Text = "Graph Fixed Markers";
            // 
            // lbl_GraphFixedMarkerColor
            // 
            this.lbl_GraphFixedMarkerColor.BackColor = System.Drawing.Color.Black;
            this.lbl_GraphFixedMarkerColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_GraphFixedMarkerColor.Location = new System.Drawing.Point(154, 146);
            this.lbl_GraphFixedMarkerColor.Name = "lbl_GraphFixedMarkerColor";
            this.lbl_GraphFixedMarkerColor.Size = new System.Drawing.Size(20, 20);
            this.lbl_GraphFixedMarkerColor.TabIndex = 7;
            this.lbl_GraphFixedMarkerColor.Click += new System.EventHandler(this.OnDoubleClickColorLabel);
            this.lbl_GraphFixedMarkerColor.DoubleClick += new System.EventHandler(this.OnDoubleClickColorLabel);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(21, 120);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(106, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "Graph Level Markers";
            // 
            // lbl_GraphHBarColor
            // 
            this.lbl_GraphHBarColor.BackColor = System.Drawing.Color.Black;
            this.lbl_GraphHBarColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_GraphHBarColor.Location = new System.Drawing.Point(154, 116);
            this.lbl_GraphHBarColor.Name = "lbl_GraphHBarColor";
            this.lbl_GraphHBarColor.Size = new System.Drawing.Size(20, 20);
            this.lbl_GraphHBarColor.TabIndex = 4;
            this.lbl_GraphHBarColor.Click += new System.EventHandler(this.OnDoubleClickColorLabel);
            this.lbl_GraphHBarColor.DoubleClick += new System.EventHandler(this.OnDoubleClickColorLabel);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(21, 90);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "Graph Line Markers";
            // 
            // lbl_GraphVBarColor
            // 
            this.lbl_GraphVBarColor.BackColor = System.Drawing.Color.Black;
            this.lbl_GraphVBarColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_GraphVBarColor.Location = new System.Drawing.Point(154, 86);
            this.lbl_GraphVBarColor.Name = "lbl_GraphVBarColor";
            this.lbl_GraphVBarColor.Size = new System.Drawing.Size(20, 20);
            this.lbl_GraphVBarColor.TabIndex = 5;
            this.lbl_GraphVBarColor.Click += new System.EventHandler(this.OnDoubleClickColorLabel);
            this.lbl_GraphVBarColor.DoubleClick += new System.EventHandler(this.OnDoubleClickColorLabel);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(21, 60);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(58, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "Graph Grid";
            // 
            // lbl_GraphGridColor
            // 
            this.lbl_GraphGridColor.BackColor = System.Drawing.Color.Black;
            this.lbl_GraphGridColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_GraphGridColor.Location = new System.Drawing.Point(154, 56);
            this.lbl_GraphGridColor.Name = "lbl_GraphGridColor";
            this.lbl_GraphGridColor.Size = new System.Drawing.Size(20, 20);
            this.lbl_GraphGridColor.TabIndex = 3;
            this.lbl_GraphGridColor.Click += new System.EventHandler(this.OnDoubleClickColorLabel);
            this.lbl_GraphGridColor.DoubleClick += new System.EventHandler(this.OnDoubleClickColorLabel);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(21, 30);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(97, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Graph Background";
            // 
            // lbl_GraphBackgroundColor
            // 
            this.lbl_GraphBackgroundColor.BackColor = System.Drawing.Color.Black;
            this.lbl_GraphBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_GraphBackgroundColor.Location = new System.Drawing.Point(154, 26);
            this.lbl_GraphBackgroundColor.Name = "lbl_GraphBackgroundColor";
            this.lbl_GraphBackgroundColor.Size = new System.Drawing.Size(20, 20);
            this.lbl_GraphBackgroundColor.TabIndex = 1;
            this.lbl_GraphBackgroundColor.Click += new System.EventHandler(this.OnDoubleClickColorLabel);
            this.lbl_GraphBackgroundColor.DoubleClick += new System.EventHandler(this.OnDoubleClickColorLabel);
            // 
            // tabPage_Device
            // 
            this.tabPage_Device.Location = new System.Drawing.Point(4, 64);
            this.tabPage_Device.Name = "tabPage_Device";
            this.tabPage_Device.Size = new System.Drawing.Size(600, 310);
            this.tabPage_Device.TabIndex = 3;
            this.tabPage_Device.Text = "Active Device";
            this.tabPage_Device.UseVisualStyleBackColor = true;
            this.tabPage_Device.ToolTipText = "Setup the Device";
            // 
            // tabPage_peakTrack
            // 
            this.tabPage_peakTrack.Controls.Add(this.settingsPanel_peakTrack);
            this.tabPage_peakTrack.Location = new System.Drawing.Point(4, 64);
            this.tabPage_peakTrack.Name = "tabPage_peakTrack";
            this.tabPage_peakTrack.Size = new System.Drawing.Size(600, 310);
            this.tabPage_peakTrack.TabIndex = 6;
            this.tabPage_peakTrack.Text = "Peak Track";
            this.tabPage_peakTrack.UseVisualStyleBackColor = true;
            this.tabPage_peakTrack.ToolTipText = "Setup the parameters for the peak track";
            // 
            // tabPage_Reset
            // 
            this.tabPage_Reset.Controls.Add(this.btn_RestoreDefaultSettings);
            this.tabPage_Reset.Location = new System.Drawing.Point(4, 64);
            this.tabPage_Reset.Name = "tabPage_Reset";
            this.tabPage_Reset.Size = new System.Drawing.Size(600, 310);
            this.tabPage_Reset.TabIndex = 9;
            this.tabPage_Reset.Text = "Reset";
            this.tabPage_Reset.UseVisualStyleBackColor = true;
            this.tabPage_Reset.ToolTipText = "Reset settings to factory default";
            // 
            // btn_RestoreDefaultSettings
            // 
            this.btn_RestoreDefaultSettings.Location = new System.Drawing.Point(245, 103);
            this.btn_RestoreDefaultSettings.Name = "btn_RestoreDefaultSettings";
            this.btn_RestoreDefaultSettings.Size = new System.Drawing.Size(90, 57);
            this.btn_RestoreDefaultSettings.TabIndex = 4;
            this.btn_RestoreDefaultSettings.Text = "Restore Factory Settings";
            this.btn_RestoreDefaultSettings.UseVisualStyleBackColor = true;
            this.btn_RestoreDefaultSettings.Click += new System.EventHandler(this.btn_RestoreDefaultSettings_Click);
            // 
            // settingsPanel_peakTrack
            // 
            this.settingsPanel_peakTrack.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(519, 496);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(87, 25);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(426, 496);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(333, 496);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btn_AdvSimpleMode
            // 
            this.btn_AdvSimpleMode.Location = new System.Drawing.Point(12, 496);
            this.btn_AdvSimpleMode.Name = "btn_AdvSimpleMode";
            this.btn_AdvSimpleMode.Size = new System.Drawing.Size(147, 23);
            this.btn_AdvSimpleMode.TabIndex = 4;
            this.btn_AdvSimpleMode.Text = "Switch to Advanced Mode";
            this.btn_AdvSimpleMode.UseVisualStyleBackColor = true;
            this.btn_AdvSimpleMode.Click += new System.EventHandler(this.btn_AdvSimpleMode_Click);
            // 
            // SetupWindow
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(609, 528);
            this.Controls.Add(this.btn_AdvSimpleMode);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupWindow";
            this.Text = "Setup";
            this.Load += new System.EventHandler(this.SetupWindow_Load);
            this.tabControl.ResumeLayout(false);
            this.gbSpectrum_SpectrumPage.ResumeLayout(false);
            this.gbSpectrum_SpectrumPage.PerformLayout();
            this.tabPage_display.ResumeLayout(false);
            this.tabPage_Device.ResumeLayout(false);
            this.tabPage_peakTrack.ResumeLayout(false);
            this.tabPage_peakTrack.PerformLayout();
            this.tabPage_Reset.ResumeLayout(false);
            this.gbTraces.ResumeLayout(false);
            this.gbTraces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTraceNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            this.gbColors.ResumeLayout(false);
            this.gbColors.PerformLayout();
            this.ResumeLayout(false);

		}		
		#endregion

        #region Event Handling

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The dialog closes only when ApplySettings returns true, so a device-panel failure
            // keeps it open with the user's edits intact.
            if (ApplySettings())
            {
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Settings already pushed through Apply stay in effect; Cancel only skips the pending
            // ones.
            this.Close();
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            ApplySettings();
        }
        

        private void ApplyPeakSearchSettings()
        {
            // Called before any Value_ or Unit_ property is read below.
            settingsPanel_peakTrack.ReadValuesFromDialog();

            // The entry registered under PeakTrackAnalysis must be a PeakFindSettings, because the
            // assignments below do not check the cast result for null.
            PeakFindSettings s = m_userSettings.m_analysisSettings[typeof(PeakTrackAnalysis)] as PeakFindSettings;

            s.threshold = this.settingsPanel_peakTrack.Value_threshold;
            // This is the y unit the panel was given in Load_PeakTrackPage: the active trace's
            // unit, or mW when there is no trace data.
            s.thresholdUnit = this.settingsPanel_peakTrack.Unit_yAxis;
            s.minPeakHeight_dB = this.settingsPanel_peakTrack.Value_minPeakHeight_dB;
            s.minWavenumber = this.settingsPanel_peakTrack.Value_minWavenumber;
            s.maxWavenumber = this.settingsPanel_peakTrack.Value_maxWavenumber;
        }

        private void ApplyDisplaySettings()
        {
            Color c = lbl_GraphBackgroundColor.BackColor;
            m_userSettings.graph.BackgroundColor = c;
            c = lbl_GraphGridColor.BackColor;
            m_userSettings.graph.GridColor = c;
            c = lbl_GraphVBarColor.BackColor;
            m_userSettings.graph.VBarColor = c;
            c = lbl_GraphHBarColor.BackColor;
            m_userSettings.graph.HBarColor = c;
            c = lbl_GraphFixedMarkerColor.BackColor;
            m_userSettings.graph.FixedMarkerColor = c;

            decimal val = this.nudLineWidth.Value;
            // nudLineWidth is limited to 1..10 with no decimals, so the int conversion yields
            // 1..10 and the uint cast cannot wrap.
            m_userSettings.graph.LineWidth = (uint)Decimal.ToInt32(val);

            m_userSettings.interferogramDisplay.scaleInterferogramToPercent = cb_scaleIgram.Checked;
            m_userSettings.graph.ShowDataCrosses = cb_ShowDataCrosses.Checked;

            m_userSettings.graph.EnableDisplayPersistence = cb_EnableDisplayPersistence.Checked;
            // The track bar range is 0..100, so the cast to uint never sees a negative value.
            m_userSettings.graph.DisplayPersistenceSpeedPercent = (uint)(trackBar_DisplayPersistenceSpeedPercent.Value);

            // The combo item order (No Legend, Trace Name, Trace Comment, File Name) must match
            // the enum's numeric values, because the index is cast directly.
            m_userSettings.graph.LegendOption = ((LegendShowOptions)(cb_legendOption.SelectedIndex));

            val = nudTraceNum.Value;
            // The range is 1..26, set by nudTraceNum.
            m_userSettings.trace.Number = (uint)Decimal.ToInt32(val);
        }

        private void SetupWindow_Load(object sender, System.EventArgs e)
        {
            // Registration happens before the page loaders run, because those loaders query the
            // controller.
            m_controller.RegisterUserSettings(m_userSettings);
            m_controller.RegisterDeviceManager(GlobalData.DeviceManager());
            m_controller.RegisterSpectrumTraces(m_spectrumTraces);
            m_controller.RegisterInterferogramTraces(m_interferogramTraces);

            bool showDeviceTab = true;
            // Any exception here is only written to debug output. showDeviceTab then keeps its
            // true value, so the device tab is still added even though it may hold no panel.
            try
            {
                FTSCommon.ISpectrumDevice activeDevice = GlobalData.DeviceManager().GetActiveISpectrumDevice();
                if (null != activeDevice)
                {
                    DeviceSetupPanel panel = activeDevice.GetDeviceSetupPanel();
                    // The panel is stored even when it is null, so later Apply and mode toggles
                    // simply skip the device.
                    panel_DeviceSetup = panel;
                    if (null != panel)
                    {
                        panel.RegisterUserSettings(m_userSettings);
                        panel_DeviceSetup.Dock = DockStyle.Fill;
                        tabPage_Device.Controls.Add(panel_DeviceSetup);                    
                    }
                    else
                    {
                        //the activeDevice doesn't have a device setup panel
                        showDeviceTab = false;
                    }

                    FTSCommon.OSADevice osaDev = activeDevice as FTSCommon.OSADevice;
                    // The simple/advanced switch is shown only for an OSADevice, and its caption
                    // comes from the controller's current mode.
                    this.btn_AdvSimpleMode.Visible = (null != osaDev);
                    if (null != osaDev)
                    {                        
                        this.btn_AdvSimpleMode.Text = m_controller.GetUserXPModeButtonText();                        
                    }                    
                }
                else
                {
                    //no active device is available
                    showDeviceTab = false;
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Failed to Load the Device Setup Panel in SetupWindow_Load. " + ex.Message);
            }

            Load_DisplayPage();
            Load_PeakTrackPage();
            // The designer never adds pages to tabControl, so this is where they are attached. The
            // order is Device (only if available), Display, Peak Track, Reset.
            this.tabControl.Controls.Clear();
            if (showDeviceTab)
            {
                this.tabControl.Controls.Add(this.tabPage_Device);
            }
            this.tabControl.Controls.Add(this.tabPage_display);
            this.tabControl.Controls.Add(this.tabPage_peakTrack);
            this.tabControl.Controls.Add(this.tabPage_Reset);
        }

        
        private void Load_PeakTrackPage()
        {
            SettingsPanel_PeakTrack p = this.settingsPanel_peakTrack;
            p.Limit_minWavenumber = 100000.0;
            p.Limit_maxWavenumber = 1000.0;

            // If the active trace has no data, the threshold unit falls back to mW.
            TraceData currTraceData = this.m_spectrumTraces.GetTraceData(this.m_spectrumTraces.ActiveTraceIdx);
            PeakFindSettings st = m_userSettings.m_analysisSettings[typeof(PeakTrackAnalysis)] as PeakFindSettings;

            if (null != currTraceData)
            {
                this.settingsPanel_peakTrack.Unit_yAxis = currTraceData.GetYAxisUnit();
            }
            else
            {
                this.settingsPanel_peakTrack.Unit_yAxis = new Unit_Y_mW();
            }

            // Without a PeakFindSettings entry, the panel keeps its own current values, but
            // StoreValuesInDialog still runs.
            if (null != st)
            {
                this.settingsPanel_peakTrack.Unit_xAxis = m_userSettings.SpectrumXAxisUnit;
                m_controller.SetupPeakTrackSettings();

                p.Value_minWavenumber = st.minWavenumber;
                p.Value_maxWavenumber = st.maxWavenumber;
                p.Value_minPeakHeight_dB = st.minPeakHeight_dB;
                this.settingsPanel_peakTrack.Value_threshold = st.threshold;
            }
            this.settingsPanel_peakTrack.StoreValuesInDialog();
        }

        private void btn_RestoreDefaultSettings_Click(object sender, EventArgs e)
        {
            // The second button (No) is the default, so pressing Enter does not start the reset.
            DialogResult userChoice = MessageBox.Show("This will restore all settings to default. This action cannot be undone. Proceed?", 
                                                        "Restore", 
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Warning,
                                                        MessageBoxDefaultButton.Button2);
            if (DialogResult.Yes == userChoice)
            {
                // The snapshot is taken before the reset so ChangeUserSettings listeners get the
                // values as they were before it.
                UserSettings sOld = new FTSCommon.UserSettings(m_userSettings);

                m_controller.RestoreDefaultSettings(GlobalData.DeviceManager());
                this.raise_RestoreDefaultSettings();

                // The field is re-pointed to the controller's settings object, so any later Apply
                // or OK writes into that object.
                m_userSettings = m_controller.GetUserSettings();

                if (null != this.panel_DeviceSetup)
                {
                    this.panel_DeviceSetup.ToggleUserXPMode();
                }
                this.btn_AdvSimpleMode.Text = m_controller.GetUserXPModeButtonText();

                // Only the Display page is refreshed here. The Peak Track panel keeps the values
                // loaded at startup, and OK or Apply copies those into the settings.
                Load_DisplayPage();

                this.raise_ChangeUserSettings(sOld);
            }
        }


        private void btn_AdvSimpleMode_Click(object sender, EventArgs e)
        {
            // The controller's mode and the device panel's mode are toggled together so the button
            // caption and the panel stay in step.
            m_controller.ToggleUserXPMode();
            this.btn_AdvSimpleMode.Text = m_controller.GetUserXPModeButtonText();

            if (null != this.panel_DeviceSetup)
            {
                this.panel_DeviceSetup.ToggleUserXPMode();
            }
        }

        /// <summary>
        /// Wired to both Click and DoubleClick of the five colour swatches. The swatch's BackColor
        /// holds the pending colour until ApplyDisplaySettings reads it, and cancelling the colour
        /// dialog leaves it unchanged.
        /// </summary>
        private void OnDoubleClickColorLabel(object sender, System.EventArgs e)
        {
            Control c = sender as Control;
            if ((null != c) && (colorDialog.ShowDialog() == DialogResult.OK))
            {
                Color newColor = colorDialog.Color;
                c.BackColor = newColor;
            }
        }


        #endregion

        private void Load_DisplayPage()
        {
            lbl_GraphBackgroundColor.BackColor = m_userSettings.graph.BackgroundColor;
            lbl_GraphGridColor.BackColor = m_userSettings.graph.GridColor;
            lbl_GraphVBarColor.BackColor = m_userSettings.graph.VBarColor;
            lbl_GraphHBarColor.BackColor = m_userSettings.graph.HBarColor;
            lbl_GraphFixedMarkerColor.BackColor = m_userSettings.graph.FixedMarkerColor;

            // NumericUpDown.Value throws outside Minimum..Maximum, so the stored width is clamped
            // first. For example, 15 gives min(10, 15) = 10, then max(1, 10) = 10, and 0 gives
            // max(1, 0) = 1.
            decimal val = (decimal)m_userSettings.graph.LineWidth;
            decimal min = Math.Min(nudLineWidth.Maximum, val);
            this.nudLineWidth.Value = Math.Max(nudLineWidth.Minimum, min);

            this.cb_scaleIgram.Visible = m_controller.ShouldEnable_InterferogramView();
            this.cb_scaleIgram.Checked = m_userSettings.interferogramDisplay.scaleInterferogramToPercent;
            
            this.cb_ShowDataCrosses.Checked = m_userSettings.graph.ShowDataCrosses;

            cb_EnableDisplayPersistence.Checked = m_userSettings.graph.EnableDisplayPersistence;
            // This value is not clamped, so it must already lie within the track bar's 0..100
            // range or the assignment throws.
            trackBar_DisplayPersistenceSpeedPercent.Value = (int)m_userSettings.graph.DisplayPersistenceSpeedPercent;

            // LegendOption must map to an index from 0 to 3, because any other value makes
            // SelectedIndex throw.
            this.cb_legendOption.SelectedIndex = (int)m_userSettings.graph.LegendOption;

            val = (decimal)m_userSettings.trace.Number;            
            min = Math.Min(nudTraceNum.Maximum, val);
            // This uses the same clamp as the line width, to 1..26; a stored 40 shows as 26.
            this.nudTraceNum.Value = Math.Max(nudTraceNum.Minimum, min);
            this.nudTraceNum.Enabled = !m_isReadOnly;
        }

        private bool ApplySettings()
        {
            // The snapshot is taken before any control value or device setting is written, so
            // listeners can compare old and new values.
            UserSettings sOld = new FTSCommon.UserSettings(m_userSettings);

            try
            {
                // Device settings go first. If they throw, the error is shown and the method
                // returns false before the display or peak settings are written and before any
                // event is raised.
                if (null != this.panel_DeviceSetup)
                {
                    this.panel_DeviceSetup.ApplySettings();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to apply settings: " + e.Message, "Error in settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            this.ApplyDisplaySettings();
            this.ApplyPeakSearchSettings();

            // The event is raised on every successful apply, even when no value actually changed.
            this.raise_ChangeUserSettings(sOld);

            return true;           
        }
	}
}

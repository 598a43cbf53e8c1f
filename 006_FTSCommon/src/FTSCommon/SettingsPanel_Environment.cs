/*
 * A settings page for temperature, pressure and relative humidity, each taken either from the
 * instrument or from a manual value. The public fields hold the settings. StoreValuesToDialog
 * copies them into the controls, and ReadValuesFromDialog copies the user's choices back. A
 * quantity's manual number box is enabled only while its "Use this Value" button is checked.
 * Ranges must be applied before values are stored.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DortaTo;

namespace FTSCommon {
// =========================
// SettingsPanel_Environment
// =========================


internal class SettingsPanel_Environment : OSASettingsPanel {

    #region >>>>>>>>>>>>>>>>>>>>>>> GUI STUFF <<<<<<<<<<<<<<<<<<<<<<<<
    private Label lbl_Temp;
    private Label lbl_Pressure;
    private Label lbl_RelHum;
    private RadioButton rb_ReadFromInstrument_Temp;
    private RadioButton rb_ManuallySet_Temp;
    private RadioButton rb_ReadFromInstrument_Pressure;
    private RadioButton rb_ManuallySet_Pressure;
    private RadioButton rb_ReadFromInstrument_Humidity;
    private RadioButton rb_ManuallySet_Humidity;
    private NumericUpDown nud_Temperature;
    private NumericUpDown nud_Pressure;
    private NumericUpDown nud_Humidity;
    private Label lbl_degreesCelsius;
    private Label lbl_hectoPascals;
    private Label lbl_Percent;
    private TableLayoutPanel layout_main;


    private Panel panel_Temp;
    private TableLayoutPanel layout_Temp;
    private Panel panel_Pressure;
    private TableLayoutPanel layot_Pressure;
    private Panel panel_Humidity;
    private TableLayoutPanel layout_Humidity;

    private System.ComponentModel.Container components;

    /// <summary>
    /// Builds three identical blocks, each a 4-column, 2-row table. The caption sits top left and
    /// the instrument button top middle. The manual button, number box and unit label fill the
    /// bottom row. The main table puts the blocks in rows 1 to 3 of 5, with fixed heights 20, 77,
    /// 77, 77 and 8.
    /// </summary>
    private void InitializeComponent() {
        this.lbl_Temp = new System.Windows.Forms.Label();
        this.lbl_Pressure = new System.Windows.Forms.Label();
        this.lbl_RelHum = new System.Windows.Forms.Label();
        this.rb_ReadFromInstrument_Temp = new System.Windows.Forms.RadioButton();
        this.rb_ManuallySet_Temp = new System.Windows.Forms.RadioButton();
        this.rb_ReadFromInstrument_Pressure = new System.Windows.Forms.RadioButton();
        this.rb_ManuallySet_Pressure = new System.Windows.Forms.RadioButton();
        this.rb_ReadFromInstrument_Humidity = new System.Windows.Forms.RadioButton();
        this.rb_ManuallySet_Humidity = new System.Windows.Forms.RadioButton();
        this.nud_Temperature = new System.Windows.Forms.NumericUpDown();
        this.nud_Pressure = new System.Windows.Forms.NumericUpDown();
        this.nud_Humidity = new System.Windows.Forms.NumericUpDown();
        this.lbl_degreesCelsius = new System.Windows.Forms.Label();
        this.lbl_hectoPascals = new System.Windows.Forms.Label();
        this.lbl_Percent = new System.Windows.Forms.Label();
        this.panel_Temp = new System.Windows.Forms.Panel();
        this.layout_Temp = new System.Windows.Forms.TableLayoutPanel();
        this.panel_Pressure = new System.Windows.Forms.Panel();
        this.layot_Pressure = new System.Windows.Forms.TableLayoutPanel();
        this.panel_Humidity = new System.Windows.Forms.Panel();
        this.layout_Humidity = new System.Windows.Forms.TableLayoutPanel();
        this.layout_main = new System.Windows.Forms.TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)(this.nud_Temperature)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nud_Pressure)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nud_Humidity)).BeginInit();
        this.panel_Temp.SuspendLayout();
        this.layout_Temp.SuspendLayout();
        this.panel_Pressure.SuspendLayout();
        this.layot_Pressure.SuspendLayout();
        this.panel_Humidity.SuspendLayout();
        this.layout_Humidity.SuspendLayout();
        this.layout_main.SuspendLayout();
        this.SuspendLayout();
        // 
        // lbl_Temp
        // 
        this.lbl_Temp.AutoSize = true;
        this.lbl_Temp.Dock = System.Windows.Forms.DockStyle.Right;
        this.lbl_Temp.Location = new System.Drawing.Point(100, 0);
        this.lbl_Temp.Name = "lbl_Temp";
        this.lbl_Temp.Size = new System.Drawing.Size(67, 23);
        this.lbl_Temp.TabIndex = 0;
        this.lbl_Temp.Text = "Temperature";
        this.lbl_Temp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lbl_Pressure
        // 
        this.lbl_Pressure.AutoSize = true;
        this.lbl_Pressure.Dock = System.Windows.Forms.DockStyle.Right;
        this.lbl_Pressure.Location = new System.Drawing.Point(59, 0);
        this.lbl_Pressure.Name = "lbl_Pressure";
        this.lbl_Pressure.Size = new System.Drawing.Size(109, 23);
        this.lbl_Pressure.TabIndex = 1;
        this.lbl_Pressure.Text = "Atmospheric Pressure";
        this.lbl_Pressure.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lbl_RelHum
        // 
        this.lbl_RelHum.AutoSize = true;
        this.lbl_RelHum.Dock = System.Windows.Forms.DockStyle.Right;
        this.lbl_RelHum.Location = new System.Drawing.Point(77, 0);
        this.lbl_RelHum.Name = "lbl_RelHum";
        this.lbl_RelHum.Size = new System.Drawing.Size(89, 21);
        this.lbl_RelHum.TabIndex = 2;
        this.lbl_RelHum.Text = "Relative Humidity";
        this.lbl_RelHum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // rb_ReadFromInstrument_Temp
        // 
        this.rb_ReadFromInstrument_Temp.AutoSize = true;
        this.rb_ReadFromInstrument_Temp.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ReadFromInstrument_Temp.Location = new System.Drawing.Point(173, 3);
        this.rb_ReadFromInstrument_Temp.Name = "rb_ReadFromInstrument_Temp";
        this.rb_ReadFromInstrument_Temp.Size = new System.Drawing.Size(128, 17);
        this.rb_ReadFromInstrument_Temp.TabIndex = 1;
        this.rb_ReadFromInstrument_Temp.TabStop = true;
        this.rb_ReadFromInstrument_Temp.Text = "Read from Instrument";
        this.rb_ReadFromInstrument_Temp.UseVisualStyleBackColor = true;
        this.rb_ReadFromInstrument_Temp.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Temp_CheckedChanged);
        // 
        // rb_ManuallySet_Temp
        // 
        this.rb_ManuallySet_Temp.AutoSize = true;
        this.rb_ManuallySet_Temp.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ManuallySet_Temp.Location = new System.Drawing.Point(173, 26);
        this.rb_ManuallySet_Temp.Name = "rb_ManuallySet_Temp";
        this.rb_ManuallySet_Temp.Size = new System.Drawing.Size(128, 26);
        this.rb_ManuallySet_Temp.TabIndex = 4;
        this.rb_ManuallySet_Temp.TabStop = true;
        this.rb_ManuallySet_Temp.Text = "Use this Value:";
        this.rb_ManuallySet_Temp.UseVisualStyleBackColor = true;
        this.rb_ManuallySet_Temp.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Temp_CheckedChanged);
        // 
        // rb_ReadFromInstrument_Pressure
        // 
        this.rb_ReadFromInstrument_Pressure.AutoSize = true;
        this.rb_ReadFromInstrument_Pressure.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ReadFromInstrument_Pressure.Location = new System.Drawing.Point(174, 3);
        this.rb_ReadFromInstrument_Pressure.Name = "rb_ReadFromInstrument_Pressure";
        this.rb_ReadFromInstrument_Pressure.Size = new System.Drawing.Size(128, 17);
        this.rb_ReadFromInstrument_Pressure.TabIndex = 0;
        this.rb_ReadFromInstrument_Pressure.TabStop = true;
        this.rb_ReadFromInstrument_Pressure.Text = "Read from Instrument";
        this.rb_ReadFromInstrument_Pressure.UseVisualStyleBackColor = true;
        this.rb_ReadFromInstrument_Pressure.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Pressure_CheckedChanged);
        // 
        // rb_ManuallySet_Pressure
        // 
        this.rb_ManuallySet_Pressure.AutoSize = true;
        this.rb_ManuallySet_Pressure.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ManuallySet_Pressure.Location = new System.Drawing.Point(174, 26);
        this.rb_ManuallySet_Pressure.Name = "rb_ManuallySet_Pressure";
        this.rb_ManuallySet_Pressure.Size = new System.Drawing.Size(128, 26);
        this.rb_ManuallySet_Pressure.TabIndex = 1;
        this.rb_ManuallySet_Pressure.TabStop = true;
        this.rb_ManuallySet_Pressure.Text = "Use this Value:";
        this.rb_ManuallySet_Pressure.UseVisualStyleBackColor = true;
        this.rb_ManuallySet_Pressure.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Pressure_CheckedChanged);
        // 
        // rb_ReadFromInstrument_Humidity
        // 
        this.rb_ReadFromInstrument_Humidity.AutoSize = true;
        this.rb_ReadFromInstrument_Humidity.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ReadFromInstrument_Humidity.Location = new System.Drawing.Point(172, 3);
        this.rb_ReadFromInstrument_Humidity.Name = "rb_ReadFromInstrument_Humidity";
        this.rb_ReadFromInstrument_Humidity.Size = new System.Drawing.Size(130, 15);
        this.rb_ReadFromInstrument_Humidity.TabIndex = 0;
        this.rb_ReadFromInstrument_Humidity.TabStop = true;
        this.rb_ReadFromInstrument_Humidity.Text = "Read from Instrument";
        this.rb_ReadFromInstrument_Humidity.UseVisualStyleBackColor = true;
        this.rb_ReadFromInstrument_Humidity.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Humidity_CheckedChanged);
        // 
        // rb_ManuallySet_Humidity
        // 
        this.rb_ManuallySet_Humidity.AutoSize = true;
        this.rb_ManuallySet_Humidity.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rb_ManuallySet_Humidity.Location = new System.Drawing.Point(172, 24);
        this.rb_ManuallySet_Humidity.Name = "rb_ManuallySet_Humidity";
        this.rb_ManuallySet_Humidity.Size = new System.Drawing.Size(130, 23);
        this.rb_ManuallySet_Humidity.TabIndex = 1;
        this.rb_ManuallySet_Humidity.TabStop = true;
        this.rb_ManuallySet_Humidity.Text = "Use this Value:";
        this.rb_ManuallySet_Humidity.UseVisualStyleBackColor = true;
        this.rb_ManuallySet_Humidity.CheckedChanged += new System.EventHandler(this.rb_ManuallySet_Humidity_CheckedChanged);
        // 
        // nud_Temperature
        // 
        this.nud_Temperature.DecimalPlaces = 1;
        this.nud_Temperature.Dock = System.Windows.Forms.DockStyle.Fill;
        this.nud_Temperature.Location = new System.Drawing.Point(307, 26);
        this.nud_Temperature.Name = "nud_Temperature";
        this.nud_Temperature.Size = new System.Drawing.Size(103, 20);
        this.nud_Temperature.TabIndex = 2;
        // 
        // nud_Pressure
        // 
        this.nud_Pressure.DecimalPlaces = 1;
        this.nud_Pressure.Dock = System.Windows.Forms.DockStyle.Fill;
        this.nud_Pressure.Location = new System.Drawing.Point(308, 26);
        this.nud_Pressure.Name = "nud_Pressure";
        this.nud_Pressure.Size = new System.Drawing.Size(102, 20);
        this.nud_Pressure.TabIndex = 2;
        // 
        // nud_Humidity
        // 
        this.nud_Humidity.DecimalPlaces = 1;
        this.nud_Humidity.Dock = System.Windows.Forms.DockStyle.Fill;
        this.nud_Humidity.Location = new System.Drawing.Point(308, 24);
        this.nud_Humidity.Name = "nud_Humidity";
        this.nud_Humidity.Size = new System.Drawing.Size(102, 20);
        this.nud_Humidity.TabIndex = 2;
        // 
        // lbl_degreesCelsius
        // 
        this.lbl_degreesCelsius.AutoSize = true;
        this.lbl_degreesCelsius.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lbl_degreesCelsius.Location = new System.Drawing.Point(416, 23);
        this.lbl_degreesCelsius.Name = "lbl_degreesCelsius";
        this.lbl_degreesCelsius.Size = new System.Drawing.Size(50, 32);
        this.lbl_degreesCelsius.TabIndex = 12;
        this.lbl_degreesCelsius.Text = "[°C]";
        this.lbl_degreesCelsius.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lbl_hectoPascals
        // 
        this.lbl_hectoPascals.AutoSize = true;
        this.lbl_hectoPascals.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lbl_hectoPascals.Location = new System.Drawing.Point(416, 23);
        this.lbl_hectoPascals.Name = "lbl_hectoPascals";
        this.lbl_hectoPascals.Size = new System.Drawing.Size(50, 32);
        this.lbl_hectoPascals.TabIndex = 13;
        this.lbl_hectoPascals.Text = "[hPa]";
        this.lbl_hectoPascals.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lbl_Percent
        // 
        this.lbl_Percent.AutoSize = true;
        this.lbl_Percent.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lbl_Percent.Location = new System.Drawing.Point(416, 21);
        this.lbl_Percent.Name = "lbl_Percent";
        this.lbl_Percent.Size = new System.Drawing.Size(50, 29);
        this.lbl_Percent.TabIndex = 14;
        this.lbl_Percent.Text = "[%]";
        this.lbl_Percent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // panel_Temp
        // 
        this.panel_Temp.Controls.Add(this.layout_Temp);
        this.panel_Temp.Location = new System.Drawing.Point(10, 30);
        this.panel_Temp.Margin = new System.Windows.Forms.Padding(10);
        this.panel_Temp.Name = "panel_Temp";
        this.panel_Temp.Size = new System.Drawing.Size(469, 55);
        this.panel_Temp.TabIndex = 1;
        // 
        // layout_Temp
        // 
        this.layout_Temp.ColumnCount = 4;
        this.layout_Temp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 41.247F));
        this.layout_Temp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.3741F));
        this.layout_Temp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.3789F));
        this.layout_Temp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
        this.layout_Temp.Controls.Add(this.lbl_Temp, 0, 0);
        this.layout_Temp.Controls.Add(this.rb_ManuallySet_Temp, 1, 1);
        this.layout_Temp.Controls.Add(this.rb_ReadFromInstrument_Temp, 1, 0);
        this.layout_Temp.Controls.Add(this.nud_Temperature, 2, 1);
        this.layout_Temp.Controls.Add(this.lbl_degreesCelsius, 3, 1);
        this.layout_Temp.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layout_Temp.Location = new System.Drawing.Point(0, 0);
        this.layout_Temp.Name = "layout_Temp";
        this.layout_Temp.RowCount = 2;
        this.layout_Temp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.85713F));
        this.layout_Temp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57.14286F));
        this.layout_Temp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.layout_Temp.Size = new System.Drawing.Size(469, 55);
        this.layout_Temp.TabIndex = 15;
        // 
        // panel_Pressure
        // 
        this.panel_Pressure.Controls.Add(this.layot_Pressure);
        this.panel_Pressure.Location = new System.Drawing.Point(10, 107);
        this.panel_Pressure.Margin = new System.Windows.Forms.Padding(10);
        this.panel_Pressure.Name = "panel_Pressure";
        this.panel_Pressure.Size = new System.Drawing.Size(469, 55);
        this.panel_Pressure.TabIndex = 16;
        // 
        // layot_Pressure
        // 
        this.layot_Pressure.ColumnCount = 4;
        this.layot_Pressure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 41.49416F));
        this.layot_Pressure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.37984F));
        this.layot_Pressure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.126F));
        this.layot_Pressure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
        this.layot_Pressure.Controls.Add(this.lbl_Pressure, 0, 0);
        this.layot_Pressure.Controls.Add(this.rb_ManuallySet_Pressure, 1, 1);
        this.layot_Pressure.Controls.Add(this.rb_ReadFromInstrument_Pressure, 1, 0);
        this.layot_Pressure.Controls.Add(this.nud_Pressure, 2, 1);
        this.layot_Pressure.Controls.Add(this.lbl_hectoPascals, 3, 1);
        this.layot_Pressure.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layot_Pressure.Location = new System.Drawing.Point(0, 0);
        this.layot_Pressure.Name = "layot_Pressure";
        this.layot_Pressure.RowCount = 2;
        this.layot_Pressure.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.86F));
        this.layot_Pressure.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57.14F));
        this.layot_Pressure.Size = new System.Drawing.Size(469, 55);
        this.layot_Pressure.TabIndex = 15;
        // 
        // panel_Humidity
        // 
        this.panel_Humidity.Controls.Add(this.layout_Humidity);
        this.panel_Humidity.Location = new System.Drawing.Point(10, 184);
        this.panel_Humidity.Margin = new System.Windows.Forms.Padding(10);
        this.panel_Humidity.Name = "panel_Humidity";
        this.panel_Humidity.Size = new System.Drawing.Size(469, 50);
        this.panel_Humidity.TabIndex = 17;
        // 
        // layout_Humidity
        // 
        this.layout_Humidity.ColumnCount = 4;
        this.layout_Humidity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 41.00719F));
        this.layout_Humidity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.85372F));
        this.layout_Humidity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.12137F));
        this.layout_Humidity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
        this.layout_Humidity.Controls.Add(this.lbl_Percent, 3, 1);
        this.layout_Humidity.Controls.Add(this.nud_Humidity, 2, 1);
        this.layout_Humidity.Controls.Add(this.rb_ManuallySet_Humidity, 1, 1);
        this.layout_Humidity.Controls.Add(this.rb_ReadFromInstrument_Humidity, 1, 0);
        this.layout_Humidity.Controls.Add(this.lbl_RelHum, 0, 0);
        this.layout_Humidity.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layout_Humidity.Location = new System.Drawing.Point(0, 0);
        this.layout_Humidity.Name = "layout_Humidity";
        this.layout_Humidity.RowCount = 2;
        this.layout_Humidity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.85713F));
        this.layout_Humidity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57.14286F));
        this.layout_Humidity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.layout_Humidity.Size = new System.Drawing.Size(469, 50);
        this.layout_Humidity.TabIndex = 15;
        // 
        // layout_main
        // 
        this.layout_main.ColumnCount = 1;
        this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.layout_main.Controls.Add(this.panel_Temp, 0, 1);
        this.layout_main.Controls.Add(this.panel_Pressure, 0, 2);
        this.layout_main.Controls.Add(this.panel_Humidity, 0, 3);
        this.layout_main.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layout_main.Location = new System.Drawing.Point(0, 0);
        this.layout_main.Name = "layout_main";
        this.layout_main.RowCount = 5;
        this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
        this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
        this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
        this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
        this.layout_main.Size = new System.Drawing.Size(489, 295);
        this.layout_main.TabIndex = 18;
        // 
        // SettingsPanel_Environment
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layout_main);
        this.Name = "SettingsPanel_Environment";
        this.Size = new System.Drawing.Size(489, 295);
        this.Load += new System.EventHandler(this.SettingsPanel_Environment_Load);
        ((System.ComponentModel.ISupportInitialize)(this.nud_Temperature)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nud_Pressure)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nud_Humidity)).EndInit();
        this.panel_Temp.ResumeLayout(false);
        this.layout_Temp.ResumeLayout(false);
        this.layout_Temp.PerformLayout();
        this.panel_Pressure.ResumeLayout(false);
        this.layot_Pressure.ResumeLayout(false);
        this.layot_Pressure.PerformLayout();
        this.panel_Humidity.ResumeLayout(false);
        this.layout_Humidity.ResumeLayout(false);
        this.layout_Humidity.PerformLayout();
        this.layout_main.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// The designer leaves these NumericUpDown controls at the default range of 0 to 100, so the
    /// real ranges are set here: -50 to 100 °C, 500 to 1300 hPa and 0 to 100 %.
    /// </summary>
    private void SettingsPanel_Environment_Load(object sender, EventArgs e) {
        // Setting pressure's Minimum to 500 while Maximum is still 100 makes NumericUpDown raise
        // Maximum to 500 as well, so the following Maximum of 1300 still applies. Running this
        // more than once is harmless.
        nud_Temperature.Minimum = (decimal)(-50);
        nud_Temperature.Maximum = (decimal)(100);
        nud_Pressure.Minimum = (decimal)(500);
        nud_Pressure.Maximum = (decimal)(1300);
        nud_Humidity.Minimum = (decimal)(0);
        nud_Humidity.Maximum = (decimal)(100);
    }

    #endregion


    /// <summary>
    /// On the disposing path, base.Dispose still runs if disposing the components throws.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing) {
            try {
                if (components != null)
                    components.Dispose();
            }
            finally {
                base.Dispose(true);
            }
        }
        else
            base.Dispose(disposing);
    }

    /// <summary>
    /// Both buttons of each pair share one handler. The box's Enabled state therefore follows the
    /// manual button whichever button's Checked changed.
    /// </summary>
    private void rb_ManuallySet_Temp_CheckedChanged(object sender, EventArgs e) {
        nud_Temperature.Enabled = rb_ManuallySet_Temp.Checked;
    }

    private void rb_ManuallySet_Pressure_CheckedChanged(object sender, EventArgs e) {
        nud_Pressure.Enabled = rb_ManuallySet_Pressure.Checked;
    }

    private void rb_ManuallySet_Humidity_CheckedChanged(object sender, EventArgs e) {
        nud_Humidity.Enabled = rb_ManuallySet_Humidity.Checked;
    }



    /// <summary>
    /// True means the instrument button is selected.
    /// </summary>
    public bool ReadFromInstrument_Temperature;
    public bool ReadFromInstrument_Pressure;
    public bool ReadFromInstrument_Humidity;

    /// <summary>
    /// These are passed to Module1.EnableDisableRadioButtons together with the chosen mode.
    /// </summary>
    public bool CanReadFromInstrument_Temperature;
    public bool CanReadFromInstrument_Pressure;
    public bool CanReadFromInstrument_Humidity;

    /// <summary>
    /// Units match the labels: °C, hPa and %.
    /// </summary>
    public double Value_Temperature;
    public double Value_Pressure;
    public double Value_Humidity;

    public SettingsPanel_Environment()
        : base()
    {
        InitializeComponent();
        // By default humidity is neither readable nor read from the instrument, so it starts on
        // its manual value. All three default values lie inside the ranges set on load.
        ReadFromInstrument_Temperature = true;
        ReadFromInstrument_Pressure = true;
        ReadFromInstrument_Humidity = false;
        CanReadFromInstrument_Temperature = true;
        CanReadFromInstrument_Pressure = true;
        CanReadFromInstrument_Humidity = false;
        Value_Temperature = 20; 
        Value_Pressure = 1013;
        Value_Humidity = 50; 
    }

    /// <summary>
    /// Every field is taken from the dialog, so nothing in the panel is left unsynchronised.
    /// </summary>
    public override void ReadValuesFromDialog() {
        // Values are read even from disabled boxes, so a manual value survives while instrument
        // mode is chosen. For example, 1013.2 hPa becomes the double 1013.2.
        Value_Temperature = (double)nud_Temperature.Value;
        Value_Pressure = (double)nud_Pressure.Value;
        Value_Humidity = (double)nud_Humidity.Value;
        // Only the instrument buttons are read, so if neither button is checked the flag ends up
        // false.
        ReadFromInstrument_Temperature = rb_ReadFromInstrument_Temp.Checked;
        ReadFromInstrument_Pressure = rb_ReadFromInstrument_Pressure.Checked;
        ReadFromInstrument_Humidity = rb_ReadFromInstrument_Humidity.Checked;
    }

    /// <summary>
    /// The casts from double to decimal throw OverflowException for NaN, infinity or values outside
    /// the decimal range. The ranges are set first, so a pressure like 1013 is not clipped to the
    /// designer's 0 to 100 while the page has not been shown yet.
    /// </summary>
    public override void StoreValuesToDialog() {
        SettingsPanel_Environment_Load(this, EventArgs.Empty);
        WinFormUtil.SetValueOfNud(nud_Temperature, (decimal)Value_Temperature);
        WinFormUtil.SetValueOfNud(nud_Pressure, (decimal)Value_Pressure);
        WinFormUtil.SetValueOfNud(nud_Humidity, (decimal)Value_Humidity);
        // Each call takes one quantity's availability flag, its chosen mode, and then its
        // instrument and manual buttons in that order.
        Module1.EnableDisableRadioButtons(CanReadFromInstrument_Temperature, ReadFromInstrument_Temperature, rb_ReadFromInstrument_Temp, rb_ManuallySet_Temp);
        Module1.EnableDisableRadioButtons(CanReadFromInstrument_Pressure, ReadFromInstrument_Pressure, rb_ReadFromInstrument_Pressure, rb_ManuallySet_Pressure);
        Module1.EnableDisableRadioButtons(CanReadFromInstrument_Humidity, ReadFromInstrument_Humidity, rb_ReadFromInstrument_Humidity, rb_ManuallySet_Humidity);
    }
}


} // eof namespace FTSCommon

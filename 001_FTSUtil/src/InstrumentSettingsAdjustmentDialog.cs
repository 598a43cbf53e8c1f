/*
 * A Windows Forms dialog that lets the user pick an instrument by serial number, then view and
 * overwrite two of its unsigned parameters: the power scale factor (id 9) and the wavelength
 * offset (id 0x22). The caller registers a DeviceManager, and may set a start index, before the
 * form loads. On Load the combo box is filled and its index is set, and the resulting
 * SelectedIndexChanged reads both parameters through Module1 into the numeric boxes. Saving asks
 * for confirmation and then writes the scale before the offset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace FTSUtil
{
    internal partial class InstrumentSettingsAdjustmentDialog : Form
    {
        public InstrumentSettingsAdjustmentDialog()
        {
            // flag stays false if InitializeComponent throws, so the finally block disposes the
            // half-built form and frees the controls already created.
            bool flag = false;
            try
            {
                this.InitializeComponent();
                this.m_activeInstrument = 0;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block makes base disposal run even if disposing the container
                // throws.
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
            Container container = this.components;
            if (container != null)
            {
                ((IDisposable) container).Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.cb_Instruments = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.lbl_WavelDescription = new Label();
            this.lbl_PowerDescription = new Label();
            this.lbl_Error = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.nud_PowerScaleFactor = new NumericUpDown();
            this.nud_WavelOffset = new NumericUpDown();
            this.btn_SaveToInstrument = new Button();
            this.groupBox1.SuspendLayout();
            this.nud_PowerScaleFactor.BeginInit();
            this.nud_WavelOffset.BeginInit();
            base.SuspendLayout();
            this.cb_Instruments.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Instruments.FormattingEnabled = true;
            this.cb_Instruments.Location = new Point(0x58, 13);
            this.cb_Instruments.Name = "cb_Instruments";
            this.cb_Instruments.Size = new Size(0x9c, 0x15);
            this.cb_Instruments.TabIndex = 0;
            this.cb_Instruments.SelectedIndexChanged += new EventHandler(this.cb_Instruments_SelectedIndexChanged);
            this.groupBox1.Controls.Add(this.lbl_WavelDescription);
            this.groupBox1.Controls.Add(this.lbl_PowerDescription);
            this.groupBox1.Controls.Add(this.lbl_Error);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nud_PowerScaleFactor);
            this.groupBox1.Controls.Add(this.nud_WavelOffset);
            this.groupBox1.Controls.Add(this.btn_SaveToInstrument);
            this.groupBox1.Location = new Point(13, 0x2b);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(370, 0xd7);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Properties";
            this.lbl_WavelDescription.AutoSize = true;
            this.lbl_WavelDescription.Location = new Point(0x100, 0x26);
            this.lbl_WavelDescription.Name = "lbl_WavelDescription";
            this.lbl_WavelDescription.Size = new Size(0x38, 13);
            this.lbl_WavelDescription.TabIndex = 7;
            this.lbl_WavelDescription.Text = "( x100 pm)";
            this.lbl_PowerDescription.AutoSize = true;
            this.lbl_PowerDescription.Location = new Point(0x100, 0x57);
            this.lbl_PowerDescription.Name = "lbl_PowerDescription";
            this.lbl_PowerDescription.Size = new Size(0x6b, 13);
            this.lbl_PowerDescription.TabIndex = 6;
            this.lbl_PowerDescription.Text = "( x10 000 uW/Count)";
            this.lbl_Error.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbl_Error.ForeColor = Color.DarkRed;
            this.lbl_Error.Location = new Point(0x1b, 120);
            this.lbl_Error.Name = "lbl_Error";
            this.lbl_Error.Size = new Size(0x131, 0x2b);
            this.lbl_Error.TabIndex = 5;
            this.lbl_Error.Text = "Failed to Read Parameters - Please Close Dialog and Try Again";
            this.lbl_Error.Visible = false;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0x1b, 0x57);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x44, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Power Scale Factor";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x1b, 0x21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x60, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Wavelength Offset";
            this.nud_PowerScaleFactor.Location = new Point(0x81, 0x53);
            int[] bits = new int[4];
            bits[0] = 0x2710;
            this.nud_PowerScaleFactor.Maximum = new decimal(bits);
            int[] minimumBits = new int[4];
            minimumBits[0] = 1;
            this.nud_PowerScaleFactor.Minimum = new decimal(minimumBits);
            this.nud_PowerScaleFactor.Name = "nud_PowerScaleFactor";
            this.nud_PowerScaleFactor.Size = new Size(120, 20);
            this.nud_PowerScaleFactor.TabIndex = 2;
            int[] valueBits = new int[4];
            valueBits[0] = 1;
            this.nud_PowerScaleFactor.Value = new decimal(valueBits);
            this.nud_WavelOffset.Location = new Point(0x81, 0x1f);
            int[] offsetMaximumBits = new int[4];
            offsetMaximumBits[0] = 0x186a0;
            this.nud_WavelOffset.Maximum = new decimal(offsetMaximumBits);
            this.nud_WavelOffset.Name = "nud_WavelOffset";
            this.nud_WavelOffset.Size = new Size(120, 20);
            this.nud_WavelOffset.TabIndex = 1;
            this.btn_SaveToInstrument.Location = new Point(0xf4, 180);
            this.btn_SaveToInstrument.Name = "btn_SaveToInstrument";
            this.btn_SaveToInstrument.Size = new Size(0x77, 0x1d);
            this.btn_SaveToInstrument.TabIndex = 0;
            this.btn_SaveToInstrument.Text = "Save To Instrument";
            this.btn_SaveToInstrument.UseVisualStyleBackColor = true;
            this.btn_SaveToInstrument.Click += new EventHandler(this.btn_SaveToInstrument_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x188, 270);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.cb_Instruments);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "InstrumentSettingsAdjustmentDialog";
            this.Text = "Adjust Instrument Settings";
            base.Load += new EventHandler(this.InstrumentSettingsAdjustmentDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.nud_PowerScaleFactor.EndInit();
            this.nud_WavelOffset.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Without a registered DeviceManager the combo box stays empty and no parameters are read.
        /// After Clear the index is -1, so setting it raises SelectedIndexChanged, and that event
        /// performs the first read.
        /// </summary>
        private void InstrumentSettingsAdjustmentDialog_Load(object sender, EventArgs e)
        {
            if (this.m_devices != null)
            {
                this.cb_Instruments.Items.Clear();
                this.cb_Instruments.Items.AddRange(this.m_devices.GetSerials());
                this.cb_Instruments.SelectedIndex = this.m_activeInstrument;
            }
        }

        private void SetDialogToErrorMessage()
        {
            // Hiding the save button means values from a failed read can't be written back;
            // nothing here shows the button again.
            this.btn_SaveToInstrument.Visible = false;
            this.lbl_Error.Visible = true;
        }

        public void SetActiveInstrument(ushort instrumentIndex)
        {
            this.m_activeInstrument = instrumentIndex;
        }

        public void RegisterDeviceManager(DeviceManager deviceManager)
        {
            this.m_devices = deviceManager;
        }
        private void btn_SaveToInstrument_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure that you want to change these parameters? This Operation Cannot Be Undone!!!", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
            {
                // The box limits the scale to 1..10000, so the decimal fits in a uint without
                // loss.
                uint a_set_value = (uint) this.nud_PowerScaleFactor.Value;
                // The offset box allows 0..100000, so the value is written whole.
                uint wavelOffset = (uint) this.nud_WavelOffset.Value;
                // A zero scale is rejected before anything is written, so the instrument is left
                // unchanged.
                if ((uint)0 == a_set_value)
                {
                    MessageBox.Show("Illegal value found for the power scale. Value must not be zero! Parameter not modified. Change value and try again!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (Module1.FTS_SetInstrumentParameter_Unsigned_std((short) this.m_activeInstrument, 9, a_set_value) != 0)
                {
                    MessageBox.Show("Failed to set power scale, no parameter updated", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (Module1.FTS_SetInstrumentParameter_Unsigned_std((short) this.m_activeInstrument, 0x22, wavelOffset) != 0)
                {
                    MessageBox.Show("Failed to set Wavelength Offset. power scale Updated but not Wavelength Offset", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("Parameters Updated", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void cb_Instruments_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadParametersFromInstrument();
        }

        /// <summary>
        /// Reads the power scale factor (parameter 9) and wavelength offset (0x22) of the active
        /// instrument into the boxes; a failed read or a value the box cannot hold shows the error.
        /// </summary>
        private unsafe void LoadParametersFromInstrument()
        {
            uint powerScale = 0;
            uint wavelOffset = 0;
            // Saves use the same index as this read, so they target the instrument currently shown
            // in the combo box.
            this.m_activeInstrument = (ushort) this.cb_Instruments.SelectedIndex;
            // The reads short-circuit, so the offset is read only if the scale read succeeded. The
            // range checks run before Value is assigned, because NumericUpDown throws when a value
            // lies outside Minimum..Maximum. For example, a scale of 0 or 20000 shows the error
            // label instead of throwing.
            if ((Module1.FTS_GetInstrumentParameter_Unsigned_std((short) this.m_activeInstrument, 9, &powerScale) != 0) ||
                (Module1.FTS_GetInstrumentParameter_Unsigned_std((short) this.m_activeInstrument, 0x22, &wavelOffset) != 0) ||
                (powerScale < this.nud_PowerScaleFactor.Minimum) || (powerScale > this.nud_PowerScaleFactor.Maximum) ||
                (wavelOffset > this.nud_WavelOffset.Maximum))
            {
                this.SetDialogToErrorMessage();
                return;
            }
            this.nud_PowerScaleFactor.Value = powerScale;
            this.nud_WavelOffset.Value = wavelOffset;
        }

        private Container components;

        private ComboBox cb_Instruments;
        private GroupBox groupBox1;
        private Button btn_SaveToInstrument;
        /// <summary>
        /// Index of the selected instrument in GetSerials order. It is shared by the load and save
        /// paths and cast to short for Module1 calls.
        /// </summary>
        protected ushort m_activeInstrument;
        protected DeviceManager m_devices;
        private Label label1;
        private NumericUpDown nud_PowerScaleFactor;
        private NumericUpDown nud_WavelOffset;
        private Label label2;
        private Label lbl_Error;
        private Label lbl_WavelDescription;
        private Label lbl_PowerDescription;
    }
}

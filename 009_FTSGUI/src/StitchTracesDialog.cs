/*
 * Dialog that records the two traces to stitch, the rule for their overlapping region and the
 * output trace, each as a zero-based combo box index. On load it fills the combo boxes from the
 * controller's lists and then writes the stored indices into them. The Ok button and the
 * Configuration getter read the combo indices back into the public fields. The Configuration
 * setter takes whichever fields its XML supplies and pushes them to the combo boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FTSGUI
{
	// Dialog to select the traces to stitch, the option for the overlapping region and the output trace.
	internal class StitchTracesDialog : OptionDialog
	{
		/// <summary>
		/// Each field holds a zero-based index into the matching combo box, not a trace number.
		/// </summary>
		public ushort SelectedOutputTrace;
		public ushort SelectedInputTrace_1;
		public ushort SelectedInputTrace_2;
		public ushort SelectedOption;

		protected StitchTracesController m_controller;

		private GroupBox gb_inputs;
		private ComboBox combo_input2;
		private ComboBox combo_input1;
		private GroupBox gb_output;
		private ComboBox combo_output;
		private Button btn_Cancel;
		private Button btn_ok;
		private GroupBox gb_option;
		private ComboBox combo_option;
		private Container components;

		public StitchTracesDialog(StitchTracesController c)
		{
			InitializeComponent();
			// Defaults pick the first and second listed traces as inputs and the third entry of
			// the output list.
			SelectedInputTrace_1 = 0;
			SelectedInputTrace_2 = 1;
			SelectedOutputTrace = 2;
			m_controller = c;
		}

		// Returns or applies the current settings of the dialog as an XElement.
		public override XElement Configuration
		{
			get
			{
				// Reads the combo boxes first, so the XML shows what is on screen. A combo box
				// with no selection reports -1, which the ushort cast turns into 65535.
				ExtractValuesFromDialog();
				return new XElement("StitchTracesDialog",
					new XElement("OutputTrace", SelectedOutputTrace),
					new XElement("InputTrace_1", SelectedInputTrace_1),
					new XElement("InputTrace_2", SelectedInputTrace_2),
					new XElement("Option", SelectedOption));
			}
			set
			{
				// A null value leaves the fields as they are, but the dialog is still refreshed
				// from them.
				if (null != value)
				{
					TryGetUInt16Element(value, "OutputTrace", ref SelectedOutputTrace);
					TryGetUInt16Element(value, "InputTrace_1", ref SelectedInputTrace_1);
					TryGetUInt16Element(value, "InputTrace_2", ref SelectedInputTrace_2);
					TryGetUInt16Element(value, "Option", ref SelectedOption);
				}
				UpdateValuesInDialog();
			}
		}

		protected override void ExtractValuesFromDialog()
		{
			SelectedOutputTrace = (ushort)combo_output.SelectedIndex;
			SelectedInputTrace_1 = (ushort)combo_input1.SelectedIndex;
			SelectedInputTrace_2 = (ushort)combo_input2.SelectedIndex;
			SelectedOption = (ushort)combo_option.SelectedIndex;
		}

		protected override void UpdateValuesInDialog()
		{
			// Any exception raised while applying the stored indices is ignored, and the combo
			// boxes keep their current state.
			try
			{
				Module1.UpdateCombo(combo_output, ref SelectedOutputTrace);
				Module1.UpdateCombo(combo_input1, ref SelectedInputTrace_1);
				Module1.UpdateCombo(combo_input2, ref SelectedInputTrace_2);
				Module1.UpdateCombo(combo_option, ref SelectedOption);
			}
			catch (Exception)
			{
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StitchTracesDialog));
			gb_inputs = new GroupBox();
			combo_input2 = new ComboBox();
			combo_input1 = new ComboBox();
			gb_output = new GroupBox();
			combo_output = new ComboBox();
			btn_Cancel = new Button();
			btn_ok = new Button();
			gb_option = new GroupBox();
			combo_option = new ComboBox();
			gb_inputs.SuspendLayout();
			gb_output.SuspendLayout();
			gb_option.SuspendLayout();
			this.SuspendLayout();
			// 
			// gb_inputs
			// 
			gb_inputs.Controls.Add(combo_input2);
			gb_inputs.Controls.Add(combo_input1);
			gb_inputs.Location = new Point(13, 13);
			gb_inputs.Name = "gb_inputs";
			gb_inputs.Size = new Size(321, 83);
			gb_inputs.TabIndex = 0;
			gb_inputs.TabStop = false;
			gb_inputs.Text = "Inputs";
			// 
			// combo_input2
			// 
			combo_input2.DropDownStyle = ComboBoxStyle.DropDownList;
			combo_input2.FormattingEnabled = true;
			combo_input2.Location = new Point(175, 19);
			combo_input2.Name = "combo_input2";
			combo_input2.Size = new Size(121, 21);
			combo_input2.TabIndex = 2;
			// 
			// combo_input1
			// 
			combo_input1.DropDownStyle = ComboBoxStyle.DropDownList;
			combo_input1.FormattingEnabled = true;
			combo_input1.Location = new Point(29, 19);
			combo_input1.Name = "combo_input1";
			combo_input1.Size = new Size(121, 21);
			combo_input1.TabIndex = 1;
			// 
			// gb_output
			// 
			gb_output.Controls.Add(combo_output);
			gb_output.Location = new Point(13, 175);
			gb_output.Name = "gb_output";
			gb_output.Size = new Size(321, 73);
			gb_output.TabIndex = 1;
			gb_output.TabStop = false;
			gb_output.Text = "Output";
			// 
			// combo_output
			// 
			combo_output.DropDownStyle = ComboBoxStyle.DropDownList;
			combo_output.FormattingEnabled = true;
			combo_output.Location = new Point(29, 20);
			combo_output.Name = "combo_output";
			combo_output.Size = new Size(121, 21);
			combo_output.TabIndex = 0;
			// 
			// btn_Cancel
			// 
			btn_Cancel.Location = new Point(259, 263);
			btn_Cancel.Name = "btn_Cancel";
			btn_Cancel.Size = new Size(75, 23);
			btn_Cancel.TabIndex = 2;
			btn_Cancel.Text = "Cancel";
			btn_Cancel.UseVisualStyleBackColor = true;
			btn_Cancel.Click += new EventHandler(btn_Cancel_Click);
			// 
			// btn_ok
			// 
			btn_ok.Location = new Point(178, 263);
			btn_ok.Name = "btn_ok";
			btn_ok.Size = new Size(75, 23);
			btn_ok.TabIndex = 3;
			btn_ok.Text = "Ok";
			btn_ok.UseVisualStyleBackColor = true;
			btn_ok.Click += new EventHandler(btn_ok_Click);
			// 
			// gb_option
			// 
			gb_option.Controls.Add(combo_option);
			gb_option.Location = new Point(13, 102);
			gb_option.Name = "gb_option";
			gb_option.Size = new Size(321, 67);
			gb_option.TabIndex = 2;
			gb_option.TabStop = false;
			gb_option.Text = "Option for overlapping region";
			// 
			// combo_option
			// 
			combo_option.DropDownStyle = ComboBoxStyle.DropDownList;
			combo_option.FormattingEnabled = true;
			combo_option.Location = new Point(29, 20);
			combo_option.Name = "combo_option";
			combo_option.Size = new Size(200, 21);
			combo_option.TabIndex = 0;
			// 
			// StitchTracesDialog
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(344, 298);
			this.Controls.Add(gb_option);
			this.Controls.Add(btn_ok);
			this.Controls.Add(btn_Cancel);
			this.Controls.Add(gb_output);
			this.Controls.Add(gb_inputs);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "StitchTracesDialog";
			this.Text = "Stitch Traces";
			this.Load += new EventHandler(StitchTracesDialog_Load);
			gb_inputs.ResumeLayout(false);
			gb_output.ResumeLayout(false);
			gb_option.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// Fills the combo boxes with the traces and options offered by the controller.
		private void StitchTracesDialog_Load(object sender, EventArgs e)
		{
			// Both input combo boxes get the same list, so their indices share one numbering.
			string[] traces = m_controller.ListStitchableTraces();
			combo_input1.Items.Clear();
			combo_input1.Items.AddRange(traces);
			combo_input2.Items.Clear();
			combo_input2.Items.AddRange(traces);
			combo_output.Items.Clear();
			combo_output.Items.AddRange(m_controller.GetPossibleOutputTraces());
			combo_option.Items.Clear();
			combo_option.Items.AddRange(m_controller.ListOptions());
			// Runs only after the items exist, because the stored indices refer to positions in
			// these lists.
			UpdateValuesInDialog();
		}

		private void btn_ok_Click(object sender, EventArgs e)
		{
			// Copies the selections into the public fields before the dialog closes with OK.
			ExtractValuesFromDialog();
			DialogResult = DialogResult.OK;
		}

		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			// Cancel leaves the fields holding their earlier values.
			DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}

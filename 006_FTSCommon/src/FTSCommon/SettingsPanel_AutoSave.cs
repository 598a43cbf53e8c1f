/*
 * A WinForms settings panel that edits two AutoStoreOptions objects, one for interferograms and
 * one for spectra, each with an enable flag, output directory, file format, files per
 * subdirectory, prefix and suffix. StoreValuesToDialog copies both objects into the controls and
 * then re-applies each group's enabled state, and ReadValuesFromDialog copies the controls back
 * into the same objects. GetFileFormat and SelectFileFormat translate between combo index and
 * SPECTRUM_FILE_FORMAT, so both depend on the item order set in SetupFileFormatCombo. The two
 * Browse buttons share one folder dialog and write the chosen path, ending in a backslash, into a
 * label whose text is the stored directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTSCommon
{
    internal class SettingsPanel_AutoSave : OSASettingsPanel
    {

        /// <summary>
        /// Public so the owner can read or replace it; StoreValuesToDialog displays whichever
        /// object this field holds at the time of the call.
        /// </summary>
        public AutoStoreOptions InterferogramSettings;

        public AutoStoreOptions SpectrumSettings;

        private System.Windows.Forms.GroupBox gpAutoStoreSpectrumOptions;
        private System.Windows.Forms.GroupBox gpAutoStoreIgramOptions;
        private System.Windows.Forms.TextBox tbIgramSuffix;
        private System.Windows.Forms.TextBox tbIgramPrefix;
        private System.Windows.Forms.Label label_IgramFileSuffix;
        private System.Windows.Forms.Label label_IgramFilePrefix;
        private System.Windows.Forms.Button btnIntBrowseOutputDir;
        private System.Windows.Forms.Button btnSpecBrowseOutputDir;
        private System.Windows.Forms.ComboBox cbIntFileFormat;
        private System.Windows.Forms.Label lblIntOutputDir;
        private System.Windows.Forms.NumericUpDown nudIntFilesPerSubDir;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_IgramFileFormat;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbIntEnable;
        private System.Windows.Forms.TextBox tbSpecSuffix;
        private System.Windows.Forms.TextBox tbSpecPrefix;
        private System.Windows.Forms.ComboBox cbSpecFileFormat;
        private System.Windows.Forms.Label lblSpecOutputDir;
        private System.Windows.Forms.Label label_SpecFileSuffix;
        private System.Windows.Forms.Label label_SpecFilePreix;
        private System.Windows.Forms.NumericUpDown nudSpecFilesPerSubDir;
        private System.Windows.Forms.Label lblSpecFilesPerSubDir;
        private System.Windows.Forms.Label lblSpecFileFormat;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbSpecEnable;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.ComponentModel.Container components;

        public SettingsPanel_AutoSave() : base()
        {
            // Both option objects are created before the controls, so neither the store nor the
            // read path meets a null settings object.
            InterferogramSettings = new AutoStoreOptions();
            SpectrumSettings = new AutoStoreOptions();

            InitializeComponent();
        }

        public override void ReadValuesFromDialog()
        {
            #region Interferogram options
            InterferogramSettings.FileFormat = GetFileFormat(cbIntFileFormat);
            // The control allows 0 to 10000, so ToInt32 never yields a negative value and the
            // UInt32 cast keeps the number unchanged, e.g. 250 becomes 250u.
            InterferogramSettings.FilesPerSubDirectory = (UInt32)decimal.ToInt32(nudIntFilesPerSubDir.Value);
            InterferogramSettings.Enabled = cbIntEnable.Checked;
            // Interferogram axis units are fixed to cm and counts on every read. The spectrum
            // block sets no units, so SpectrumSettings keeps whatever units it already had.
            InterferogramSettings.XAxisUnit = new Unit_X_cm();
            InterferogramSettings.YAxisUnit = new Unit_Y_Counts();
            // The directory comes from the label, not a text box. Until Browse or
            // StoreValuesToDialog sets it, this is the designer placeholder "...".
            InterferogramSettings.Directory = lblIntOutputDir.Text;
            InterferogramSettings.FilePrefix = tbIgramPrefix.Text;
            InterferogramSettings.FileSuffix = tbIgramSuffix.Text;
            #endregion

            #region Spectrum options
            SpectrumSettings.FileFormat = GetFileFormat(cbSpecFileFormat);
            SpectrumSettings.FilesPerSubDirectory = (UInt32)decimal.ToInt32(nudSpecFilesPerSubDir.Value);
            SpectrumSettings.Enabled = cbSpecEnable.Checked;
            SpectrumSettings.Directory = lblSpecOutputDir.Text;
            SpectrumSettings.FilePrefix = tbSpecPrefix.Text;
            SpectrumSettings.FileSuffix = tbSpecSuffix.Text;
            #endregion

        }

        public override void StoreValuesToDialog()
        {
            #region Interferogram options
            SelectFileFormat(cbIntFileFormat, InterferogramSettings.FileFormat);
            // Assigning a NumericUpDown value outside its 0 to 10000 range throws
            // ArgumentOutOfRangeException, so FilesPerSubDirectory must stay within that range.
            nudIntFilesPerSubDir.Value = (decimal)InterferogramSettings.FilesPerSubDirectory;
            cbIntEnable.Checked = InterferogramSettings.Enabled;
            lblIntOutputDir.Text = InterferogramSettings.Directory;
            tbIgramPrefix.Text = InterferogramSettings.FilePrefix;
            tbIgramSuffix.Text = InterferogramSettings.FileSuffix;
            #endregion Interferogram

            #region Spectrum
            SelectFileFormat(cbSpecFileFormat, SpectrumSettings.FileFormat);
            nudSpecFilesPerSubDir.Value = (decimal)SpectrumSettings.FilesPerSubDirectory;
            cbSpecEnable.Checked = SpectrumSettings.Enabled;
            lblSpecOutputDir.Text = SpectrumSettings.Directory;
            tbSpecPrefix.Text = SpectrumSettings.FilePrefix;
            tbSpecSuffix.Text = SpectrumSettings.FileSuffix;
            #endregion Spectrum

            // Setting Checked in code does not raise Click, so the handlers are called directly to
            // bring the enabled state of each group's controls in line with the loaded flags. They
            // ignore their arguments, so passing null is fine.
            cbSpecEnable_Click(null, null);
            cbIntEnable_Click(null, null);
        }
    

    /// <summary>
    /// base.Dispose sits in a finally block, so the base class is still disposed even if disposing
    /// components throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing )
        {
            try
            {
                if(components != null)
                {
                    components.Dispose();
                }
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
        /// Maps combo index to format in the item order SPC, CSV, SPF2, TXT, MAT. An index of -1
        /// (no selection) or any other value outside 0 to 4 throws ArgumentException.
        /// </summary>
        private SPECTRUM_FILE_FORMAT GetFileFormat(ComboBox cb)
        {
            switch (cb.SelectedIndex)
            {
                case 0:
                    return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC;
                case 1:
                    return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV;
                case 2:
                    return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2;
                case 3:
                    return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT;
                case 4:
                    return SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_MAT_V5;
                default:
                    throw new ArgumentException("Illegal index selected in the unit combo box of SettingsPanel_AutoSave");
            }
        }

        /// <summary>
        /// This is the inverse of GetFileFormat. An unrecognised format does not throw; it selects
        /// index 2 (SPF2), which is not the index 0 that SetupFileFormatCombo selects by default.
        /// </summary>
        private void SelectFileFormat(ComboBox cb, SPECTRUM_FILE_FORMAT FileFormat)
        {
            if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC == FileFormat)
            {
                cb.SelectedIndex = 0;
            }
            else if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV == FileFormat)
            {
                cb.SelectedIndex = 1;
            }
            else if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2 == FileFormat)
            {
                cb.SelectedIndex = 2;
            }
            else if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT == FileFormat)
            {
                cb.SelectedIndex = 3;
            }
            else if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_MAT_V5 == FileFormat)
            {
                cb.SelectedIndex = 4;
            }
            else
            {
                cb.SelectedIndex = 2;
            }
        }

        // Setup one spectrum file format combo box.
        private void SetupFileFormatCombo(ComboBox cb)
        {
            // The position of each string is the index used by GetFileFormat and SelectFileFormat.
            // Reordering or inserting items here changes which format every index means.
            object[] items = {
			    "SPC",
			    "CSV",
			    "SPF2",
			    "TXT",
			    "MAT"
		    };
            cb.Items.AddRange(items);
            // default selection
            cb.SelectedIndex = 0;
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds two group boxes with the same layout, fills both format combos through
        /// SetupFileFormatCombo, caps both numeric controls at 10000, and wires the Browse and
        /// enable-checkbox Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpAutoStoreIgramOptions = new System.Windows.Forms.GroupBox();
            this.tbIgramSuffix = new System.Windows.Forms.TextBox();
            this.tbIgramPrefix = new System.Windows.Forms.TextBox();
            this.label_IgramFileSuffix = new System.Windows.Forms.Label();
            this.label_IgramFilePrefix = new System.Windows.Forms.Label();
            this.btnIntBrowseOutputDir = new System.Windows.Forms.Button();
            this.cbIntFileFormat = new System.Windows.Forms.ComboBox();
            this.lblIntOutputDir = new System.Windows.Forms.Label();
            this.nudIntFilesPerSubDir = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label_IgramFileFormat = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbIntEnable = new System.Windows.Forms.CheckBox();
            this.gpAutoStoreSpectrumOptions = new System.Windows.Forms.GroupBox();
            this.tbSpecSuffix = new System.Windows.Forms.TextBox();
            this.btnSpecBrowseOutputDir = new System.Windows.Forms.Button();
            this.tbSpecPrefix = new System.Windows.Forms.TextBox();
            this.cbSpecFileFormat = new System.Windows.Forms.ComboBox();
            this.label_SpecFileSuffix = new System.Windows.Forms.Label();
            this.lblSpecOutputDir = new System.Windows.Forms.Label();
            this.label_SpecFilePreix = new System.Windows.Forms.Label();
            this.nudSpecFilesPerSubDir = new System.Windows.Forms.NumericUpDown();
            this.lblSpecFilesPerSubDir = new System.Windows.Forms.Label();
            this.lblSpecFileFormat = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbSpecEnable = new System.Windows.Forms.CheckBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.gpAutoStoreIgramOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntFilesPerSubDir)).BeginInit();
            this.gpAutoStoreSpectrumOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpecFilesPerSubDir)).BeginInit();
            this.SuspendLayout();
            // 
            // gpAutoStoreIgramOptions
            // 
            this.gpAutoStoreIgramOptions.Controls.Add(this.tbIgramSuffix);
            this.gpAutoStoreIgramOptions.Controls.Add(this.tbIgramPrefix);
            this.gpAutoStoreIgramOptions.Controls.Add(this.label_IgramFileSuffix);
            this.gpAutoStoreIgramOptions.Controls.Add(this.label_IgramFilePrefix);
            this.gpAutoStoreIgramOptions.Controls.Add(this.btnIntBrowseOutputDir);
            this.gpAutoStoreIgramOptions.Controls.Add(this.cbIntFileFormat);
            this.gpAutoStoreIgramOptions.Controls.Add(this.lblIntOutputDir);
            this.gpAutoStoreIgramOptions.Controls.Add(this.nudIntFilesPerSubDir);
            this.gpAutoStoreIgramOptions.Controls.Add(this.label3);
            this.gpAutoStoreIgramOptions.Controls.Add(this.label_IgramFileFormat);
            this.gpAutoStoreIgramOptions.Controls.Add(this.label1);
            this.gpAutoStoreIgramOptions.Controls.Add(this.cbIntEnable);
            this.gpAutoStoreIgramOptions.Location = new System.Drawing.Point(12, 3);
            this.gpAutoStoreIgramOptions.Name = "gpAutoStoreIgramOptions";
            this.gpAutoStoreIgramOptions.Size = new System.Drawing.Size(495, 137);
            this.gpAutoStoreIgramOptions.TabIndex = 0;
            this.gpAutoStoreIgramOptions.TabStop = false;
            this.gpAutoStoreIgramOptions.Text = "Interferogram";
            // 
            // tbIgramSuffix
            // 
            this.tbIgramSuffix.Location = new System.Drawing.Point(364, 99);
            this.tbIgramSuffix.Name = "tbIgramSuffix";
            this.tbIgramSuffix.Size = new System.Drawing.Size(100, 20);
            this.tbIgramSuffix.TabIndex = 0;
            // 
            // tbIgramPrefix
            // 
            this.tbIgramPrefix.Location = new System.Drawing.Point(364, 72);
            this.tbIgramPrefix.Name = "tbIgramPrefix";
            this.tbIgramPrefix.Size = new System.Drawing.Size(100, 20);
            this.tbIgramPrefix.TabIndex = 1;
            // 
            // label_IgramFileSuffix
            // 
            this.label_IgramFileSuffix.AutoSize = true;
            this.label_IgramFileSuffix.Location = new System.Drawing.Point(258, 99);
            this.label_IgramFileSuffix.Name = "label_IgramFileSuffix";
            this.label_IgramFileSuffix.Size = new System.Drawing.Size(52, 13);
            this.label_IgramFileSuffix.TabIndex = 2;
            this.label_IgramFileSuffix.Text = "File Suffix";
            // 
            // label_IgramFilePrefix
            // 
            this.label_IgramFilePrefix.AutoSize = true;
            this.label_IgramFilePrefix.Location = new System.Drawing.Point(258, 69);
            this.label_IgramFilePrefix.Name = "label_IgramFilePrefix";
            this.label_IgramFilePrefix.Size = new System.Drawing.Size(52, 13);
            this.label_IgramFilePrefix.TabIndex = 3;
            this.label_IgramFilePrefix.Text = "File Prefix";
            // 
            // btnIntBrowseOutputDir
            // 
            this.btnIntBrowseOutputDir.Location = new System.Drawing.Point(424, 43);
            this.btnIntBrowseOutputDir.Name = "btnIntBrowseOutputDir";
            this.btnIntBrowseOutputDir.Size = new System.Drawing.Size(60, 29);
            this.btnIntBrowseOutputDir.TabIndex = 7;
            this.btnIntBrowseOutputDir.Text = "Browse...";
            this.btnIntBrowseOutputDir.UseVisualStyleBackColor = true;
            this.btnIntBrowseOutputDir.Click += new System.EventHandler(this.btnIntBrowseOutputDir_Click);
            // 
            // cbIntFileFormat
            // 
            this.cbIntFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIntFileFormat.FormattingEnabled = true;
            SetupFileFormatCombo(this.cbIntFileFormat);
            this.cbIntFileFormat.Location = new System.Drawing.Point(130, 75);
            this.cbIntFileFormat.Name = "cbIntFileFormat";
            this.cbIntFileFormat.Size = new System.Drawing.Size(91, 21);
            this.cbIntFileFormat.TabIndex = 6;
            // 
            // lblIntOutputDir
            // 
            this.lblIntOutputDir.Location = new System.Drawing.Point(103, 51);
            this.lblIntOutputDir.Name = "lblIntOutputDir";
            this.lblIntOutputDir.Size = new System.Drawing.Size(315, 13);
            this.lblIntOutputDir.TabIndex = 5;
            this.lblIntOutputDir.Text = "...";
            // 
            // nudIntFilesPerSubDir
            // 
            this.nudIntFilesPerSubDir.Location = new System.Drawing.Point(131, 102);
            this.nudIntFilesPerSubDir.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudIntFilesPerSubDir.Name = "nudIntFilesPerSubDir";
            this.nudIntFilesPerSubDir.Size = new System.Drawing.Size(91, 20);
            this.nudIntFilesPerSubDir.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(109, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Files Per Subdirectory";
            // 
            // label_IgramFileFormat
            // 
            this.label_IgramFileFormat.AutoSize = true;
            this.label_IgramFileFormat.Location = new System.Drawing.Point(13, 79);
            this.label_IgramFileFormat.Name = "label_IgramFileFormat";
            this.label_IgramFileFormat.Size = new System.Drawing.Size(58, 13);
            this.label_IgramFileFormat.TabIndex = 2;
            this.label_IgramFileFormat.Text = "File Format";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Output Directory";
            // 
            // cbIntEnable
            // 
            this.cbIntEnable.AutoSize = true;
            this.cbIntEnable.Location = new System.Drawing.Point(6, 19);
            this.cbIntEnable.Name = "cbIntEnable";
            this.cbIntEnable.Size = new System.Drawing.Size(236, 17);
            this.cbIntEnable.TabIndex = 0;
            this.cbIntEnable.Text = "Automatically Save Measured Interferograms";
            this.cbIntEnable.UseVisualStyleBackColor = true;
            this.cbIntEnable.Click += new System.EventHandler(this.cbIntEnable_Click);
            // 
            // gpAutoStoreSpectrumOptions
            // 
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.tbSpecSuffix);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.btnSpecBrowseOutputDir);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.tbSpecPrefix);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.cbSpecFileFormat);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.label_SpecFileSuffix);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.lblSpecOutputDir);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.label_SpecFilePreix);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.nudSpecFilesPerSubDir);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.lblSpecFilesPerSubDir);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.lblSpecFileFormat);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.label7);
            this.gpAutoStoreSpectrumOptions.Controls.Add(this.cbSpecEnable);
            this.gpAutoStoreSpectrumOptions.Location = new System.Drawing.Point(12, 146);
            this.gpAutoStoreSpectrumOptions.Name = "gpAutoStoreSpectrumOptions";
            this.gpAutoStoreSpectrumOptions.Size = new System.Drawing.Size(495, 137);
            this.gpAutoStoreSpectrumOptions.TabIndex = 8;
            this.gpAutoStoreSpectrumOptions.TabStop = false;
            this.gpAutoStoreSpectrumOptions.Text = "Spectrum";
            // 
            // tbSpecSuffix
            // 
            this.tbSpecSuffix.Location = new System.Drawing.Point(364, 99);
            this.tbSpecSuffix.Name = "tbSpecSuffix";
            this.tbSpecSuffix.Size = new System.Drawing.Size(100, 20);
            this.tbSpecSuffix.TabIndex = 0;
            // 
            // btnSpecBrowseOutputDir
            // 
            this.btnSpecBrowseOutputDir.Location = new System.Drawing.Point(424, 37);
            this.btnSpecBrowseOutputDir.Name = "btnSpecBrowseOutputDir";
            this.btnSpecBrowseOutputDir.Size = new System.Drawing.Size(60, 29);
            this.btnSpecBrowseOutputDir.TabIndex = 7;
            this.btnSpecBrowseOutputDir.Text = "Browse...";
            this.btnSpecBrowseOutputDir.UseVisualStyleBackColor = true;
            this.btnSpecBrowseOutputDir.Click += new System.EventHandler(this.btnSpecBrowseOutputDir_Click);
            // 
            // tbSpecPrefix
            // 
            this.tbSpecPrefix.Location = new System.Drawing.Point(364, 72);
            this.tbSpecPrefix.Name = "tbSpecPrefix";
            this.tbSpecPrefix.Size = new System.Drawing.Size(100, 20);
            this.tbSpecPrefix.TabIndex = 8;
            // 
            // cbSpecFileFormat
            // 
            this.cbSpecFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSpecFileFormat.FormattingEnabled = true;
            SetupFileFormatCombo(this.cbSpecFileFormat);
            this.cbSpecFileFormat.Location = new System.Drawing.Point(130, 75);
            this.cbSpecFileFormat.Name = "cbSpecFileFormat";
            this.cbSpecFileFormat.Size = new System.Drawing.Size(91, 21);
            this.cbSpecFileFormat.TabIndex = 6;
            // 
            // label_SpecFileSuffix
            // 
            this.label_SpecFileSuffix.AutoSize = true;
            this.label_SpecFileSuffix.Location = new System.Drawing.Point(258, 99);
            this.label_SpecFileSuffix.Name = "label_SpecFileSuffix";
            this.label_SpecFileSuffix.Size = new System.Drawing.Size(52, 13);
            this.label_SpecFileSuffix.TabIndex = 9;
            this.label_SpecFileSuffix.Text = "File Suffix";
            // 
            // lblSpecOutputDir
            // 
            this.lblSpecOutputDir.Location = new System.Drawing.Point(103, 51);
            this.lblSpecOutputDir.Name = "lblSpecOutputDir";
            this.lblSpecOutputDir.Size = new System.Drawing.Size(315, 13);
            this.lblSpecOutputDir.TabIndex = 5;
            this.lblSpecOutputDir.Text = "...";
            // 
            // label_SpecFilePreix
            // 
            this.label_SpecFilePreix.AutoSize = true;
            this.label_SpecFilePreix.Location = new System.Drawing.Point(258, 69);
            this.label_SpecFilePreix.Name = "label_SpecFilePreix";
            this.label_SpecFilePreix.Size = new System.Drawing.Size(52, 13);
            this.label_SpecFilePreix.TabIndex = 10;
            this.label_SpecFilePreix.Text = "File Prefix";
            // 
            // nudSpecFilesPerSubDir
            // 
            this.nudSpecFilesPerSubDir.Location = new System.Drawing.Point(131, 102);
            this.nudSpecFilesPerSubDir.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSpecFilesPerSubDir.Name = "nudSpecFilesPerSubDir";
            this.nudSpecFilesPerSubDir.Size = new System.Drawing.Size(91, 20);
            this.nudSpecFilesPerSubDir.TabIndex = 4;
            // 
            // lblSpecFilesPerSubDir
            // 
            this.lblSpecFilesPerSubDir.AutoSize = true;
            this.lblSpecFilesPerSubDir.Location = new System.Drawing.Point(13, 106);
            this.lblSpecFilesPerSubDir.Name = "lblSpecFilesPerSubDir";
            this.lblSpecFilesPerSubDir.Size = new System.Drawing.Size(109, 13);
            this.lblSpecFilesPerSubDir.TabIndex = 3;
            this.lblSpecFilesPerSubDir.Text = "Files Per Subdirectory";
            // 
            // lblSpecFileFormat
            // 
            this.lblSpecFileFormat.AutoSize = true;
            this.lblSpecFileFormat.Location = new System.Drawing.Point(13, 79);
            this.lblSpecFileFormat.Name = "lblSpecFileFormat";
            this.lblSpecFileFormat.Size = new System.Drawing.Size(58, 13);
            this.lblSpecFileFormat.TabIndex = 2;
            this.lblSpecFileFormat.Text = "File Format";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 51);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(84, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Output Directory";
            // 
            // cbSpecEnable
            // 
            this.cbSpecEnable.AutoSize = true;
            this.cbSpecEnable.Location = new System.Drawing.Point(6, 19);
            this.cbSpecEnable.Name = "cbSpecEnable";
            this.cbSpecEnable.Size = new System.Drawing.Size(206, 17);
            this.cbSpecEnable.TabIndex = 0;
            this.cbSpecEnable.Text = "Automatically Save Measured Spectra";
            this.cbSpecEnable.UseVisualStyleBackColor = true;
            this.cbSpecEnable.Click += new System.EventHandler(this.cbSpecEnable_Click);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Select a directory where to store data";
            // 
            // SettingsPanel_AutoSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpAutoStoreIgramOptions);
            this.Controls.Add(this.gpAutoStoreSpectrumOptions);
            this.Name = "SettingsPanel_AutoSave";
            this.Size = new System.Drawing.Size(507, 293);
            this.Load += new System.EventHandler(this.SettingsPanel_AutoSave_Load);
            this.gpAutoStoreIgramOptions.ResumeLayout(false);
            this.gpAutoStoreIgramOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntFilesPerSubDir)).EndInit();
            this.gpAutoStoreSpectrumOptions.ResumeLayout(false);
            this.gpAutoStoreSpectrumOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpecFilesPerSubDir)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private void btnIntBrowseOutputDir_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, the label and therefore the stored directory stay
            // unchanged.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // A backslash is appended to the chosen folder, e.g. C:\Data becomes C:\Data\, so
                // the stored directory always ends with a separator.
                lblIntOutputDir.Text = folderBrowserDialog.SelectedPath + @"\";
            }
        }

        private void btnSpecBrowseOutputDir_Click(object sender, EventArgs e)
        {
            // This uses the same dialog instance as the interferogram button, so it starts from
            // whatever SelectedPath that instance last held.
            if(folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                lblSpecOutputDir.Text = folderBrowserDialog.SelectedPath + @"\";
            }
        }

        /// <summary>
        /// On a user click the checkbox has already toggled, so the group's other controls follow
        /// the new state. The checkbox itself stays enabled so the group can be switched back on.
        /// </summary>
        private void cbIntEnable_Click(object sender, EventArgs e)
        {
            btnIntBrowseOutputDir.Enabled = cbIntEnable.Checked;
            cbIntFileFormat.Enabled = cbIntEnable.Checked;
            nudIntFilesPerSubDir.Enabled = cbIntEnable.Checked;
            lblIntOutputDir.Enabled = cbIntEnable.Checked;
            tbIgramSuffix.Enabled = cbIntEnable.Checked;
            tbIgramPrefix.Enabled = cbIntEnable.Checked;
        }

        /// <summary>
        /// Same rule as the interferogram handler, applied to the spectrum group;
        /// StoreValuesToDialog also calls it with null arguments.
        /// </summary>
        private void cbSpecEnable_Click(object sender, EventArgs e)
        {
            btnSpecBrowseOutputDir.Enabled = cbSpecEnable.Checked;
            cbSpecFileFormat.Enabled = cbSpecEnable.Checked;
            nudSpecFilesPerSubDir.Enabled = cbSpecEnable.Checked;
            lblSpecOutputDir.Enabled = cbSpecEnable.Checked;
            tbSpecPrefix.Enabled = cbSpecEnable.Checked;
            tbSpecSuffix.Enabled = cbSpecEnable.Checked;
        }

        private void SettingsPanel_AutoSave_Load(object sender, EventArgs e)
        {

        }
    }
}

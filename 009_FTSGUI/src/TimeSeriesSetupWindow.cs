/*
 * A setup dialog for a long-term time-series measurement that reads its starting values from a
 * TimeSeriesSetupController and writes the user's choices back to it. On Load, the controller
 * fills the parameter tree and the Setup page. The options panel shows settings for one selected
 * child node at a time: the controller saves the outgoing node's settings before selection moves
 * and loads the new node's settings after. Start converts the separator, interval and duration
 * into controller calls, then starts the measurement; a failure is shown in a message box and the
 * dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace FTSGUI
{
    internal class TimeSeriesSetupWindow : Form
    {
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Set by AddController and read without a null check by Load and most handlers, so it must
        /// be assigned before the form is shown.
        /// </summary>
        protected TimeSeriesSetupController m_controller;
        private TabPage tabPage_Parameters;
        private TabPage tabPage_General;
        private GroupBox gbWriteToFile;
        private Label lbl_StreamFolderName;
        private Button btn_BrowseStreamDirectory;
        private CheckBox cbEnableDataStreamToFile;
        private GroupBox gbDuration;
        private NumericUpDown nudSweepInterval;
        private Label lbl_SweepInterval;
        private TabControl tabCtrl_Main;
        private SplitContainer splitter_ParameterPage;
        private TreeView tree_Parameters;
        private Panel panel_ParameterOptions;
        private Panel panel_Options;
        private CheckBox checkBox_UseTimeLimit;
        private NumericUpDown nud_Minutes;
        private Label lbl_Minutes;
        private Label lbl_Hours;
        private NumericUpDown nud_Hours;
        private Label label_ColumnSeparator;
        private ComboBox combo_ColumnSeparator;
        private Container components;

        public TimeSeriesSetupWindow()
        {
            // Set only once construction has finished, so if InitializeComponent or the Mono
            // adjustments throw, the finally block disposes the half-built form before the
            // exception propagates.
            bool initialized = false;
            try
            {
                this.InitializeComponent();
                // Mono draws neither check box nor selection of a node drawn by its owner, so
                // there the tree draws every node itself; it also hides right-aligned numbers
                // under the spin buttons.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    this.tree_Parameters.DrawMode = TreeViewDrawMode.Normal;
                    this.nudSweepInterval.TextAlign = this.nud_Hours.TextAlign = this.nud_Minutes.TextAlign = HorizontalAlignment.Left;
                }
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public void AddController(TimeSeriesSetupController controller)
        {
            this.m_controller = controller;
        }

        /// <summary>
        /// components can be null here, so it is disposed only when a container exists.
        /// </summary>
        private void DisposeComponents()
        {
            Container container = this.components;
            if (container != null)
                ((IDisposable)container).Dispose();
        }

        /// <summary>
        /// On an explicit dispose, the components are released first; the finally block still
        /// reaches the base Form dispose if that throws. The finalizer path skips the components
        /// and only calls the base class.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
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
                base.Dispose(false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 256 and 260 are the Win32 key-down and system-key-down messages, so Ctrl+Shift+E
            // toggles the debug parameters as the keys are pressed. The key is still passed to
            // base processing afterwards.
            if ((msg.Msg == 256 || msg.Msg == 260) && keyData == (Keys.Control | Keys.Shift | Keys.E))
                this.ToggleShowDebugParameters();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Builds the layout. The folder, separator, hours and minutes controls start disabled to
        /// match their unchecked check boxes, and the CheckedChanged handlers enable them later.
        /// Hours run from 0 to 262143, minutes from 0 to 59, and the update interval from 0 to
        /// 1048576 ms.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(TimeSeriesSetupWindow));
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.tabPage_Parameters = new TabPage();
            this.splitter_ParameterPage = new SplitContainer();
            this.tree_Parameters = new TreeView();
            this.panel_ParameterOptions = new Panel();
            this.panel_Options = new Panel();
            this.tabPage_General = new TabPage();
            this.gbWriteToFile = new GroupBox();
            this.label_ColumnSeparator = new Label();
            this.combo_ColumnSeparator = new ComboBox();
            this.lbl_StreamFolderName = new Label();
            this.btn_BrowseStreamDirectory = new Button();
            this.cbEnableDataStreamToFile = new CheckBox();
            this.gbDuration = new GroupBox();
            this.lbl_Hours = new Label();
            this.nud_Hours = new NumericUpDown();
            this.lbl_Minutes = new Label();
            this.checkBox_UseTimeLimit = new CheckBox();
            this.nud_Minutes = new NumericUpDown();
            this.nudSweepInterval = new NumericUpDown();
            this.lbl_SweepInterval = new Label();
            this.tabCtrl_Main = new TabControl();
            this.tabPage_Parameters.SuspendLayout();
            ((ISupportInitialize)this.splitter_ParameterPage).BeginInit();
            this.splitter_ParameterPage.Panel1.SuspendLayout();
            this.splitter_ParameterPage.Panel2.SuspendLayout();
            this.splitter_ParameterPage.SuspendLayout();
            this.panel_ParameterOptions.SuspendLayout();
            this.tabPage_General.SuspendLayout();
            this.gbWriteToFile.SuspendLayout();
            this.gbDuration.SuspendLayout();
            ((ISupportInitialize)this.nud_Hours).BeginInit();
            ((ISupportInitialize)this.nud_Minutes).BeginInit();
            ((ISupportInitialize)this.nudSweepInterval).BeginInit();
            this.tabCtrl_Main.SuspendLayout();
            this.SuspendLayout();
            this.btnOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnOk.Location = new Point(440, 525);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(93, 33);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Start";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(539, 525);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(93, 33);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.tabPage_Parameters.Controls.Add((Control)this.splitter_ParameterPage);
            this.tabPage_Parameters.Location = new Point(4, 64);
            this.tabPage_Parameters.Name = "tabPage_Parameters";
            this.tabPage_Parameters.Padding = new Padding(3);
            this.tabPage_Parameters.Size = new Size(636, 447);
            this.tabPage_Parameters.TabIndex = 7;
            this.tabPage_Parameters.Text = "Parameters";
            this.tabPage_Parameters.UseVisualStyleBackColor = true;
            this.splitter_ParameterPage.Dock = DockStyle.Fill;
            this.splitter_ParameterPage.Location = new Point(3, 3);
            this.splitter_ParameterPage.Name = "splitter_ParameterPage";
            this.splitter_ParameterPage.Panel1.Controls.Add((Control)this.tree_Parameters);
            this.splitter_ParameterPage.Panel2.Controls.Add((Control)this.panel_ParameterOptions);
            this.splitter_ParameterPage.Size = new Size(630, 441);
            this.splitter_ParameterPage.SplitterDistance = 258;
            this.splitter_ParameterPage.TabIndex = 1;
            this.tree_Parameters.CheckBoxes = true;
            this.tree_Parameters.Dock = DockStyle.Fill;
            this.tree_Parameters.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.tree_Parameters.FullRowSelect = true;
            this.tree_Parameters.Location = new Point(0, 0);
            this.tree_Parameters.Name = "tree_Parameters";
            this.tree_Parameters.ShowNodeToolTips = true;
            this.tree_Parameters.Size = new Size(258, 441);
            this.tree_Parameters.TabIndex = 0;
            this.tree_Parameters.AfterCheck += new TreeViewEventHandler(this.tree_Parameters_AfterCheck);
            this.tree_Parameters.BeforeCollapse += new TreeViewCancelEventHandler(this.tree_Parameters_BeforeCollapse);
            this.tree_Parameters.DrawNode += new DrawTreeNodeEventHandler(this.tree_Parameters_DrawNode);
            this.tree_Parameters.BeforeSelect += new TreeViewCancelEventHandler(this.tree_Parameters_BeforeSelect);
            this.tree_Parameters.AfterSelect += new TreeViewEventHandler(this.tree_Parameters_AfterSelect);
            this.tree_Parameters.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tree_Parameters_NodeMouseClick);
            this.panel_ParameterOptions.Controls.Add((Control)this.panel_Options);
            this.panel_ParameterOptions.Dock = DockStyle.Fill;
            this.panel_ParameterOptions.Location = new Point(0, 0);
            this.panel_ParameterOptions.Name = "panel_ParameterOptions";
            this.panel_ParameterOptions.Size = new Size(368, 441);
            this.panel_ParameterOptions.TabIndex = 0;
            this.panel_Options.Dock = DockStyle.Fill;
            this.panel_Options.Location = new Point(0, 0);
            this.panel_Options.Name = "panel_Options";
            this.panel_Options.Size = new Size(368, 441);
            this.panel_Options.TabIndex = 0;
            this.tabPage_General.Controls.Add((Control)this.gbWriteToFile);
            this.tabPage_General.Controls.Add((Control)this.gbDuration);
            this.tabPage_General.Location = new Point(4, 64);
            this.tabPage_General.Name = "tabPage_General";
            this.tabPage_General.Padding = new Padding(3);
            this.tabPage_General.Size = new Size(636, 447);
            this.tabPage_General.TabIndex = 5;
            this.tabPage_General.Text = "Setup";
            this.tabPage_General.UseVisualStyleBackColor = true;
            this.gbWriteToFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbWriteToFile.Controls.Add((Control)this.label_ColumnSeparator);
            this.gbWriteToFile.Controls.Add((Control)this.combo_ColumnSeparator);
            this.gbWriteToFile.Controls.Add((Control)this.lbl_StreamFolderName);
            this.gbWriteToFile.Controls.Add((Control)this.btn_BrowseStreamDirectory);
            this.gbWriteToFile.Controls.Add((Control)this.cbEnableDataStreamToFile);
            this.gbWriteToFile.Location = new Point(8, 226);
            this.gbWriteToFile.Name = "gbWriteToFile";
            this.gbWriteToFile.Size = new Size(622, 99);
            this.gbWriteToFile.TabIndex = 3;
            this.gbWriteToFile.TabStop = false;
            this.gbWriteToFile.Text = "Write to file";
            this.label_ColumnSeparator.AutoSize = true;
            this.label_ColumnSeparator.Enabled = false;
            this.label_ColumnSeparator.Location = new Point(357, 27);
            this.label_ColumnSeparator.Name = "label_ColumnSeparator";
            this.label_ColumnSeparator.Size = new Size(107, 13);
            this.label_ColumnSeparator.TabIndex = 4;
            this.label_ColumnSeparator.Text = "Separate Columns by";
            this.combo_ColumnSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo_ColumnSeparator.Enabled = false;
            this.combo_ColumnSeparator.FormattingEnabled = true;
            this.combo_ColumnSeparator.Items.AddRange(new object[3]
      {
        (object) "Semicolon",
        (object) "Comma",
        (object) "Tab"
      });
            this.combo_ColumnSeparator.Location = new Point(486, 23);
            this.combo_ColumnSeparator.Name = "combo_ColumnSeparator";
            this.combo_ColumnSeparator.Size = new Size(89, 21);
            this.combo_ColumnSeparator.TabIndex = 3;
            this.lbl_StreamFolderName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_StreamFolderName.Enabled = false;
            this.lbl_StreamFolderName.Location = new Point(48, 49);
            this.lbl_StreamFolderName.Name = "lbl_StreamFolderName";
            this.lbl_StreamFolderName.Size = new Size(498, 36);
            this.lbl_StreamFolderName.TabIndex = 2;
            this.lbl_StreamFolderName.Text = "...";
            this.btn_BrowseStreamDirectory.Enabled = false;
            this.btn_BrowseStreamDirectory.Location = new Point(185, 23);
            this.btn_BrowseStreamDirectory.Name = "btn_BrowseStreamDirectory";
            this.btn_BrowseStreamDirectory.Size = new Size(105, 23);
            this.btn_BrowseStreamDirectory.TabIndex = 1;
            this.btn_BrowseStreamDirectory.Text = "Select Output Directory";
            this.btn_BrowseStreamDirectory.UseVisualStyleBackColor = true;
            this.btn_BrowseStreamDirectory.Click += new EventHandler(this.btn_BrowseStreamDirectory_Click);
            this.cbEnableDataStreamToFile.AutoSize = true;
            this.cbEnableDataStreamToFile.Location = new Point(23, 27);
            this.cbEnableDataStreamToFile.Name = "cbEnableDataStreamToFile";
            this.cbEnableDataStreamToFile.Size = new Size(111, 17);
            this.cbEnableDataStreamToFile.TabIndex = 0;
            this.cbEnableDataStreamToFile.Text = "Stream data to file";
            this.cbEnableDataStreamToFile.UseVisualStyleBackColor = true;
            this.cbEnableDataStreamToFile.CheckedChanged += new EventHandler(this.cbEnableDataStreamToFile_CheckedChanged);
            this.gbDuration.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbDuration.Controls.Add((Control)this.lbl_Hours);
            this.gbDuration.Controls.Add((Control)this.nud_Hours);
            this.gbDuration.Controls.Add((Control)this.lbl_Minutes);
            this.gbDuration.Controls.Add((Control)this.checkBox_UseTimeLimit);
            this.gbDuration.Controls.Add((Control)this.nud_Minutes);
            this.gbDuration.Controls.Add((Control)this.nudSweepInterval);
            this.gbDuration.Controls.Add((Control)this.lbl_SweepInterval);
            this.gbDuration.Location = new Point(8, 23);
            this.gbDuration.Name = "gbDuration";
            this.gbDuration.Size = new Size(620, 186);
            this.gbDuration.TabIndex = 2;
            this.gbDuration.TabStop = false;
            this.gbDuration.Text = "Duration";
            this.lbl_Hours.AutoSize = true;
            this.lbl_Hours.Enabled = false;
            this.lbl_Hours.Location = new Point(219, 66);
            this.lbl_Hours.Name = "lbl_Hours";
            this.lbl_Hours.Size = new Size(45, 13);
            this.lbl_Hours.TabIndex = 7;
            this.lbl_Hours.Text = "[hour(s)]";
            this.nud_Hours.Enabled = false;
            this.nud_Hours.Location = new Point(158, 64);
            this.nud_Hours.Maximum = new Decimal(new int[4]
      {
        262143,
        0,
        0,
        0
      });
            this.nud_Hours.Name = "nud_Hours";
            this.nud_Hours.Size = new Size(55, 20);
            this.nud_Hours.TabIndex = 6;
            this.nud_Hours.TextAlign = HorizontalAlignment.Right;
            this.nud_Hours.Value = new Decimal(new int[4]
      {
        1,
        0,
        0,
        0
      });
            this.lbl_Minutes.AutoSize = true;
            this.lbl_Minutes.Enabled = false;
            this.lbl_Minutes.Location = new Point(331, 66);
            this.lbl_Minutes.Name = "lbl_Minutes";
            this.lbl_Minutes.Size = new Size(55, 13);
            this.lbl_Minutes.TabIndex = 5;
            this.lbl_Minutes.Text = "[minute(s)]";
            this.checkBox_UseTimeLimit.AutoSize = true;
            this.checkBox_UseTimeLimit.Location = new Point(23, 65);
            this.checkBox_UseTimeLimit.Name = "checkBox_UseTimeLimit";
            this.checkBox_UseTimeLimit.Size = new Size(102, 17);
            this.checkBox_UseTimeLimit.TabIndex = 4;
            this.checkBox_UseTimeLimit.Text = "Collect Data For";
            this.checkBox_UseTimeLimit.UseVisualStyleBackColor = true;
            this.checkBox_UseTimeLimit.CheckedChanged += new EventHandler(this.checkBox_UseTimeLimit_CheckedChanged);
            this.nud_Minutes.Enabled = false;
            this.nud_Minutes.Location = new Point(270, 64);
            this.nud_Minutes.Maximum = new Decimal(new int[4]
      {
        59,
        0,
        0,
        0
      });
            this.nud_Minutes.Name = "nud_Minutes";
            this.nud_Minutes.Size = new Size(55, 20);
            this.nud_Minutes.TabIndex = 3;
            this.nud_Minutes.TextAlign = HorizontalAlignment.Right;
            this.nudSweepInterval.Location = new Point(220, 20);
            this.nudSweepInterval.Maximum = new Decimal(new int[4]
      {
        1048576,
        0,
        0,
        0
      });
            this.nudSweepInterval.Name = "nudSweepInterval";
            this.nudSweepInterval.Size = new Size(105, 20);
            this.nudSweepInterval.TabIndex = 3;
            this.nudSweepInterval.TextAlign = HorizontalAlignment.Right;
            this.lbl_SweepInterval.AutoSize = true;
            this.lbl_SweepInterval.Location = new Point(20, 20);
            this.lbl_SweepInterval.Name = "lbl_SweepInterval";
            this.lbl_SweepInterval.Size = new Size(137, 13);
            this.lbl_SweepInterval.TabIndex = 2;
            this.lbl_SweepInterval.Text = "Time between updates [ms]";
            this.tabCtrl_Main.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabCtrl_Main.Controls.Add((Control)this.tabPage_General);
            this.tabCtrl_Main.Controls.Add((Control)this.tabPage_Parameters);
            this.tabCtrl_Main.ItemSize = new Size(80, 60);
            this.tabCtrl_Main.Location = new Point(0, 4);
            this.tabCtrl_Main.Multiline = true;
            this.tabCtrl_Main.Name = "tabCtrl_Main";
            this.tabCtrl_Main.SelectedIndex = 0;
            this.tabCtrl_Main.Size = new Size(644, 515);
            this.tabCtrl_Main.SizeMode = TabSizeMode.Fixed;
            this.tabCtrl_Main.TabIndex = 2;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.btnCancel;
            this.ClientSize = new Size(644, 570);
            this.ControlBox = false;
            this.Controls.Add((Control)this.tabCtrl_Main);
            this.Controls.Add((Control)this.btnCancel);
            this.Controls.Add((Control)this.btnOk);
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MinimumSize = new Size(660, 586);
            this.Name = "TimeSeriesSetupWindow";
            this.Text = "Select parameters to monitor";
            this.Load += new EventHandler(this.TimeSeriesSetupWindow_Load);
            this.tabPage_Parameters.ResumeLayout(false);
            this.splitter_ParameterPage.Panel1.ResumeLayout(false);
            this.splitter_ParameterPage.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitter_ParameterPage).EndInit();
            this.splitter_ParameterPage.ResumeLayout(false);
            this.panel_ParameterOptions.ResumeLayout(false);
            this.tabPage_General.ResumeLayout(false);
            this.gbWriteToFile.ResumeLayout(false);
            this.gbWriteToFile.PerformLayout();
            this.gbDuration.ResumeLayout(false);
            this.gbDuration.PerformLayout();
            ((ISupportInitialize)this.nud_Hours).EndInit();
            ((ISupportInitialize)this.nud_Minutes).EndInit();
            ((ISupportInitialize)this.nudSweepInterval).EndInit();
            this.tabCtrl_Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The options panel only holds the selected node's settings, so they must be saved
            // before starting or edits to the current node are lost. Until the Parameters page
            // was shown the panel holds none.
            if (this.tree_Parameters.SelectedNode != null && this.panel_Options.Controls.Count > 0)
                this.m_controller.SaveSettingsOfNode(this.tree_Parameters.SelectedNode.Tag, this.panel_Options);
            try
            {
                // The index follows the item order Semicolon, Comma, Tab. SelectedIndex is -1 when
                // nothing is selected, and that falls to the semicolon default. Load maps the
                // controller's character back to these same indices.
                char separator;
                switch (this.combo_ColumnSeparator.SelectedIndex)
                {
                    case 0:
                        separator = ';';
                        break;
                    case 1:
                        separator = ',';
                        break;
                    case 2:
                        separator = '\t';
                        break;
                    default:
                        separator = ';';
                        break;
                }
                // The folder label text is passed even when streaming is off; if no folder was
                // ever chosen it is still "...".
                this.m_controller.EnableFileStream(this.cbEnableDataStreamToFile.Checked, this.lbl_StreamFolderName.Text, separator);
                this.m_controller.AcquisitionInterval = (double)this.nudSweepInterval.Value;
                if (this.checkBox_UseTimeLimit.Checked)
                {
                    // The limit is sent in minutes. For example, 2 hours and 15 minutes give 15 +
                    // 2 × 60 = 135.
                    decimal num1 = this.nud_Hours.Value;
                    decimal num2 = this.nud_Minutes.Value;
                    double num3 = (double)num1 * 60.0;
                    this.m_controller.LimitDuration((double)num2 + num3);
                }
                else
                    this.m_controller.LimitDuration(0.0);
                // The whole node collection is handed over, so the controller reads the check
                // states of the tree itself.
                this.m_controller.StartLongTermMeasurement(this.tree_Parameters.Nodes);
            }
            catch (Exception ex)
            {
                // Returning without setting DialogResult keeps the modal dialog open for
                // correction. Any controller calls that ran before the exception have already
                // taken effect.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // On a modally shown form, setting DialogResult closes it.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// btnCancel is also the form's CancelButton, so Escape produces the same Cancel result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The separator box defaults to semicolon first, so it has a selection even when streaming
        /// is disabled. Checking the boxes here raises their CheckedChanged handlers, which enable
        /// the dependent controls. NumericUpDown.Value throws if the controller's value lies
        /// outside Minimum to Maximum, such as a minute value above 59.
        /// </summary>
        private void TimeSeriesSetupWindow_Load(object sender, EventArgs e)
        {
            this.combo_ColumnSeparator.SelectedIndex = 0;
            this.m_controller.PopulateParameterTree(this.tree_Parameters);
            this.nudSweepInterval.Value = new Decimal(this.m_controller.AcquisitionInterval);
            this.checkBox_UseTimeLimit.Checked = this.m_controller.IsDurationLimited;
            this.nud_Hours.Value = new Decimal(this.m_controller.DurationLimit_Hours);
            this.nud_Minutes.Value = new Decimal(this.m_controller.DurationLimit_Minutes);
            this.cbEnableDataStreamToFile.Checked = this.m_controller.IsStreamingEnabled;
            // With streaming off, the separator stays at semicolon and the folder label keeps its
            // designer text.
            if (!this.m_controller.IsStreamingEnabled)
                return;
            // Any character other than tab or comma selects semicolon.
            switch (this.m_controller.FileStream_columnSeparator)
            {
                case '\t':
                    this.combo_ColumnSeparator.SelectedIndex = 2;
                    break;
                case ',':
                    this.combo_ColumnSeparator.SelectedIndex = 1;
                    break;
                case ';':
                    this.combo_ColumnSeparator.SelectedIndex = 0;
                    break;
                default:
                    this.combo_ColumnSeparator.SelectedIndex = 0;
                    break;
            }
            this.lbl_StreamFolderName.Text = this.m_controller.FileStreamDirectory;
        }

        private void cbEnableDataStreamToFile_CheckedChanged(
          object sender,
          EventArgs e)
        {
            // All four streaming controls are enabled only while the streaming box is checked.
            this.lbl_StreamFolderName.Enabled = this.cbEnableDataStreamToFile.Checked;
            this.btn_BrowseStreamDirectory.Enabled = this.cbEnableDataStreamToFile.Checked;
            this.combo_ColumnSeparator.Enabled = this.cbEnableDataStreamToFile.Checked;
            this.label_ColumnSeparator.Enabled = this.cbEnableDataStreamToFile.Checked;
        }

        private void btn_BrowseStreamDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // Cancelling the folder dialog leaves the previously chosen folder unchanged.
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                return;
            // A trailing separator is appended so the label text ends in a path separator.
            this.lbl_StreamFolderName.Text = folderBrowserDialog.SelectedPath + System.IO.Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Only top-level nodes are painted here, with a fill and text but no check box, so they
        /// act as group headings; deeper nodes use the default drawing. The colours follow the node
        /// state: highlight when selected, hot-track under the mouse, and the node's own colours
        /// otherwise. The rectangle starts at x = 1 and is 1.2 times the node width, so a 100 px
        /// node gets a 120 px band.
        /// </summary>
        private void tree_Parameters_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (this.IsFirstLevel(e.Node))
            {
                Color color1 = new Color();
                Color color2 = new Color();
                if ((e.State & TreeNodeStates.Selected) != 0)
                {
                    color1 = SystemColors.Highlight;
                    color2 = SystemColors.HighlightText;
                }
                else if ((e.State & TreeNodeStates.Hot) != 0)
                {
                    color1 = SystemColors.HotTrack;
                    color2 = SystemColors.HighlightText;
                }
                else
                {
                    color1 = e.Node.BackColor;
                    color2 = e.Node.ForeColor;
                }
                Rectangle rectangle = new Rectangle(1, e.Node.Bounds.Top, (int)((double)e.Node.Bounds.Width * 1.2), e.Node.Bounds.Height);
                e.Graphics.FillRectangle((Brush)new SolidBrush(color1), rectangle);
                TextRenderer.DrawText((IDeviceContext)e.Graphics, e.Node.Text, e.Node.NodeFont, rectangle, color2, color1);
                if ((e.State & TreeNodeStates.Focused) != 0)
                    ControlPaint.DrawFocusRectangle(e.Graphics, rectangle, color2, color1);
                e.DrawDefault = false;
            }
            else
                e.DrawDefault = true;
        }

        private void tree_Parameters_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Root nodes of the tree have no parent.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsFirstLevel(TreeNode node) => node.Parent == null;

        /// <summary>
        /// If a top-level node is selected, selection moves to its first child, which runs
        /// BeforeSelect and then this handler again for that child. Otherwise the controller fills
        /// panel_Options from the node's Tag.
        /// </summary>
        private void tree_Parameters_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeCollection childNodes;
            if (this.IsFirstLevel(e.Node) && (childNodes = e.Node.Nodes) != null)
                this.tree_Parameters.SelectedNode = childNodes[0];
            else
                this.m_controller.LoadNewNode(e.Node.Tag, this.panel_Options);
        }

        /// <summary>
        /// Top-level nodes cannot be selected. For any other node, the outgoing node's settings are
        /// saved here, before AfterSelect loads the new node, so edits in the panel are kept.
        /// SelectedNode is null on the first selection, when there is nothing to save.
        /// </summary>
        private void tree_Parameters_BeforeSelect(
          object sender,
          TreeViewCancelEventArgs e)
        {
            if (this.IsFirstLevel(e.Node))
            {
                e.Cancel = true;
            }
            else
            {
                if (this.tree_Parameters.SelectedNode == null)
                    return;
                this.m_controller.SaveSettingsOfNode(this.tree_Parameters.SelectedNode.Tag, this.panel_Options);
            }
        }

        /// <summary>
        /// Collapse is always cancelled, so every group stays expanded.
        /// </summary>
        private void tree_Parameters_BeforeCollapse(
          object sender,
          TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The hours and minutes fields and their labels are enabled only while the time-limit box
        /// is checked.
        /// </summary>
        private void checkBox_UseTimeLimit_CheckedChanged(object sender, EventArgs e)
        {
            this.nud_Hours.Enabled = this.checkBox_UseTimeLimit.Checked;
            this.nud_Minutes.Enabled = this.checkBox_UseTimeLimit.Checked;
            this.lbl_Hours.Enabled = this.checkBox_UseTimeLimit.Checked;
            this.lbl_Minutes.Enabled = this.checkBox_UseTimeLimit.Checked;
        }

        /// <summary>
        /// Checking a box also selects that node, which runs the save-then-load sequence and shows
        /// its options. For a top-level node, BeforeSelect cancels the selection.
        /// </summary>
        private void tree_Parameters_AfterCheck(object sender, TreeViewEventArgs e)
        {
            this.tree_Parameters.SelectedNode = e.Node;
        }

        /// <summary>
        /// Flips the controller's debug flag and has the controller rebuild the tree with that
        /// setting.
        /// </summary>
        private void ToggleShowDebugParameters()
        {
            this.m_controller.ShowDebugParameters = !this.m_controller.ShowDebugParameters;
            this.m_controller.PopulateParameterTree(this.tree_Parameters);
        }
    }
}

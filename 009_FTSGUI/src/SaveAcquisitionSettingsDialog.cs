/*
 * Lets the user save the current settings under a description, with a checkbox tree choosing which
 * entries go into the file. The form builds its controls in code. All tree and file work goes to
 * SaveAcquisitionSettingsDialog_Logic, which is created from the settings passed in. The tree is
 * filled at once with connected instruments only, and the checkbox rebuilds it on demand. Save
 * first hands the tree's check states to the logic, then saves under the typed description, then
 * closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Saves the current settings as an acquisition preset (*.sml) under a description. The tree
    /// lists the display settings and the settings of each instrument; unchecked entries are left
    /// out of the file.
    /// </summary>
    class SaveAcquisitionSettingsDialog : FTSGUIDialog
    {
        private SaveAcquisitionSettingsDialog_Logic m_logic;
        internal TextBox tb_Description = new TextBox();
        internal TreeView tv_Settings = new TreeView();
        internal CheckBox cb_ShowNotConnected = new CheckBox();
        internal Button btn_Save = new Button();

        public SaveAcquisitionSettingsDialog(UserSettings settings)
        {
            Label lbl_Description = new Label();
            Button btn_Cancel = new Button();
            // The logic is created before any control event can fire, because the CheckedChanged
            // handler and the final SetupParameterList call both use it.
            m_logic = new SaveAcquisitionSettingsDialog_Logic(settings);
            this.Text = "Save Acquisition Settings";
            this.ClientSize = new Size(400, 360);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            lbl_Description.SetBounds(10, 12, 80, 20);
            lbl_Description.Text = "Description";
            tb_Description.SetBounds(95, 10, 295, 20);
            // The description defaults to the current local date and time, so saving without
            // typing still gives a non-empty description.
            tb_Description.Text = DateTime.Now.ToString();
            tv_Settings.SetBounds(10, 40, 380, 250);
            tv_Settings.CheckBoxes = true;
            cb_ShowNotConnected.SetBounds(10, 295, 380, 20);
            cb_ShowNotConnected.Text = "Show instruments that are not connected";
            // Each toggle rebuilds the whole tree, passing the new check state as the flag for
            // listing instruments that are not connected.
            cb_ShowNotConnected.CheckedChanged += delegate { m_logic.SetupParameterList(tv_Settings, cb_ShowNotConnected.Checked); };
            btn_Save.SetBounds(234, 325, 75, 25);
            btn_Save.Text = "Save";
            btn_Save.Click += new EventHandler(this.btn_Save_Click);
            btn_Cancel.SetBounds(315, 325, 75, 25);
            btn_Cancel.Text = "Cancel";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            // Enter triggers Save and Escape triggers Cancel. The Cancel button's DialogResult
            // closes the dialog without a handler of its own.
            this.AcceptButton = btn_Save;
            this.CancelButton = btn_Cancel;
            this.Controls.AddRange(new Control[] { lbl_Description, tb_Description, tv_Settings, cb_ShowNotConnected, btn_Save, btn_Cancel });
            m_logic.SetupParameterList(tv_Settings, false);
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            // The check states are read into the logic before SaveSettings runs, so the entries
            // the user unchecked are the ones left out of the file.
            m_logic.UpdateIgnoredNodesList(tv_Settings);
            m_logic.SaveSettings(tb_Description.Text);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

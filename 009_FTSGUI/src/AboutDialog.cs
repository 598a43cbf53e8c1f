/*
 * Builds a fixed-size, non-resizable about box in code: one label joins the product name with the
 * values read from a VersionInfo object, and a single OK button closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTSGUI
{
    /// <summary>
    /// Shows the program's name, version, library version, architecture and build date.
    /// </summary>
    class AboutDialog : FTSGUIDialog
    {
        public AboutDialog()
        {
            VersionInfo version = new VersionInfo();
            Label lbl_Info = new Label();
            Button btn_Ok = new Button();
            this.Text = "About";
            this.ClientSize = new Size(320, 150);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            lbl_Info.SetBounds(10, 10, 300, 95);
            lbl_Info.Text = Application.ProductName + "\r\n\r\n"
                + "Version " + version.GetGUIVersion() + " (" + version.GetArchitechture() + ")\r\n"
                + "Library Version " + version.GetLibVersionStr() + "\r\n"
                + "Build Date " + version.GetBuildDateStr();
            btn_Ok.SetBounds(235, 115, 75, 25);
            btn_Ok.Text = "OK";
            btn_Ok.DialogResult = DialogResult.OK;
            // The same button serves as accept and cancel button, so Enter, Escape and a click all
            // close the dialog with DialogResult.OK.
            this.AcceptButton = btn_Ok;
            this.CancelButton = btn_Ok;
            this.Controls.AddRange(new Control[] { lbl_Info, btn_Ok });
        }
    }
}

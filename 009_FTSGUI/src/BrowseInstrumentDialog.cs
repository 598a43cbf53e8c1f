/*
 * Windows dialog with a four-column instrument list and OK/Cancel buttons; the constructor builds
 * the controls through InitializeComponent, which also wires the load and click handlers defined
 * here.
 */
using System;
using System.Windows.Forms;

namespace FTSGUI
{
    public partial class BrowseInstrumentDialog : Form
    {
        public BrowseInstrumentDialog()
        {
            InitializeComponent();
        }

        private void BrowseInstrumentDialog_Load(object sender, EventArgs e)
        {

        }

        #region event methods

        private void btnOk_Click(object sender, EventArgs e)
        {

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
